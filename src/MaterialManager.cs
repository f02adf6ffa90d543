/*
 * Sets the _DamageOverlay float on every material of the listed renderers to one coefficient.
 */
using UnityEngine;

public class MaterialManager : MonoBehaviour
{
	public Renderer[] m_Renderers;

	public void SetMaterialDamageOverlayCoef( float coef )
	{
		foreach( Renderer rend in m_Renderers )
		{
			foreach( Material mat in rend.materials )
			{
				mat.SetFloat( "_DamageOverlay", coef );
			}
		}
	}
}
