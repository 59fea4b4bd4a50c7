using System;
using UnityEngine;

public class bg_WeightObj {
	public int m_iWeight;
	public Texture m_Tex;
}

/// <summary>
/// One balance scale with one or two weights per side. Side 1 must be set on both sides.
/// </summary>
public class bg_Scale {
	public bg_WeightObj m_Left1 = null;	
	public bg_WeightObj m_Left2 = null;	
	public bg_WeightObj m_Right1 = null;
	public bg_WeightObj m_Right2 = null;
	
	//Root object contains the whole scale including attachments
	public GameObject m_ScaleObj = null;
	
	/// <summary>
	/// Return the heavier side of the scale
	/// </summary>
	public int GetHeavierSide() {
		int left = m_Left1.m_iWeight;
		if ( m_Left2 != null ) {
			left = left + m_Left2.m_iWeight;
		}
		
		int right = m_Right1.m_iWeight;
		if ( m_Right2 != null ) {
			right = right + m_Right2.m_iWeight;
		}
		
		if ( right > left ) {
			return 2;
		}
		
		else if ( right < left ) {
			return 1;
		}
		
		else {
			return 0;
		}
	}
	
	/// <summary>
	/// Get a weight of an object that is heavier than another one (and not on the heavier side of the scale)
	/// </summary>
	/// <returns>The weight of an object that is heavier but not heavy enough to tilt</returns>
	public int GetReuseObjWeights(ref int iSecondObj) {
		//If the heavier side has two objects the one that outweigths the other side has to be reused
		if ( m_Left2 != null && m_Right2 != null ) {
			// If one object of the light side is the same weight as two objects of the
			// other side this one should be reused
			if ( m_Left1.m_iWeight == m_Left2.m_iWeight ) {
				if ( m_Left1.m_iWeight == m_Right1.m_iWeight ||
						m_Left1.m_iWeight == m_Right2.m_iWeight ) {
					return GetRightObjHeavierWeight();
				}
			}
			
			// If one object of the light side is the same weight as two objects of the
			// other side this one should be reused
			else if ( m_Right1.m_iWeight == m_Right2.m_iWeight ) {
				if ( m_Right1.m_iWeight == m_Left1.m_iWeight ||
						m_Right1.m_iWeight == m_Left2.m_iWeight ) {
					return GetLeftObjHeavierWeight();
				}
			}
		}
	  
		if ( GetHeavierSide() == 0 ) {
			if ( m_Left2 != null && m_Right2 != null ) {
				// If one object on the left side is the same weight as one on the right this is a reusable object
				if ( m_Left1.m_iWeight == m_Left2.m_iWeight || m_Right1.m_iWeight == m_Right2.m_iWeight ) {
					iSecondObj = m_Right1.m_iWeight;
					return m_Left1.m_iWeight;
				}
				
				//If all objects of one side have the same weight then this Scale contains the new weight
				return -1;
			}
			
			else if ( m_Left2 == null ) {
				return m_Left1.m_iWeight;
			}
			
			else {
				return m_Right1.m_iWeight;
			}
		}
		
		//Return identification of heavier object that does not tilt the scale
		else if ( GetHeavierSide() == 1 ) {
			if ( m_Left2 != null ) {
				if( m_Left2.m_iWeight == m_Left1.m_iWeight ) {
					iSecondObj = GetRightObjHeavierWeight();
				}
				
				else {
					iSecondObj = m_Left2.m_iWeight;
				}
			}
				
			return m_Left1.m_iWeight;
		}
		
		else {
			if ( m_Right2 != null ) {
				if( m_Right2.m_iWeight == m_Right1.m_iWeight ) {
					iSecondObj = GetLeftObjHeavierWeight();
				}
				
				else {
					iSecondObj = m_Right2.m_iWeight;
				}
			}
			
			return m_Right1.m_iWeight;
		}
	}
	
	/// <summary>
	/// Get the heavier weight on the left side of the scale
	/// </summary>
	public int GetLeftObjHeavierWeight() {
		if ( m_Left2 == null ) {
			return m_Left1.m_iWeight;
		}
		
		return Mathf.Max(m_Left1.m_iWeight, m_Left2.m_iWeight);
	}
	
