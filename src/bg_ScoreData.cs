/// <summary>
/// One game's totals. A struct, so a game's fresh totals start at zero without being created.
/// </summary>
public struct bg_ScoreData
{
    public int iFailedTaskPenalty;
    public int iFailedTasks;
    public int iCorrectTasks;
    public int iCorrectTaskPoints;
    public int iTimeBonus;
    public int iTotalScore;
    public float fTimeUsed;
}
