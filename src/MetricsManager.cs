/*
 * Reports shop, purchase, level, reward, quest and gameplay events to Unity Analytics, with one
 * static method per event. Each method creates a new parameter dictionary, fills it, and sends it
 * with a fixed event name through Analytics.CustomEvent. Most integer indices are sent as prefixed
 * strings such as "pack3" or "level5", while reward amounts and quest counts are sent as raw
 * integers. Enum arguments are sent as their ToString names. The class keeps no state, so its
 * methods can be called in any order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;


public static class MetricsManager
{
	/// <summary>
	/// Passes a store purchase straight to Unity Analytics' transaction call; receipt and signature
	/// are optional and are passed on as null when left out.
	/// </summary>
	public static void IAPTransactionEvent(string productId, decimal price, string currency, string receipt=null, string signature=null)
	{ 
		Analytics.Transaction(productId, price, currency, receipt, signature);
	}

	public static void ShopBuyGemsClickedEvent(int packIndex)
	{
		var eventString = "ShopBuyGemsClicked";
		var paramsDictionary = new Dictionary<string, object>();
		// The index is sent as text with a prefix, so packIndex 2 arrives as "pack2" rather than
		// the number 2.
		paramsDictionary.Add("packIndex", "pack"+packIndex);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void IAPGemPurchaseCompleteEvent(int packIndex)
	{
		var eventString = "IAPGemPurchaseComplete";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("packIndex", "pack"+packIndex);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void ShopSellGemsClickedEvent(int packIndex)
	{
		var eventString = "ShopSellGemsClicked";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("packIndex", "pack"+packIndex);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void ShopBuyCampaignClickedEvent(int campaignIndex)
	{
		var eventString = "ShopBuyCampaignClicked";
		var paramsDictionary = new Dictionary<string, object>();
		// Campaign indices follow the same pattern, so campaignIndex 1 is sent as "campaign1".
		paramsDictionary.Add("campaignIndex", "campaign"+campaignIndex);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void LevelSelectBuyCampaignClickedEvent(int campaignIndex)
	{
		var eventString = "LevelSelectBuyCampaignClicked";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("campaignIndex", "campaign"+campaignIndex);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void IAPBuyCampaignCompleteEvent(int campaignIndex)
	{
		var eventString = "IAPBuyCampaignComplete";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("campaignIndex", "campaign"+campaignIndex);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void LevelSelectLevelBucksPurchase(int campaign, int level)
	{
		// The event name sent is "LevelPurchasedBucks", which differs from the method name; any
		// report must look for this string.
		var eventString = "LevelPurchasedBucks";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("campaign", "campaign"+campaign);
		// Both values are prefixed, so campaign 1 and level 4 are sent as "campaign1" and
		// "level4".
		paramsDictionary.Add("level", "level"+level);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void LevelStartEvent(int campaign, int level, Difficulty difficulty, GameMode gameMode)
	{
		var eventString = "LevelStart";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("campaign", "campaign"+campaign);
		paramsDictionary.Add("level", "level"+level);
		// The enum's ToString gives the member name, so renaming an enum member changes the value
		// that is reported.
		paramsDictionary.Add("difficulty", difficulty.ToString());
		paramsDictionary.Add("gameMode", gameMode.ToString());
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void LevelEndEvent(int campaign, int level, Difficulty difficulty, GameMode gameMode, LevelManager.LevelState finishState)
	{
		var eventString = "LevelEnd";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("campaign", "campaign"+campaign);
		paramsDictionary.Add("level", "level"+level);
		paramsDictionary.Add("difficulty", difficulty.ToString());
		paramsDictionary.Add("gameMode", gameMode.ToString());
		paramsDictionary.Add("finishState", finishState.ToString());
		// Every finish state sends this LevelEnd event with finishState attached; the branches
		// below may then send a second, outcome-specific event for the same level end.
		Analytics.CustomEvent(eventString, paramsDictionary);

		if(finishState == LevelManager.LevelState.Victory)
		{
			// A victory therefore produces two events: LevelEnd and then LevelVictory.
			eventString = "LevelVictory";
			// A new dictionary is built here so that LevelVictory carries the four level fields
			// without finishState; reusing the earlier dictionary would carry finishState over.
			paramsDictionary = new Dictionary<string, object>();
			paramsDictionary.Add("campaign", "campaign"+campaign);
			paramsDictionary.Add("level", "level"+level);
			paramsDictionary.Add("difficulty", difficulty.ToString());
			paramsDictionary.Add("gameMode", gameMode.ToString());
			Analytics.CustomEvent(eventString, paramsDictionary);
		}
		else if(finishState == LevelManager.LevelState.Failure || finishState == LevelManager.LevelState.Abandoned)
		{
			// Failure and Abandoned both report LevelFailed with identical fields, so only
			// LevelEnd's finishState can tell them apart. Any other finish state sends LevelEnd
			// alone.
			eventString = "LevelFailed";
			paramsDictionary = new Dictionary<string, object>();
			paramsDictionary.Add("campaign", "campaign"+campaign);
			paramsDictionary.Add("level", "level"+level);
			paramsDictionary.Add("difficulty", difficulty.ToString());
			paramsDictionary.Add("gameMode", gameMode.ToString());
			Analytics.CustomEvent(eventString, paramsDictionary);
		}
	}

	public static void AddRewardsEvent(int campaign, int level, Difficulty difficulty, GameMode gameMode,
		int campaignBucks, int minedBucks, int collectedBucks, int enemyKillBucks, int modeBonusBucks, int collectedGems)
	{
		var eventString = "AddRewards";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("campaign", "campaign"+campaign);
		paramsDictionary.Add("level", "level"+level);
		paramsDictionary.Add("difficulty", difficulty.ToString());
		paramsDictionary.Add("gameMode", gameMode.ToString());
		// Reward amounts are added as boxed integers rather than prefixed strings, so these six
		// values arrive as numbers.
		paramsDictionary.Add("campaignBucks", campaignBucks);
		paramsDictionary.Add("minedBucks", minedBucks);
		paramsDictionary.Add("collectedBucks", collectedBucks);
		paramsDictionary.Add("enemyKillBucks", enemyKillBucks);
		paramsDictionary.Add("modeBonusBucks", modeBonusBucks);
		paramsDictionary.Add("collectedGems", collectedGems);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void WeaponPurchaseEvent(StructureType struc, StationAbilityType ability)
	{
		// When an ability is given its name is reported instead of the structure, keeping each
		// ability a separate weapon.
		var weaponName = ((ability == StationAbilityType.Unknown) ? struc.ToString() : ability.ToString());
		var eventString = "WeaponBuy";
		var paramsDictionary = new Dictionary<string, object>();
		// Structure names and ability names share this one weaponName parameter.
		paramsDictionary.Add("weaponName", weaponName);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void WeaponPersistentUpgradeEvent(PersistentUpgradeType upgradeType, int upgradeLevel)
	{
		var eventString = "WeaponUpgrade";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("upgradeType", upgradeType.ToString());
		// The upgrade level uses the "level" prefix, so upgradeLevel 3 is sent as "level3" under
		// the upgradeLevel key.
		paramsDictionary.Add("upgradeLevel", "level"+upgradeLevel);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void DailyQuestFirstIssued()
	{
		// Events without parameters use the overload that takes only a name.
		Analytics.CustomEvent("DailyQuestFirstIssued");
	}

	public static void DailyQuestsIssued(int numQuests)
	{
		var eventString = "DailyQuestsIssued";
		var paramsDictionary = new Dictionary<string, object>();
		// Unlike the indices above, the quest count is sent as a raw integer.
		paramsDictionary.Add("numQuests", numQuests);
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void DailyQuestCanceled(DailyQuestType type)
	{
		var eventString = "DailyQuestCanceled";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("type", type.ToString());
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void DailyQuestCompleted(DailyQuestType type)
	{
		var eventString = "DailyQuestCompleted";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("type", type.ToString());
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void PremiumBuffEnergyChargeUsed()
	{
		Analytics.CustomEvent("PremiumBuffEnergyChargeUsed");
	}

	public static void PremiumBuffInvincibilityUsed()
	{
		Analytics.CustomEvent("PremiumBuffInvincibilityUsed");
	}

	public static void RewardAdButtonClicked()
	{
		// The event name sent is "AdvertRewardClicked", not the method name.
		Analytics.CustomEvent("AdvertRewardClicked");
	}

	public static void GameplayStructurePlaced(StructureType type)
	{
		var eventString = "GameplayStructurePlaced";
		var paramsDictionary = new Dictionary<string, object>();
		// The structure is reported by its enum name; GameplayStructureSold below uses the same
		// key and format.
		paramsDictionary.Add("type", type.ToString());
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void GameplayStructureSold(StructureType type)
	{
		var eventString = "GameplayStructureSold";
		var paramsDictionary = new Dictionary<string, object>();
		paramsDictionary.Add("type", type.ToString());
		Analytics.CustomEvent(eventString, paramsDictionary);
	}

	public static void GameplayStationAbilityUsed(StationAbilityType type)
	{
		var eventString = "GameplayStationAbilityUsed";
		var paramsDictionary = new Dictionary<string, object>();
		// The ability is reported by its enum name, including StationAbilityType.Unknown if that
		// value is passed.
		paramsDictionary.Add("type", type.ToString());
		Analytics.CustomEvent(eventString, paramsDictionary);
	}
}
