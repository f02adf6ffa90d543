/*
 * Moves the camera's position and orthographic size together over LERP_TIME seconds, toward a
 * target set by StartCameraLerp. The timer starts at LERP_TIME, so nothing moves until the first
 * request. After that, Update advances the timer and blends from the recorded start toward the
 * target.
 */
using UnityEngine;

/// <summary>
/// Pans and zooms m_Camera. A zoom of 1 is the camera's starting orthographic size.
/// </summary>
public class GameCameraController : MonoBehaviour
{
	protected const float LERP_TIME = 1.0f;

	public Camera		m_Camera;

	protected float		m_BaseSize;
	protected Vector3	m_FromPos;
	protected Vector3	m_ToPos;
	protected float		m_FromSize;
	protected float		m_ToSize;
	protected float		m_LerpTimer		= LERP_TIME;

	protected static GameCameraController m_Instance = null;

	void Awake()
	{
		m_Instance = this;
		// Recorded once in Awake, so every zoom is relative to the scene's starting size rather
		// than the current one.
		m_BaseSize = m_Camera.orthographicSize;
	}

	void Update()
	{
		if( m_LerpTimer < LERP_TIME )
		{
			// The clamp makes the last frame land exactly on the target; for example, a timer of
			// 0.95 plus a 0.1 s frame gives 1.0, so t is 1.
			m_LerpTimer = Mathf.Min( m_LerpTimer + Time.deltaTime, LERP_TIME );
			float t = m_LerpTimer / LERP_TIME;
			m_Camera.transform.position = Vector3.Lerp( m_FromPos, m_ToPos, t );
			m_Camera.orthographicSize = Mathf.Lerp( m_FromSize, m_ToSize, t );
		}
	}

	// The camera keeps its own z.
	public static void StartCameraLerp( Vector3 position, float zoom )
	{
		if( m_Instance )
		{
			Transform camTrans = m_Instance.m_Camera.transform;
			m_Instance.m_FromPos	= camTrans.position;
			m_Instance.m_ToPos		= new Vector3( position.x, position.y, camTrans.position.z );
			m_Instance.m_FromSize	= m_Instance.m_Camera.orthographicSize;
			// For example, a base size of 10 with zoom 0.5 gives a size of 5.
			m_Instance.m_ToSize		= m_Instance.m_BaseSize * zoom;
			// Resetting the timer to zero restarts from the current view, so a call made mid-move
			// continues smoothly from where the camera is.
			m_Instance.m_LerpTimer	= 0.0f;
		}
	}
}
