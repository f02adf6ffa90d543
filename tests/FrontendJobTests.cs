using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Xml.Serialization;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Front;

public class FrontendJobTests
{
	[Fact]
	public void StartUpFadesInToTheMenuAndReachesOutsideServices()
	{
		Game.Start(setup: d => { d.m_DailyQuestSystemActive = true; d.m_DailyQuestLastIssueDay = 0; });
		Image fader = Game.Get<Image>("GlobalFullscreenFader/Image");
		Assert.NotEqual(Color.clear, fader.color);
		Game.Wait(0.5f);
		Assert.Equal(Color.clear, fader.color);
		Visible("MainMenuCanvas");
		Hidden("NavigationCanvas", "BattleReportCanvas");
		Assert.True(Game.Get<AudioSource>("GlobalMusicManager").isPlaying);
		Visible("DailyQuestCanvas/QuestPanel3");
		Assert.True(SpinWait.SpinUntil(() => { lock (GameServer.DeviceTokens) return GameServer.DeviceTokens.Contains("device-" + Environment.MachineName); }, 5000));
		Assert.Equal(UM_ConnectionState.CONNECTED, Singleton<UM_GameServiceManager>.instance.ConnectionSate);
		Assert.NotNull(CommsManager.GetServerInfoData());

		Game.Start(setup: d => d.RewardsForceFake());
		Visible("BattleReportCanvas");
		Hidden("MainMenuCanvas", "NavigationCanvas/Panel");
	}

	[Fact]
	public void MainMenuOpensCampaignOptionsCreditsAndQuit()
	{
		Game.Start();
		Game.Wait(0.1f);
		Assert.Equal(Application.version, Game.Text("MainMenuCanvas/VersionText"));
		Assert.Equal(Singleton<UM_GameServiceManager>.instance.Player.Name, Game.Text("MainMenuCanvas/SocialText"));
		Visible("MainMenuCanvas/ServerInfoPanel");
		Assert.Equal(ServerInfo().GetProperty("newsString").GetString(), Game.Text("MainMenuCanvas/ServerInfoPanel/NewsText"));

		Click("MainMenuCanvas/OptionsButton");
		Visible("MainMenuCanvas/OptionsPanel");
		Game.Data.SpaceBucksAdd(1);
		Click("MainMenuCanvas/OptionsPanel/CloseButton");
		Hidden("MainMenuCanvas/OptionsPanel");
		Assert.Equal(501, Saved().SpaceBucksGet());

		Click("MainMenuCanvas/CreditsButton");
		RectTransform credits = Game.Get<RectTransform>("MainMenuCanvas/CreditsPanel");
		float y = credits.anchoredPosition.y;
		Game.Wait(0.5f);
		Assert.NotEqual(y, credits.anchoredPosition.y);
		Click("MainMenuCanvas/CreditsButton");
		Hidden("MainMenuCanvas/CreditsPanel");

		bool quit = false;
		Action onQuit = () => quit = true;
		Application.quitting += onQuit;
		Click("MainMenuCanvas/QuitButton");
		Application.quitting -= onQuit;
		Assert.True(quit);

		Click("MainMenuCanvas/CampaignButton");
		Game.Wait(1.0f);
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Assert.Null(Game.Find("MainMenuCanvas"));

		LevelSelect();
		Visible("LevelSelectCanvas", "NavigationCanvas/Panel");
	}

	[Fact]
	public void AchievementsUnlockByLevelIdShowAndReset()
	{
		Game.Start();
		UM_GameServiceManager service = Singleton<UM_GameServiceManager>.instance;
		Click("MainMenuCanvas/AchievementsResetButton");
		Assert.Empty(service.UnlockedAchievements);
		Click("MainMenuCanvas/DebugPanel/TestNotificationButton");
		Assert.Equal(new[] { "Campaign1Level1" }, service.UnlockedAchievements);
		Assert.Contains("Campaign1Level1", Log(() => Click("MainMenuCanvas/AchievementsButton")));
	}

