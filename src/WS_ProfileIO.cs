using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

/// <summary>
/// Reads and writes the profiles as plain XML under WS_ProfileHelper.PROFILES_DIR: the profile
/// list (names and last-played dates), a folder per profile with its full profile, its public
/// profile (what a buddy gets) and its buddies' files, the general settings and the news file.
/// A profile is written field by field (lists, arrays and dictionaries as items), so every field
/// comes back on loading.
/// </summary>
public static class WS_ProfileIO
{
    private const string PROFILE_LIST_FILE = "profiles.xml";
    private const string PROFILE_FILE = "/profile.xml";
    private const string PUBLIC_PROFILE_FILE = "/public.xml";
    private const string SETTINGS_FILE = "settings.xml";
    private const string NEWS_FILE = "news.xml";

    // What a player shows to buddies; the public profile also holds each game's best score.
    private static readonly string[] PUBLIC_FIELDS = { "m_name", "m_age", "m_privacy", "m_playerrank", "m_country", "m_gender",
        "m_city", "m_hobby", "m_food", "m_color", "m_birthdate", "m_creation", "m_playericon", "m_isTemporary",
        "m_achievedTrophiesBronze", "m_achievedTrophiesSilver", "m_achievedTrophiesGold", "highscore",
        "m_statGameAlltime", "m_statGameLast4Weeks", "m_statGameLast7Days", "m_statCapAlltime", "m_statCapCurrent" };

    public static void WriteProfileXML( List<string> names, List<DateTime> lastPlayed )
    {
        XmlDocument doc = NewDocument( "profiles" );
        for( int i = 0; i < names.Count; i++ )
        {
            XmlElement profile = WriteValue( doc.DocumentElement, "profile", lastPlayed[ i ] );
            profile.SetAttribute( "name", names[ i ] );
        }
        Save( doc, WS_ProfileHelper.PROFILES_DIR + PROFILE_LIST_FILE );
    }

    public static void LoadProfileNames( ref List<string> names, ref List<DateTime> lastPlayed )
    {
        names = new List<string>();
        lastPlayed = new List<DateTime>();
        XmlDocument doc = Load( WS_ProfileHelper.PROFILES_DIR + PROFILE_LIST_FILE );
        if( doc != null )
        {
            foreach( XmlElement profile in doc.DocumentElement.SelectNodes( "profile" ) )
            {
                names.Add( profile.GetAttribute( "name" ) );
                lastPlayed.Add( ( DateTime )ReadValue( profile, typeof( DateTime ) ) );
            }
        }
    }

    public static Profile LoadProfile( string strName )
    {
        return LoadProfileFile( WS_ProfileHelper.PROFILES_DIR + strName + PROFILE_FILE );
    }

    /// <summary>
    /// A profile file, full or public (a buddy's file); null when it is missing or no XML.
    /// </summary>
    public static Profile LoadProfileFile( string strPath )
    {
        XmlDocument doc = Load( strPath );
        return doc == null ? null : ( Profile )ReadValue( doc.DocumentElement, typeof( Profile ) );
    }

    /// <summary>
    /// Writes the profile and its public profile into its folder; a profile without a name (the
    /// temporary one) is not kept.
    /// </summary>
    public static void WriteSingleProfile( Profile p )
    {
        if( p.m_name == null )
        {
            return;
        }
        XmlDocument doc = NewDocument( "profile" );
        XmlDocument pub = NewDocument( "profile" );
        foreach( FieldInfo field in typeof( Profile ).GetFields() )
        {
            WriteValue( doc.DocumentElement, field.Name, field.GetValue( p ) );
            if( Array.IndexOf( PUBLIC_FIELDS, field.Name ) >= 0 )
            {
                WriteValue( pub.DocumentElement, field.Name, field.GetValue( p ) );
            }
        }
        List<GameHighscore> highscores = new List<GameHighscore>();
        foreach( GameInfo game in p.m_GameInfo )
        {
            GameHighscore high = new GameHighscore();
            high.m_Id = game.id + "_highscore";
            high.m_iHighscore = game.top3[ 0 ].score;
            high.m_Date = game.top3[ 0 ].datum;
            highscores.Add( high );
        }
        WriteValue( pub.DocumentElement, "m_GameHighscores", highscores );
        Save( doc, WS_ProfileHelper.PROFILES_DIR + p.m_name + PROFILE_FILE );
        Save( pub, GetPublicProfileFileName( p.m_name ) );
    }

    // The profile's folder goes, with its public profile and buddy files.
    public static void DeleteProfileFile( string strName )
    {
        if( Directory.Exists( WS_ProfileHelper.PROFILES_DIR + strName ) )
        {
            Directory.Delete( WS_ProfileHelper.PROFILES_DIR + strName, true );
        }
    }

    public static string GetPublicProfileFileName( string strName )
    {
        return WS_ProfileHelper.PROFILES_DIR + strName + PUBLIC_PROFILE_FILE;
    }

    // The settings shared by all profiles; null when none were stored.
    public static Dictionary<string, string> LoadGeneralSettings()
    {
        XmlDocument doc = Load( WS_ProfileHelper.PROFILES_DIR + SETTINGS_FILE );
        return doc == null ? null : ( Dictionary<string, string> )ReadValue( doc.DocumentElement, typeof( Dictionary<string, string> ) );
    }

