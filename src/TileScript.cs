using UnityEngine;

/// <summary>
/// One field of the catch-me-if-you-can grid; the start and end markers and the robot are copies of
/// it. It shows its state's texture, offers its grid coordinates as its button's callback, stays lit
/// for m_fHighlightTime after the robot passed, and fades in and out.
/// </summary>
public class TileScript : MonoBehaviour
{
	// The field with the button, the player's route drawn over it, the robot and the start/end marker.
	public Renderer m_Tile;
	public Renderer m_Icon;
	public Renderer m_Robo;
	public Renderer m_EndMarker;

	// One texture per state, named after the state.
	public Texture[] m_StateTextures;

	public float m_fHighlightTime = 1.0f;

	public AnimFading m_FadeInField;
	public AnimFading m_FadeInIcon;
	public AnimFading m_FadeOut;

	private GameLogicCatchMeIfYouCan m_Owner;
	private float m_fHighlightLeft;

	void SetOwner( GameLogicCatchMeIfYouCan owner )
	{
		m_Owner = owner;
	}

	/// <summary>
	/// The callback is the owner's current row and column, one digit each.
	/// </summary>
	void OfferCoords()
	{
		ButtonScript button = ( ButtonScript )m_Tile.GetComponent( "ButtonScript" );
		button.m_strCallbackParam = "" + m_Owner.GetCurrentTileX() + m_Owner.GetCurrentTileY();
	}

	/// <summary>
	/// Start/end states show the marker, "robo" the robot, the field states the field (default also
	/// clears the route), the rest the route over the field.
	/// </summary>
	void SetState( string strState )
	{
		Texture tex = GetStateTexture( strState );
		if( strState.StartsWith( "start_" ) || strState.StartsWith( "end_" ) )
		{
			m_EndMarker.enabled = true;
			m_EndMarker.material.mainTexture = tex;
		}
		else if( strState == "robo" )
		{
			m_Robo.enabled = true;
			m_Robo.material.mainTexture = tex;
		}
		else if( strState == "default" || strState == "obstacle" || strState == "highlighted100" )
		{
			m_Tile.material.mainTexture = tex;
			if( strState == "default" )
			{
				m_Icon.material.mainTexture = null;
			}
			if( strState == "highlighted100" )
			{
				m_fHighlightLeft = m_fHighlightTime;
				m_Owner.RequestUpdate( this );
			}
		}
		else
		{
			m_Icon.material.mainTexture = tex;
		}
	}

	// The light goes out after m_fHighlightTime.
	void UpdateTile( float fDeltaTime )
	{
		m_fHighlightLeft -= fDeltaTime;
		if( m_fHighlightLeft <= 0f )
		{
			m_Tile.material.mainTexture = GetStateTexture( "default" );
			m_Owner.CancelUpdate( this );
		}
	}

	private Texture GetStateTexture( string strState )
	{
		foreach( Texture tex in m_StateTextures )
		{
			if( tex.name == strState )
			{
				return tex;
			}
		}
		return null;
	}

	void StartAnimationInField()
	{
		m_FadeInField.StartAnimation();
	}

	void StartFadeInIcon()
	{
		m_FadeInIcon.StartAnimation();
	}

	// Ends any fade-in: field and route show fully.
	void ResetAlpha()
	{
		m_FadeInField.StopAnimation();
		m_FadeInIcon.StopAnimation();
		foreach( Renderer rend in new Renderer[] { m_Tile, m_Icon } )
		{
			Color color = rend.material.color;
			color.a = 1f;
			rend.material.color = color;
		}
	}

	void StartAnimationOut()
	{
		m_FadeOut.AddAnimObj( transform, true );
		m_FadeOut.StartAnimation();
	}
}
