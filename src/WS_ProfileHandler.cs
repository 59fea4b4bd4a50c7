/// <summary>
/// Keeps the active player's profile, and optionally one buddy's profile, in memory for a Unity
/// scene, and answers the game's reads and writes about them through string idents. At Start it
/// loads a list of profile names and a parallel list of last-played times from WS_ProfileIO;
/// m_iActiveProfileIndex points into both lists. SetActiveProfile or CreateProfile then loads or
/// builds m_Profile, and nearly every other method reads or changes that object. Most setters write
/// the profile back at once with WS_ProfileIO.WriteSingleProfile, and several also pass a new
/// counter value to the TrophyMgr. Buddy methods read a second Profile loaded from a file in the
/// active profile's folder, and static methods cache general settings that all profiles share.
/// </summary>
public class WS_ProfileHandler : UnityEngine.MonoBehaviour
{
    // profile icons
	public UnityEngine.Texture[] m_PlayerRankIcons;
    /// <summary>
    /// GetPlayerIcon indexes this array with the profile's stored icon number, and the buddy and
    /// invitation icon getters index it too, so every stored icon index must lie inside this
    /// array's length.
    /// </summary>
    public UnityEngine.Texture[] m_PlayerIcons;
    /// <summary>
    /// LoadPlayerRankNames fills this at Start with 16 localized names and replaces any value set
    /// in the Inspector. It is indexed by ranks 0 to 15.
    /// </summary>
    public string[] m_strPlayerRankNames;

    // array to cache profile names
	private System.Collections.Generic.List<string> m_strProfileNamesList = new System.Collections.Generic.List<string>();

    // array to cache last started profiles
    private System.Collections.Generic.List<System.DateTime> m_LastPlayedList = new System.Collections.Generic.List<System.DateTime>();

	/// <summary>
	/// Index into both m_strProfileNamesList and m_LastPlayedList. CreateProfile adds to both lists
	/// and DeleteProfile removes from both at the same index, so the same index names a profile and
	/// its last-played time.
	/// </summary>
	private int m_iActiveProfileIndex;

    // current profile object
    private Profile m_Profile = new Profile();

    // buddy profile object
    private Profile m_BuddyProfile = new Profile();

    // object to store the latest online news
    private OnlineNews m_currentOnlineNews = new OnlineNews();

    // trophy mgr
    private TrophyMgr m_TrophyMgr;

    // player rank level
    private int[] m_BrainRankTable = new int[]{0, 1000, 2000, 3000, 4000, 4800, 5500, 6000, 6400, 6800, 7200, 7600, 8000, 8350, 8700, 9000, 10000};

    // general settings doesn't depend on profiles
    // key : value
    private static System.Collections.Generic.Dictionary<string, string> m_GeneralSettings;

    public WS_ProfileHandler()
    {
        // The trophy manager is given this handler and exists from construction on, so it is ready
        // before Start and before any of the counter methods below pass values to it.
        m_TrophyMgr = new TrophyMgr(this);
    }

	void Start ()
	{
	    // load all rank names
		LoadPlayerRankNames();

		// The names and last-played times are loaded before the index is reset, so index 0 refers
		// to the first loaded name. With no saved profiles both lists are empty, and
		// GetActiveProfile, GetLastPlayed and UserLoggedIn throw until a profile is created.
		LoadProfileNames();
        // Only the index is set here. m_Profile stays the empty Profile from its field initializer
        // until SetActiveProfile or CreateProfile runs.
        m_iActiveProfileIndex = 0;
	}

	void Update () 
    {
	}

    /// <summary>
    /// Set the currently used profile
    /// </summary>
    /// <param name="index">index of the profile</param>
    /// <returns></returns>
    public bool SetActiveProfile( int index )
    {
        // When the index is past the end of the cached names, the method returns false and leaves
        // both m_Profile and the active index unchanged.
        if( index >= m_strProfileNamesList.Count )
        {
            return false;
        }

        // The profile is loaded by name from the cached list, and the index is set only after that
        // load. m_iActiveProfileIndex therefore keeps naming the profile that m_Profile holds.
        m_Profile = WS_ProfileIO.LoadProfile( m_strProfileNamesList[ index ] );

	    m_iActiveProfileIndex = index;
		return true;
    }

    /// <summary>
    /// Sets the active profile
    /// </summary>
    /// <returns>succes</returns>
    /// <param name="Profile">profile name</param>
    public bool SetActiveProfile( string strProfile )
    {
        bool retVal = false;

        // Linear search with exact, case-sensitive string equality. The first match wins, so a
        // name that appears twice would always resolve to its lower index.
        for( int i = 0; i < m_strProfileNamesList.Count; i++ )
        {
            if( strProfile == m_strProfileNamesList[i] )
            {
                m_Profile = WS_ProfileIO.LoadProfile( strProfile );
                m_iActiveProfileIndex = i;
                retVal = true;
                break;
            }
        }

        // When no name matches, m_Profile and the index keep their previous values and only an
        // error is logged.
        if( !retVal )
        {
            UnityEngine.Debug.LogError("SetactiveProfile error: " + strProfile + " not found!");
        }

        return retVal;
    }

    /// <summary>
    /// Get the name of the currrent player profile
    /// </summary>
    /// <returns>The active profile.</returns>
    public string GetActiveProfile()
    {
        // Reads the cached name list, not m_Profile.m_name. After CreateTemporaryProfile the two
        // can differ, because the temporary profile is never added to the list.
        return m_strProfileNamesList[ m_iActiveProfileIndex ];
    }

    /// <summary>
    /// Get the index of the currently used profile
    /// </summary>
    /// <returns>index</returns>
    public int GetActiveProfileIndex()
    {
        return m_iActiveProfileIndex;
    }

    /// <summary>
    /// User just logged in and taps a profile
    /// </summary>
    public void UserLoggedIn( )
    {
        // Stamps only the active index in the last-played list. It then rewrites the name list
        // file with both lists, so they stay aligned on disk as well.
        m_LastPlayedList[ m_iActiveProfileIndex ] = System.DateTime.Now;

        WS_ProfileIO.WriteProfileXML( m_strProfileNamesList, m_LastPlayedList);
    }

    /// <summary>
    /// Maps a string ident to one field of the given profile and serves both the player
    /// (GetUserData) and the buddy (GetBuddyData). Idents are checked one after another by exact
    /// match. Some idents return localized display text, while a paired "_ident" or "_index" ident
    /// returns the raw stored value. An unknown ident returns null.
    /// </summary>
    private string GetPersonalData(Profile p, string strIdent)
    {
        if( strIdent.Equals( "name" ) )
        {
            return p.m_name;
        }

        if( strIdent.Equals( "age" ) )
        {
            return p.m_age.ToString();
        }

        if( strIdent.Equals( "country" ) )
        {
            // The stored country value is used as a localization key, so the caller gets display
            // text; "country_ident" below returns the key itself.
            return HelperFunctions.GetLocalization().GetLocalized( p.m_country, "" );
        }

        if( strIdent.Equals( "country_ident" ) )
        {
            return p.m_country;
        }

        if( strIdent.Equals( "city") )
        {
            return p.m_city;
        }

        if( strIdent.Equals( "color" ) )
        {
            // An empty color means none was chosen. It is returned as empty text instead of being
            // turned into a localization key.
            if( p.m_color == "" )
            {
                return "";
            }
            else
            {
                // The stored color is a zero-based number as text, shifted by one to build the
                // key. For example, "0" gives key "player_colour_01" and "2" gives
                // "player_colour_03". Non-numeric text makes Convert.ToInt32 throw.
                return HelperFunctions.GetLocalization().GetLocalized( "player_colour_0" + ( System.Convert.ToInt32(p.m_color) + 1 ).ToString() );
            }
        }

        if( strIdent.Equals( "color_index" ) )
        {
            return p.m_color;
        }

        if( strIdent.Equals( "hobby" ) )
        {
            return p.m_hobby;
        }

        if( strIdent.Equals( "food" ) )
        {
            return p.m_food;
        }

        if( strIdent.Equals( "gender" ) )
        {
            return HelperFunctions.GetLocalization().GetLocalized( p.m_gender, "" );
        }

        if( strIdent.Equals( "gender_ident" ) )
        {
            return p.m_gender;
        }

        if( strIdent.Equals( "birthdate" ) )
        {
            // The fixed en-AU culture keeps the text independent of the device culture.
            // SetUserData parses "birthdate" with the same culture, so the full string read here
            // can be stored back unchanged.
            System.Globalization.CultureInfo iF = new System.Globalization.CultureInfo("en-AU");
            return p.m_birthdate.ToString(iF);
        }

            

        if( strIdent.Equals( "birthdate_partial" ) )
        {
            System.Globalization.CultureInfo iF = new System.Globalization.CultureInfo("en-AU");
            // The "d" short-date pattern drops the time of day, using the same fixed culture as
            // the full form above.
            return p.m_birthdate.ToString( "d", iF);
        }

        if( strIdent.Equals("create_date" ) )
        {
            // Unlike the birthdate, the creation date is formatted with the device's current
            // culture.
            return p.m_creation.ToString();
        }

        if( strIdent.Equals( "privacy" ) )
        {
            return p.m_privacy.ToString();
        }

        if( strIdent.Equals( "icon" ) )
        {
            return p.m_playericon.ToString();
        }

        if( strIdent.Equals( "player_rank" ) )
        {
            return p.m_playerrank.ToString();
        }

        // GetUserData passes this null on to its caller, while GetBuddyData replaces it with "".
        return null;
    }
    /// <summary>
    /// Gets player data data of the currently logged in player profile
    /// </summary>
    /// <returns>user data as string</returns>
    /// <param name="ident">ident of the user data</param>
    public string GetUserData ( string strIdent )
    {
        // Reads from m_Profile, so the result follows whichever profile SetActiveProfile,
        // CreateProfile or CreateTemporaryProfile last put there.
        return GetPersonalData( m_Profile, strIdent );
    }