    // Nothing to store (none loaded or set in this run) leaves the stored ones as they are.
    public static void StoreGeneralSettings( Dictionary<string, string> settings )
    {
        if( settings == null )
        {
            return;
        }
        XmlDocument doc = new XmlDocument();
        WriteValue( doc, "settings", settings );
        Save( doc, WS_ProfileHelper.PROFILES_DIR + SETTINGS_FILE );
    }

    /// <summary>
    /// The news as last downloaded into the profiles folder (&lt;news&gt; with &lt;headline&gt;
    /// and &lt;text&gt;); its hash is taken over the file. No file gives an empty news.
    /// </summary>
    public static OnlineNews ReadOnlineNewsFile()
    {
        OnlineNews news = new OnlineNews();
        XmlDocument doc = Load( WS_ProfileHelper.PROFILES_DIR + NEWS_FILE );
        if( doc != null )
        {
            news.hash = Convert.ToHexString( SHA256.HashData( Encoding.UTF8.GetBytes( doc.OuterXml ) ) );
            news.headline = doc.DocumentElement[ "headline" ].InnerText;
            news.text = doc.DocumentElement[ "text" ].InnerText;
        }
        return news;
    }

    private static XmlDocument NewDocument( string strRoot )
    {
        XmlDocument doc = new XmlDocument();
        doc.AppendChild( doc.CreateElement( strRoot ) );
        return doc;
    }

    private static XmlDocument Load( string strPath )
    {
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.Load( strPath );
        }
        catch( Exception )
        {
            return null;
        }
        return doc;
    }

    private static void Save( XmlDocument doc, string strPath )
    {
        Directory.CreateDirectory( Path.GetDirectoryName( Path.GetFullPath( strPath ) ) );
        doc.Save( strPath );
    }

    /// <summary>
    /// A value as an element: text for strings, numbers, flags and dates, "item" children for
    /// lists and arrays (with a "key" attribute in a dictionary), a child per public field for
    /// anything else; null is marked as such.
    /// </summary>
    private static XmlElement WriteValue( XmlNode parent, string strName, object value )
    {
        XmlDocument doc = parent as XmlDocument ?? parent.OwnerDocument;
        XmlElement element = ( XmlElement )parent.AppendChild( doc.CreateElement( strName ) );
        if( value == null )
        {
            element.SetAttribute( "null", "1" );
        }
        else if( value is string || value.GetType().IsPrimitive )
        {
            element.InnerText = Convert.ToString( value, CultureInfo.InvariantCulture );
        }
        else if( value is DateTime )
        {
            element.InnerText = ( ( DateTime )value ).ToString( "o" );
        }
        else if( value is IDictionary )
        {
            foreach( DictionaryEntry entry in ( IDictionary )value )
            {
                WriteValue( element, "item", entry.Value ).SetAttribute( "key", ( string )entry.Key );
            }
        }
        else if( value is IList )
        {
            foreach( object item in ( IList )value )
            {
                WriteValue( element, "item", item );
            }
        }
        else
        {
            foreach( FieldInfo field in value.GetType().GetFields() )
            {
                WriteValue( element, field.Name, field.GetValue( value ) );
            }
        }
        return element;
    }

    // The value an element holds, as WriteValue wrote it; a field the element lacks keeps its default.
    private static object ReadValue( XmlElement element, Type type )
    {
        if( element.HasAttribute( "null" ) )
        {
            return null;
        }
        if( type == typeof( string ) )
        {
            return element.InnerText;
        }
        if( type == typeof( DateTime ) )
        {
            return DateTime.Parse( element.InnerText, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind );
        }
        if( type.IsPrimitive )
        {
            return Convert.ChangeType( element.InnerText, type, CultureInfo.InvariantCulture );
        }
        XmlNodeList items = element.SelectNodes( "item" );
        if( type.IsArray )
        {
            Array array = Array.CreateInstance( type.GetElementType(), items.Count );
            for( int i = 0; i < items.Count; i++ )
            {
                array.SetValue( ReadValue( ( XmlElement )items[ i ], type.GetElementType() ), i );
            }
            return array;
        }
        object value = type.IsValueType || type.GetConstructor( Type.EmptyTypes ) != null ? Activator.CreateInstance( type ) : RuntimeHelpers.GetUninitializedObject( type );
        if( value is IDictionary )
        {
            foreach( XmlElement item in items )
            {
                ( ( IDictionary )value )[ item.GetAttribute( "key" ) ] = ReadValue( item, type.GetGenericArguments()[ 1 ] );
            }
        }
        else if( value is IList )
        {
            foreach( XmlElement item in items )
            {
                ( ( IList )value ).Add( ReadValue( item, type.GetGenericArguments()[ 0 ] ) );
            }
        }
        else
        {
            foreach( XmlElement child in element.ChildNodes )
            {
                FieldInfo field = type.GetField( child.Name );
                field.SetValue( value, ReadValue( child, field.FieldType ) );
            }
        }
        return value;
    }
}
