/*
 * Drives the Frontend scene through its menus and checks the rules behind each screen: spending
 * and selling, level and difficulty unlocking, upgrade pricing, daily quests, timed rewards, gem
 * pack bonuses from the server file, store purchases and the endless mode toggle. Each test starts
 * from a fresh save through the statically imported helpers, clicks buttons by hierarchy path and
 * then checks the save in memory, the save reloaded from disk, the visible UI and the analytics
 * events sent.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine.UI;
using Xunit;
using static Front;

public class FrontendRuleTests
{
	/// <summary>
	/// Whole UTC days since the Unix epoch; integer division floors, so 172799 seconds is still day
	/// 1. The quest tests set issue and cancel days relative to this.
	/// </summary>
	static long Today { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400; } }

	[Fact]
	public void SpendingMoreThanHeldIsRefusedAndChangesNothing()
	{
		// Buying level 1 takes every buck held, so the Miner purchase that follows has to be
		// refused. The refusal leaves the balance and ownership unchanged, keeps the panel open
		// and sends no WeaponBuy event.
		PersistentData data = LevelSelect(d => d.UnlockEverything());
		Click(LEVELS + "/Level1Button");
		Click(DETAILS + "/BuyButton");
		Spend(BUY_LEVEL + "/BucksBuyBtn");
		Assert.Equal(0, data.SpaceBucksGet());
		Assert.True(data.CampaignLevelIsPurchased(1, 1));

		Click(NAV + "/EngineeringButton");
		Click(WEAPONS + "/MinerButton");
		Spend(PURCHASE + "/BuyButton");
		Assert.Equal(0, data.SpaceBucksGet());
		Assert.False(data.StructureIsPurchased(StructureType.Miner));
		Visible(PURCHASE);
		Assert.False(Game.Sent("WeaponBuy"));

		Click(NAV + "/ShopButton");
		Click(SHOP + "/SellGems100");
		Assert.Equal(20, data.SpaceGemsGet());
		Click(SHOP + "/SellGems10");
		Click(SHOP + "/SellGems10");
		// At this point no gems are left, so this sale of one gem must change nothing; the balance
		// stays 0.
		Click(SHOP + "/SellGems1");
		Assert.Equal(0, data.SpaceGemsGet());
		Assert.Equal("200", Game.Text(BUCKS));
	}

	[Fact]
	public void LevelsUnlockInOrderPerDifficultyAndBucksBuyOnlyThatLevel()
	{
		// With levels 1 to 3 complete on Easy, exactly one level beyond the last completed one is
		// offered: 4 is shown and 5 is not.
		LevelSelect(d => { for (int l = 1; l <= 3; l++) { d.CampaignLevelSetComplete(1, l, (int)Difficulty.Easy); } });
		Visible(LEVELS + "/Level4Button");
		Hidden(LEVELS + "/Level5Button");

		Click(LEVELS + "/Level2Button");
		// Level 2 needs the Miner, so buying it opens the requirement panel, which names the item,
		// instead of the buy panel.
		Click(DETAILS + "/BuyButton");
		Visible("LevelSelectCanvas/LevelRequirementPanel");
		Hidden("LevelSelectCanvas/BuyLevelPanel");
		Assert.Equal("Miner", Game.Text("LevelSelectCanvas/LevelRequirementPanel/panelFrame/MissingItemText"));
		Click("LevelSelectCanvas/LevelRequirementPanel/panelFrame/OKBtn");

		Click(LEVELS + "/Level3Button");
		Click(DETAILS + "/BuyButton");
		// Buying level 3 with bucks unlocks only level 3; level 4 still shows Buy and not Play.
		Spend(BUY_LEVEL + "/BucksBuyBtn");
		Visible(DETAILS + "/PlayButton");
		Click(LEVELS + "/Level4Button");
		Visible(DETAILS + "/BuyButton");
		Hidden(DETAILS + "/PlayButton");

		Click("LevelSelectCanvas/DifficultyPanelButton");
		// No level is complete on Normal, so only level 1 is offered there.
		Click("LevelSelectCanvas/DifficultyPanel/NormalDifficultyButton");
		Visible(LEVELS + "/Level1Button");
		Hidden(LEVELS + "/Level2Button");
	}

	[Fact]
	public void HigherDifficultiesStayLockedUntilThePreviousIsComplete()
	{
		const string F = "LevelSelectCanvas/DifficultyPanel/";
		PersistentData data = LevelSelect(d => { for (int l = 1; l <= 9; l++) { d.CampaignLevelSetComplete(1, l, (int)Difficulty.Normal); } });
		Click("LevelSelectCanvas/DifficultyPanelButton");
		Hidden(F + "NormalDifficultyButton/locked");
		Visible(F + "HardDifficultyButton/locked", F + "PsychoDifficultyButton/locked");
		// The last argument rounds both values to 3 decimal places before comparing.
		Assert.Equal(0.5f, Game.Get<Image>(F + "NormalDifficultyButton/progress").fillAmount, 3);

		// Choosing a locked difficulty only shows the locked panel; the selection stays on Easy.
		Click(F + "HardDifficultyButton");
		Visible("LevelSelectCanvas/LockedDifficultyPanel");
		Assert.Equal(Difficulty.Easy, data.SelectedDifficultyGet());
		Click("LevelSelectCanvas/LockedDifficultyPanel/OKBtn");
		Hidden("LevelSelectCanvas/LockedDifficultyPanel");

		Click(F + "NormalDifficultyButton");
		Assert.Equal(Difficulty.Normal, data.SelectedDifficultyGet());
		// Changing difficulty moves the selection to the first level not yet complete on it: with
		// 1 to 9 done, that is level 10.
		Assert.Equal(10, data.SelectedLevelGet());
		Visible(F + "NormalDifficultyButton/selected", LEVELS + "/Level10Button");
		Hidden(F + "EasyDifficultyButton/selected", LEVELS + "/Level11Button");
		Assert.Contains("Normal", Game.Text("LevelSelectCanvas/DifficultyPanelButton/Text"));

		// Finishing every remaining Normal level is what unlocks Hard. On Hard nothing is complete
		// yet, so the selection returns to level 1.
		for (int l = 10; l <= CampaignData.LAST_LEVEL; l++) { data.CampaignLevelSetComplete(1, l, (int)Difficulty.Normal); }
		Click(F + "HardDifficultyButton");
		Assert.Equal(Difficulty.Hard, data.SelectedDifficultyGet());
		Assert.Equal(1, data.SelectedLevelGet());
		Hidden(F + "HardDifficultyButton/locked", "LevelSelectCanvas/LockedDifficultyPanel");
		Visible(F + "PsychoDifficultyButton/locked");
	}

	[Fact]
	public void UpgradeCostRisesEachLevelUntilTheDummyButtonAtMax()
	{
		const string U2 = "EngineeringBayCanvas/WeaponUpgradePanel/Upgrades/UpgradePanel2";
		// The balance assertion at the end counts from 2000, of which 1500 is added here.
		PersistentData data = LevelSelect(d => { d.UnlockEverything(); d.StructureSetPurchased(StructureType.Shipyard); d.SpaceBucksAdd(1500); });
		Click(NAV + "/EngineeringButton");
		Click(WEAPONS + "/SpaceStationButton");
		Visible("EngineeringBayCanvas/WeaponUpgradePanel");
		// The space station opens the upgrade panel with both upgrade slots hidden; only the
		// shipyard fills slot 1.
		Hidden(UPGRADE1, U2);

		Click(WEAPONS + "/ShipyardButton");
		Click(UPGRADE1 + "/UpgradeButton");
		// Cancelling the confirmation must not buy a level, so the count stays 0/5.
		Click("ShopCanvas/ConfirmationPanel/CancelButton");
		Assert.Equal("0/5", Game.Text(UPGRADE1 + "/NumUpgrades"));
		int[] costs = GlobalDefines.PERSISTENT_UPGRADE_BUCKS_COST[(int)PersistentUpgradeType.FighterHealth];
		// Each pass checks the price and the 10% steps, then buys. For example, at level 2 the
		// button shows costs[2], the labels read 20% and 30%, and after buying the count reads
		// 3/5. The /5 labels and the saved level of 5 expect five cost entries.
		for (int level = 0; level < costs.Length; level++)
		{
			Assert.Equal(costs[level].ToString(), Game.Text(UPGRADE1 + "/UpgradeButton/Text"));
			Assert.Equal(level * 10 + "%", Game.Text(UPGRADE1 + "/CurrentLevel"));
			Assert.Equal((level + 1) * 10 + "%", Game.Text(UPGRADE1 + "/NextLevel"));
			Spend(UPGRADE1 + "/UpgradeButton");
			Assert.Equal(level + 1 + "/5", Game.Text(UPGRADE1 + "/NumUpgrades"));
		}
		// At the top level the real button gives way to the dummy and the next-level label is
		// blank.
		Visible(UPGRADE1 + "/DummyButton");
		Hidden(UPGRADE1 + "/UpgradeButton");
		Assert.Equal("", Game.Text(UPGRADE1 + "/NextLevel"));
		Assert.Equal(2000 - costs.Sum(), data.SpaceBucksGet());
		Assert.Equal("0/5", Game.Text(U2 + "/NumUpgrades"));
		Assert.Equal(5, Saved().PersistentUpgradeGetLevel((int)PersistentUpgradeType.FighterHealth));
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void NewDailyQuestsFillBlankSlotsOnlyOnALaterDay(int daysSinceIssue)
	{
		// Slot 1 already holds a BuildFighters quest with progress 2. New quests may only fill
		// blank slots, and only when the last issue lies on an earlier day.
		Game.Start(setup: d =>
		{
			d.m_DailyQuestSystemActive = true;
			d.m_DailyQuestLastIssueDay = Today - daysSinceIssue;
			d.m_DailyQuests[1].m_Type = DailyQuestType.BuildFighters;
			d.m_DailyQuests[1].m_Progress = 2;
		});
		DailyQuestSaveData[] quests = Game.Data.m_DailyQuests;
		bool issued = daysSinceIssue > 0;
		Assert.Equal(issued, Game.Shown("DailyQuestCanvas"));
		DailyQuestType[] types = quests.Select(q => q.m_Type).Where(t => t != DailyQuestType.None).ToArray();
		// On the same day only the existing quest is present. On a later day there are three
		// types, and the next check requires all of them to differ.
		Assert.Equal(issued ? 3 : 1, types.Distinct().Count());
		Assert.Equal(types.Length, types.Distinct().Count());
		Assert.Equal(DailyQuestType.BuildFighters, quests[1].m_Type);
		Assert.Equal(2, quests[1].m_Progress);
		// The issue day is written as today in both cases, whether or not anything was issued.
		Assert.Equal(Today, Saved().m_DailyQuestLastIssueDay);
		Assert.Equal(issued, Game.Sent("DailyQuestsIssued"));
	}

	[Fact]
	public void QuestCancelIsOncePerDayAndClaimPaysOnce()
	{
		PersistentData data = LevelSelect(d => { d.m_DailyQuestSystemActive = true; d.m_DailyQuestLastIssueDay = Today - 1; });
		DailyQuestCanvas.IssueFirstQuest();
		// The quests were already issued when the scene started, so this call sends no
		// DailyQuestFirstIssued event.
		Assert.False(Game.Sent("DailyQuestFirstIssued"));
		Click(QUEST + "1/CancelBtn");
		Assert.Equal(2, data.m_DailyQuests.Count(q => q.m_Type != DailyQuestType.None));
		Assert.True(Game.Sent("DailyQuestCanceled"));
		Visible(QUEST + "2");
		// After one cancel every cancel button is hidden: a cancel is allowed once per day.
		Hidden(QUEST + "3", QUEST + "1/CancelBtn", QUEST + "2/CancelBtn");

		// Moving the last cancel day back one day allows cancelling again. Setting the progress to
		// the target makes the first quest claimable.
		data.m_DailyQuestLastCancelDay = Today - 1;
		DailyQuestSaveData done = data.m_DailyQuests.First(q => q.m_Type != DailyQuestType.None);
		done.m_Progress = GlobalDefines.DAILY_QUEST_TARGET[(int)done.m_Type];
		int bucks = data.SpaceBucksGet() + GlobalDefines.DAILY_QUEST_REWARD[(int)done.m_Type];
		// Leaving and reopening the quest canvas refreshes the buttons from the changed data.
		Click("DailyQuestCanvas/BackButton");
		Click(NAV + "/DailyQuestButton");
		Visible(QUEST + "1/ClaimBtn", QUEST + "2/CancelBtn");
		Click(QUEST + "1/ClaimBtn");
		Assert.Equal(bucks, data.SpaceBucksGet());
		// A second claim finds no button to press, and the saved balance shows the reward was paid
		// only once.
		Assert.False(Game.Click(QUEST + "1/ClaimBtn"));
		Assert.Equal(bucks, Saved().SpaceBucksGet());
	}

	[Fact]
	public void TimedRewardIsReadyOnlyOnceTheNextTimeHasPassed()
	{
		PersistentData data = LevelSelect();
		Click(NAV + "/TimedRewardButton");
		Click("TimedRewardCanvas/ClaimButton");
		int reminder = data.TimedRewardGetNotificationID();
		Assert.False(Game.Click("TimedRewardCanvas/ClaimButton"));
		// The first claim brings the balance to 550; the second click fails because the next time
		// has not passed.
		Assert.Equal(550, data.SpaceBucksGet());

		// Setting the next time one second in the past and running one frame makes the reward
		// ready.
		data.TimedRewardSetNextTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1);
		Game.Frame();
		Assert.Equal("Reward ready!", Game.Text("TimedRewardCanvas/StatusText"));
		Click("TimedRewardCanvas/ClaimButton");
		Assert.Equal(600, data.SpaceBucksGet());
		// The claim replaces the pending reminder with a new one under a new id.
		Assert.DoesNotContain(Pending(), n => n.Id == reminder);
		Assert.Contains(Pending(), n => n.Id == data.TimedRewardGetNotificationID());
	}

	/// <summary>
	/// The five bonuses cover six packs. 101 and -5 are out of bounds and give no bonus, and pack 6
	/// has no entry, so it gets none. Bonuses round up: 550 with 15% is 632.5, which becomes 633.
	/// </summary>
	[Theory]
	[InlineData("{\"saleBonus\":[0,15,100,101,-5],\"newsString\":\"\"}", new[] { 100, 633, 2400, 2500, 5200, 11000 }, new[] { 0, 15, 100, 0, 0, 0 })]
	[InlineData(null, new[] { 100, 550, 1200, 2500, 5200, 11000 }, new[] { 0, 0, 0, 0, 0, 0 })]
	public void GemPackBonusRoundsUpAndKeepsToItsBounds(string serverInfo, int[] sizes, int[] bonuses)
	{
		// The original file and address are restored in the finally block, so tests that run later
		// see the normal server answer.
		string file = Path.Combine(AppContext.BaseDirectory, "serverinfo.json"), kept = File.ReadAllText(file), address = Scenes.ServerAddress;
		Game.Start();
		try
		{
			// null: no server answers (after a start that has posted this run's device token)
			if (serverInfo == null) { Scenes.ServerAddress = "http://127.0.0.1:1/"; } else { File.WriteAllText(file, serverInfo); }
			Game.Start(setup: d => d.CampaignLevelSetComplete(1, 0, 0));
			// This short wait gives the server's reply time to arrive before the shop is read.
			Game.Wait(0.1f);
		}
		finally
		{
			File.WriteAllText(file, kept);
			Scenes.ServerAddress = address;
		}
		Hidden("MainMenuCanvas/ServerInfoPanel");
		Click("MainMenuCanvas/CampaignButton");
		Click(NAV + "/ShopButton");
		for (int pack = 1; pack <= sizes.Length; pack++)
		{
			Assert.Equal(sizes[pack - 1], GemPackSize(pack));
			// A bonus panel appears only for a positive bonus, and its text begins, for example,
			// with <b>+15%.
			Assert.Equal(bonuses[pack - 1] > 0, Game.Shown(SHOP + "/GemPack" + pack + "/BonusPanel"));
			if (bonuses[pack - 1] > 0) { Assert.StartsWith("<b>+" + bonuses[pack - 1] + "%", Game.Text(SHOP + "/GemPack" + pack + "/BonusPanel/Text")); }
		}
	}

	[Fact]
	public void StoreCreditsGemsAndTheCampaignOnlyWhenPaid()
	{
		PersistentData data = LevelSelect();
		AppStore.TestSetPaid(true);
		Click(LEVELS + "/Level1Button");
		Click(DETAILS + "/BuyButton");
		Click(BUY_LEVEL + "/CampaignBuyBtn");
		Click("ShopCanvas/BuyCampaignPanel/BuyButton");
		// The store is set to pay, so buying the campaign from the level buy panel completes at
		// once.
		Assert.Equal("Purchase complete!", Game.Text(PROGRESS + "/Text"));
		Click(PROGRESS + "/OKButton");
		Assert.True(data.CampaignIsPurchased(1));
		Assert.True(Saved().CampaignIsPurchased(1));
		// Once the campaign is owned, level 1 needs no purchase, and the shop later hides the
		// campaign offer.
		Assert.False(Game.Shown("LevelSelectCanvas/BuyLevelPanel"));
		Assert.True(Game.Shown(DETAILS + "/PlayButton"));

		Click(NAV + "/ShopButton");
		Assert.False(Game.Shown(SHOP + "/BuyCampaignPanel"));
		// 20 is the gem balance the test expects before buying pack 3.
		int gems = 20 + GemPackSize(3);
		Click(SHOP + "/GemPack3");
		Click(PROGRESS + "/OKButton");
		Assert.Equal(gems, data.SpaceGemsGet());
		Assert.Equal(gems.ToString(), Game.Text("NavigationCanvas/GemsAmountText"));
		Assert.True(Game.Sent("IAPGemPurchaseComplete") && Game.Sent("IAPBuyCampaignComplete"));
		Assert.True(Game.Sent("Transaction"));
	}

	[Fact]
	public void EndlessMapStartsInTheModeOfTheProtectToggle()
	{
		// Only endless map 1 is unlocked, so the button for map 2 stays hidden.
		PersistentData data = LevelSelect(d => { d.m_EndlessMapUnlocked[1] = true; d.m_LevelPurchased[1] = true; });
		Hidden(LEVELS + "/Endless2Button");
		Click(LEVELS + "/Endless1Button");
		Visible(DETAILS + "/EndlessModePanel");
		// The Protect toggle starts on, so pressing Play without touching it chooses Protect mode.
		Assert.True(Program.Toggle(DETAILS + "/EndlessModePanel/ProtectToggle"));
		Click(DETAILS + "/PlayButton");
		Assert.Equal(GameMode.Protect, data.SelectedGameModeGet());
		Assert.Equal("Protect", UnityEngine.Analytics.Analytics.Sent.Single(e => e.Key == "LevelStart").Value["gameMode"]);
	}
}
