using UnityEngine;

/// <summary>
/// On the text of a Sudoku box: whether the player may write into it (false for the given digits
/// and the hinted ones).
/// </summary>
public class FieldText : MonoBehaviour
{
    public bool m_bIsWritable = true;

    public void SetIsWritable( bool bIsWritable )
    {
        m_bIsWritable = bIsWritable;
    }
}
