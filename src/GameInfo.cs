using System.Collections.Generic;

/// <summary>
/// A player's record of one game: available or not (locked == true means available), its top 3,
/// every score newest first, the difficulty area reached and the highest one, and whether it was
/// played.
/// </summary>
public class GameInfo
{
    public string id;
    public string cat;
    public int highscore;
    public bool locked;
    public int dynamicDA;
    public int highestDA;
    public bool played;
    public ScoreData[] top3 = new ScoreData[ 3 ];
    public List<ScoreData> scoreList = new List<ScoreData>();

    public GameInfo( string id, string cat, int highscore, bool locked, int dynamicDA, int highestDA, bool played )
    {
        this.id = id;
        this.cat = cat;
        this.highscore = highscore;
        this.locked = locked;
        this.dynamicDA = dynamicDA;
        this.highestDA = highestDA;
        this.played = played;
    }
}
