/*
 * A targeting component that clears and recomputes its target in every Update, so GetCurrentTarget
 * returns the latest frame's pick, or null when nothing qualified.
 */
using UnityEngine;

/// <summary>
/// Each frame picks the closest uncloaked object with one of m_Tags within m_Range (x/y).
/// </summary>
public class Targeting : MultiComponent
{
	public string[]		m_Tags		= new string[] { "Enemy" };
	public float		m_Range		= 10.0f;

	protected GameObject m_CurrentTarget;

	void Update()
	{
		m_CurrentTarget = null;
		// Squared distances avoid a square root: range 10 bounds dist at 100. Because the test
		// uses <=, a later object at an equal distance replaces the earlier one.
		float closestDist = m_Range * m_Range;

		foreach( string targetTag in m_Tags )
		{
			foreach( GameObject obj in ObjectCacheManager.GetObjectsWithTag( targetTag ) )
			{
				if( obj != null )
				{
					float dist = Utils.GetXYDistSquared( transform.position, obj.transform.position );
					if( dist <= closestDist )
					{
						Cloaking cloaking = obj.GetComponent<Cloaking>();
						if( cloaking == null || !cloaking.IsCloaked() )
						{
							closestDist = dist;
							m_CurrentTarget = obj;
						}
					}
				}
			}
		}
	}

	public GameObject GetCurrentTarget() { return m_CurrentTarget; }
}