	/// <summary>
	/// Get the heavier weight on the right side of the scale
	/// </summary>
	public int GetRightObjHeavierWeight() {
		if ( m_Right2 == null ) {
			return m_Right1.m_iWeight;
		}
		
		return Mathf.Max(m_Right1.m_iWeight, m_Right2.m_iWeight);
	}
	
	/// <summary>
	/// Determines wether this Scale combination should be used
	/// </summary>
	public bool AllowCombination() {
		// A balanced two-vs-two scale is rejected. Any other two-vs-two scale is always allowed,
		// and its textures are not checked.
		if ( m_Left2 != null && m_Right2 != null ) {
			if ( GetHeavierSide() == 0 ) {
				return false;
			}
			
			return true;
		}
		
		//One combined object heavier than one side
		//and heavier than one combined object on the other side
		if( GetHeavierSide() == 0 ) {
			return true;
		}

		//Not if two same Textures are between each other (no visibile weight change)
		if ( m_Left1.m_Tex == m_Right1.m_Tex ) {
			return false;
		}

		if ( m_Left2 != null ) {
			if ( m_Left1.m_Tex == m_Left2.m_Tex ) {
				return false;
			}

			if ( m_Left2.m_Tex == m_Right1.m_Tex ) {
				return false;
			}
		}

		if ( m_Right2 != null ) {
			if ( m_Right1.m_Tex == m_Right2.m_Tex ) {
				return false;
			}

			if ( m_Right2.m_Tex == m_Left1.m_Tex ) {
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Determines wether both objects have the same heavier side
	/// </summary>
	/// <param name='ScaleObj'>
	/// Object that is compared to 
	/// </param>
	public bool CompareHeavierSide(bg_Scale ScaleObj) {
		if ( GetHeavierSide() == 1 ) {
			if ( ScaleObj.GetHeavierSide() == 1 ) {
				if ( m_Left1 == ScaleObj.m_Left1 && m_Left2 == ScaleObj.m_Left2 ) {
					return true;
				}
				
				else if ( m_Left1 == ScaleObj.m_Left2 && m_Left2 == ScaleObj.m_Left1 ) {
					return true;
				}				
			}
		
			else {
				if ( m_Left1 == ScaleObj.m_Right1 && m_Left2 == ScaleObj.m_Right2 ) {
					return true;
				}
				
				else if ( m_Left1 == ScaleObj.m_Right2 && m_Left2 == ScaleObj.m_Right1 ) {
					return true;
				}				
			}
		}
		
		else if ( ScaleObj.GetHeavierSide() == 1 ) {
			if ( m_Right1 == ScaleObj.m_Left1 && m_Right2 == ScaleObj.m_Left2 ) {
				return true;
			}
			
			else if ( m_Right1 == ScaleObj.m_Left2 && m_Right2 == ScaleObj.m_Left1 ) {
				return true;
			}
		}
		
		else {
			if ( m_Right1 == ScaleObj.m_Right1 && m_Right2 == ScaleObj.m_Right2 ) {
				return true;
			}
			
			else if ( m_Right1 == ScaleObj.m_Right2 && m_Right2 == ScaleObj.m_Right1 ) {
				return true;
			}
		}
		
		return false;
	}

	public bool IsIdentical(bg_Scale ScaleObj) {
		// The mirrored case also counts as identical.
		if ( m_Left1 == ScaleObj.m_Left1 && m_Right1 == ScaleObj.m_Right1) {
			if ( m_Left2 == ScaleObj.m_Left2 && m_Right2 == ScaleObj.m_Right2 ) {
				return true;
			}
		}

		else if( m_Left1 == ScaleObj.m_Right1 && m_Right1 == ScaleObj.m_Left1) {
			if( m_Left2 == ScaleObj.m_Right2 && m_Right2 == ScaleObj.m_Left2 ) {
				return true;
			}
		}
		
		return false;
	}
	
	public void ClearObjects() {
		m_Left1 = null;
		m_Left2 = null;
		m_Right1 = null;
		m_Right2 = null;
		
		m_ScaleObj = null;
	}
}