    /// <summary>
    /// Is user data blocked by the parent?
    /// </summary>
    /// <returns><c>true</c> if this instance is user data blocked the specified strIdent; otherwise, <c>false</c>.</returns>
    /// <param name="strIdent">Ident.</param>
    public bool IsUserDataBlocked( string strIdent )
    {
        // Returns false for every ident, so no user data is ever reported as blocked.
        return false;
    }

   

    /// <summary>
    /// Only the five question idents have flags. Any other ident reports false, the same answer as
    /// a question not yet asked.
    /// </summary>
    public bool WasPlayerDataQuestionAsked( string ident )
    {
        if ( ident.Equals( "country" ) )
        {
            return m_Profile.m_bCountryAsked;
        }

        if ( ident.Equals( "city" ) )
        {
            return m_Profile.m_bCityAsked;
        }

        if ( ident.Equals ( "color" ) )
        {
            return m_Profile.m_bColorAsked;
        }

        if ( ident.Equals( "hobby" ) )
        {
            return m_Profile.m_bHobbyAsked;
        }

        if( ident.Equals( "food" ) )
        {
            return m_Profile.m_bFoodAsked;
        }

        return false;
    }

    /// <summary>
    /// Returns the first ident not yet asked, in the fixed order country, city, color, hobby, food,
    /// or null once all five were asked. For example, with country and city asked but color not, it
    /// returns "color".
    /// </summary>
    public string CheckPlayerDataQuestionAvailable()
    {
        string strIdent = null;

        if( !WasPlayerDataQuestionAsked( "country" ) )
        {
            strIdent = "country";
        }
        else if( !WasPlayerDataQuestionAsked( "city" ) )
        {
            strIdent = "city";
        }
        else if( !WasPlayerDataQuestionAsked( "color" ) )
        {
            strIdent = "color";
        }
        else if( !WasPlayerDataQuestionAsked( "hobby" ) )
        {
            strIdent = "hobby";
        }
        else if( !WasPlayerDataQuestionAsked( "food" ) )
        {
            strIdent = "food";
        }

        return strIdent;
    }

