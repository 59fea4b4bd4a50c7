using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// The start as a player meets it: each test builds it anew and gives it the player's commands.
/// </summary>
public abstract class PlayTest
{
    protected PlayTest()
    {
        StartScene.Build( new string[ 0 ] );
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
}
