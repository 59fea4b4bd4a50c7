/// <summary>
/// One dated score. A struct, so a fresh array of them holds zero scores without being filled.
/// </summary>
public struct ScoreData
{
    public System.DateTime datum;
    public int score;

    public ScoreData( System.DateTime datum, int score )
    {
        this.datum = datum;
        this.score = score;
    }
}
