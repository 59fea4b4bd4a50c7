using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the scripts share: gameplay parameters, texts, random numbers, the control center and
/// string helpers.
/// </summary>
public static class HelperFunctions
{
    private static Localization s_Localization;

    public static string GetGameplayParam( string strIdent, int iLevel, string strKey )
    {
        return GameConfigContainer.GetGameplayParam( strIdent, iLevel, strKey );
    }

    public static Localization GetLocalization()
    {
        if( s_Localization == null )
        {
            s_Localization = new Localization( "Assets/Text/" + GetLanguageTag() + "/localization.xml" );
        }
        return s_Localization;
    }

    // The upper bound is excluded; (a, a) gives a.
    public static int GetRandomNumber( int iMin, int iMax )
    {
        return Random.Range( iMin, iMax );
    }

    public static GameObject GetControlCenterObj()
    {
        return GameObject.Find( "WS_ControlCenter" );
    }

    public static Font GetJapFont()
    {
        return ( Font )Resources.Load( "Fonts/JapFont" );
    }

    public static void LogNote( string strNote )
    {
        Debug.Log( strNote );
    }

    public static int GetLanguageIdx()
    {
        return 0;
    }

    // The folder of the language's texts under Assets/Text/.
    public static string GetLanguageTag()
    {
        return "en";
    }

    // The character a key event typed, 0 when none.
    public static char HandelInput( Event ev )
    {
        return ev.character;
    }

    /// <summary>
    /// Breaks a text into lines of at most iMaxChars characters at spaces (a longer word stands
    /// alone on its line).
    /// </summary>
    public static string[] SplitBubbleStringArray( string strText, int iMaxChars )
    {
        List<string> lines = new List<string>();
        string strLine = "";
        foreach( string strWord in strText.Split( ' ' ) )
        {
            if( strLine != "" && strLine.Length + 1 + strWord.Length > iMaxChars )
            {
                lines.Add( strLine );
                strLine = "";
            }
            strLine = strLine == "" ? strWord : strLine + " " + strWord;
        }
        lines.Add( strLine );
        return lines.ToArray();
    }

    public static string SplitString( string strText, int iMaxChars )
    {
        return string.Join( "\n", SplitBubbleStringArray( strText, iMaxChars ) );
    }
}
