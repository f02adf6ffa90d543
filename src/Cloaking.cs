using UnityEngine;

/// <summary>
/// Cloaked except for m_RevealTime seconds after each Reveal.
/// </summary>
public class Cloaking : MonoBehaviour
{
	public float		m_RevealTime	= 2.0f;

	protected float		m_RevealTimer;

	void Update()
	{
		if( m_RevealTimer > 0.0f )
		{
			m_RevealTimer -= Time.deltaTime;
		}
	}

	public void Reveal() { m_RevealTimer = m_RevealTime; }
	public bool IsCloaked() { return m_RevealTimer <= 0.0f; }
}
