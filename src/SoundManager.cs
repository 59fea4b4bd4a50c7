/// <summary>
/// Plays the app's sounds. There is no audio device: a sound is asked for and nothing plays.
/// </summary>
public static class SoundManager
{
    public static void Play( string strSound )
    {
        Play( strSound, false );
    }

    public static void Play( string strSound, bool bLoop )
    {
    }

    public static void StopSound( string strSound )
    {
    }
}
