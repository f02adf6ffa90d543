/*
 * Runs the level HUD through a static reference to the most recently awakened instance. It spawns
 * bars under the canvas, shows an incoming-wave label for INCOMING_WAVE_TIME seconds and plays an
 * alert sound. Each static call does nothing, or returns null, when no instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUIManager : MonoBehaviour
{
	protected const float INCOMING_WAVE_TIME = 3.0f;

	public RectTransform	m_Canvas;
	public GameObject[]		m_UIBarPrefabs;			// Indexed by UIBar.Type.
	public Text				m_IncomingWaveText;
	public AudioSource		m_AlertSound;

	protected float			m_IncomingWaveTimer;

	protected static GameUIManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	void Update()
	{
		if( m_IncomingWaveTimer > 0.0f )
		{
			m_IncomingWaveTimer -= Time.deltaTime;
			// Hides the label once the timer crosses zero. A new ShowIncomingWaveUI before then
			// simply restarts the timer at three seconds.
			if( m_IncomingWaveTimer <= 0.0f )
			{
				m_IncomingWaveText.gameObject.SetActive( false );
			}
		}
	}

	// Null when no GameUIManager exists (any scene but Level).
	public static GameObject SpawnUIBar( UIBar.Type type )
	{
		if( !m_Instance )
		{
			return null;
		}
		GameObject bar = Instantiate( m_Instance.m_UIBarPrefabs[(int)type] );
		// Passing false keeps the prefab's layout values under the canvas rather than its world
		// position.
		bar.transform.SetParent( m_Instance.m_Canvas, false );
		return bar;
	}

	public static void ShowIncomingWaveUI( int quantity, string name )
	{
		if( m_Instance )
		{
			m_Instance.m_IncomingWaveText.text = quantity + " x " + name;
			m_Instance.m_IncomingWaveText.gameObject.SetActive( true );
			m_Instance.m_IncomingWaveTimer = INCOMING_WAVE_TIME;
		}
	}

	public static void TriggerAlertPing()
	{
		if( m_Instance )
		{
			m_Instance.m_AlertSound.Play();
		}
	}
}
