/*
 * Drives the level-select screen: it shows which campaign levels, endless maps and difficulties
 * the saved player data allows, and starts, buys or blocks a level when buttons are clicked. All
 * state lives in PersistentData's selected campaign, level, mode and difficulty. Click handlers
 * change that selection and then call SetControlsToData, which rebuilds every control from it.
 * Starting a level first passes required-structure and unlock checks, then goes either to
 * LoadGameLevel or to the buy panel, whose shop callbacks close the panel and refresh. A static
 * instance lets other code show, hide or refresh the screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectCanvas : MonoBehaviour {
	public Image[] m_DifficultyProgressImage;
	public GameObject m_RewardPanel;
	public GameObject m_PlayButton;
	public GameObject m_BuyButton;
	public GameObject m_EndlessModePanel;
	public GameObject m_LevelDetailsPanel;
	public GameObject m_LevelSelectContentView;
	public GameObject m_BuyLevelPanel;
	public GameObject m_LevelRequirementPanel;
	public GameObject m_ProtectButton;
	public GameObject m_LockedDifficultyPanel;
	public GameObject m_PrologueButton;
	public GameObject m_IntroButton;
	public GameObject m_DifficultyPanelButton;
	public GameObject m_DifficultyPanel;
	public GameObject m_OnlineGamePanel;
	public GameObject m_ActiveMarker;
	public Image m_LevelRewardIcon;
	public Text m_LevelRewardName;
	public Text m_WatchRewardAdButtonText;

	// Protected
	protected Button[] m_DifficultyButton = new Button[(int)Difficulty.NumDifficulties];

	/// <summary>
	/// Set in Awake so the static SetActive and Refresh can reach the screen; both do nothing while
	/// it is null.
	/// </summary>
	protected static LevelSelectCanvas m_Instance = null;

	// Awake
	private void Awake () {
		m_Instance = this;

		if(m_DifficultyPanel) {
			// Each button is found by its child name, so renaming a child in the scene breaks this
			// lookup.
			m_DifficultyButton[(int)Difficulty.Easy] = m_DifficultyPanel.transform.Find("EasyDifficultyButton").GetComponent<Button>();
			m_DifficultyButton[(int)Difficulty.Normal] = m_DifficultyPanel.transform.Find("NormalDifficultyButton").GetComponent<Button>();
			m_DifficultyButton[(int)Difficulty.Hard] = m_DifficultyPanel.transform.Find("HardDifficultyButton").GetComponent<Button>();
			m_DifficultyButton[(int)Difficulty.Psycho] = m_DifficultyPanel.transform.Find("PsychoDifficultyButton").GetComponent<Button>();
			m_DifficultyPanel.SetActive(false);
		}

		// Labels always come from campaign 1 whatever campaign is selected, and each is found by
		// the path "Level{n}Button/name/Text".
		for(int l=CampaignData.FIRST_LEVEL;l<=CampaignData.LAST_LEVEL;l++) {
			Text txt = m_LevelSelectContentView.transform.Find("Level" + l.ToString() + "Button/name/Text").GetComponent<Text>();
			if(txt) {
				txt.text = TextDataManager.GetLevelNameText (1, l, GameMode.Campaign);
			}
		}
		// Endless buttons are numbered from 1, so index l maps to "Endless{l+1}Button";
		// SetControlsToData walks the same buttons with a 1-based loop.
		for(int l=0;l<PersistentData.MaxEndlessMaps;l++) {
			Text txt = m_LevelSelectContentView.transform.Find("Endless" + (l+1).ToString() + "Button/name/Text").GetComponent<Text>();
			if(txt) {
				txt.text = TextDataManager.GetLevelNameText (1, (l+1), GameMode.Endless);
			}
		}

		if(m_WatchRewardAdButtonText) {
			m_WatchRewardAdButtonText.text = "Earn <color=#B9FB3CFF>" +  ShopManager.AD_REWARD_AMOUNT.ToString() + "</color> Bucks!";
		}

		if(m_PlayButton) { m_PlayButton.SetActive (false); }
		if(m_BuyButton) { m_BuyButton.SetActive (false); }
		if(m_RewardPanel) { m_RewardPanel.SetActive (false); }
		if(m_LevelDetailsPanel) { m_LevelDetailsPanel.SetActive (false); }
		if(m_EndlessModePanel) { m_EndlessModePanel.SetActive (false); }

		// The screen starts hidden; a later SetActive(true) triggers OnEnable, which rebuilds the
		// controls from saved data.
		SetActive (false);
	}

	// Use this for initialization
	private void Start () {

        // Destroy debug buttons
        if (!Debug.isDebugBuild)
        {
			// The prologue and intro shortcut buttons survive only in debug builds.
			if(m_PrologueButton) { Destroy (m_PrologueButton); }
			if(m_IntroButton) { Destroy (m_IntroButton); }
        }

		m_BuyLevelPanel.SetActive (false);
		m_LevelRequirementPanel.SetActive (false);
		m_OnlineGamePanel.SetActive (false);
		m_LockedDifficultyPanel.SetActive (false);
	
		// Runs after the popups are closed, so the first layout reflects the current selection.
		SetControlsToData();
	}
	
	// Update is called once per frame
	private void Update () {
	}

	// OnEnable
	private void OnEnable() {
		SetControlsToData();

		// Quest progress is checked each time the screen is shown, not just once.
		DailyQuestCanvas.CheckForCompletedOrUpdatedQuests ();
	}

	// OnDisable
	private void OnDisable() {
	}
	
	public static void SetActive(bool bActive) {
		if(m_Instance) {
			m_Instance.gameObject.SetActive(bActive);
		}
	}

	protected void SetActiveMarker(GameObject toObj) {
		// anchoredPosition is relative to each rect's parent and anchors, so the marker lands on
		// the button only when both share them.
		Vector2 p = toObj.GetComponent<RectTransform>().anchoredPosition;
		m_ActiveMarker.GetComponent<RectTransform>().anchoredPosition = p;
	}

	/// <summary>
	/// Acts on the selection stored by earlier clicks rather than on a parameter. When the selected
	/// level or map is locked, nothing happens.
	/// </summary>
	public void ClickedLevelStartBtn() {
		PersistentData pd = PersistentDataManager.GetData ();

		int level = pd.SelectedLevelGet();
		int campaign = pd.SelectedCampaignGet();
		GameMode mode = pd.SelectedGameModeGet();

		//If its the Endless mode...
		if(mode == GameMode.Endless || mode == GameMode.Protect) {
			if(pd.EndlessMapIsUnlocked(level)) {
				if(m_ProtectButton) {
					// The toggle, which SetControlsToData sets from the saved mode, decides
					// between Protect and Endless, and the choice is saved before the level is
					// defined.
					mode = m_ProtectButton.GetComponent<Toggle>().isOn ? GameMode.Protect : GameMode.Endless;
					pd.SelectedGameModeSet (mode);

					//Start new endless game
					LevelDefinitionManager.SetLevel(campaign, level, mode);
					LoadGameLevel();
				}
			}
		}
		else {
			//Check to see if we can start this campaign level - Required structures
			bool bCanStart = true;
			// Every listed structure must be purchased, and the first missing one ends the loop. A
			// null list means the level has no requirement.
			StructureType[] requiredStructures = CampaignData.GetRequiredStructuresForLevel(campaign, level);
			if(requiredStructures != null) {
				for(int i=0;i<requiredStructures.Length;i++) {
					if(!pd.StructureIsPurchased(requiredStructures[i])) {
						bCanStart = false;
						break;
					}
				}
			}

			// bCanStart becomes false only inside the loop, so the requirements panel always
			// receives a non-null, non-empty list.
			if(bCanStart) {
				// Unlock is checked at the selected difficulty. SetLevel runs before the purchase
				// check, so the buy-panel path leaves the level definition already set.
				if(pd.CampaignLevelIsUnlocked(campaign, (int)pd.SelectedDifficultyGet(), level)) {
					LevelDefinitionManager.SetLevel(campaign, level, mode);

					//If this campaign already unlocked
					if(pd.CampaignLevelIsPurchased(campaign, level)) {
						//Just load the level
						LoadGameLevel();
					}
					else {
						//Ask for buy campaign panel
						BuyLevelPanelOpen();
					}
				}
			}
			else {
				//Show popup of requirements
				LevelRequirementsPanelOpen(requiredStructures);
			}
		}

	}

	public void ClickedCampaignLevelStartBtn(int level) {
		PersistentData pd = PersistentDataManager.GetData ();
		// Selecting a level only records it. Apart from the prologue, the level loads later
		// through ClickedLevelStartBtn.
		pd.SelectedGameModeSet(GameMode.Campaign);
		pd.SelectedLevelSet (level);

		//Kinda hacky way to make sure anytime proto campaign is reset
		if(level == CampaignData.PROLOGUE_LEVEL) {
			// The prologue skips the unlock, purchase and structure checks, loads at once and
			// always uses the prologue campaign.
			LevelDefinitionManager.SetLevel(CampaignData.PROLOGUE_CAMPAIGN, CampaignData.PROLOGUE_LEVEL, GameMode.Campaign);
			LoadGameLevel();
		}

		SetControlsToData ();
	}

	public void ClickedIntroButton() {
		FrontendManager.SwitchToLevel ("Intro", useLoadingScreen:false);
	}

	public void ClickedDifficultyPanelBtn() {
		if(m_DifficultyPanel.activeSelf) {
			m_DifficultyPanel.SetActive (false);
		}
		else {
			m_DifficultyPanel.SetActive (true);
		}
	}

	public void ClickedEndlessLevelStartBtn(int level) {
		PersistentData pd = PersistentDataManager.GetData ();
		pd.SelectedGameModeSet(GameMode.Endless);
		pd.SelectedLevelSet (level);
		SetControlsToData ();
	}

	public void ClickedDifficultyLevelButton(int difficulty) {
		PersistentData pd = PersistentDataManager.GetData ();
		int campaign = pd.SelectedCampaignGet();

		// Difficulty indices 0 and 1 are always open. Any higher one needs the previous one
		// complete in this campaign, e.g. 3 needs CampaignDifficultyIsComplete(campaign, 2).
		bool bDifficultyUnlocked = (difficulty <= 1) || (pd.CampaignDifficultyIsComplete(campaign, difficulty - 1));
		if(bDifficultyUnlocked) {
			pd.SelectedDifficultySet((Difficulty)difficulty);
		
			//Select the last level of the unlocked run
			if(pd.SelectedGameModeGet() == GameMode.Campaign) {
				// Scans from the prologue and stops at the first locked level, so it picks the end
				// of the first unlocked run. If the prologue through level 3 are unlocked and 4 is
				// locked, level 3 is selected. If the prologue itself is locked, the selection
				// becomes 0, which hides the details panel.
				int lastUnlockedLevelIndex = 0;
				for(int i=CampaignData.PROLOGUE_LEVEL;i<=CampaignData.LAST_LEVEL;i++) {
					bool bIsLevelAvailable = pd.CampaignLevelIsUnlocked(campaign, difficulty, i);
					if(bIsLevelAvailable) {
						lastUnlockedLevelIndex = i;
					}
					else {
						break;
					}
				}
				pd.SelectedLevelSet(lastUnlockedLevelIndex);
			}

			SetControlsToData ();
		}
		else {
			//Show lock popup
			m_LockedDifficultyPanel.SetActive(true);
		}
	}

	public void ClickedWatchAdBtn() {
		// The reward is granted only in the callback, and only when the ad reports success.
		AdManager.ShowRewardedAd(OnAdManagerRewardAdShown);
	}

	public void ClickedOnlineGameBtn() {
		m_OnlineGamePanel.SetActive(true);
	}

	public void BuyLevelPanelClickedBucksBuyBtn() {
		// The price is BUY_LEVEL_AMOUNT; the level is marked purchased only after the spend flow
		// reports success.
		ShopManager.StartBucksSpendFlow(ShopManager.BUY_LEVEL_AMOUNT, OnBucksPurchaseFlowFinished);
	}

	public void BuyLevelPanelClickedCampaignBuyBtn() {
		MetricsManager.LevelSelectBuyCampaignClickedEvent (1);
		ShopManager.StartBuyCampaignFlow(OnCampaignPurchaseFlowFinished);
	}

	public void BuyLevelPanelClickedCancelBtn() {
		if(m_BuyLevelPanel) {
			m_BuyLevelPanel.SetActive (false);
		}
	}

	public void LevelRequirementPanelClickedOKBtn() {
		m_LevelRequirementPanel.SetActive (false);
	}

	public void LockedDifficultyPanelClickedOKBtn() {
		m_LockedDifficultyPanel.SetActive(false);
	}

	private void OnBucksPurchaseFlowFinished(bool bSuccess) {
		if(bSuccess) {
			PersistentData pd = PersistentDataManager.GetData();
			// Reads the selection at callback time, so it marks whichever level is selected when
			// the flow finishes. The save follows right away.
			pd.CampaignLevelSetPurchased(pd.SelectedCampaignGet(), pd.SelectedLevelGet());
			PersistentDataManager.Save ();
			MetricsManager.LevelSelectLevelBucksPurchase (pd.SelectedCampaignGet (), pd.SelectedLevelGet ());
			if(m_BuyLevelPanel) {
				m_BuyLevelPanel.SetActive (false);
			}

			SetControlsToData();
		}
	}

	private void OnCampaignPurchaseFlowFinished(bool bSuccess) {
		// On success this only closes the panel and rebuilds the controls; nothing is written to
		// saved data here.
		if(bSuccess) {
			if(m_BuyLevelPanel) {
				m_BuyLevelPanel.SetActive (false);
			}

			//Close the buy level panel and reset the controls
			SetControlsToData();
		}
	}
	
	private void OnAdManagerRewardAdShown(bool bSuccess) {
		if(bSuccess) {
			Debug.Log ("Adding Ad Reward");
			// Adds AD_REWARD_AMOUNT to the balance, saves, and refreshes the navigation canvas.
			PersistentDataManager.GetData().SpaceBucksAdd (ShopManager.AD_REWARD_AMOUNT);
			PersistentDataManager.Save ();
			NavigationCanvas.Refresh ();
		}
	}

	public static void Refresh() {
		if(m_Instance) {
			m_Instance.SetControlsToData();
		}
	}

	/// <summary>
	/// Rebuilds every control from the saved selection. Call it after any change to that selection
	/// or to unlock and purchase data. It ends by refreshing the navigation canvas.
	/// </summary>
	protected void SetControlsToData() {
		PersistentData pd = PersistentDataManager.GetData ();
		int level = pd.SelectedLevelGet ();
		int campaign = pd.SelectedCampaignGet ();
		GameMode mode = pd.SelectedGameModeGet ();
		int difficulty = (int)pd.SelectedDifficultyGet();

		Transform t;
		//Campaign levels
		for(int l=CampaignData.FIRST_LEVEL;l<=CampaignData.LAST_LEVEL;l++) {
			t = m_LevelSelectContentView.transform.Find("Level" + l.ToString () + "Button");
			if(t) {
				// Visibility uses CampaignLevelIsAvailable at the selected difficulty, unless the
				// debug define shows every level.
				bool bAvailable = GlobalDefines.DEBUG_UNLOCK_ALL_LEVELS || pd.CampaignLevelIsAvailable(campaign, difficulty, l);
				t.gameObject.SetActive(bAvailable);
			}
		}
		
		//Endless maps
		for(int l=1;l<=PersistentData.MaxEndlessMaps;l++) {
			t = m_LevelSelectContentView.transform.Find("Endless" + l.ToString () + "Button");
			if(t) {
				bool bAvailable = GlobalDefines.DEBUG_UNLOCK_ALL_LEVELS || pd.EndlessMapIsUnlocked(l);
				t.gameObject.SetActive(bAvailable);
			}

			//Best mining percent
			t = m_LevelSelectContentView.transform.Find("Endless" + l.ToString () + "Button/bestPercent/Text");
			if(t) {
				// Shows each endless map's best mining percent for the selected difficulty.
				t.GetComponent<Text>().text = "Best\n<size=20>" + pd.EndlessMapGetBestMiningPercent(l, (int)pd.SelectedDifficultyGet()) + "</size>%";
			}
		}

		//Difficulty buttons
		for(int b=0;b<(int)Difficulty.NumDifficulties;b++) {
			// Same unlock rule as ClickedDifficultyLevelButton: indices 0 and 1 are open, and
			// higher ones need the previous one complete.
			bool bDifficultyUnlocked = (b <= 1) || (pd.CampaignDifficultyIsComplete(campaign, b-1));

			if(m_DifficultyButton[b] != null) {
				GameObject selectedObj = m_DifficultyButton[b].transform.Find("selected").gameObject;
				if(selectedObj) {
					selectedObj.SetActive (difficulty == b);
				}

				if(m_DifficultyPanelButton) {
					// The label names the selected difficulty, not button b, so each pass writes
					// the same text.
					m_DifficultyPanelButton.GetComponentInChildren<Text>().text = "Difficulty\n" + "<color=#77E8FFFF>" + ((Difficulty)difficulty) + "</color>";
				}
			}

			//Set the progress bars
			if(m_DifficultyProgressImage[b] != null) {
				GameObject lockedObj = m_DifficultyButton[b].transform.Find ("locked").gameObject;

				// Progress is stored as 0–100, but fillAmount expects 0–1, so 50 becomes 0.5.
				m_DifficultyProgressImage[b].fillAmount = pd.CampaignDifficultyGetProgressPercent(campaign, b)/100f;
				if(bDifficultyUnlocked) {
					if(lockedObj) {
						lockedObj.SetActive(false);
					}
				}
				else {
					if(lockedObj) {
						lockedObj.SetActive (true);
					}
				}
			}
		}
		
		//Level Details
		if(m_LevelDetailsPanel) {
			// A level of 0 or less means nothing is selected and hides the whole details panel.
			m_LevelDetailsPanel.SetActive(level > 0);
			if(m_LevelDetailsPanel.activeSelf) {
				Text txt = m_LevelDetailsPanel.transform.Find("titleBG/levelNameText").GetComponent<Text>();
				if(txt) {
					txt.text = TextDataManager.GetLevelNameText(campaign, level, mode);
				}
				txt = m_LevelDetailsPanel.transform.Find("levelDescriptionText").GetComponent<Text>();
				if(txt) {
					txt.text = TextDataManager.GetLevelDescriptionText(campaign, level, mode);
				}
				
				// Purchased levels get the play button and a reward preview; the rest get the buy
				// button with its price.
				if(pd.CampaignLevelIsPurchased(campaign, level)) {
					if(m_PlayButton) { m_PlayButton.SetActive(true); }
					if(m_BuyButton) { m_BuyButton.SetActive(false); }

					//Check for REWARD AVAILABLE and set the panel
					if(m_RewardPanel) {
						//Get an available reward - if there is one
						Sprite icon = null;
						string name = string.Empty;
						// Returns false for non-campaign modes and for rewards already unlocked,
						// and then the reward panel is hidden.
						bool bHasReward = GetAvailableRewardInfo(out icon, out name);
						if(bHasReward) {
							m_RewardPanel.SetActive(true);
							//Icon

							if(m_LevelRewardIcon && m_LevelRewardName) {
								m_LevelRewardIcon.sprite = icon;
								//Name
								m_LevelRewardName.text = name;
							}
						}
						else {
							m_RewardPanel.SetActive (false);
						}
					}
				}
				else {
					if(m_PlayButton) { m_PlayButton.SetActive(false); }
					if(m_BuyButton) { 
						m_BuyButton.SetActive(true); 
						Text buyText = m_BuyButton.transform.Find("price").GetComponent<Text>();
						if(buyText) {
							buyText.text = ShopManager.BUY_LEVEL_AMOUNT.ToString();
						}
					}

					if(m_RewardPanel) {
						m_RewardPanel.SetActive (false);
					}
				}

				Transform activeMarkerTrans = null;
				// Campaign selections mark "Level{n}Button"; Endless and Protect mark
				// "Endless{n}Button" with the same number.
				if(mode == GameMode.Campaign) {
					activeMarkerTrans = m_LevelSelectContentView.transform.Find ("Level" + level.ToString() + "Button");
				}
				else {
					activeMarkerTrans = m_LevelSelectContentView.transform.Find ("Endless" + level.ToString() + "Button");
				}
				if(activeMarkerTrans) {
					SetActiveMarker(activeMarkerTrans.gameObject);
				}


				if(m_EndlessModePanel) {
					// The panel shows for both endless modes. The toggle mirrors whether Protect
					// is saved, and ClickedLevelStartBtn reads it back.
					m_EndlessModePanel.SetActive(mode == GameMode.Endless || mode == GameMode.Protect);
					if(m_ProtectButton) { m_ProtectButton.GetComponent<Toggle>().isOn = mode == GameMode.Protect; }
				}
			}
		}
		
		NavigationCanvas.Refresh ();
	}
	
	/// <summary>
	/// Fills the panel's level name and price from the current selection.
	/// </summary>
	protected void BuyLevelPanelOpen() {
			if(m_BuyLevelPanel) {
				PersistentData pd = PersistentDataManager.GetData();
				m_BuyLevelPanel.SetActive(true);

				Text levelName = m_BuyLevelPanel.transform.Find("panelFrame/LevelNameText").GetComponent<Text>();
				if(levelName) {
					levelName.text = TextDataManager.GetLevelNameText(pd.SelectedCampaignGet(), pd.SelectedLevelGet(), pd.SelectedGameModeGet());
				}

				Text priceText = m_BuyLevelPanel.transform.Find("panelFrame/BucksBuyBtn/BucksBuyTxt").GetComponent<Text>();
				if(priceText) {
					priceText.text = ShopManager.BUY_LEVEL_AMOUNT.ToString();
				}
			}
	}

	protected void LevelRequirementsPanelOpen(StructureType[] requiredStructures) {
		if(m_LevelRequirementPanel) {
			m_LevelRequirementPanel.SetActive (true);
			Text itemName = m_LevelRequirementPanel.transform.Find("panelFrame/MissingItemText").GetComponent<Text>();
			if(itemName) {
				string name = string.Empty;
				// Joins the names with ", ", so two structures give "A, B". The icon shows only
				// the first structure.
				for(int i=0;i<requiredStructures.Length;i++) {
					if(i > 0) {
						name += ", ";
					}
					name += TextDataManager.GetStructureNameText(requiredStructures[i]);
				}
				itemName.text = name;
			}
			Image itemIcon = m_LevelRequirementPanel.transform.Find("panelFrame/MissingItemIcon").GetComponent<Image>();
			if(itemIcon) {
				itemIcon.sprite = FrontendManager.GetIcon(requiredStructures[0].ToString ());
			}
		}
	}

	/// <summary>
	/// Checks one reward kind in order: structure, then station ability, then endless map (index of
	/// 0 or more). The first kind that is set wins even if it is already unlocked; no later kind is
	/// tried, and false is returned. The result is true only when name was filled.
	/// </summary>
	protected bool GetAvailableRewardInfo(out Sprite icon, out string name) {
		icon = null;
		name = null;

		PersistentData pd = PersistentDataManager.GetData();
		if(pd.SelectedGameModeGet() != GameMode.Campaign) {
			return false;
		}

		CampaignData.Reward reward = CampaignData.GetReward(pd.SelectedCampaignGet(), pd.SelectedLevelGet());
		if(reward != null) {
			//Structure
			if(reward.m_StructureUnlock != StructureType.Unknown) {
				if(!pd.StructureIsUnlocked(reward.m_StructureUnlock)) {
					icon = FrontendManager.GetIcon (reward.m_StructureUnlock.ToString ());
					name = TextDataManager.GetStructureNameText(reward.m_StructureUnlock);
				}
			}
			//Station ability
			else if(reward.m_StationAbilityUnlock != StationAbilityType.Unknown) {
				if(!pd.StationAbilityIsUnlocked(reward.m_StationAbilityUnlock)) {
					icon = FrontendManager.GetIcon (reward.m_StationAbilityUnlock.ToString ());
					name = TextDataManager.GetStationAbilityNameText(reward.m_StationAbilityUnlock);
				}
			}
			//Endless Level
			else if(reward.m_EndlessLevelUnlock >= 0) {
				if(!pd.EndlessMapIsUnlocked(reward.m_EndlessLevelUnlock)) {
					icon = FrontendManager.GetIcon ("Endless");
					name = TextDataManager.GetLevelNameText(pd.SelectedCampaignGet(), reward.m_EndlessLevelUnlock, GameMode.Endless);
				}
			}
		}

		return (name != null);
	}

	/// <summary>
	/// Logs the start event and resets quest progress monitoring before switching to the "Level"
	/// scene with the loading screen. It is static so other code can start the selected level.
	/// </summary>
	public static void LoadGameLevel() {
        PersistentData pd = PersistentDataManager.GetData();
		MetricsManager.LevelStartEvent (pd.SelectedCampaignGet(), pd.SelectedLevelGet (), pd.SelectedDifficultyGet (), pd.SelectedGameModeGet ());
		DailyQuestManager.ResetQuestProgressMonitor ();
        FrontendManager.SwitchToLevel("Level", true);
    }
}
