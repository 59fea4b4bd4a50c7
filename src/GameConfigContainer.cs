using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The game list, Assets/Games/Config_Files/game_list.xml: each game's ident, logic class, category
/// and challenge count, and its gameplay parameters per level; and the thresholds of the trophies.
/// </summary>
public static class GameConfigContainer
{
    public const string GAME_LIST_FILE = "Assets/Games/Config_Files/game_list.xml";

    private static XmlDocument s_GameList;

    private static XmlElement GetGame( string strIdent )
    {
        if( s_GameList == null )
        {
            s_GameList = new XmlDocument();
            s_GameList.Load( GAME_LIST_FILE );
        }
        return ( XmlElement )s_GameList.DocumentElement.SelectSingleNode( "game[@ident='" + strIdent + "']" );
    }

    /// <summary>
    /// The idents of the games of one category, in list order; "" gives all.
    /// </summary>
    public static List<string> ReadGameIdents( string strCategory )
    {
        GetGame( "" );
        List<string> idents = new List<string>();
        foreach( XmlElement game in s_GameList.DocumentElement.SelectNodes( "game" ) )
        {
            if( strCategory == "" || game.GetAttribute( "category" ) == strCategory )
            {
                idents.Add( game.GetAttribute( "ident" ) );
            }
        }
        return idents;
    }

    // One of the game's own attributes: "class", "category" or "challenges"; "" for an unknown game.
    public static string GetGameInfo( string strIdent, string strKey )
    {
        XmlElement game = GetGame( strIdent );
        return game == null ? "" : game.GetAttribute( strKey );
    }

    // A gameplay parameter of the game at a level (0 to 5), "" when it has none.
    public static string GetGameplayParam( string strIdent, int iLevel, string strKey )
    {
        XmlElement game = GetGame( strIdent );
        XmlElement level = game == null ? null : ( XmlElement )game.SelectSingleNode( "level[@value='" + iLevel + "']" );
        return level == null ? "" : level.GetAttribute( strKey );
    }

    // The bronze, silver and gold thresholds of a trophy's counter.
    public static int[] GetTrophyThresholds( string strKey )
    {
        GetGame( "" );
        XmlElement trophy = ( XmlElement )s_GameList.DocumentElement.SelectSingleNode( "trophy[@key='" + strKey + "']" );
        return new int[] { int.Parse( trophy.GetAttribute( "bronze" ) ), int.Parse( trophy.GetAttribute( "silver" ) ), int.Parse( trophy.GetAttribute( "gold" ) ) };
    }

    // The keys of the trophies counted in the game list, in list order.
    public static List<string> ReadTrophyKeys()
    {
        GetGame( "" );
        List<string> keys = new List<string>();
        foreach( XmlElement trophy in s_GameList.DocumentElement.SelectNodes( "trophy" ) )
        {
            keys.Add( trophy.GetAttribute( "key" ) );
        }
        return keys;
    }
}
