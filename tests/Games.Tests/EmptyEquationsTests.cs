using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Empty equations (05_calc_empty_equations): the number buttons fill the boxes of _ + _ ... = R.
/// </summary>
public class EmptyEquationsTests : PlayTest
{
    private const string IDENT = "05_calc_empty_equations";

    // Once the boxes have faded in: the boxes' textures, the result and the buttons' numbers.
    private List<string> Boxes()
    {
        return Show().Where( l => l.StartsWith( "object m_NumberBox" ) ).ToList();
    }

    private int Result()
    {
        return int.Parse( Show().Last( l => l.StartsWith( "text Number" ) ).Split( '"' )[ 1 ] );
    }

    // Distinct buttons, one per slot, whose sum is the result (or one less).
    private List<int> Numbers( bool bRight )
    {
        Do( "wait 0.6" );
        return Find( Boxes().Count - 1, 1, Show().Count( l => l.StartsWith( "button m_Button" ) ), Result() - ( bRight ? 0 : 1 ) );
    }

    private static List<int> Find( int iSlots, int iFrom, int iMax, int iSum )
    {
        for( int n = iFrom; n <= iMax && iSlots > 0; n++ )
        {
            List<int> rest = Find( iSlots - 1, n + 1, iMax, iSum - n );
            if( rest != null )
            {
                rest.Insert( 0, n );
                return rest;
            }
        }
        return iSlots == 0 && iSum == 0 ? new List<int>() : null;
    }

    [Fact]
    public void RightAndWrongSumFromTheStart()
    {
        StartGame( IDENT );
        List<int> numbers = Numbers( true );
        Assert.True( Shows( "text Number: \"+\"" ) && Shows( "text Number: \"=\"" ) );
        Click( numbers.Take( 1 ) );
        Assert.False( Shows( "m_RightWrongIcon" ) );
        Click( numbers.Skip( 1 ) );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexSuccess" ) );
        Assert.Equal( "object m_NumberBox: m_TextureDone", Boxes().Last() );
        Do( "wait 1" );
        Click( Numbers( false ) );
        Assert.True( Shows( "object m_RightWrongIcon: m_TexFailed" ) );
    }

    // A used button takes no second entry (one box, the signs and the result hold text); delete ("0")
    // empties the last box and frees its button. Level 2 has two boxes and results from 5.
    [Fact]
    public void DeleteFreesTheButton()
    {
        StartGame( IDENT );
        Do( "wait 0.6", "click 4", "click 4" );
        Assert.Equal( 4, Show().Count( l => l.StartsWith( "text Number" ) ) );
        Assert.True( Shows( "button m_Button: ident=4 callback=4 texture=m_TexPressed" ) );
        Do( "click 0" );
        Assert.Equal( new string[] { "object m_NumberBox: m_EquationHighlight", "object m_NumberBox: m_EquationQuestionmark", "object m_NumberBox: m_TextureDone" }, Boxes() );
        Assert.True( Shows( "button m_Button: ident=4 callback=4 texture=m_TexInactiv" ) );
        Do( "click 4" );
        Assert.True( Shows( "text Number: \"4\"" ) );
    }
}
