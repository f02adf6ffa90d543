/*
 * Runs the frontend scene: it switches between its four screen objects and starts the services the
 * menus use. Awake stores the instance that the static methods read and fills m_Screens from the
 * inspector fields. Start plays frontend music and fades in from black, then opens the battle
 * report when rewards are waiting and the main menu otherwise. It then starts notifications, daily
 * quests, social and the server info request. TransitionToScreen also swaps the planet and station
 * backdrops and the navigation bar, while SwitchToLevel fades to black and then loads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class FrontendManager : MonoBehaviour
{
	public enum FEScreen
	{
		MainMenu,
		LevelSelect,
		BattleReport,
		EngineeringBay,

		Max
	}

	[System.Serializable]
	public class IconDefinition
	{
		public	string		name;
		public	Sprite		icon;
	}

	public LoadingScreen	m_LoadingScreenPrefab;

	public	GameObject		m_MainMenu;
	public	GameObject		m_LevelSelect;
	public	GameObject		m_BattleReport;
	public	GameObject		m_EngineeringBay;

	public	AudioSource		m_NewUnlockSound;

	public	GameObject		m_Planet;
	public	GameObject		m_Station;

	public IconDefinition[] m_IconList;

	protected	string			m_LevelSwitchName		= string.Empty;
	protected	bool			m_bLevelSwitchUseLoadScreen	= true;

	/// <summary>
	/// Indexed by FEScreen; a null entry is skipped when screens are switched.
	/// </summary>
	protected	GameObject[]	m_Screens				= new GameObject[(int)FEScreen.Max];


	/// <summary>
	/// Most static methods use this without a null check, so they must run after Awake.
	/// </summary>
	protected static        FrontendManager         m_Instance        = null;

	void Awake()
	{ 
		m_Instance = this;

		PlatformManager.GfxSettingsInitDefault();
		PlatformManager.GfxSettingsDebugLogQualityLevel();

		m_Screens[(int)FEScreen.MainMenu]		= m_MainMenu;
		m_Screens[(int)FEScreen.LevelSelect]	= m_LevelSelect;
		m_Screens[(int)FEScreen.BattleReport]	= m_BattleReport;
		m_Screens[(int)FEScreen.EngineeringBay]	= m_EngineeringBay;
	}

	void Start()
	{
		GlobalMusicManager.SwitchToFrontendMusic();

		if ( m_LoadingScreenPrefab != null )
		{
			Instantiate( m_LoadingScreenPrefab );
		}

		GlobalFullscreenFader.SetScreenColor( Color.black );
		GlobalFullscreenFader.StartFade( Color.clear, 0.5f, null );

		// Debug switch that fakes waiting rewards so the battle report opens.
		if ( GlobalDefines.DEBUG_FORCE_BATTLE_REPORT )
		{
			PersistentDataManager.GetData().RewardsForceFake();
		}

		if ( PersistentDataManager.GetData().RewardsAreWaiting() )
		{
			TransitionToScreen( FEScreen.BattleReport );
		}
		else
		{
			TransitionToScreen( FEScreen.MainMenu );
		}
		
		NotificationManager.Init();
		NotificationManager.ResetApplicationBadgeNumber();

		DailyQuestCanvas.CheckForNewQuests();

		StartSocialManager();

		CommsManager.SendServerInfoRequest();
	}

	void OnApplicationPause( bool pauseStatus )
	{
		// Runs on resume only, when pauseStatus is false.
		if ( !pauseStatus )
		{
			NotificationManager.ResetApplicationBadgeNumber();
			DailyQuestCanvas.CheckForNewQuests();

			NavigationCanvas.Refresh();
		}
	}


	private void CommsCallback(WWW result)
	{
		if (result.error != null)
		{
			Debug.Log("Comms Error: " + result.error);
		}
		else
		{
			Debug.Log("Comms Response: " + result.text);
		}
	}

	public static void TransitionToScreen( FEScreen screen )
	{
		// Nav system
		if ( screen == FEScreen.MainMenu )
		{
			NavigationCanvas.SetActive( false );

			// Backdrops change only when both are assigned. For BattleReport, the navigation
			// canvas is also left untouched if either is missing.
			if ( m_Instance.m_Station && m_Instance.m_Planet )
			{
				m_Instance.m_Station.SetActive( false );
				m_Instance.m_Planet.SetActive( true );
			}
		}
		else if ( screen == FEScreen.EngineeringBay || screen == FEScreen.LevelSelect )
		{
			if ( m_Instance.m_Station && m_Instance.m_Planet && screen == FEScreen.EngineeringBay )
			{
				m_Instance.m_Station.SetActive( true );
				m_Instance.m_Planet.SetActive( false );
			}
			else if ( m_Instance.m_Station && m_Instance.m_Planet && screen == FEScreen.LevelSelect )
			{
				m_Instance.m_Station.SetActive( false );
				m_Instance.m_Planet.SetActive( false );
			}

			NavigationCanvas.SetActive( true );
			NavigationCanvas.SetNavBarActive( true );
		}
		else if ( m_Instance.m_Station && m_Instance.m_Planet && screen == FEScreen.BattleReport )
		{
			m_Instance.m_Station.SetActive( false );
			m_Instance.m_Planet.SetActive( false );

			NavigationCanvas.SetActive( true );
			NavigationCanvas.SetNavBarActive( false );
		}

		// Screen Activation
		for ( int i = 0; i < (int)FEScreen.Max; ++i )
		{
			if ( m_Instance.m_Screens[i] != null )
			{
				// Only the requested screen is shown, and all others are hidden.
				if ( (int)screen == i )
				{
					m_Instance.m_Screens[i].SetActive( true );
				}
				else
				{
					m_Instance.m_Screens[i].SetActive( false );
				}
			}
		}
	}

	public static void SwitchToLevel( string levelName, bool useLoadingScreen = true )
	{
		// An empty name means no switch is pending, and later calls are ignored while a name is
		// stored.
		if ( m_Instance.m_LevelSwitchName.Equals( string.Empty ) )
		{
			m_Instance.m_LevelSwitchName			= levelName;
			m_Instance.m_bLevelSwitchUseLoadScreen	= useLoadingScreen;

			GlobalFullscreenFader.StartFade( Color.black, 0.5f, m_Instance.LevelSwitchFadeFinished );
		}
	}

	public static Sprite GetIcon( string name )
	{
		// The first entry whose name matches wins; the method returns null with a warning when
		// none does.
		foreach ( var icon in m_Instance.m_IconList )
		{
			if ( icon != null && icon.name.Equals( name ) )
			{
				return icon.icon;
			}
		}

		Debug.LogWarning( "Frontend Icon " + name + " not found in Icon List");
		return null;
	}

	public static void PlayNewUnlockSound()
	{
		if ( m_Instance && m_Instance.m_NewUnlockSound )
		{
			m_Instance.m_NewUnlockSound.Play();
		}
	}


	// ==========================================
	// Protected Methods
	// ==========================================

	protected void LevelSwitchFadeFinished()
	{
		// Called by the fader once the screen is black.
		if ( m_bLevelSwitchUseLoadScreen )
		{
			LoadingScreen.AsyncLevelLoad( m_LevelSwitchName );
		}
		else
		{
			SceneManager.LoadScene( m_LevelSwitchName );
		}
	}

	// ==========================================
	// Private Methods
	// ==========================================

	private void StartSocialManager()
	{
		SocialManager.Init();
	}
}
