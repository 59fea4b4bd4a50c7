/// <summary>
/// A buddy's best score in one game, as the buddy's public profile holds it (m_Id is
/// "&lt;ident&gt;_highscore").
/// </summary>
public class GameHighscore
{
    public string m_Id;
    public int m_iHighscore;
    public System.DateTime m_Date;
}
