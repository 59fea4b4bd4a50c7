using UnityEngine;

/// <summary>
/// A creature of six parts, one variant per category (head, extension, legs, body, tail, skin, as
/// DisplayRenderer orders them), each shown on its own plane. It makes a child that takes each part
/// from one of its parents, and carries the animations that bring it in and out.
/// </summary>
public class Animal : MonoBehaviour
{
	// One plane per category.
	public Renderer[] m_PartPlanes;

	public AnimScaling m_ChildScaleIn;
	public AnimScaling m_ChildScaleOut;
	public AnimScaling m_ParentScaleIn;
	public AnimRotation m_ParentRotInLeft;
	public AnimRotation m_ParentRotInRight;
	public AnimRotation m_ParentRotOutLeft;
	public AnimRotation m_ParentRotOutRight;
	public AnimPosition m_ParentTransInLeft;
	public AnimPosition m_ParentTransInRight;
	public AnimPosition m_ParentTransOutLeft;
	public AnimPosition m_ParentTransOutRight;

	private AnimalPart[] m_Parts = new AnimalPart[6];

	public void SetVisible( bool bVisible )
	{
		foreach( Renderer plane in m_PartPlanes )
		{
			plane.enabled = bVisible;
		}
	}

	public void AddAnimalPart( int iCategory, int iVariant )
	{
		m_Parts[iCategory] = new AnimalPart( iVariant );
	}

	public void AddAnimalPart( AnimalPart part, int iCategory )
	{
		m_Parts[iCategory] = part;
	}

	public AnimalPart GetAnimalPart( int iCategory )
	{
		return m_Parts[iCategory];
	}

	public void SetPartTexture( int iCategory, Texture tex )
	{
		m_PartPlanes[iCategory].material.mainTexture = tex;
	}

	/// <summary>
	/// A new creature of this one's kind whose every part comes from this one or from the mother,
	/// at random.
	/// </summary>
	public GameObject MakeChild( GameObject mother )
	{
		GameObject child = ( GameObject )Instantiate( gameObject, transform.position, transform.rotation );
		Animal childScript = ( Animal )child.GetComponent( typeof( Animal ) );
		Animal motherScript = ( Animal )mother.GetComponent( typeof( Animal ) );
		for( int i = 0; i < m_Parts.Length; i++ )
		{
			childScript.AddAnimalPart( HelperFunctions.GetRandomNumber( 0, 2 ) == 0 ? m_Parts[i] : motherScript.GetAnimalPart( i ), i );
		}
		return child;
	}
}
