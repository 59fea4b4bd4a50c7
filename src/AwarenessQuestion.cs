using System.Collections.Generic;

/// <summary>
/// A question about the player's own day (idx from 1), when it may be asked next, how often it was
/// answered right, and what it needs to remember (entry 1: the jacket colour, entry 21: the last
/// game played). Those two change from day to day, so they are always asked again.
/// </summary>
public class AwarenessQuestion
{
    private const int QUESTION_COUNT = 21;

    public int idx;
    public System.DateTime askNextTime;
    public int correctAnswers;
    public bool repeatAlways;
    public string addInfo;

    public static List<AwarenessQuestion> GetDefaultAwarenessQuestions()
    {
        List<AwarenessQuestion> questions = new List<AwarenessQuestion>();
        for( int i = 1; i <= QUESTION_COUNT; i++ )
        {
            AwarenessQuestion aq = new AwarenessQuestion();
            aq.idx = i;
            aq.askNextTime = System.DateTime.Now;
            aq.repeatAlways = ( i == 1 || i == QUESTION_COUNT );
            questions.Add( aq );
        }
        return questions;
    }
}
