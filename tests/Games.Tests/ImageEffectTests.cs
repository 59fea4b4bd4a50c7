using Xunit;

/// <summary>
/// The camera's image effects, switched on and off from the start as the editor would.
/// </summary>
public class ImageEffectTests : PlayTest
{
    // Each effect switched on is blitted with the values of its own fields, taking the image the
    // one before it made; the last draws to the screen. Switched off, nothing is blitted.
    [Fact]
    public void EachEffectOnIsBlittedWithItsOwnValuesAndOffNothing()
    {
        Do( "effect sepia on", "effect twirl on", "effect vortex on" );
        Assert.Equal( new[] {
            "image effect sepia: Main Camera -> Main Camera 1",
            "image effect twirl: Main Camera 1 -> Main Camera 2 angle=50.0 center=(0.5, 0.5) radius=(0.3, 0.3)",
            "image effect vortex: Main Camera 2 -> screen angle=50.0 center=(0.5, 0.5) radius=(0.4, 0.4)" },
            Show().FindAll( line => line.StartsWith( "image effect" ) ) );

        Do( "effect sepia off", "effect twirl off", "effect vortex off" );
        Assert.DoesNotContain( Show(), line => line.StartsWith( "image effect" ) );
    }
}
