/*
 * Spawns effect prefabs through a static reference to the most recently awakened instance. Each
 * spawn does nothing, or returns null, when no instance exists. Warp effects remove themselves
 * after WARP_FX_TIME. Heal and smoke objects are returned for the caller to manage.
 */
using UnityEngine;

public class FXManager : MonoBehaviour
{
	protected const float WARP_FX_TIME = 2.0f;

	public GameObject	m_WarpFXPrefab;
	public GameObject	m_HealFXPrefab;
	public GameObject	m_SmokePlumeFXPrefab;		// Holds a ParticleSystem.
	public GameObject	m_RadarPingPrefab;

	protected static FXManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static void SpawnWarpFX( Vector3 pos )
	{
		if( m_Instance )
		{
			// The delayed Destroy removes the warp effect two seconds after it spawns, so callers
			// need no handle to it.
			Destroy( Instantiate( m_Instance.m_WarpFXPrefab, pos, Quaternion.identity ), WARP_FX_TIME );
		}
	}

	public static GameObject SpawnHealFX( Vector3 pos )
	{
		return m_Instance ? Instantiate( m_Instance.m_HealFXPrefab, pos, Quaternion.identity ) : null;
	}

	public static GameObject SpawnSmokePlumeFX()
	{
		// Spawned at the prefab's own position and rotation, so the caller must place it.
		return m_Instance ? Instantiate( m_Instance.m_SmokePlumeFXPrefab ) : null;
	}

	// The ping is parented to the target so it follows it, and lasts the given time.
	public static void SpawnRadarPing( Transform target, float seconds )
	{
		if( m_Instance )
		{
			GameObject ping = Instantiate( m_Instance.m_RadarPingPrefab );
			// Passing false keeps the prefab's local offset relative to the target instead of
			// preserving its world position.
			ping.transform.SetParent( target, false );
			Destroy( ping, seconds );
		}
	}
}
