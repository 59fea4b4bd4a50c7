using System.Collections.Generic;

/// <summary>
/// Keeps which sounds play. There is no audio device: a sound plays from Play until StopSound.
/// </summary>
public static class SoundManager
{
    private static HashSet<string> s_Playing = new HashSet<string>();

    public static void Play( string strSound )
    {
        Play( strSound, false );
    }

    public static void Play( string strSound, bool bLoop )
    {
        s_Playing.Add( strSound );
    }

    public static void StopSound( string strSound )
    {
        s_Playing.Remove( strSound );
    }
}
