using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// The start as a player meets it: each test builds it anew, with its profiles in a fresh
/// temporary folder, and gives it the player's commands.
/// </summary>
public abstract class PlayTest : System.IDisposable
{
    protected PlayTest()
    {
        WS_ProfileHelper.PROFILES_DIR = Directory.CreateTempSubdirectory( "profiles" ).FullName + "/";
        ForgetGeneralSettings();
        StartScene.Build( new string[ 0 ] );
    }

    // The general settings as a new run has them: not yet read from the profiles folder.
    protected static void ForgetGeneralSettings()
    {
        typeof( WS_ProfileHandler ).GetField( "m_GeneralSettings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static ).SetValue( null, null );
    }

    public void Dispose()
    {
        Directory.Delete( WS_ProfileHelper.PROFILES_DIR, true );
    }

    protected string Do( params string[] commands )
    {
        StringWriter output = new StringWriter();
        foreach( string strCommand in commands )
        {
            StartScene.Execute( strCommand, output );
        }
        return output.ToString();
    }

    protected List<string> Show()
    {
        return StartScene.Show();
    }

    protected bool Shows( string strText )
    {
        return Show().Exists( line => line.Contains( strText ) );
    }

    protected void StartGame( string strIdent )
    {
        Do( "click Robo", "click " + strIdent );
    }

    // A number typed on a game's numpad: the buttons of its digits clicked in turn.
    protected void Type( int iAnswer )
    {
        foreach( char cDigit in iAnswer.ToString() )
        {
            Do( "click " + cDigit );
        }
        Do( "wait 0.2" );
    }

    // The buttons the numbers name (as click finds them), clicked in turn.
    protected void Click( IEnumerable<int> numbers )
    {
        foreach( int i in numbers )
        {
            Do( "click " + i );
        }
        Do( "wait 0.1" );
    }
}
