using System;
using System.Collections.Generic;

/// <summary>
/// Everything kept about one player: personal data, the answers to the data questions, every
/// game's record, the daily tests, trophies, statistics, buddies and the online state. A buddy's
/// public profile fills the same fields, as far as it holds them.
/// </summary>
public class Profile
{
    public string m_name;
    public int m_age;
    public int m_privacy;
    public int m_playerrank;
    public string m_country = "";
    public string m_gender = "";
    public string m_city = "";
    public string m_hobby = "";
    public string m_food = "";
    public string m_color = "";
    public DateTime m_birthdate;
    public DateTime m_creation;
    public int m_playericon;
    public bool m_isTemporary;
    public string m_serverUsername;
    public string m_serverPassword;

    public bool m_bCountryAsked;
    public bool m_bCityAsked;
    public bool m_bColorAsked;
    public bool m_bHobbyAsked;
    public bool m_bFoodAsked;
    public DateTime m_LastPlayerDataAsked;
    public DateTime m_PAQAsked;
    public DateTime m_lastDailyPlayed;

    public List<AwarenessQuestion> m_awarenessQuestions = new List<AwarenessQuestion>();
    public int m_lastAwarenessQuestionAskedIdx;
    public int m_awarenessQuestionsCorrectCnt;
    public int m_dailyPlayedSteadily;

    public Dictionary<string, DateTime> m_achievedTrophiesBronze = new Dictionary<string, DateTime>();
    public Dictionary<string, DateTime> m_achievedTrophiesSilver = new Dictionary<string, DateTime>();
    public Dictionary<string, DateTime> m_achievedTrophiesGold = new Dictionary<string, DateTime>();
    public bool m_achievedNewTrophy;
    public bool m_bBuddyFeatureOn;
    public bool m_onlineChallengeResultAvailable;

    public List<GameInfo> m_GameInfo = new List<GameInfo>();
    // The daily test's top 3; [0] is the rank score.
    public ScoreData[] highscore = new ScoreData[ 3 ];
    // The daily results, newest first.
    public List<ScoreData> m_DailyScoreList = new List<ScoreData>();
    // The last ten game starts.
    public List<DateTime> m_GamePlayed = new List<DateTime>();
    // Only in a buddy's public profile: the best score of each game.
    public List<GameHighscore> m_GameHighscores = new List<GameHighscore>();
    public Dictionary<string, DateTime> m_sectionLastEntered = new Dictionary<string, DateTime>();

    public int m_wonOnlineSessions;
    public int m_wonHotseatSessions;
    public int m_receivedPictureMessages;
    public int m_wonDuels;
    public int m_exercisesPlayed;
    public int m_wonSudokoGames;
    public int m_onlineChallengesPlayed;

    public Dictionary<string, int[]> m_statGameAlltime = new Dictionary<string, int[]>();
    public Dictionary<string, int[]> m_statGameLast4Weeks = new Dictionary<string, int[]>();
    public Dictionary<string, int[]> m_statGameLast7Days = new Dictionary<string, int[]>();
    public int[] m_statCapAlltime;
    public int[] m_statCapCurrent;

    public List<Buddy> m_buddies = new List<Buddy>();
    public List<BuddyInvitation> m_buddyInvitations = new List<BuddyInvitation>();
    // The ident of the online challenge on offer and of the one waiting for its result; null = none.
    public string m_onlineChallengeAvailableIdent;
    public string m_onlineChallengeResultIdent;
    public Dictionary<string, string> m_onlineChallengeData = new Dictionary<string, string>();
}
