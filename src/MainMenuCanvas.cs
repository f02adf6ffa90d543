/*
 * Runs the main menu. Its buttons lead to the intro, the level select, options, credits, social
 * and debug actions. A per-frame refresh keeps the sign-in text, achievement buttons and news
 * panel in line with the social and comms managers. Awake stores a static instance and hides the
 * menu so the static SetActive can show it later, and Start removes controls that depend on
 * platform or build.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuCanvas : MonoBehaviour {
	public Text m_SocialText;
	public Button m_AchievementsButton;
	public Button m_AchievementsResetButton;
	public Button m_QuitButton;
	public GameObject m_DebugPanel;
	public GameObject m_OptionsPanel;
	public Text m_VersionText;
	public GameObject m_ServerInfoPanel;
	public Text m_ServerInfoText;
	public GameObject m_CreditsPanel;

	/// <summary>
	/// Set in Awake; the static SetActive does nothing until then.
	/// </summary>
	protected static MainMenuCanvas m_Instance = null;

	// Use this for initialization
	private void Awake () {
		m_Instance = this;
		SetActive (false);
	}

	// Start
	private void Start () {
		if(m_QuitButton) {
			// Mobile platforms lose the quit button, and non-debug builds lose the debug panel.
			if(Application.isMobilePlatform) {
				Destroy (m_QuitButton.gameObject);
			}
		}

		if(m_DebugPanel) {
			if(!Debug.isDebugBuild) { Destroy (m_DebugPanel); }
		}
		if(m_OptionsPanel) { m_OptionsPanel.SetActive (false); }
		if(m_CreditsPanel) { m_CreditsPanel.SetActive (false); }

		if(m_VersionText) {
			m_VersionText.text = Application.version;
		}

		UpdateControlsToData ();
	}

	// Update
	private void Update () {
		// Polled every frame, so sign-in changes and news show up without any explicit refresh.
		UpdateControlsToData ();
	}

	public static void SetActive(bool bActive) {
		if(m_Instance) {
			m_Instance.gameObject.SetActive(bActive);
		}
	}

	public void ClickedCampaignBtn() {
		PersistentData pd = PersistentDataManager.GetData();
		//If its the first time, start with the intro
		if(!pd.CampaignLevelIsComplete(CampaignData.PROLOGUE_CAMPAIGN, CampaignData.PROLOGUE_LEVEL, (int)Difficulty.Easy)) {
			FrontendManager.SwitchToLevel("Intro", useLoadingScreen:false);
		}
		//Otherwise take the player to the level select
		else {
			FrontendManager.TransitionToScreen (FrontendManager.FEScreen.LevelSelect);
		}
	}
	
	public void ClickedOptionsBtn() {
		if(m_OptionsPanel) {
			// Closing the options panel saves pending data; opening it does not.
			if(m_OptionsPanel.activeSelf) {
				//Close down the options panel
				m_OptionsPanel.SetActive(false);
				
				//Save anything pending
				PersistentDataManager.Save();
			}
			else {
				m_OptionsPanel.SetActive(true);
			}
		}
	}

	public void ClickedQuitBtn() {
		Application.Quit();
	}

	public void ClickedSocialAchievementsBtn() {
		SocialManager.ShowAchievementDashboard ();
	}

	public void ClickedSocialResetAchievementsBtn() {
		SocialManager.ResetAllAchievements ();
	}

	public void ClickedShowAdButton() {
		AdManager.ShowAd ();
	}

	public void ClickedShowAdRewardButton() {
		AdManager.ShowRewardedAd();
	}

	public void ClickedResetDataButton() {
		PersistentDataManager.Reset ();
	}

	public void ClickedTestNotificationButton() {
		SocialManager.UnlockAchievementCampaignLevelComplete (1, 1);
	}

	public void ClickedTestComms() {
		GameSparksManager.CommsRequestSectorData ();
	}

	public void ClickedUnlockEverything() {
		// Debug action; the unlocked state is saved at once.
		PersistentDataManager.GetData ().UnlockEverything ();
		PersistentDataManager.Save ();
	}

	public void ClickedCreditsButton() {
		if(!m_CreditsPanel.activeSelf) {
			m_CreditsPanel.SetActive(true);
		}
		else {
			m_CreditsPanel.SetActive (false);
		}
	}

	protected void UpdateControlsToData() {
		if(m_SocialText) {
			if(SocialManager.IsSignedIn()) {
				m_SocialText.text = SocialManager.GetPlayerName();
			}
			else {
				m_SocialText.text = "Not logged in";
			}
		}


		if(m_AchievementsButton) { m_AchievementsButton.interactable = SocialManager.IsSignedIn(); }
		if(m_AchievementsResetButton) { m_AchievementsResetButton.interactable = SocialManager.IsSignedIn(); }
		
		if(m_ServerInfoPanel) {
			CommsManager.ServerInfoData data = CommsManager.GetServerInfoData ();
			// News shows only when server info exists and its news string is non-empty.
			bool bUpdate = data != null && !String.IsNullOrEmpty (data.newsString);
			//Not up yet - activate it
			if(m_ServerInfoPanel.activeSelf != bUpdate) {
				m_ServerInfoPanel.SetActive (bUpdate);
			}
			if(bUpdate) {
				//Update the text
				if(m_ServerInfoText) {
					NewsFeedTicker nft = m_ServerInfoText.GetComponent <NewsFeedTicker>();
					if(nft) {
						// The news text is passed to the ticker every frame while news exists.
						nft.SetText (data.newsString);
					}
				}
			}
		}
	}
}
