using UnityEngine;

/// <summary>
/// The crystal an asteroid holds; the asteroid is destroyed once it is empty.
/// </summary>
public class CrystalStore : MonoBehaviour
{
	public float m_Amount = 100.0f;

	public float RemoveCrystal( float amount )
	{
		float amountGot = Mathf.Min( amount, m_Amount );
		m_Amount -= amountGot;
		if( m_Amount <= 0.0f )
		{
			Destroy( gameObject );
		}
		return amountGot;
	}
}