    /// <summary>
    /// An unknown ident sets no flag. The method still stamps the last-asked time and saves the
    /// profile.
    /// </summary>
    public void SetPlayerDataQuestionAsked( string ident )
    {
        if( ident == "country" )
        {
            m_Profile.m_bCountryAsked = true;
        }
        else if( ident == "city" )
        {
            m_Profile.m_bCityAsked = true;
        }
        else if( ident == "color" )
        {
            m_Profile.m_bColorAsked = true;
        }
        else if( ident == "hobby" )
        {
            m_Profile.m_bHobbyAsked = true;
        }
        else if( ident == "food" )
        {
            m_Profile.m_bFoodAsked = true;
        }

        // The time is stamped for every call, and GetLastPlayerDataQuestionAsked returns it.
        m_Profile.m_LastPlayerDataAsked = System.DateTime.Now;

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public System.DateTime GetLastPlayerDataQuestionAsked()
    {
        return m_Profile.m_LastPlayerDataAsked;
    }
    
    /// <summary>
    /// Lower-case alias that returns the same value as GetAchievedTrophy.
    /// </summary>
    public int getAchievedGameTrophy( string ident )
    {
        return GetAchievedTrophy( ident );
    }

    /// <summary>
    /// Returns 0 for none, 1 for bronze, 2 for silver and 3 for gold, checking gold first so the
    /// highest tier held wins. A temporary profile reports 3 for every ident, including idents
    /// never recorded.
    /// </summary>
    public int GetAchievedTrophy( string ident )
    {
        int trophy = 0;

        if( m_Profile.m_isTemporary )
        {
            trophy = 3;
        }
        else if( m_Profile.m_achievedTrophiesGold.ContainsKey( ident) )
        {
            trophy = 3;
        }
        else if( m_Profile.m_achievedTrophiesSilver.ContainsKey( ident ) )
        {
            trophy = 2;
        }
        else if( m_Profile.m_achievedTrophiesBronze.ContainsKey( ident ) )
        {
            trophy = 1;
        }

        return trophy; 
    }

    public int GetTrophyCount()
    {
        // Counts entries across all three tiers. One ident held at gold counts as 3, because
        // SetAchievedTrophy also records the lower tiers.
        int cnt = m_Profile.m_achievedTrophiesBronze.Count + m_Profile.m_achievedTrophiesSilver.Count + m_Profile.m_achievedTrophiesGold.Count;

        return cnt;
    }

    public void setAchievedGameTrophy( string ident, int trophy )
    {
        // This alias always asks SetAchievedTrophy to save the profile.
        SetAchievedTrophy(ident, trophy, true);
    }

    /// <summary>
    /// Records the given tier and every lower tier not yet held, each stamped with the current
    /// time; entries already present keep their first date. Example: trophy 2 with bronze already
    /// held adds only silver, so one new entry. Returns true only if at least one entry was added.
    /// </summary>
    public bool SetAchievedTrophy( string ident, int trophy, bool save )
    {
        bool retVal = false;

        int nNewTrophyCnt = 0;
        if( trophy >= 1 &&
           m_Profile.m_achievedTrophiesBronze.ContainsKey( ident ) == false )
        {
            m_Profile.m_achievedTrophiesBronze[ident] = System.DateTime.Now; 
            nNewTrophyCnt++;
        }

        if( trophy >= 2 &&
            m_Profile.m_achievedTrophiesSilver.ContainsKey( ident ) == false )
        {
            m_Profile.m_achievedTrophiesSilver[ident] = System.DateTime.Now; 
            nNewTrophyCnt++;
        }

        // Gold needs exactly 3. A value above 3 adds bronze and silver but not gold.
        if( trophy == 3 &&
            m_Profile.m_achievedTrophiesGold.ContainsKey( ident ) == false )
        {
            m_Profile.m_achievedTrophiesGold[ident] = System.DateTime.Now; 
            nNewTrophyCnt++;
        }

        if( nNewTrophyCnt > 0 )
        {
            m_Profile.m_achievedNewTrophy = true;

            // After any new entry, the total count is turned into a tier for
            // "achievementTrophiesUnlocked" and set through this same method without saving. That
            // nested call recurses again only if it adds entries itself; since entries are only
            // ever added, the chain ends when a pass adds nothing. Meta entries also count toward
            // GetTrophyCount.
            int newTrophyForUnlockedTrophies = TrophyMgr.GetTrophyForUnlockedTrophies(GetTrophyCount());
            SetAchievedTrophy( "achievementTrophiesUnlocked", newTrophyForUnlockedTrophies, false);

            // Nested calls pass false, so only the outermost call writes the profile, after all
            // meta trophies are in place.
            if( save )
            {
                WS_ProfileIO.WriteSingleProfile( m_Profile );
            }

            retVal = true;
        }

        return retVal;
    }

    /// <summary>
    /// Collects the dates of one tier in the dictionary's enumeration order. Any value other than
    /// 1, 2 or 3 returns an empty array.
    /// </summary>
    public System.DateTime[] GetTrophyDates( int trophy ) 
    {
        System.Collections.Generic.List<System.DateTime> dates = new System.Collections.Generic.List<System.DateTime>();

        if( trophy == 1 ) 
        {
            foreach( System.Collections.Generic.KeyValuePair<string, System.DateTime> kvp in m_Profile.m_achievedTrophiesBronze )
            {
                dates.Add( kvp.Value );
            }
        }
        else if( trophy == 2 ) 
        {
            foreach( System.Collections.Generic.KeyValuePair<string, System.DateTime> kvp in m_Profile.m_achievedTrophiesSilver )
            {
                dates.Add( kvp.Value );
            }
        }
        else if( trophy == 3 ) 
        {
            foreach( System.Collections.Generic.KeyValuePair<string, System.DateTime> kvp in m_Profile.m_achievedTrophiesGold )
            {
                dates.Add( kvp.Value );
            }
        }

        return dates.ToArray();
    }

    public void SetUserData( string strIdent, string strValue )
    {
        // Every ident is tested separately, without else, and the profile is written after the
        // tests even when nothing matched. For the numeric idents, Convert.ToInt32 throws on
        // non-numeric text before that write happens.
        if( strIdent.Equals( "name" ) )
        {
            m_Profile.m_name = strValue;
        }

        if( strIdent.Equals( "age" ) )
        {
            m_Profile.m_age = System.Convert.ToInt32( strValue );
        }

        if( strIdent.Equals( "country" ) )
        {
            m_Profile.m_country = strValue;
        }

        if( strIdent.Equals( "city" ) )
        {
            m_Profile.m_city = strValue;
        }

        if( strIdent.Equals( "color" ) )
        {
            m_Profile.m_color = strValue;
        }

        if( strIdent.Equals( "hobby" ) )
        {
            m_Profile.m_hobby = strValue;
        }

        if( strIdent.Equals( "food" ) )
        {
            m_Profile.m_food = strValue;
        }

        if( strIdent.Equals( "gender" ) )
        {
            m_Profile.m_gender = strValue;
        }

        if( strIdent.Equals( "birthdate" ) )
        {
            System.Globalization.CultureInfo iF = new System.Globalization.CultureInfo("en-AU");
            // Parsed with the same en-AU culture that GetPersonalData uses to format "birthdate",
            // so values read there can be stored back here.
            m_Profile.m_birthdate = System.DateTime.Parse(strValue, iF);
        }

        if( strIdent.Equals( "privacy" ) )
        {
            m_Profile.m_privacy = System.Convert.ToInt32( strValue );
        }

        if( strIdent.Equals( "icon" ) )
        {
            m_Profile.m_playericon = System.Convert.ToInt32( strValue );
        }

        if( strIdent.Equals( "player_rank" ) )
        {
            m_Profile.m_playerrank = System.Convert.ToInt32( strValue );
        }

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    /// <summary>
    /// Returns false for every event, so no first-time tutorial is ever reported.
    /// </summary>
    public bool CheckFirstTimeTutorial( string strTutorialEvent ) { return false; }

    /// <summary>
    /// get game data
    /// </summary>
    /// <returns>game data as string</returns>
    /// <param name="ident">ident of the user data</param>
    public string GetGameData( string strIdent, string strAtrib )
    {
        // Uses the first GameInfo whose id matches. "locked" becomes "1" or "0", and "top1" to
        // "top3" read the score at that place of top3. If no game matches, or the attribute is
        // none of these, the method returns "".
        foreach( GameInfo gameInfo in m_Profile.m_GameInfo )
        {
            if( strIdent.Equals( gameInfo.id ) )
            {
                if( strAtrib.Equals( "locked" ) )
                {
                    if( gameInfo.locked == true )
                    {
                        return "1";
                    }
                    else
                    {
                        return "0";
                    }
                }
                else if( strAtrib.Equals( "highscore" ) )
                {
                    return gameInfo.highscore.ToString();
                }
                else if ( strAtrib.Equals( "cat" ) )
                {
                    return gameInfo.cat;
                }
                else if ( strAtrib.Equals( "top1" ) )
                {
                    return ( gameInfo.top3[0] ).score.ToString();
                }
                else if( strAtrib.Equals( "top2" ) )
                {
                    return ( gameInfo.top3[1] ).score.ToString();
                }
                else if( strAtrib.Equals( "top3" ) )
                {
                    return ( gameInfo.top3[2] ).score.ToString();
                }
            }
        }

        return "";
    }

    public void SetDaily( int score )
    {
        // The entry is dated with m_lastDailyPlayed, not the current time. Calling SetDailyPlayed
        // before SetDaily dates it to this play; otherwise it carries the previous play's date.
        ScoreData data = new ScoreData( m_Profile.m_lastDailyPlayed, score );

        // Inserting at index 0 keeps the full daily list ordered newest first, apart from the
        // top-three list below.
        m_Profile.m_DailyScoreList.Insert( 0, data );

        // if score is in top 3
        for( int i = 0; i < 3; i++ )
        {
            // high score is better for daily
            if( score > m_Profile.highscore[i].score )
            {
                // move older entries one place down
                for( int j = 2; j > i; j-- )
                {
                    // Shifting from the bottom up keeps entries from overwriting each other. With
                    // 900, 700, 500 and a new 800, i stops at 1, place 2 takes 700, place 1 gets
                    // 800, and 500 drops out. A score only equal to an entry goes below it, since
                    // only a strictly greater score takes a place.
                    m_Profile.highscore[j] = m_Profile.highscore[j-1];
                }

                // save in place of older entry
                m_Profile.highscore[i] = data;

                // Stops after the first place taken, so the score enters the top three only once.
                break;
            }
        }

        // Daily streak counter. SetDailyPlayed resets it to 0 when more than one day has passed
        // since the end of the last played day.
        m_Profile.m_dailyPlayedSteadily++;
        // The trophy manager receives the streak, the number of stored daily results and the best
        // daily score. The best score at place 0 is also what GetRank turns into a rank.
        m_TrophyMgr.SetTrophyValue("achievementDailyTestsSteadily", m_Profile.m_dailyPlayedSteadily, false);

        m_TrophyMgr.SetTrophyValue("achievementDailyTests", m_Profile.m_DailyScoreList.Count, false);

        m_TrophyMgr.SetTrophyValue("achievementFitnessRank", m_Profile.highscore[0].score, false);

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void SetDailyPlayed()
    {
        // Uses 23:59:59 of the last played day as the reference point. Example: last play Monday
        // 09:00 gives Monday 23:59:59; a play on Tuesday at any time is at most one day later and
        // keeps the streak, while Wednesday 00:00:00 is one day and one second later and resets
        // it. A MinValue date always resets.
        System.DateTime last_played_date = new System.DateTime( m_Profile.m_lastDailyPlayed.Year, 
                                                                m_Profile.m_lastDailyPlayed.Month, 
                                                                m_Profile.m_lastDailyPlayed.Day, 
                                                                23, 
                                                                59, 
                                                                59 );

        System.TimeSpan difference = System.DateTime.Now.Subtract( last_played_date );
        System.TimeSpan oneDay = new System.TimeSpan( 1, 0, 0, 0);
        if( difference.CompareTo(oneDay) > 0 )
        {
            m_Profile.m_dailyPlayedSteadily = 0;
        }

        // Stamped after the streak check, so the check compares against the previous play.
        m_Profile.m_lastDailyPlayed = System.DateTime.Now;

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

	public ScoreData GetDailyHighscore( int index )
	{
        // Reads one place of the daily top list that SetDaily keeps sorted best first; place 0 is
        // the score used for the rank.
        return m_Profile.highscore[ index ];
    }

    public bool DailyTestPlayed()
    {
        bool retVal = false;

        // CreateProfile stores MinValue, so any other value means a daily test was played at least
        // once.
        if( m_Profile.m_lastDailyPlayed.CompareTo( System.DateTime.MinValue ) != 0 )
        {
            retVal = true;
            
        }

        return retVal;

    }

    public bool IsDailyAvailable()
    {
        System.DateTime ct = System.DateTime.Now;
        // Compares only the calendar date, not a 24-hour span. For example, a play at 23:50
        // yesterday still makes the daily available again at 00:05 today.
        bool retVal = !(ct.Day == m_Profile.m_lastDailyPlayed.Day && 
                        ct.Month == m_Profile.m_lastDailyPlayed.Month &&
                        ct.Year == m_Profile.m_lastDailyPlayed.Year);

        return retVal;
    }

    public int GetDailyTestsPlayed()
    {
        return m_Profile.m_DailyScoreList.Count;
    }

    public ScoreData[] GetDailyScores()
    {
        return m_Profile.m_DailyScoreList.ToArray();
    }

    /// <summary>
    /// set game data
    /// </summary>
    /// <returns>game data as string</returns>
    /// <param name="ident">ident of the user data</param>
    public void SetGameData( string strIdent, string strAtrib, string strValue )
    {
        // Applies the change to every GameInfo with a matching id, not just the first, and writes
        // the profile even when no game matched. "locked" becomes true only for exactly "1" or
        // "true", so any other text, including "True", unlocks the game. "highscore" throws on
        // non-numeric text.
        foreach( GameInfo gameInfo in m_Profile.m_GameInfo )
        {
            if( strIdent.Equals( gameInfo.id ) )
            {
                if( strAtrib.Equals( "locked" ) )
                {
                    // enable online challenge button only if locked is not 1
                    if( strValue.Equals("1") || strValue.Equals("true") )
                    {
                        gameInfo.locked = true;
                    }
                    else
                    {
                        gameInfo.locked = false;
                    }
                }
                else if( strAtrib.Equals( "highscore" ) )
                {
                    gameInfo.highscore = System.Convert.ToInt32( strValue );
                }
                else if( strAtrib.Equals( "cat" ) )
                {
                    gameInfo.cat = strValue;
                }
            }
        }
        
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public ScoreData[] GetTopScores( string strIdent)
    {
        // A temporary profile gets three entries of 999999 instead of its own data.
        if( m_Profile.m_isTemporary )
        {
            ScoreData[] dummy = new ScoreData[3];
            for (int i = 0; i < dummy.Length; i++)
            {
                dummy[i].score = 999999;
            }

            return dummy;
        }

        // Returns the top3 of the first game whose id matches, or null when no game has this id.
        foreach( GameInfo gameInfo in m_Profile.m_GameInfo )
        {
            if( gameInfo.id.Equals( strIdent ) )
            {
                return gameInfo.top3;
            }
        }

        return null;
    }

    /// <summary>
    /// Registers a new name, makes it active, builds a fresh Profile with one GameInfo per game
    /// ident from the game config, saves the name list, then sets locked values and default
    /// awareness questions. A duplicate name is not rejected here; ProfileExists can check for one
    /// first.
    /// </summary>
    public bool CreateProfile( string strProfileName )
    {
        // save in names array
        m_strProfileNamesList.Add( strProfileName );
        // The last-played list gets an entry at the same new index, so both lists stay aligned.
        m_LastPlayedList.Add( System.DateTime.Now );
        // The new name is at the end of the list, so its index becomes the active one.
        m_iActiveProfileIndex = m_strProfileNamesList.Count - 1;

        // create entry in xml
	    Profile p = new Profile();
		p.m_name = strProfileName;
		p.m_age = 22;

        p.m_creation = System.DateTime.Now;
		
		p.m_privacy = 1;
		
		System.Collections.Generic.List< string > idents = new System.Collections.Generic.List<string>();
		idents = GameConfigContainer.ReadGameIdents(""); // get all game idents
		foreach( string ident in idents )
		{
 	        string cat = "tmp"; // will be overwritten in the next step
            
            // The category starts as "tmp" for every game. The constructor call differs from the
            // one in CreateTemporaryProfile only in the two 2 values, where the temporary profile
            // passes 0.
            GameInfo game = new GameInfo( ident, cat, 0, false, 2, 2, false);
			
			p.m_GameInfo.Add( game );
		}

		// m_Profile must point at the new profile before the SetGameData calls below, because
		// SetGameData changes m_Profile. If it were assigned later, those calls would change the
		// previous profile.
		m_Profile = p;
        // With MinValue, DailyTestPlayed reports false, and SetDailyPlayed resets the streak on
        // the first daily play.
        p.m_lastDailyPlayed = System.DateTime.MinValue;

		// directory stuff is done in the save function
		WS_ProfileIO.WriteProfileXML( m_strProfileNamesList, m_LastPlayedList );

        // unlock stuff on expert mode
        SetGameData( "01_calc_simple_calc", "locked", "1");
        // Each SetGameData call rewrites the profile file, so this block saves the profile once
        // per listed game. An ident missing from the config changes nothing, but its call still
        // saves.
        SetGameData( "03_calc_change", "locked", "1");
        SetGameData( "06_calc_number_order", "locked", "1");

        // unlock stuff on maths
        SetGameData( "02_mem_people_people", "locked", "1");
        SetGameData( "05_mem_way_home", "locked", "1");
        SetGameData( "03_mem_picture_sequence", "locked", "1");

        SetGameData( "04_logic_evolution_revolution", "locked", "1");
        SetGameData( "01_logic_rock_paper_scissors", "locked", "1");
        SetGameData( "03_logic_cogwheel_trails", "locked", "1");

        // expert
        SetGameData( "04_vis_colordots", "locked", "1");
        SetGameData( "05_vis_point_of_view", "locked", "1");
        SetGameData( "02_vis_multiples", "locked", "1");

		// The six daily games get the same locked value as the games above.
		SetGameData ( "01_daily_stroop_test", "locked", "1" );
		SetGameData ( "02_daily_scales", "locked", "1" );
		SetGameData ( "03_daily_pos_neg_zero", "locked", "1" );
		SetGameData ( "04_daily_count_cubes", "locked", "1" );
		SetGameData ( "05_daily_word_memorization", "locked", "1" );
		SetGameData ( "06_daily_counting_test", "locked", "1" );

		// fill in awareness questions specifically to the company configured
        p.m_awarenessQuestions = AwarenessQuestion.GetDefaultAwarenessQuestions();

        // p and m_Profile are the same object. This final write is the first to include the
        // awareness questions, which are assigned after the SetGameData saves.
        WS_ProfileIO.WriteSingleProfile( m_Profile );

		// Always returns true; a failure would surface as an exception from the calls above.
		return true;
	}

    public void UnlockAllGames()
    {
        // expert games
        SetGameData( "05_logic_rune_riddle", "locked", "1");
        // Sets locked to "1" on twelve more games. As in CreateProfile, each call saves the
        // profile once.
        SetGameData( "02_logic_form_counting", "locked", "1");
        SetGameData( "06_logic_magic_dice", "locked", "1");
        SetGameData( "01_vis_car_race", "locked", "1");
        SetGameData( "06_vis_gordian_knot", "locked", "1");
        SetGameData( "03_vis_gents_club", "locked", "1");
        SetGameData( "06_mem_smallest_tallest", "locked", "1");
        SetGameData( "01_mem_unit_tracker", "locked", "1");
        SetGameData( "04_mem_catch_me_if_you_can", "locked", "1");
        SetGameData( "05_calc_empty_equations", "locked", "1");
        SetGameData( "02_calc_nearest_neighbour", "locked", "1");
        SetGameData( "04_calc_sc_progression", "locked", "1");
    }
    
	public bool CreateTemporaryProfile()
    {
	    // Builds a profile in memory only. It is not added to the name list and not written here,
	    // and m_iActiveProfileIndex still points at the previous name. GetAchievedTrophy and
	    // GetTopScores give fixed answers for it.
	    Profile p = new Profile();
        p.m_isTemporary = true;

        System.Collections.Generic.List< string > idents = new System.Collections.Generic.List<string>();
		idents = GameConfigContainer.ReadGameIdents(""); // get all game idents
		foreach( string ident in idents )
		{
 	        string cat = "tmp";// will be overwritten in the next step
            
            GameInfo game = new GameInfo( ident, cat, 0, false, 0, 0, false);
			
			p.m_GameInfo.Add( game );
		}
		
		m_Profile = p;
        
        return true;		
    }
    
	public bool IsTemporaryProfile()
	{
        return m_Profile.m_isTemporary;
    }
    
	/// <summary>
	/// Gets the profile quantity.
	/// </summary>
	/// <returns>number of currently cached profiles</returns>
    public int GetProfileQuantity()
    {
        return m_strProfileNamesList.Count;
    }

    public int GetBuddyQuantity()
    {
        // Returns 0 in every case; GetBuddyCount gives the actual size of the buddy list.
        return 0;
    }

    public string GetProfileStringByIdx( int index )
    {
		// Any index outside the list, on either side, returns "".
		if( index >= m_strProfileNamesList.Count )
		{
			return "";
		}
		else if( index < 0 )
 		{
			return "";
		}

		return m_strProfileNamesList[index];
    }

	public  bool ProfileExists( string name )
	{
		bool existing = false;

		// Uses exact, case-sensitive matching, the same rule SetActiveProfile(string) uses.
		foreach( string checkname in m_strProfileNamesList )
		{
			if( name == checkname )
			{
				existing = true;
				break;
			}
		}

		return existing;
    }

	public void LoadProfileNames()
	{
        // Both lists are passed by ref, so WS_ProfileIO can fill them or replace them as a pair.
        WS_ProfileIO.LoadProfileNames( ref m_strProfileNamesList, ref m_LastPlayedList);
	}

	public void DeleteProfile()
	{
		// delete profile file
        WS_ProfileIO.DeleteProfileFile(m_strProfileNamesList[m_iActiveProfileIndex]);
		
		// remove profile from the list
		m_strProfileNamesList.RemoveAt(m_iActiveProfileIndex);
        // The last-played entry at the same index is removed too, so both lists stay aligned
        // before the name list is written again.
        m_LastPlayedList.RemoveAt(m_iActiveProfileIndex);
		
		// write the list xml gain
        WS_ProfileIO.WriteProfileXML(m_strProfileNamesList, m_LastPlayedList);

        // the deleted profile is no longer active; the index points at the first entry until one is
        // selected or created
        m_Profile = new Profile();
        m_iActiveProfileIndex = 0;
	}

    private GameInfo GameInfoByIdent( string ident )
    {
        // Returns the first GameInfo whose id matches, or logs an error and returns null. Every
        // caller below checks for null before using the result.
        GameInfo retVal = null;

        foreach( GameInfo gameInfo in m_Profile.m_GameInfo )
        {
            if( gameInfo.id == ident )
            {
                retVal = gameInfo;
                break;
            }
        }

        if( retVal == null )
        {
            UnityEngine.Debug.LogError("Game with ident \"" + ident + "\" not found");
        }

        return retVal;
    }

    private void SetScore( string ident, int score, System.DateTime dt )
    {
        // The same entry object goes into both the top three and the full score list.
        ScoreData entry = new ScoreData( dt, score );

        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            // top3
            for( int i = 0; i < 3; i++ )
            {
                // The top three are kept in descending order, and a new score takes the first
                // place it strictly beats. Example: 50, 40, 0 and a new 45 stops at place 1, 40
                // moves to place 2, 0 drops out. A score only equal to a stored one goes below it.
                if( gameInfo.top3[i].score < score )
                {
                    // move older entries one place down
                    for( int j = 2; j > i; j-- )
                    {
                        gameInfo.top3[j] = gameInfo.top3[j-1];
                    }

                    // save in place of older entry
                    gameInfo.top3[i] = entry;

                    break;
                }
            }

            // save as last played
            gameInfo.scoreList.Insert(0, entry);

            // Saved only when the game was found.
            WS_ProfileIO.WriteSingleProfile( m_Profile );
        }

        // Runs even for an unknown ident and saves again, so a known game causes two profile
        // writes per score.
        StoreLastGamePlayed( ident );
    }

    public void SetScore( string ident, int score )
    {
        System.DateTime ct = System.DateTime.Now;

        // The public overload always uses the current time.
        SetScore(ident, score, ct);
    }

    public ScoreData[] GetScores ( string ident )
    {
        ScoreData[] retVal = null;

        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            // Returns the game's scores as an array, newest first because SetScore inserts at
            // index 0, or null when the game is unknown.
            retVal = gameInfo.scoreList.ToArray();
        }

        return retVal;
    }

    public int GetDifficultyArea( string ident )
    {
        int retVal = 0;

        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            retVal = gameInfo.dynamicDA;
        }

        // A stored 0 and an unknown game both give 2, so callers always get a nonzero area.
        if( retVal == 0 )
        {
            retVal = 2;
        }

        return retVal;
    }

    public void SetDifficultyArea( string ident, int dynamicDA )
    {
        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            gameInfo.dynamicDA = dynamicDA;
        }

        // The profile is written even when the ident matched no game.
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public int GetHighestDA( string ident )
    {
        int retVal = 0;

        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            retVal = gameInfo.highestDA;
        }

        // Same fallback as GetDifficultyArea: a stored 0 or an unknown game gives 2.
        if( retVal == 0 )
        {
            retVal = 2;
        }

        return retVal;
    }

    public void SetHighestDA( string ident, int highestDA )
    {
        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            gameInfo.highestDA = highestDA;
        }

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void SetGamePlayed( string ident )
    {
        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            // Only ever sets the flag to true; nothing in this class sets it back.
            gameInfo.played = true;
        }

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public bool GetGamePlayed( string ident )
    {
        bool retVal = false;

        GameInfo gameInfo = GameInfoByIdent( ident );

        if( gameInfo != null )
        {
            retVal = gameInfo.played;
        }

        return retVal;
    }

    public System.DateTime GetLastPlayed()
    {
        // Reads the cached last-played list at the active index, not any time stored inside the
        // profile.
        return m_LastPlayedList[ m_iActiveProfileIndex ];
    }

    public System.DateTime GetLastPlayed( int index )
    {
        // An index outside the list gives the current time instead of throwing.
        System.DateTime retVal = System.DateTime.Now;

        if( index >= 0 &&
            index < m_LastPlayedList.Count )
        {
            retVal = m_LastPlayedList[ index ];
        }

        return retVal;
    }

    public System.DateTime GetVeryLastPlayed()
    {
        // load current time
        System.DateTime veryLastPlayed = System.DateTime.Now;

        // Starts at now and keeps any earlier time, so the result is the earliest entry before
        // now, or now when the list is empty.
        foreach( System.DateTime lastPlayed in m_LastPlayedList )
        {
            if( System.DateTime.Compare( lastPlayed, veryLastPlayed) < 0 )
            {
                veryLastPlayed = lastPlayed;
            }
        }

        return veryLastPlayed;
    }

    private void LoadPlayerRankNames()
    {
        // Creates 16 entries from keys "player_rank0" to "player_rank15", one for each rank
        // GetRankByScore can return.
        m_strPlayerRankNames = new string[16];

        for( int i = 0; i < 16; i++ )
        {
            m_strPlayerRankNames[i] = HelperFunctions.GetLocalization().GetLocalized( "player_rank" + i.ToString(), "" );
        }
    }

    public UnityEngine.Texture GetPlayerRankIcon()
    {
        // GetRank returns 0 to 15, so m_PlayerRankIcons needs at least 16 entries.
        return m_PlayerRankIcons[ GetRank() ];
    }

    public UnityEngine.Texture GetBuddyRankIcon()
    {
        // Needs a loaded buddy profile, because GetRank reads its best daily score.
        return m_PlayerRankIcons[ GetBuddyRank() ];
    }

    public UnityEngine.Texture GetPlayerRankIconByRank(int rank)
    {
        // Values outside 0 to 15 are clamped, so callers may pass any rank.
        if (rank < 0)
        {
            rank = 0;
        }
        else if (rank > 15)
        {
            rank = 15;
        }

        return m_PlayerRankIcons[ rank ];
    }

    public UnityEngine.Texture GetPlayerIcon()
    {
        // The icon is stored as a number and read back as text through GetUserData("icon") before
        // being converted to an index.
        return m_PlayerIcons[ System.Convert.ToInt32( GetUserData( "icon" ) ) ];
    }

    public int GetPlayerIconIndex()
    {
        return System.Convert.ToInt32( GetUserData("icon" ) );
    }

    public string GetPlayerRankName()
    {
        return m_strPlayerRankNames[ GetRank() ];
    }

    public string GetPlayerRankName( int rankIndex )
    {
        // No clamping here, unlike GetPlayerRankIconByRank.
        return m_strPlayerRankNames[ rankIndex ];
    }

    public string GetBuddyRankName()
    {
        return m_strPlayerRankNames[ GetBuddyRank() ];
    }

    public int GetRankScore()
    {
        // The rank score is the best daily score, place 0 of the daily top three.
        return m_Profile.highscore[0].score;
    }

    public int GetRank( Profile p )
    {
        int score = p.highscore[0].score;

        return GetRankByScore( score );
    }

    public int GetRankByScore( int score )
    {
        // Walks the threshold table and keeps the last index whose threshold the score reaches,
        // stopping at the first it does not. Example: 4850 reaches 4800 at index 5 and stops at
        // 5500, giving rank 5. Any score of 9000 or more gives 15, and a negative score gives 0.
        int rank = 0;

        for( int i = 0; i < 16; i++ )
        {
            if( score < m_BrainRankTable[i] )
            {
                break;
            }

            rank = i;
        }

        if( rank >= 16 )
        {
            rank = 15;
        }

        return rank;
    }

    public int GetRank()
    {
        return GetRank( m_Profile );
    }

    public int GetBuddyRank()
    {
        return GetRank( m_BuddyProfile );
    }

    public int GetScoresToNextRank()
    {
        int rank = GetRank();
        // Distance from the best daily score to the next threshold. Example: 4850 is rank 5, so
        // 5500 − 4850 = 650. At rank 15 this reads the last table value 10000, so the result turns
        // negative once the score passes it.
        return m_BrainRankTable[ rank + 1 ] - m_Profile.highscore[0].score;
    }

    public int[] GetPossibleAwarenessQuestions()
    {
        System.Collections.Generic.List<int> idxList = new System.Collections.Generic.List<int>();

        foreach( AwarenessQuestion aq in m_Profile.m_awarenessQuestions )
        {
            // A question qualifies when its next-ask time has passed, it is not the question asked
            // last, and its idx is not 17. The returned array holds idx values, not list
            // positions.
            if( System.DateTime.Now.CompareTo(aq.askNextTime) > 0 &&
                m_Profile.m_lastAwarenessQuestionAskedIdx != aq.idx &&
                aq.idx != 17 )// last game listed is not available as awareness question
            {
                idxList.Add( aq.idx );
            }
        }

        return idxList.ToArray();
    }

    public void AwarenessQuestionAsked( int idx, bool success )
    {
        // save success
        if( success == true )
        {
            // save that awareness question was asked
            if( m_Profile.m_awarenessQuestions.Count >= idx )
            {
                // idx is treated as 1-based, so idx 1 updates list entry 0. The Count >= idx check
                // keeps idx within the list length.
                AwarenessQuestion aq = m_Profile.m_awarenessQuestions[idx - 1];

                aq.correctAnswers++;

                if( aq.repeatAlways == false )
                {
                    // Questions with repeatAlways keep their old askNextTime, so they can stay
                    // eligible in GetPossibleAwarenessQuestions.
                    aq.askNextTime = System.DateTime.Now.Add( new System.TimeSpan(30, 0, 0, 0) ); // retry in 30 days
                }
            }
        }

        if( success == true )
        {
            // The profile-wide counter counts every success, even when idx was beyond the list and
            // no question was updated. That is why it can differ from
            // GetAwarenessQuestionsCorrectAnswers.
            m_Profile.m_awarenessQuestionsCorrectCnt++;
            m_TrophyMgr.SetTrophyValue("achievementAwarenessQuestions", m_Profile.m_awarenessQuestionsCorrectCnt, false);
        }

        // save that awareness question was asked
        m_Profile.m_lastAwarenessQuestionAskedIdx = idx;

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public int GetAwarenessQuestionsCorrectAnswers()
    {
        int cnt = 0;

        foreach( AwarenessQuestion aq in m_Profile.m_awarenessQuestions )
        {
            // Sums the per-question counts, which change only for successes whose idx fell inside
            // the list.
            cnt += aq.correctAnswers;
        }

        return cnt;
    }

    public void StoreJacketColor( string color )
    {
        // The first awareness question's addInfo holds the color. With no questions nothing is
        // stored, but the profile is still written.
        if( m_Profile.m_awarenessQuestions.Count >= 1 )
        {
            m_Profile.m_awarenessQuestions[0].addInfo = color;
        }

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public string GetJacketColor()
    {
        string color = "";

        if( m_Profile.m_awarenessQuestions.Count >= 1 )
        {
            if( m_Profile.m_awarenessQuestions[0].addInfo != null )
            {
                color = m_Profile.m_awarenessQuestions[0].addInfo;
            }
        }

        return color;
    }

    private void StoreLastGamePlayed( string ident )
    {
        // last game index must be 20
        if( m_Profile.m_awarenessQuestions.Count >= 21 )
        {
            m_Profile.m_awarenessQuestions[20].addInfo = ident;
        }

        // Written even when the list is too short for the ident to be stored.
        WS_ProfileIO.WriteSingleProfile(m_Profile);
    }

    public string GetLastGamePlayed()
    {
        string ident = "";

        // last game index must be 20
        if( m_Profile.m_awarenessQuestions.Count >= 21 )
        {
            if( m_Profile.m_awarenessQuestions[20].addInfo != null )
            {
                // Returns "" when there are fewer than 21 questions or entry 20 has no addInfo.
                ident = m_Profile.m_awarenessQuestions[20].addInfo;
            }
        }
        
        return ident;
    }

    public void SectionEntered( string ident )
    {
        // Overwrites any earlier time for this section. CheckReminderAvailable compares these
        // times with the current time.
        m_Profile.m_sectionLastEntered[ ident ] = System.DateTime.Now;

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void AwarenessQuestionAsked()
    {
        // This overload stores only the time of the last awareness prompt, separate from the
        // per-question record kept by the overload with parameters.
        m_Profile.m_PAQAsked = System.DateTime.Now;

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public System.DateTime GetAwarenessQuestionAsked()
    {
        return m_Profile.m_PAQAsked;
    }

    public bool HasEnteredSection( string ident )
    {
        bool retVal = false;

        if(m_Profile.m_sectionLastEntered.ContainsKey( ident ) )
        {
            retVal = true;
        }

        return retVal;
    }

    public System.DateTime LastSectionEnterDateTime( string ident )
    {
        // MinValue means the section was never entered.
        System.DateTime retVal = System.DateTime.MinValue;

        if( HasEnteredSection( ident ) )
        {
            retVal = m_Profile.m_sectionLastEntered[ ident ];
        }

        return retVal;
    }

    public void IncWonOnlineSessions()
    {
        // This method and the four that follow it work the same way: increment the counter, pass
        // the new total to the trophy manager, then save.
        m_Profile.m_wonOnlineSessions++;

        m_TrophyMgr.SetTrophyValue("socialWonOnlineSessions", m_Profile.m_wonOnlineSessions, false);

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void IncWonHotseatSessions()
    {
        m_Profile.m_wonHotseatSessions++;

        m_TrophyMgr.SetTrophyValue("socialWonHotseatGames", m_Profile.m_wonHotseatSessions, false);

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void IncReceivedPictureMessages()
    {
        m_Profile.m_receivedPictureMessages++;

        m_TrophyMgr.SetTrophyValue("socialReceivedPicMsg", m_Profile.m_receivedPictureMessages, false);

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void IncWonDuels()
    {
        m_Profile.m_wonDuels++;

        m_TrophyMgr.SetTrophyValue("socialWonDuels", m_Profile.m_wonDuels, false);

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void IncExercisesPlayed()
    {
        m_Profile.m_exercisesPlayed++;

        m_TrophyMgr.SetTrophyValue("achievementExercises", m_Profile.m_exercisesPlayed, false);

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void IncSudokuWonCnt()
    {
        // This counter is saved but not passed to the trophy manager.
        m_Profile.m_wonSudokoGames++;

        WS_ProfileIO.WriteSingleProfile(m_Profile);
    }

    public int GetSudokuWonCnt()
    {
        return m_Profile.m_wonSudokoGames;
    }

    public int CheckReminderAvailable()
    {
        // Returns -1 when no reminder is chosen. Otherwise the first section in this fixed order
        // that was entered before, but not within the last 24 hours, picks its number; HOTSEAT and
        // MULTIPLAYER both give 5. If none qualifies, a random choice decides.
        int retVal = -1;

        // check every time
        System.DateTime ct = System.DateTime.Now;

        // A never-entered section reports MinValue, which is always earlier than yesterday. The
        // HasEnteredSection test keeps such a section from matching.
        if( System.DateTime.Compare( LastSectionEnterDateTime( "GAMESLIST" ), ct.AddDays( -1 ) ) < 0 &&
            HasEnteredSection( "GAMESLIST" ) )
        {
            retVal = 3;
        }
        else if ( System.DateTime.Compare( LastSectionEnterDateTime( "TROPHYROOM" ), ct.AddDays( -1 ) ) < 0 &&
                  HasEnteredSection( "TROPHYROOM" ) )
        {
            retVal = 6;
        }
        else if ( System.DateTime.Compare( LastSectionEnterDateTime( "HIGHSCORES" ), ct.AddDays( -1 ) ) < 0 &&
                  HasEnteredSection( "HIGHSCORES" ) )
        {
            retVal = 7;
        }
        else if ( System.DateTime.Compare( LastSectionEnterDateTime( "PLAYERSTATS" ), ct.AddDays( -1 ) ) < 0 &&
                  HasEnteredSection( "PLAYERSTATS" ) )
        {
            retVal = 2;
        }
        else if ( System.DateTime.Compare( LastSectionEnterDateTime( "HOTSEAT" ), ct.AddDays( -1 ) ) < 0 &&
                  HasEnteredSection( "HOTSEAT" ) )
        {
            retVal = 5;
        }
        else if ( System.DateTime.Compare( LastSectionEnterDateTime( "MULTIPLAYER" ), ct.AddDays( -1 ) ) < 0 &&
                  HasEnteredSection( "MULTIPLAYER" ) )
        {
            retVal = 5;
        }
        else
        {
            // Values above 50 lead to 1, and all others to 0, unless the checks below change the
            // result to -1.
            int rndNumber = HelperFunctions.GetRandomNumber( 0, 100 );
            if ( rndNumber > 50 )
            {
                retVal = 1;

                // At rank 14 the result changes from 1 to -1.
                if( GetRank() == 14 )
                {
                    retVal = -1;
                }
            }
            else
            {
                retVal = 0;

                UnityEngine.GameObject controlCenterObj = HelperFunctions.GetControlCenterObj();
                WS_ControlCenter controlCenter = null;
                if( controlCenterObj != null )
                {
                    // Looks up the component by type name. If the control center object or
                    // component is missing, the result stays 0.
                    controlCenter = (WS_ControlCenter)controlCenterObj.GetComponent( "WS_ControlCenter" );
                }

                if( controlCenter != null &&
                    controlCenter.m_ResultScreen.NeededGamesToUnlockNext() == 0 )
                {
                    retVal = -1;
                }
            }
        }

        return retVal;
    }

    public void SetGameStats( string gameIdent, int[] alltime, int[] last4Weeks, int[] last7Days )
    {
        // Stores the given array references for this game ident and replaces any earlier arrays.
        m_Profile.m_statGameAlltime[gameIdent] = alltime;
        m_Profile.m_statGameLast4Weeks[gameIdent] = last4Weeks;
        m_Profile.m_statGameLast7Days[gameIdent] = last7Days;

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void SetCapacityStats( int[] alltime, int[] current )
    {
        m_Profile.m_statCapAlltime = alltime;
        m_Profile.m_statCapCurrent = current;

        // save profile
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public int[] GetGameStatsAlltime( string gameIdent )
    {
        int[] retVal = null;

        if( m_Profile.m_statGameAlltime.ContainsKey( gameIdent ) )
        {
            retVal = m_Profile.m_statGameAlltime[ gameIdent ];
        }
        else
        {
            // A missing game gives a new zero-filled array of length 10, or 4 and 7 in the two
            // getters below. These arrays are not stored in the profile.
            retVal = new int[10];
        }

        return retVal;
    }

    public int[] GetGameStatsLast4Weeks( string gameIdent )
    {
        int[] retVal = null;

        if( m_Profile.m_statGameLast4Weeks.ContainsKey( gameIdent ) )
        {
            retVal = m_Profile.m_statGameLast4Weeks[ gameIdent ];
        }
        else
        {
            retVal = new int[4];
        }

        return retVal;
    }

    public int[] GetGameStatsLast7Days( string gameIdent )
    {
        int[] retVal = null;

        if( m_Profile.m_statGameLast7Days.ContainsKey( gameIdent ) )
        {
            retVal = m_Profile.m_statGameLast7Days[ gameIdent ];
        }
        else
        {
            retVal = new int[7];
        }

        return retVal;
    }

    public int[] GetCapacityStatsAlltime()
    {
        return m_Profile.m_statCapAlltime;
    }

    public int[] GetCapacityStatsCurrent()
    {
        return m_Profile.m_statCapCurrent;
    }

    public static void StoreGeneralSetting( string key, string value )
    {
        // Loads the settings from file on first use and falls back to an empty dictionary. The
        // field is static, so the cache is shared by every instance and profile. Changes stay in
        // memory until WriteGeneralSettingsToFile runs.
        if( m_GeneralSettings == null )
        {
            m_GeneralSettings = WS_ProfileIO.LoadGeneralSettings();

            if( m_GeneralSettings == null )
            {
                m_GeneralSettings = new System.Collections.Generic.Dictionary<string, string>();
            }
            
        }

        m_GeneralSettings[key] = value;
    }

    public static void WriteGeneralSettingsToFile()
    {
        // Writes whatever is cached. Before any load or store the field is still null.
        WS_ProfileIO.StoreGeneralSettings( m_GeneralSettings );
    }

    public static string GetGeneralSetting( string key  )
    {
        string retVal = "";
        if( m_GeneralSettings == null )
        {
            // Unlike StoreGeneralSetting, there is no empty-dictionary fallback here. A null load
            // leaves the field null, so the method returns "" and the next call tries the file
            // again.
            m_GeneralSettings = WS_ProfileIO.LoadGeneralSettings();
        }

        if( m_GeneralSettings != null &&
            m_GeneralSettings.ContainsKey( key ) )
        {
            retVal =  m_GeneralSettings[ key ];
        }

        return retVal;
    }

    public void GamePlayed()
    {
        m_Profile.m_GamePlayed.Add( System.DateTime.Now );

        // only hold the last ten entries
        if( m_Profile.m_GamePlayed.Count > 10 )
        {
            // New times are appended at the end, so removing index 0 drops the oldest one.
            m_Profile.m_GamePlayed.RemoveAt( 0 );
        }

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public System.DateTime[] GetGamePlayed()
    {
        return m_Profile.m_GamePlayed.ToArray();
    }

    // get a buddy object by the buddy name
    private Buddy GetBuddyByName( string name )
    {
        // Returns the first buddy whose name matches exactly, or null.
        Buddy retVal = null;

        foreach( Buddy buddy in m_Profile.m_buddies )
        {
            if( buddy.name == name )
            {
                retVal = buddy;
                break;
            }
        }

        return retVal;
    }

    public void SetActiveBuddyProfile( string strProfile )
    {
        Buddy buddy = GetBuddyByName( strProfile );

        if( buddy != null)
        {
            // load profile file
            string filename = WS_ProfileHelper.PROFILES_DIR + m_Profile.m_name + "/" + buddy.filename;

            // Buddy files are stored in a folder named after the active profile's m_name under
            // PROFILES_DIR, using the file name chosen in BuddyInvitationAccepted.
            m_BuddyProfile = WS_ProfileIO.LoadProfileFile( filename );

            if( m_BuddyProfile == null )
            {
                UnityEngine.Debug.LogError( "Could not load buddy profile " + strProfile );
            }
        }
        else
        {
            // An unknown buddy sets m_BuddyProfile to null, although it starts as an empty
            // Profile. Buddy getters that do not test for null need a successful load first.
            m_BuddyProfile = null;
            UnityEngine.Debug.LogError( "Could not load buddy profile " + strProfile );
        }
    }

    public string GetBuddyData( string strIdent )
    {
        string retVal = "";

        if( m_BuddyProfile != null )
        {
            retVal = GetPersonalData( m_BuddyProfile, strIdent );

            // Unknown idents come back as "" here, not null as in GetUserData.
            if( retVal == null )
            {
                retVal = "";
            }
        }

        return retVal;
    }

    public int GetBuddyTrophyCount()
    {
        // Reads m_BuddyProfile directly, so a buddy must be loaded.
        int cnt = m_BuddyProfile.m_achievedTrophiesBronze.Count + m_BuddyProfile.m_achievedTrophiesSilver.Count + m_BuddyProfile.m_achievedTrophiesGold.Count;

        return cnt;
    }

     public ScoreData GetBuddyDailyHighscore( int index )
    {
        return m_BuddyProfile.highscore[ index ];
    }

    public void SetBuddyFeatureOn()
    {
        // Changed in memory only; the next method that writes the profile stores it.
        m_Profile.m_bBuddyFeatureOn = true;
    }

    public bool IsBuddyFeatureOn()
    {
        return m_Profile.m_bBuddyFeatureOn;
    }

    public void BuddyListInvitationReceived( string name, int buddyIcon )
    {
        // An invitation received without a user id stores "".
        BuddyListInvitationReceived( name, buddyIcon, "" );
    }

    public void BuddyListInvitationReceived( string name, int buddyIcon, string buddyUserId )
    {
        // The flag means nothing new is added. It is set when an invitation from this name already
        // exists, whose date is then refreshed, or when the name is already a buddy. The profile
        // is saved in every case.
        bool bBuddyInvitationPresent = false;

        // if buddy invitation is present, update its date
        foreach( BuddyInvitation buddyInv in m_Profile.m_buddyInvitations )
        {
            if( buddyInv.buddyName == name )
            {
                // Only the date is refreshed; the icon and user id keep the values from the first
                // invitation.
                buddyInv.invitationDate = System.DateTime.Now;
                bBuddyInvitationPresent = true;
                break;
            }
        }

        // if buddy already exists and we get an invitation from him/her,
        // dont create an invitation structure item
        if( bBuddyInvitationPresent == false )
        {
            for( int i = 0; i < GetBuddyCount(); i++ )
            {
                if( GetBuddyName( i ) == name )
                {
                    bBuddyInvitationPresent = true;
                    break;
                }
            }
        }

        if( bBuddyInvitationPresent == false )
        {
            BuddyInvitation buddyInv = new BuddyInvitation( name, buddyIcon, System.DateTime.Now, buddyUserId );

            m_Profile.m_buddyInvitations.Add( buddyInv );
        }

        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public string GetInvitedBuddyUserId( string name )
    {
        string retVal = "";

        foreach( BuddyInvitation buddyInv in m_Profile.m_buddyInvitations )
        {
            if( buddyInv.buddyName == name )
            {
                // Returns the user id of the first invitation with this name, or "" when there is
                // none.
                retVal = buddyInv.buddyUserId;
                break;
            }
        }

        return retVal;
    }

    public int GetBuddyListInvitationCount()
    {
        return m_Profile.m_buddyInvitations.Count;
    }

    public string GetBuddyListInvitationBuddyName(int invitation)
    {
        string retVal = "";

        // An index at or past the end gives "". The icon and date getters below give icon 0 and
        // MinValue in that case.
        if( m_Profile.m_buddyInvitations.Count > invitation )
        {
            retVal = m_Profile.m_buddyInvitations[invitation].buddyName;
        }

        return retVal;
    }

    public UnityEngine.Texture GetBuddyListInvitationBuddyIcon(int invitation)
    {
        int iconIdx = 0;

        if( m_Profile.m_buddyInvitations.Count > invitation )
        {
            iconIdx = m_Profile.m_buddyInvitations[invitation].buddyIcon;
        }

        // Index 0 is the default icon when no invitation exists at that index.
        return m_PlayerIcons[iconIdx];
    }

    public System.DateTime GetBuddyListInvitationDate(int invitation)
    {
        System.DateTime retVal = System.DateTime.MinValue;

        if( m_Profile.m_buddyInvitations.Count > invitation )
        {
            retVal = m_Profile.m_buddyInvitations[invitation].invitationDate;
        }

        return retVal;
    }

    public void BuddyInvitationAccepted(string buddyName, string buddyUserId)
    {
        // search for the buddy
        BuddyInvitation invitation = null;
        // Finds the first invitation with this name. If there is none, the buddy is still added
        // and nothing is removed.
        foreach( BuddyInvitation buddy in m_Profile.m_buddyInvitations )
        {
            if( buddy.buddyName == buddyName )
            {
                invitation = buddy;
                break;
            }
        }

        // buddy file name player_buddy + number
        string filename = "buddy";
        // Picks the first file name neither in the profile's folder nor given to a buddy whose
        // file has not arrived yet. The first loop pass builds
        // buddy000 again, because cnt2 starts at 0. With buddy000 and buddy001 present, the loop
        // ends at buddy002. From 1000 on, the number has four digits.
        string fullname = filename + "000.sav";

        int cnt2 = 0;
        while( System.IO.File.Exists( WS_ProfileHelper.PROFILES_DIR + m_Profile.m_name + "/" + fullname) ||
               m_Profile.m_buddies.Exists( b => b.filename == fullname ) )
        {
            string buddyNumber = "";

            // slightly primitive way of three digit numbers
            buddyNumber += ( cnt2 < 100 ) ? "0" : "";
            // Pads the number to three digits: 7 gives "007", 42 gives "042", and 123 stays "123".
            buddyNumber += ( cnt2 < 10 ) ? "0" : "";
            buddyNumber += cnt2.ToString();

            fullname = filename + buddyNumber + ".sav";

            cnt2++;
        }

		// create buddy object
        Buddy newBuddy = new Buddy(buddyName, 0, fullname, buddyUserId);

		// save in profile
		m_Profile.m_buddies.Add( newBuddy );

        // The trophy manager gets the buddy count after the new buddy is added.
        m_TrophyMgr.SetTrophyValue("socialBuddyCnt", m_Profile.m_buddies.Count, false);

        if( invitation != null )
        {
		    // Removed only when a matching invitation was found, so an accepted invitation leaves
		    // the invitation list.
		    m_Profile.m_buddyInvitations.Remove( invitation );
        }

		// save profile to disk
		WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public void UpdateBuddyProfile(string buddyName, string profile)
    {
        // search for buddy and get the filename
        Buddy buddyObj = GetBuddyByName(buddyName);

        // save profile to its filename
        if (buddyObj != null)
        {
            string filename = WS_ProfileHelper.PROFILES_DIR + m_Profile.m_name + "/" + buddyObj.filename;

            // FileMode.Create creates the file or truncates an existing one, and StreamWriter
            // writes the text as UTF-8. An unknown buddy name writes nothing.
            System.IO.FileStream fs = new System.IO.FileStream( filename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite );
            System.IO.StreamWriter sw = new System.IO.StreamWriter( fs );
            sw.Write( profile );
            sw.Close();
            fs.Close();
        }
    }

    public void UpdateBuddyProfile(string buddyName, sbyte[] profile)
    {
        // search for buddy and get the filename
        Buddy buddyObj = GetBuddyByName(buddyName);

        // save profile to its filename
        if (buddyObj != null)
        {
            string filename = WS_ProfileHelper.PROFILES_DIR + m_Profile.m_name + "/" + buddyObj.filename;

            System.IO.FileStream fs = new System.IO.FileStream( filename, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite );
            System.IO.BinaryWriter sw = new System.IO.BinaryWriter( fs );

            // Each sbyte is written as a single byte, so the file length equals the array length.
            foreach(sbyte bt in profile)
            {
                sw.Write( bt );
            }
            sw.Flush();
            sw.Close();
            fs.Close();
        }
    }

    public string GetBuddyUserId(string strName)
    {
        Buddy buddyObj = GetBuddyByName(strName);
        if( buddyObj == null )
        {
            // empty userid
            return "";
        }

        return buddyObj.userId;
    }

    /// <summary>
    /// get the userid of the buddy profile which is loaded actually.
    /// buddyname must be the same as the loaded buddy profile name
    /// </summary>
    /// <returns></returns>
    public string GetBuddyUserId()
    {
        // Looks up the buddy by the m_name inside the loaded buddy file, so that name must match
        // the name in the buddy list. A buddy profile must be loaded.
        Buddy buddyObj = GetBuddyByName(m_BuddyProfile.m_name);
        if( buddyObj == null )
        {
            // empty userid
            UnityEngine.Debug.LogError( "Buddy profile not found : " + m_BuddyProfile.m_name );
            return "";
        }

        return buddyObj.userId;
    }
    public string GetPublicProfile()
    {
        string retVal = "";

        // load public profile file
        string publicProfileFileName = WS_ProfileIO.GetPublicProfileFileName( m_Profile.m_name );
        // FileMode.Open throws when the public profile file does not exist. The whole file is
        // returned as text.
        System.IO.FileStream fsPub = new System.IO.FileStream( publicProfileFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
        System.IO.StreamReader srPub = new System.IO.StreamReader( fsPub );
        retVal = srPub.ReadToEnd();
        srPub.Close();
        fsPub.Close();

        return retVal;
    }

    public sbyte[] GetPublicProfileBin()
    {
        string publicProfileFileName = WS_ProfileIO.GetPublicProfileFileName( m_Profile.m_name );

        System.IO.FileInfo f = new System.IO.FileInfo( publicProfileFileName );
        System.IO.FileStream fsPub = new System.IO.FileStream( publicProfileFileName,
                                                               System.IO.FileMode.Open,
                                                               System.IO.FileAccess.Read );

        System.IO.BinaryReader srPub = new System.IO.BinaryReader( fsPub );
        // The buffer is sized from the file length taken before the file is opened, and the file
        // is read one signed byte at a time.
        sbyte[] retVal = new sbyte[ f.Length ];
        for (int i = 0; i < f.Length; i++)
        {
            retVal[i] = srPub.ReadSByte();
        }

        srPub.Close();
        fsPub.Close();

        return retVal;
    }

    public void BuddyInvitationDenied( string name )
    {
        // search for the buddy invitation
        foreach(BuddyInvitation buddy in m_Profile.m_buddyInvitations)
        {
            if( buddy.buddyName == name )
            {
                // The break right after Remove stops the foreach before the enumerator moves on
                // over the changed list; without it, the next iteration would throw
                // InvalidOperationException. Nothing is saved when no invitation matches.
                m_Profile.m_buddyInvitations.Remove( buddy );

                // save profile to disk
                WS_ProfileIO.WriteSingleProfile( m_Profile );

                break;
            }
        }
    }

    public void BuddyDeleted( string name )
    {
        // search for the buddy
        foreach(Buddy buddy in m_Profile.m_buddies)
        {
            if( buddy.name == name )
            {
                // delete buddy profile file
                string filename = WS_ProfileHelper.PROFILES_DIR + m_Profile.m_name + "/" + buddy.filename;
                // The file is deleted only if it exists. The buddy is removed and the profile
                // saved either way.
                if( System.IO.File.Exists( filename ))
                {
                    System.IO.File.Delete( filename );
                }

                // As in BuddyInvitationDenied, the break below ends the foreach right after the
                // list changes.
                m_Profile.m_buddies.Remove( buddy );

                // save profile to disk
                WS_ProfileIO.WriteSingleProfile( m_Profile );

                break;
            }
        }
    }

    public int GetBuddyCount()
    {
        return m_Profile.m_buddies.Count;
    }

    public string GetBuddyName( int idx )
    {
        string retVal = "";

        // An index at or past the end gives "", and GetBuddyIcon below gives 0.
        if(idx<m_Profile.m_buddies.Count)
        {
            retVal = m_Profile.m_buddies[ idx ].name;
        }

        return retVal;
    }

    public int GetBuddyIcon( int idx )
    {
        int retVal = 0;

        if(idx<m_Profile.m_buddies.Count)
        {
            retVal = m_Profile.m_buddies[ idx ].icon;
        }

        return retVal;
    }

    public UnityEngine.Texture GetActiveBuddyIcon()
    {
        int iconIdx = 0;

        // A null buddy profile falls back to icon 0.
        if( m_BuddyProfile != null)
        {
            iconIdx = m_BuddyProfile.m_playericon;
        }

        return m_PlayerIcons[ iconIdx ];
    }

    public int[] GetBuddyGameStatsAlltime( string gameIdent )
    {
        int[] retVal = null;

        // These buddy stat getters follow the player versions: missing games give new zero-filled
        // arrays of length 10, 4 or 7. They need a loaded buddy profile.
        if( m_BuddyProfile.m_statGameAlltime.ContainsKey( gameIdent ) )
        {
            retVal = m_BuddyProfile.m_statGameAlltime[ gameIdent ];
        }
        else
        {
            retVal = new int[10];
        }

        return retVal;
    }

    public int[] GetBuddyGameStatsLast4Weeks( string gameIdent )
    {
        int[] retVal = null;

        if( m_BuddyProfile.m_statGameLast4Weeks.ContainsKey( gameIdent ) )
        {
            retVal = m_BuddyProfile.m_statGameLast4Weeks[ gameIdent ];
        }
        else
        {
            retVal = new int[4];
        }

        return retVal;
    }

    public int[] GetBuddyGameStatsLast7Days( string gameIdent )
    {
        int[] retVal = null;

        if( m_BuddyProfile.m_statGameLast7Days.ContainsKey( gameIdent ) )
        {
            retVal = m_BuddyProfile.m_statGameLast7Days[ gameIdent ];
        }
        else
        {
            retVal = new int[7];
        }

        return retVal;
    }

    public int[] GetBuddyCapacityStatsAlltime()
    {
        return m_BuddyProfile.m_statCapAlltime;
    }

    public int[] GetBuddyCapacityStatsCurrent()
    {
        return m_BuddyProfile.m_statCapCurrent;
    }

    public ScoreData[] GetBuddyTopScores( string strIdent)
    {
        if( m_BuddyProfile.m_isTemporary )
        {
            ScoreData[] dummy = new ScoreData[3];
            for (int i = 0; i < dummy.Length; i++)
            {
                dummy[i].score = 999999;
            }

            return dummy;
        }

        // Buddy scores come from m_GameHighscores, matched by the ident plus "_highscore", not
        // from GameInfo.top3. Only place 0 receives a score and date. The method returns null when
        // no entry matches.
        foreach( GameHighscore gameHigh in m_BuddyProfile.m_GameHighscores )
        {
            if( gameHigh.m_Id.Equals( strIdent + "_highscore" ) )
            {
                ScoreData[] top3Scores = new ScoreData[3];
                top3Scores[0].score = gameHigh.m_iHighscore;
                top3Scores[0].datum = gameHigh.m_Date;

                return top3Scores;
            }
        }

        return null;
    }

    public void GetServerLoginData( ref string username, ref string password )
    {
        // Null fields become "", so both ref outputs are never null.
        username = m_Profile.m_serverUsername;

        if( username == null )
        {
            username = "";
        }

        password = m_Profile.m_serverPassword;

        if( password == null )
        {
            password = "";
        }
    }

    public void SetServerLoginData( string username, string password )
    {
        m_Profile.m_serverUsername = username;
        // Both values are stored in the profile and saved at once.
        m_Profile.m_serverPassword = password;

        // save profile 
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public bool isOnlineChallengeAvailable()
    {
        // Any non-null ident counts as available, including "", which the getter below returns in
        // the same form as null.
        return m_Profile.m_onlineChallengeAvailableIdent != null;
    }

    public string getOnlineChallengeAvailableIdent()
    {
        string returnVal = m_Profile.m_onlineChallengeAvailableIdent;

        return returnVal != null ? returnVal : "";
    }
    public void setOnlineChallengeAvailable( string ident )
    {
        m_Profile.m_onlineChallengeAvailableIdent = ident;

        // save profile 
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public bool isOnlineChallengeWaitingForResult()
    {
        // True until the method below clears the ident.
        return m_Profile.m_onlineChallengeResultIdent != null;
    }

    public void incOnlineChallengePlayed()
    {
        m_Profile.m_onlineChallengesPlayed++;

        m_TrophyMgr.SetTrophyValue("socialParticipatedOnlineChallenges", m_Profile.m_onlineChallengesPlayed, false);

        // save profile 
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }
    public void etOnlineChallengeWaitingForResultOff()
    {
        // Cleared in memory only; the next method that writes the profile stores it.
        // SetOnlineChallengeResultAvailable below is not saved either.
        m_Profile.m_onlineChallengeResultIdent = null;
    }

    public void SetOnlineChallengeResultAvailable( bool available )
    {
        m_Profile.m_onlineChallengeResultAvailable = available;
    }

    public bool GetOnlineChallengeResultAvailable()
    {
        return m_Profile.m_onlineChallengeResultAvailable;
    }

    public void storeOnlineChallengeData( string key, string value )
    {
        // Overwrites any earlier value for the key and saves at once.
        m_Profile.m_onlineChallengeData[key] = value;

        // save profile 
        WS_ProfileIO.WriteSingleProfile( m_Profile );
    }

    public string loadOnlineChallengeData( string key )
    {
        string strReturn = "";

        if( m_Profile.m_onlineChallengeData.ContainsKey( key ) )
        {
            strReturn = m_Profile.m_onlineChallengeData[key];
        }

        return strReturn;
    }

    /// <summary>
    /// Check if a new online news is available
    /// </summary>
    /// <returns>True if there is a new news</returns>
    public bool IsNewOnlineNewsAvailable()
    {
        bool retVal = false;

        // Reads the news file on every call. When its hash differs from the cached one, the news
        // is cached and true is returned, so later calls return false until the file changes
        // again.
        OnlineNews news = WS_ProfileIO.ReadOnlineNewsFile();
        if( news.hash != m_currentOnlineNews.hash )
        {
            m_currentOnlineNews = news;

            retVal = true;
        }

        return retVal;
    }

    /// <summary>
    /// Get the headline of the downloaded news
    /// </summary>
    /// <returns>Headline</returns>
    public string GetOnlineNewsHeadline()
    {
        // Returns the cached headline; the text getter below also reads the cache. Both change
        // only when IsNewOnlineNewsAvailable finds a new hash.
        return m_currentOnlineNews.headline;
    }

    /// <summary>
    /// Get the text of the downloaded news
    /// </summary>
    /// <returns>News text</returns>
    public string GetOnlineNewsText()
    {
        return m_currentOnlineNews.text;
    }

}
