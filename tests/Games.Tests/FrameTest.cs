using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// Plays a game step by step, looking at the screen after each step, for games whose challenge is
/// shown as it runs (races, throws, walks, countdowns).
/// </summary>
public abstract class FrameTest : PlayTest
{
    // Hands the screen to observe every fStep seconds until it answers true (at most two minutes).
    protected List<string> Until( Func<List<string>, bool> observe, float fStep = 0.05f )
    {
        for( float t = 0f; t < 120f; t += fStep )
        {
            List<string> screen = Show();
            if( observe( screen ) )
            {
                return screen;
            }
            Do( "wait " + fStep.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
        }
        Assert.Fail( "the screen never showed what was awaited" );
        return null;
    }

    // After an answer: the icon it gave.
    protected bool ShowsIcon( bool bRight )
    {
        return Shows( "object m_RightWrongIcon: " + ( bRight ? "m_TexSuccess" : "m_TexFailed" ) );
    }

    // The score after the last challenge, back in the menu.
    protected void AssertScoredAndBackInMenu()
    {
        Do( "wait 3" );
        Assert.True( Shows( "text m_ResultScreen: \"Score: " ) );
        Assert.Contains( "state: CS_MENU WS_LOCAL_SESSION", Show() );
    }
}
