// The scenes, as the Unity editor would hold them: each builder makes the objects of one scene with the children the
// scripts find by path, sets the fields an inspector would set and wires each button to its method. Roots are built
// inactive and activated together at the end, as a loading scene wakes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The game server's address, as the CommsManager's inspector field holds it (setting GAME_SERVER_URL).</summary>
	public static string ServerAddress = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

	/// <summary>
	/// Roots wait here from Root until ActivateRoots. The list is shared by all builders, and
	/// BuildFrontend also searches it by name before activating.
	/// </summary>
	static readonly List<GameObject> s_Roots = new List<GameObject>();

	/// <summary>
	/// Maps each scene name to its builder. "Intro" maps to an empty builder, so loading it creates
	/// no objects.
	/// </summary>
	public static void Register()
	{
		SceneManager.RegisterScene("Frontend", BuildFrontend);
		SceneManager.RegisterScene("Level", BuildLevel);
		SceneManager.RegisterScene("Intro", () => { });
	}

	/// <summary>
	/// The object is deactivated before any component is added, so the components do not wake while
	/// the builder is still setting their fields. ui defaults to true, which gives canvases and
	/// panels a RectTransform.
	/// </summary>
	static GameObject Root(string name, bool ui = true)
	{
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.SetActive(false);
		s_Roots.Add(go);
		return go;
	}

	/// <summary>
	/// The list is copied and cleared before anything is activated. A root created by a waking
	/// component then goes into the fresh list instead of changing the collection being iterated.
	/// </summary>
	static void ActivateRoots()
	{
		List<GameObject> roots = s_Roots.ToList();
		s_Roots.Clear();
		foreach (GameObject go in roots) { go.SetActive(true); }
	}

	/// <summary>The object at path under parent, made (with its missing parents) when absent.</summary>
	static GameObject Ui(GameObject parent, string path)
	{
		// Walks the path one segment at a time, looking each name up among the current object's
		// direct children. A missing segment is created with a RectTransform, and SetParent(t,
		// false) keeps its local transform. For example, "panelFrame/BucksBuyBtn/BucksBuyTxt"
		// reuses panelFrame and BucksBuyBtn if earlier calls made them, and creates only
		// BucksBuyTxt.
		Transform t = parent.transform;
		foreach (string part in path.Split('/'))
		{
			Transform next = t.Find(part);
			if (next == null)
			{
				next = new GameObject(part, typeof(RectTransform)).transform;
				next.SetParent(t, false);
			}
			t = next;
		}
		return t.gameObject;
	}

	/// <summary>
	/// Because Ui reuses an existing object, calling Add twice on the same path adds a second
	/// component to that one object.
	/// </summary>
	static T Add<T>(GameObject parent, string path) where T : Component { return Ui(parent, path).AddComponent<T>(); }

	/// <summary>
	/// Leaving text out gives an empty string, which Program.Show skips when printing.
	/// </summary>
	static Text Txt(GameObject parent, string path, string text = "")
	{
		Text t = Add<Text>(parent, path);
		t.text = text;
		return t;
	}

	/// <summary>
	/// The listener wraps click in a lambda, which calls whatever delegate was passed. A null label
	/// adds no child, while "" adds an empty "Text" child.
	/// </summary>
	static Button Btn(GameObject parent, string path, Action click, string label = null)
	{
		Button b = Add<Button>(parent, path);
		b.onClick.AddListener(() => click());
		if (label != null) { Txt(b.gameObject, "Text", label); }
		return b;
	}

	/// <summary>
	/// Deactivates only the object itself and returns it, so a call can wrap Ui while its result is
	/// assigned.
	/// </summary>
	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	/// <summary>
	/// The position of each name is the index its engineering-bay button passes to
	/// WeaponSelectButtonPressed, and the same order feeds the icon list. Reordering the names
	/// changes what each button sends.
	/// </summary>
	static readonly string[] WEAPONS = { "SpaceStation", "Miner", "LaserTurret", "MissileTurret", "InterceptorTurret", "PowerGenerator",
		"RepairStation", "Shipyard", "Radar", "RailgunTurret", "Nova", "Refinery", "BeamTurret" };

	static void BuildFrontend()
	{
		// Global services
		CommsManager comms = Root("CommsManager", false).AddComponent<CommsManager>();
		// The inspector default is replaced only when the environment variable is set.
		if (ServerAddress != null) { comms.m_ServerAddress = ServerAddress; }
		GameObject fader = Root("GlobalFullscreenFader");
		fader.AddComponent<GlobalFullscreenFader>().m_Image = Add<Image>(fader, "Image");
		GameObject music = Root("GlobalMusicManager", false);
		music.AddComponent<GlobalMusicManager>().m_FrontendMusic = music.AddComponent<AudioSource>();

		// Main menu
		GameObject mm = Root("MainMenuCanvas");
		MainMenuCanvas main = mm.AddComponent<MainMenuCanvas>();
		Btn(mm, "CampaignButton", main.ClickedCampaignBtn, "Campaign");
		Btn(mm, "OptionsButton", main.ClickedOptionsBtn, "Options");
		main.m_QuitButton = Btn(mm, "QuitButton", main.ClickedQuitBtn, "Quit");
		main.m_AchievementsButton = Btn(mm, "AchievementsButton", main.ClickedSocialAchievementsBtn, "Achievements");
		main.m_AchievementsResetButton = Btn(mm, "AchievementsResetButton", main.ClickedSocialResetAchievementsBtn, "Reset achievements");
		Btn(mm, "CreditsButton", main.ClickedCreditsButton, "Credits");
		main.m_SocialText = Txt(mm, "SocialText");
		main.m_VersionText = Txt(mm, "VersionText");
		main.m_OptionsPanel = Ui(mm, "OptionsPanel");
		// The options panel's Close button calls the same ClickedOptionsBtn as the main menu's
		// OptionsButton.
		Btn(main.m_OptionsPanel, "CloseButton", main.ClickedOptionsBtn, "Close");
		// The server info panel starts hidden, and its news text carries a NewsFeedTicker.
		main.m_ServerInfoPanel = Hidden(Ui(mm, "ServerInfoPanel"));
		main.m_ServerInfoText = Txt(main.m_ServerInfoPanel, "NewsText");
		main.m_ServerInfoText.gameObject.AddComponent<NewsFeedTicker>();
		main.m_CreditsPanel = Ui(mm, "CreditsPanel");
		main.m_CreditsPanel.AddComponent<CreditsPanel>().scrollSpeed = 20.0f;
		Txt(main.m_CreditsPanel, "Text", "Credits");
		GameObject debug = main.m_DebugPanel = Ui(mm, "DebugPanel");
		Btn(debug, "ShowAdButton", main.ClickedShowAdButton, "Show ad");
		Btn(debug, "ShowAdRewardButton", main.ClickedShowAdRewardButton, "Rewarded ad");
		Btn(debug, "ResetDataButton", main.ClickedResetDataButton, "Reset data");
		Btn(debug, "TestNotificationButton", main.ClickedTestNotificationButton, "Test notification");
		Btn(debug, "TestCommsButton", main.ClickedTestComms, "Test comms");
		Btn(debug, "UnlockEverythingButton", main.ClickedUnlockEverything, "Unlock everything");

		// Navigation bar
		GameObject nc = Root("NavigationCanvas");
		NavigationCanvas nav = nc.AddComponent<NavigationCanvas>();
		nav.m_NavPanel = Ui(nc, "Panel");
		// These paths go through "Panel", which Ui reuses from the line above instead of creating
		// a second Panel.
		nav.m_EngineeringButton = Btn(nc, "Panel/EngineeringButton", nav.ClickedEngineeringBayBtn, "Engineering").gameObject;
		nav.m_ShopButton = Btn(nc, "Panel/ShopButton", nav.ClickedShopBtn, "Shop").gameObject;
		nav.m_DailyQuestButton = Btn(nc, "Panel/DailyQuestButton", nav.ClickedQuestsBtn, "Quests").gameObject;
		nav.m_TimedRewardButton = Btn(nc, "Panel/TimedRewardButton", nav.ClickedTimedRewardBtn, "Reward").gameObject;
		// The badge is created under the TimedRewardButton object that Btn has just made.
		nav.m_TimedRewardBadge = Ui(nc, "Panel/TimedRewardButton/Badge");
		nav.m_StarMapButton = Btn(nc, "Panel/StarMapButton", nav.ClickedLevelSelectBtn, "Star map").gameObject;
		Btn(nc, "BackButton", nav.ClickedBackBtn, "Back");
		// This text is made only so the path exists; nothing keeps a reference to it.
		Txt(nc, "Panel/EngineeringBayBadge/Text");
		nav.m_BucksAmountText = Txt(nc, "BucksAmountText");
		nav.m_GemsAmountText = Txt(nc, "GemsAmountText");
		nav.m_ActiveMarker = Ui(nc, "Panel/ActiveMarker");

		// These two builders add LevelSelectCanvas and EngineeringBayCanvas to s_Roots, and the
		// First lookups further down need them. Called later, First would throw
		// InvalidOperationException.
		BuildLevelSelect();
		BuildEngineeringBay();

		// Daily quests
		GameObject dq = Root("DailyQuestCanvas");
		dq.AddComponent<AnimationEventHandler>();
		DailyQuestCanvas quests = dq.AddComponent<DailyQuestCanvas>();
		quests.m_NoQuestsMessage = Txt(dq, "NoQuestsMessage", "No quests").gameObject;
		// The loop runs over whatever length m_QuestPanels already has and fills each entry. index
		// is a per-iteration copy: a for loop shares i across iterations, so lambdas capturing i
		// directly would all see the final value.
		for (int i = 0; i < quests.m_QuestPanels.Length; i++)
		{
			int index = i;
			GameObject panel = quests.m_QuestPanels[i] = Ui(dq, "QuestPanel" + (i + 1));
			Btn(panel, "ClaimBtn", () => quests.ClaimButtonPressed(index), "Claim");
			Btn(panel, "CancelBtn", () => quests.CancelButtonPressed(index), "Cancel");
			// Each quest panel gets these four text children by path.
			foreach (string path in new[] { "titleBG/Name", "panelBG/Description", "panelBG/RewardBlock/Reward", "panelBG/ProgressBlock/Progress" }) { Txt(panel, path); }
		}
		Btn(dq, "BackButton", quests.BackButtonPressed, "Back");

		// Timed reward
		GameObject tr = Root("TimedRewardCanvas");
		TimedRewardCanvas reward = tr.AddComponent<TimedRewardCanvas>();
		reward.m_StatusText = Txt(tr, "StatusText");
		reward.m_ClaimButton = Btn(tr, "ClaimButton", reward.ClaimButtonPressed, "Claim");
		Btn(tr, "BackButton", reward.BackButtonPressed, "Back");

		BuildShop();

		// Battle report (its content is not in the scripts)
		GameObject report = Root("BattleReportCanvas");
		Txt(report, "Title", "Battle report");

		// Front-end manager, with the planet and station models it switches
		GameObject planet = Root("Planet", false);
		GameObject station = Root("Station", false);
		// The loading screen is made with new GameObject rather than Root, so it becomes a prefab
		// instead of an activated root. Its LoadingScreen component is added after MakePrefab.
		GameObject loading = new GameObject("LoadingScreen", typeof(RectTransform));
		Txt(loading, "Text", "Loading...");
		Engine.MakePrefab(loading);
		FrontendManager fm = Root("FrontendManager", false).AddComponent<FrontendManager>();
		fm.m_LoadingScreenPrefab = loading.AddComponent<LoadingScreen>();
		fm.m_MainMenu = mm;
		fm.m_LevelSelect = s_Roots.First(r => r.name == "LevelSelectCanvas");
		fm.m_EngineeringBay = s_Roots.First(r => r.name == "EngineeringBayCanvas");
		fm.m_BattleReport = report;
		fm.m_Planet = planet;
		fm.m_Station = station;
		fm.m_NewUnlockSound = fm.gameObject.AddComponent<AudioSource>();
		// The icon list holds the 13 WEAPONS names plus "Endless", 14 entries in all. Each sprite
		// is named after its entry with an "Icon" suffix.
		fm.m_IconList = WEAPONS.Concat(new[] { "Endless" })
			.Select(n => new FrontendManager.IconDefinition { name = n, icon = new Sprite { name = n + "Icon" } }).ToArray();

		ActivateRoots();
	}

	static void BuildLevelSelect()
	{
		GameObject ls = Root("LevelSelectCanvas");
		LevelSelectCanvas sel = ls.AddComponent<LevelSelectCanvas>();
		GameObject content = sel.m_LevelSelectContentView = Ui(ls, "ContentView");
		// Campaign buttons run from 1 to LAST_LEVEL inclusive. The prologue below starts level 0
		// through the same method.
		for (int l = 1; l <= CampaignData.LAST_LEVEL; l++)
		{
			int level = l;
			Btn(content, "Level" + l + "Button", () => sel.ClickedCampaignLevelStartBtn(level));
			Txt(content, "Level" + l + "Button/name/Text");
		}
		// Endless buttons run from 1 to MaxEndlessMaps inclusive, each with a name text and a
		// best-percent text.
		for (int l = 1; l <= PersistentData.MaxEndlessMaps; l++)
		{
			int level = l;
			Btn(content, "Endless" + l + "Button", () => sel.ClickedEndlessLevelStartBtn(level));
			Txt(content, "Endless" + l + "Button/name/Text");
			Txt(content, "Endless" + l + "Button/bestPercent/Text");
		}
		sel.m_PrologueButton = Btn(content, "PrologueButton", () => sel.ClickedCampaignLevelStartBtn(0), "Prologue").gameObject;
		sel.m_IntroButton = Btn(content, "IntroButton", sel.ClickedIntroButton, "Intro").gameObject;
		sel.m_ActiveMarker = Ui(content, "ActiveMarker");

		sel.m_DifficultyPanelButton = Btn(ls, "DifficultyPanelButton", sel.ClickedDifficultyPanelBtn, "Difficulty").gameObject;
		sel.m_DifficultyPanel = Ui(ls, "DifficultyPanel");
		// The array is sized to NumDifficulties, and entry d holds the progress image of the
		// button named after the enum value d.
		sel.m_DifficultyProgressImage = new Image[(int)Difficulty.NumDifficulties];
		for (int d = 0; d < (int)Difficulty.NumDifficulties; d++)
		{
			int difficulty = d;
			GameObject b = Btn(sel.m_DifficultyPanel, (Difficulty)d + "DifficultyButton", () => sel.ClickedDifficultyLevelButton(difficulty), ((Difficulty)d).ToString()).gameObject;
			// Empty "selected" and "locked" children are created under each difficulty button so
			// they can be found by path.
			Ui(b, "selected");
			Ui(b, "locked");
			sel.m_DifficultyProgressImage[d] = Add<Image>(b, "progress");
		}
		sel.m_LockedDifficultyPanel = Ui(ls, "LockedDifficultyPanel");
		Txt(sel.m_LockedDifficultyPanel, "Text", "Complete the previous difficulty first");
		Btn(sel.m_LockedDifficultyPanel, "OKBtn", sel.LockedDifficultyPanelClickedOKBtn, "OK");

		GameObject details = sel.m_LevelDetailsPanel = Ui(ls, "LevelDetailsPanel");
		Txt(details, "titleBG/levelNameText");
		Txt(details, "levelDescriptionText");
		// PlayButton and BuyButton both call ClickedLevelStartBtn.
		sel.m_PlayButton = Btn(details, "PlayButton", sel.ClickedLevelStartBtn, "Play").gameObject;
		sel.m_BuyButton = Btn(details, "BuyButton", sel.ClickedLevelStartBtn, "Buy").gameObject;
		Txt(sel.m_BuyButton, "price");
		sel.m_RewardPanel = Ui(details, "RewardPanel");
		sel.m_LevelRewardIcon = Add<Image>(sel.m_RewardPanel, "Icon");
		sel.m_LevelRewardName = Txt(sel.m_RewardPanel, "Name");
		sel.m_EndlessModePanel = Ui(details, "EndlessModePanel");
		// Protect is a Toggle, not a Button, so Program.Click reports it as not clickable and the
		// toggle command flips it.
		sel.m_ProtectButton = Add<Toggle>(sel.m_EndlessModePanel, "ProtectToggle").gameObject;

		GameObject buy = sel.m_BuyLevelPanel = Ui(ls, "BuyLevelPanel");
		Txt(buy, "panelFrame/LevelNameText");
		// No label is passed, so the button's text lives in a separate BucksBuyTxt child.
		Btn(buy, "panelFrame/BucksBuyBtn", sel.BuyLevelPanelClickedBucksBuyBtn);
		Txt(buy, "panelFrame/BucksBuyBtn/BucksBuyTxt");
		Btn(buy, "panelFrame/CampaignBuyBtn", sel.BuyLevelPanelClickedCampaignBuyBtn, "Buy the campaign");
		Btn(buy, "panelFrame/CancelBtn", sel.BuyLevelPanelClickedCancelBtn, "Cancel");

		GameObject req = sel.m_LevelRequirementPanel = Ui(ls, "LevelRequirementPanel");
		Txt(req, "panelFrame/MissingItemText");
		Add<Image>(req, "panelFrame/MissingItemIcon");
		Btn(req, "panelFrame/OKBtn", sel.LevelRequirementPanelClickedOKBtn, "OK");

		// The button is built without a label, and the next line adds its "Text" child and keeps
		// the reference.
		Btn(ls, "WatchAdButton", sel.ClickedWatchAdBtn);
		sel.m_WatchRewardAdButtonText = Txt(ls, "WatchAdButton/Text");
		Btn(ls, "OnlineButton", sel.ClickedOnlineGameBtn, "Online");
		sel.m_OnlineGamePanel = Ui(ls, "OnlineGamePanel");
		Txt(sel.m_OnlineGamePanel, "Text", "Online play");
	}

	static void BuildEngineeringBay()
	{
		GameObject eb = Root("EngineeringBayCanvas");
		EngineeringBayCanvas bay = eb.AddComponent<EngineeringBayCanvas>();
		bay.m_WeaponSelectPanel = Ui(eb, "WeaponSelectPanel");
		for (int i = 0; i < WEAPONS.Length; i++)
		{
			int index = i;
			Btn(bay.m_WeaponSelectPanel, WEAPONS[i] + "Button", () => bay.WeaponSelectButtonPressed(index), WEAPONS[i]);
			Ui(bay.m_WeaponSelectPanel, WEAPONS[i] + "Button/" + WEAPONS[i] + "AvailableToResearchBadge");
		}
		GameObject purchase = bay.m_WeaponPurchasePanel = Ui(eb, "WeaponPurchasePanel");
		Txt(purchase, "titleBG/WeaponNameText");
		Txt(purchase, "WeaponDescriptionText");
		// An empty label still creates a "Text" child, with no text in it.
		Btn(purchase, "BuyButton", bay.WeaponPurchaseBuyButtonPressed, "");
		bay.m_PurchaseWeapon = Ui(purchase, "Weapon");

		GameObject upgrade = bay.m_WeaponUpgradePanel = Ui(eb, "WeaponUpgradePanel");
		Txt(upgrade, "StatsFrame/Panel/WeaponNameText");
		Txt(upgrade, "StatsFrame/Panel/WeaponDescriptionText");
		bay.m_UpgradeWeapon = Ui(upgrade, "Weapon");
		// One panel per EBayPersistentUpgradePanelIndex value below Max, named from UpgradePanel1
		// upward, and each button passes its zero-based index.
		for (int i = 0; i < (int)EBayPersistentUpgradePanelIndex.Max; i++)
		{
			int index = i;
			GameObject panel = Ui(upgrade, "Upgrades/UpgradePanel" + (i + 1));
			foreach (string text in new[] { "Name", "CurrentLevel", "NextLevel", "NumUpgrades" }) { Txt(panel, text); }
			Btn(panel, "UpgradeButton", () => bay.PersistentUpgradeButtonPressed(index), "");
			// DummyButton gets only a "Max" text child and no Button component.
			Txt(panel, "DummyButton/Text", "Max");
		}
		bay.m_ActiveMarker = Ui(eb, "WeaponSelectPanel/ActiveMarker");
		Btn(eb, "BackButton", bay.BackButtonPressed, "Back");
	}

	static void BuildShop()
	{
		GameObject shop = Root("ShopCanvas");
		ShopManager manager = shop.AddComponent<ShopManager>();

		// All four shop panels start hidden, and each component is stored on ShopManager.
		GameObject mp = Hidden(Ui(shop, "MainPanel"));
		ShopMainPanel main = manager.m_MainPanel = mp.AddComponent<ShopMainPanel>();
		// The four arrays share the pack count, so entry i of each belongs to button GemPack(i+1).
		int packs = IAPProductDefinitions.SpaceGemGetNumPacks();
		main.m_GemPackSizes = new Text[packs];
		main.m_GemPackPrices = new Text[packs];
		main.m_GemPackBonuses = new Text[packs];
		main.m_ServerBonusPanels = new GameObject[packs];
		for (int i = 0; i < packs; i++)
		{
			int index = i;
			GameObject pack = Btn(mp, "GemPack" + (i + 1), () => main.ClickedBuyGems(index)).gameObject;
			main.m_GemPackSizes[i] = Txt(pack, "Size");
			main.m_GemPackPrices[i] = Txt(pack, "Price");
			main.m_ServerBonusPanels[i] = Ui(pack, "BonusPanel");
			main.m_GemPackBonuses[i] = Txt(pack, "BonusPanel/Text");
		}
		// ClickedSellGems receives the index into sellSizes, not the size itself. For example,
		// SellGems100 passes 2.
		int[] sellSizes = { 1, 10, 100 };
		for (int i = 0; i < sellSizes.Length; i++)
		{
			int index = i;
			Btn(mp, "SellGems" + sellSizes[i], () => main.ClickedSellGems(index), "Sell " + sellSizes[i] + " gems");
		}
		// This BuyCampaignPanel sits under MainPanel. The one built further down sits under the
		// shop root, and Ui only searches direct children, so the two do not collide.
		main.m_BuyCampaignPanel = Ui(mp, "BuyCampaignPanel");
		Btn(main.m_BuyCampaignPanel, "BuyCampaignButton", main.ClickedBuyCampaignButton, "Buy the campaign");
		main.m_CampaignPrice = Txt(main.m_BuyCampaignPanel, "Price");
		Btn(mp, "BackButton", main.ClickedBackBtn, "Back");

		GameObject cp = Hidden(Ui(shop, "ConfirmationPanel"));
		ShopConfirmationPanel confirm = manager.m_ConfirmationPanel = cp.AddComponent<ShopConfirmationPanel>();
		confirm.m_ConfirmationText = Txt(cp, "Text");
		Btn(cp, "OKButton", confirm.OKPressed, "OK");
		Btn(cp, "CancelButton", confirm.CancelPressed, "Cancel");

		GameObject pp = Hidden(Ui(shop, "IAPProgressPanel"));
		ShopIAPProgressPanel progress = manager.m_IAPProgressPanel = pp.AddComponent<ShopIAPProgressPanel>();
		progress.m_ProgressMessageText = Txt(pp, "Text");
		progress.m_OKButton = Btn(pp, "OKButton", progress.OKButtonClicked, "OK");

		GameObject bp = Hidden(Ui(shop, "BuyCampaignPanel"));
		ShopBuyCampaignPanel campaign = manager.m_BuyCampaignPanel = bp.AddComponent<ShopBuyCampaignPanel>();
		campaign.m_BuyCampaignButtonText = Txt(bp, "BuyButton/Text");
		// "BuyButton" already exists from the Txt call above, so Btn reuses that object and adds
		// its Button. The null label adds no second text.
		Btn(bp, "BuyButton", campaign.BuyBtnPressed);
		Btn(bp, "NoButton", campaign.NoBtnPressed, "No");
	}
}