	[Fact]
	public void DebugPanelShowsAdsResetsTestsCommsAndUnlocks()
	{
		Game.Start();
		const string P = "MainMenuCanvas/DebugPanel/";
		string log = Log(() => { Click(P + "ShowAdButton"); Click(P + "ShowAdRewardButton"); Click(P + "TestCommsButton"); Game.Frame(); });
		Assert.Contains("Ad shown", log);
		Assert.Contains("Rewarded ad watched", log);
		Assert.Contains(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "sectordata.json")).Trim(), log);

		Game.Data.SpaceBucksAdd(100);
		Click(P + "ResetDataButton");
		Assert.Equal(500, Game.Data.SpaceBucksGet());

		Click(P + "UnlockEverythingButton");
		PersistentData saved = Saved();
		Assert.True(saved.StructureIsUnlocked(StructureType.BeamTurret) && saved.StationAbilityIsUnlocked(StationAbilityType.Nova));
		Assert.True(saved.EndlessMapIsUnlocked(PersistentData.MaxEndlessMaps));
		Assert.True(saved.CampaignLevelIsComplete(1, CampaignData.LAST_LEVEL, (int)Difficulty.Psycho));
	}

	[Fact]
	public void NavigationBarSwitchesScreensAndShowsCurrencyAndBadges()
	{
		LevelSelect(d => d.UnlockEverything());
		Assert.Equal("500", Game.Text(BUCKS));
		Assert.Equal("20", Game.Text("NavigationCanvas/GemsAmountText"));
		Assert.Equal("12", Game.Text(NAV + "/EngineeringBayBadge/Text"));
		Visible(NAV + "/TimedRewardButton/Badge");
		Hidden(NAV + "/DailyQuestButton");

		Click(NAV + "/EngineeringButton");
		Visible("EngineeringBayCanvas", "Station");
		Hidden("LevelSelectCanvas", "Planet");
		Click(NAV + "/ShopButton");
		Visible(SHOP);
		Click(NAV + "/TimedRewardButton");
		Visible("TimedRewardCanvas");
		Hidden(SHOP);

		DailyQuestCanvas.IssueFirstQuest();
		Click(NAV + "/StarMapButton");
		Visible("LevelSelectCanvas");
		Hidden("EngineeringBayCanvas", "TimedRewardCanvas", "DailyQuestCanvas");
		Click(NAV + "/DailyQuestButton");
		Visible("DailyQuestCanvas");

		Click("NavigationCanvas/BackButton");
		Visible("MainMenuCanvas", "Planet");
		Hidden("NavigationCanvas", "LevelSelectCanvas", "DailyQuestCanvas");
	}

	[Fact]
	public void LevelSelectBuysALevelWithBucksAndPlaysIt()
	{
		LevelSelect();
		Visible(LEVELS + "/Level1Button");
		Hidden(LEVELS + "/Level2Button", LEVELS + "/Endless1Button");
		Click(LEVELS + "/Level1Button");
		Assert.Equal("First Contact", Game.Text(DETAILS + "/titleBG/levelNameText"));
		Assert.Equal("500", Game.Text(DETAILS + "/BuyButton/price"));
		Hidden(DETAILS + "/PlayButton", DETAILS + "/RewardPanel");

		Click(DETAILS + "/BuyButton");
		Assert.Equal("500", Game.Text(BUY_LEVEL + "/BucksBuyBtn/BucksBuyTxt"));
		Spend(BUY_LEVEL + "/BucksBuyBtn");
		Hidden("LevelSelectCanvas/BuyLevelPanel");
		Assert.Equal("0", Game.Text(BUCKS));
		Assert.Equal("Miner", Game.Text(DETAILS + "/RewardPanel/Name"));
		Assert.Equal("MinerIcon", Game.Get<Image>(DETAILS + "/RewardPanel/Icon").sprite.name);

		Click("LevelSelectCanvas/WatchAdButton");
		Assert.Equal("100", Game.Text(BUCKS));
		Click("LevelSelectCanvas/OnlineButton");
		Visible("LevelSelectCanvas/OnlineGamePanel");

		Click(DETAILS + "/PlayButton");
		Game.Wait(1.0f);
		Assert.True(Game.Sent("LevelStart"));
		Assert.Equal("Level", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EngineeringBayBuysAStructureTheNovaAndAnUpgrade()
	{
		PersistentData data = LevelSelect(d => { d.UnlockEverything(); d.SpaceBucksAdd(500); });
		Click(NAV + "/EngineeringButton");
		Visible(WEAPONS + "/ShipyardButton/ShipyardAvailableToResearchBadge");
		Click(WEAPONS + "/ShipyardButton");
		Assert.Equal("Shipyard", Game.Text(PURCHASE + "/titleBG/WeaponNameText"));
		Assert.Equal("150", Game.Text(PURCHASE + "/BuyButton/Text"));
		Spend(PURCHASE + "/BuyButton");
		Hidden(PURCHASE, WEAPONS + "/ShipyardButton/ShipyardAvailableToResearchBadge");
		Visible("EngineeringBayCanvas/WeaponUpgradePanel");

		Assert.Equal("0/5", Game.Text(UPGRADE1 + "/NumUpgrades"));
		Assert.Equal("100", Game.Text(UPGRADE1 + "/UpgradeButton/Text"));
		Spend(UPGRADE1 + "/UpgradeButton");
		Assert.Equal("1/5", Game.Text(UPGRADE1 + "/NumUpgrades"));

		Click(WEAPONS + "/NovaButton");
		Spend(PURCHASE + "/BuyButton");
		Assert.True(data.StationAbilityIsPurchased(StationAbilityType.Nova));
		Assert.Equal(new object[] { "Shipyard", "Nova" }, Analytics.Sent.Where(e => e.Key == "WeaponBuy").Select(e => e.Value["weaponName"]));
		Assert.Equal("450", Game.Text(BUCKS));
		Assert.Equal("10", Game.Text(NAV + "/EngineeringBayBadge/Text"));
		Click("EngineeringBayCanvas/BackButton");
		Assert.True(Saved().StructureIsPurchased(StructureType.Shipyard));
		Assert.Equal(1, Saved().PersistentUpgradeGetLevel((int)PersistentUpgradeType.FighterHealth));
	}

	[Fact]
	public void ShopShowsPacksSellsGemsAndTakesUnpaidStoreAnswers()
	{
		PersistentData data = LevelSelect();
		Click(NAV + "/ShopButton");
		int bonus = ServerInfo().GetProperty("saleBonus")[1].GetInt32();
		Assert.Equal(550 + (550 * bonus + 99) / 100, GemPackSize(2));
		Assert.Equal("<b>+" + bonus + "%</b>\nBonus!", Game.Text(SHOP + "/GemPack2/BonusPanel/Text"));
		Assert.Equal("$0.99", Game.Text(SHOP + "/GemPack1/Price"));
		Assert.Equal("$2.99", Game.Text(SHOP + "/BuyCampaignPanel/Price"));

		Click(SHOP + "/GemPack1");
		Assert.Equal("Purchase failed.", Game.Text(PROGRESS + "/Text"));
		Click(PROGRESS + "/OKButton");
		Hidden(PROGRESS);
		Click(SHOP + "/BuyCampaignPanel/BuyCampaignButton");
		Assert.Equal("Buy $2.99", Game.Text("ShopCanvas/BuyCampaignPanel/BuyButton/Text"));
		Click("ShopCanvas/BuyCampaignPanel/BuyButton");
		Assert.Equal("Purchase failed.", Game.Text(PROGRESS + "/Text"));
		Click(PROGRESS + "/OKButton");
		Assert.Equal(20, data.SpaceGemsGet());
		Assert.False(data.CampaignIsPurchased(1));

		Click(SHOP + "/SellGems10");
		Assert.Equal("10", Game.Text("NavigationCanvas/GemsAmountText"));
		Assert.Equal("600", Game.Text(BUCKS));
		Click(SHOP + "/BackButton");
		Hidden(SHOP);
		Assert.Equal(10, Saved().SpaceGemsGet());
	}

	[Fact]
	public void DailyQuestsIssueShowProgressPayOnClaimAndRemind()
	{
		PersistentData data = LevelSelect();
		DailyQuestCanvas.IssueFirstQuest();
		Visible(QUEST + "1", QUEST + "1/CancelBtn");
		Hidden(QUEST + "2", QUEST + "1/ClaimBtn", "DailyQuestCanvas/NoQuestsMessage");
		DailyQuestSaveData quest = data.m_DailyQuests[0];
		Assert.Equal(TextDataManager.GetDailyQuestNameText(quest.m_Type), Game.Text(QUEST + "1/titleBG/Name"));
		int target = GlobalDefines.DAILY_QUEST_TARGET[(int)quest.m_Type], reward = GlobalDefines.DAILY_QUEST_REWARD[(int)quest.m_Type];
		Assert.Equal("<color=#FFDF54FF><b>0</b></color> / <color=#FFDF54FF><b>" + target + "</b></color>", Game.Text(QUEST + "1/panelBG/ProgressBlock/Progress"));
		int reminder = data.DailyQuestGetNotificationID();
		Assert.Contains(Pending(), n => n.Id == reminder);

		quest.m_Progress = target;
		Click(NAV + "/EngineeringButton");
		Click(NAV + "/StarMapButton");
		Assert.Equal("Complete", Game.Text(QUEST + "1/panelBG/ProgressBlock/Progress"));
		Hidden(QUEST + "1/CancelBtn");
		Click(QUEST + "1/ClaimBtn");
		Assert.Equal((500 + reward).ToString(), Game.Text(BUCKS));
		Visible("DailyQuestCanvas/NoQuestsMessage");
		Assert.DoesNotContain(Pending(), n => n.Id == reminder);
		Assert.Contains(Pending(), n => n.Id == data.DailyQuestGetNotificationID());
	}

	[Fact]
	public void TimedRewardClaimsBucksAndSchedulesTheNext()
	{
		PersistentData data = LevelSelect();
		Click(NAV + "/TimedRewardButton");
		Assert.Equal("Reward ready!", Game.Text("TimedRewardCanvas/StatusText"));
		Click("TimedRewardCanvas/ClaimButton");
		Assert.Equal("550", Game.Text(BUCKS));
		Hidden(NAV + "/TimedRewardButton/Badge");
		Assert.Matches(@"^Next reward in 0[34]:\d\d:\d\d$", Game.Text("TimedRewardCanvas/StatusText"));
		int interval = GlobalDefines.TIMED_REWARD_INTERVAL_SECONDS;
		Assert.InRange(Saved().TimedRewardGetNextTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), interval - 10, interval);
		UM_NotificationController.LocalNotification reminder = Pending().Single(n => n.Id == data.TimedRewardGetNotificationID());
		Assert.InRange((reminder.FireTime - DateTime.UtcNow).TotalSeconds, interval - 10, interval);
	}

	[Fact]
	public void EachMetricsEventReachesTheAnalyticsService()
	{
		foreach (MethodInfo m in typeof(MetricsManager).GetMethods(BindingFlags.Public | BindingFlags.Static))
		{
			int sent = Analytics.Sent.Count;
			m.Invoke(null, m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue
				: p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
			Assert.True(Analytics.Sent.Count > sent, m.Name);
		}
	}
}

/// <summary>Paths and steps shared by the front-end tests.</summary>
static class Front
{
	public const string NAV = "NavigationCanvas/Panel", BUCKS = "NavigationCanvas/BucksAmountText", LEVELS = "LevelSelectCanvas/ContentView",
		DETAILS = "LevelSelectCanvas/LevelDetailsPanel", BUY_LEVEL = "LevelSelectCanvas/BuyLevelPanel/panelFrame",
		WEAPONS = "EngineeringBayCanvas/WeaponSelectPanel", PURCHASE = "EngineeringBayCanvas/WeaponPurchasePanel",
		UPGRADE1 = "EngineeringBayCanvas/WeaponUpgradePanel/Upgrades/UpgradePanel1", SHOP = "ShopCanvas/MainPanel",
		PROGRESS = "ShopCanvas/IAPProgressPanel", QUEST = "DailyQuestCanvas/QuestPanel";

	/// <summary>A fresh start past the prologue, taken to the level select by the Campaign button.</summary>
	public static PersistentData LevelSelect(Action<PersistentData> setup = null)
	{
		Game.Start(setup: d => { d.CampaignLevelSetComplete(1, 0, 0); setup?.Invoke(d); });
		Click("MainMenuCanvas/CampaignButton");
		return Game.Data;
	}

	public static void Visible(params string[] paths)
	{
		foreach (string path in paths) { Assert.True(Game.Shown(path), "not shown: " + path); }
	}

	/// <summary>Each path is inactive, or under an inactive root (which Find cannot reach).</summary>
	public static void Hidden(params string[] paths)
	{
		foreach (string path in paths)
		{
			GameObject go = Game.Find(path);
			Assert.True(go ? !go.activeInHierarchy : !Game.Find(path.Split('/')[0]), "shown or missing: " + path);
		}
	}

	public static void Click(string path) { Assert.True(Game.Click(path), "not clickable: " + path); }

	/// <summary>Clicks a button that asks to spend bucks, then OK on the shop's confirmation.</summary>
	public static void Spend(string path)
	{
		Click(path);
		Click("ShopCanvas/ConfirmationPanel/OKButton");
	}

	public static int GemPackSize(int pack)
	{
		return int.Parse(System.Text.RegularExpressions.Regex.Match(Game.Text(SHOP + "/GemPack" + pack + "/Size"), @"<b>(\d+)</b>").Groups[1].Value);
	}

	public static PersistentData Saved()
	{
		using (FileStream file = File.OpenRead(Path.Combine(Application.persistentDataPath, "PersistentData.xml")))
		{
			return (PersistentData)new XmlSerializer(typeof(PersistentData)).Deserialize(file);
		}
	}

	public static JsonElement ServerInfo() { return JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "serverinfo.json"))).RootElement; }

	public static System.Collections.Generic.IReadOnlyList<UM_NotificationController.LocalNotification> Pending()
	{
		return Singleton<UM_NotificationController>.instance.PendingNotifications;
	}

	/// <summary>What the game logs to the console while the action runs.</summary>
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); } finally { Console.SetOut(console); }
		return log.ToString();
	}
}
