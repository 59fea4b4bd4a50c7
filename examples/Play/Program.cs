using System;

/// <summary>
/// Starts the app and reads the player's commands from standard input, typed or piped.
/// </summary>
public static class Program
{
    public static void Main( string[] args )
    {
        StartScene.Build( args );
        Console.WriteLine( "commands: click NAME, hover NAME, leave NAME, type TEXT, wait SECONDS, effect NAME on|off, show, quit" );
        string strLine;
        while( ( strLine = Console.ReadLine() ) != null && StartScene.Execute( strLine, Console.Out ) )
        {
        }
    }
}
