using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The texts of one language, by section (a game's ident, or "" for the shared ones) and key, read
/// from Assets/Text/&lt;language tag&gt;/localization.xml.
/// </summary>
public class Localization
{
    private Dictionary<string, string> m_Texts = new Dictionary<string, string>();

    public Localization( string strFile )
    {
        XmlDocument doc = new XmlDocument();
        doc.Load( strFile );
        foreach( XmlElement section in doc.DocumentElement.SelectNodes( "section" ) )
        {
            foreach( XmlElement text in section.SelectNodes( "text" ) )
            {
                m_Texts[ section.GetAttribute( "name" ) + "/" + text.GetAttribute( "key" ) ] = text.InnerText;
            }
        }
    }

    // A missing text shows as its key.
    public string GetLocalized( string strKey, string strSection )
    {
        string strText;
        if( m_Texts.TryGetValue( strSection + "/" + strKey, out strText ) )
        {
            return strText;
        }
        UnityEngine.Debug.LogWarning( "No text for " + strKey + " in section '" + strSection + "'" );
        return strKey;
    }

    public string GetLocalized( string strKey )
    {
        return GetLocalized( strKey, "" );
    }
}
