using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The camera's image effects, switched on and off from the start as the editor would.
/// </summary>
public class ImageEffectTests : PlayTest
{
    private static T Effect<T>() where T : Component
    {
        return GameObject.Find( "Main Camera" ).GetComponent<T>();
    }

    [Fact]
    public void SepiaBlitsTheCameraImageToTheScreenThroughItsMaterial()
    {
        Do( "effect sepia on" );
        var blit = Assert.Single( Graphics.s_Blits );
        Assert.Same( Effect<SepiaToneEffect>().shader, blit.material.shader );
        Assert.Same( blit.source, blit.material.mainTexture );
        Assert.Equal( "Main Camera", blit.source.name );
        Assert.Null( blit.destination );
    }

    [Fact]
    public void TwirlMaterialHoldsTheComponentsAngleCenterAndRadius()
    {
        Do( "effect twirl on" );
        Assert.True( Shows( "image effect twirl: Main Camera -> screen angle=50.0 center=(0.5, 0.5) radius=(0.3, 0.3)" ) );

        Effect<TwirlEffect>().angle = -90f;
        Effect<TwirlEffect>().center = new Vector2( 0.2f, 0.7f );
        Do( "wait 0.05" );
        Assert.True( Shows( "image effect twirl: Main Camera -> screen angle=-90.0 center=(0.2, 0.7) radius=(0.3, 0.3)" ) );
    }

    // Each effect takes the image the one before it made; the last draws to the screen.
    [Fact]
    public void VortexAfterSepiaAndTwirlEachRunsWithItsOwnMaterial()
    {
        Do( "effect sepia on", "effect twirl on", "effect vortex on" );
        Assert.Equal( new[] {
            "image effect sepia: Main Camera -> Main Camera 1",
            "image effect twirl: Main Camera 1 -> Main Camera 2 angle=50.0 center=(0.5, 0.5) radius=(0.3, 0.3)",
            "image effect vortex: Main Camera 2 -> screen angle=50.0 center=(0.5, 0.5) radius=(0.4, 0.4)" },
            Show().FindAll( line => line.StartsWith( "image effect" ) ) );
        Assert.Equal( 3, Graphics.s_Blits.Select( blit => blit.material ).Distinct().Count() );
    }

    // Off destroys the material, on again builds a new one; a shader the machine cannot run
    // switches its effect off at Start.
    [Fact]
    public void OffDestroysTheMaterialOnBuildsANewOneAndAnUnsupportedShaderSwitchesOff()
    {
        Do( "effect vortex on" );
        Material first = Graphics.s_Blits[ 0 ].material;
        Do( "effect vortex off" );
        Assert.True( first == null );
        Assert.Empty( Graphics.s_Blits );

        Do( "effect vortex on" );
        Assert.NotSame( first, Graphics.s_Blits[ 0 ].material );
        Assert.True( Shows( "image effect vortex: Main Camera -> screen angle=50.0 center=(0.5, 0.5) radius=(0.4, 0.4)" ) );

        Effect<SepiaToneEffect>().shader.isSupported = false;
        Do( "effect sepia on" );
        Assert.False( Effect<SepiaToneEffect>().enabled );
        Assert.Single( Graphics.s_Blits );
    }
}
