/*
 * Holds everything the save keeps: currencies, the current selection, campaign progress and
 * purchases, endless map records, structure and ability flags, upgrade levels, daily quests and
 * the timed reward. Enum-indexed arrays are sized from the enum's value count, and several arrays
 * are flattened by difficulty. None of the methods writes to disk; PersistentDataManager does
 * that.
 */
using System;

/// <summary>
/// The player's save, written by PersistentDataManager with XmlSerializer. Campaign levels are
/// stored for campaign 1, the only campaign, per difficulty at index difficulty * NUM_LEVELS + level.
/// </summary>
[Serializable]
public class PersistentData
{
	/// <summary>
	/// Sizes the endless map arrays when an object is constructed; changing it later does not
	/// resize arrays that already exist.
	/// </summary>
	public static int MaxEndlessMaps = 5;

	/// <summary>
	/// Levels run from 0 to LAST_LEVEL inclusive, hence the plus one.
	/// </summary>
	protected const int NUM_LEVELS = CampaignData.LAST_LEVEL + 1;
	protected const int NUM_DIFFICULTIES = (int)Difficulty.NumDifficulties;

	/// <summary>
	/// Starting balances for a new save.
	/// </summary>
	public int					m_SpaceBucks			= 500;
	public int					m_SpaceGems				= 20;

	public int					m_SelectedCampaign		= 1;
	public int					m_SelectedLevel			= 0;
	public GameMode				m_SelectedGameMode		= GameMode.Campaign;
	public Difficulty			m_SelectedDifficulty	= Difficulty.Easy;

	public bool					m_Campaign1Purchased	= false;
	public bool[]				m_LevelPurchased		= new bool[NUM_LEVELS];
	public bool[]				m_LevelComplete			= new bool[NUM_LEVELS * NUM_DIFFICULTIES];

	// Endless maps are 1-based, so index 0 is unused
	public bool[]				m_EndlessMapUnlocked			= new bool[MaxEndlessMaps + 1];
	/// <summary>
	/// Flattened as difficulty * (MaxEndlessMaps + 1) + map; with 5 maps, map 3 on difficulty 2 is
	/// index 15.
	/// </summary>
	public int[]				m_EndlessMapBestMiningPercent	= new int[( MaxEndlessMaps + 1 ) * NUM_DIFFICULTIES];

	/// <summary>
	/// Sized by the number of enum values, which matches indexing by (int)type only while those
	/// values run from 0 without gaps.
	/// </summary>
	public bool[]				m_StructureUnlocked			= new bool[Enum.GetValues( typeof( StructureType ) ).Length];
	public bool[]				m_StructurePurchased		= new bool[Enum.GetValues( typeof( StructureType ) ).Length];
	public bool[]				m_StationAbilityUnlocked	= new bool[Enum.GetValues( typeof( StationAbilityType ) ).Length];
	public bool[]				m_StationAbilityPurchased	= new bool[Enum.GetValues( typeof( StationAbilityType ) ).Length];

	public int[]				m_PersistentUpgradeLevel	= new int[Enum.GetValues( typeof( PersistentUpgradeType ) ).Length];

	public bool					m_RewardsWaiting		= false;

	/// <summary>
	/// A new save starts with three slots, each of type None.
	/// </summary>
	public DailyQuestSaveData[]	m_DailyQuests			= { new DailyQuestSaveData(), new DailyQuestSaveData(), new DailyQuestSaveData() };
	public bool					m_DailyQuestSystemActive	= false;
	public long					m_DailyQuestLastIssueDay	= 0;
	public long					m_DailyQuestLastCancelDay	= -1;
	/// <summary>
	/// -1 means no notification ID is stored; the Clear methods restore it.
	/// </summary>
	public int					m_DailyQuestNotificationID	= -1;

	public long					m_TimedRewardNextTime		= 0;
	public int					m_TimedRewardNotificationID	= -1;

	public PersistentData()
	{
		// The space station starts both unlocked and owned, so it is never counted as purchasable.
		m_StructureUnlocked[(int)StructureType.SpaceStation]	= true;
		m_StructurePurchased[(int)StructureType.SpaceStation]	= true;
	}

	// Currency
	public int SpaceBucksGet()				{ return m_SpaceBucks; }
	public void SpaceBucksAdd( int amount )	{ m_SpaceBucks += amount; }

	public bool SpaceBucksRemove( int amount )
	{
		// When funds fall short, returns false and leaves the balance unchanged; spending exactly
		// the balance leaves zero.
		if ( m_SpaceBucks < amount )
		{
			return false;
		}
		m_SpaceBucks -= amount;
		return true;
	}

	public int SpaceGemsGet()				{ return m_SpaceGems; }
	public void SpaceGemsAdd( int amount )	{ m_SpaceGems += amount; }

	/// <summary>
	/// Same rule as for bucks: false and no change when the balance is short.
	/// </summary>
	public bool SpaceGemsRemove( int amount )
	{
		if ( m_SpaceGems < amount )
		{
			return false;
		}
		m_SpaceGems -= amount;
		return true;
	}

	// Selection
	public int SelectedCampaignGet()					{ return m_SelectedCampaign; }
	public int SelectedLevelGet()						{ return m_SelectedLevel; }
	public void SelectedLevelSet( int level )			{ m_SelectedLevel = level; }
	public GameMode SelectedGameModeGet()				{ return m_SelectedGameMode; }
	public void SelectedGameModeSet( GameMode mode )	{ m_SelectedGameMode = mode; }
	public Difficulty SelectedDifficultyGet()			{ return m_SelectedDifficulty; }
	public void SelectedDifficultySet( Difficulty d )	{ m_SelectedDifficulty = d; }

	// Campaign
	public bool CampaignIsPurchased( int campaign )
	{
		// Only campaign 1 can count as purchased; any other number returns false.
		return campaign == 1 && m_Campaign1Purchased;
	}

	/// <summary>
	/// Only the shop calls this, on a paid store answer.
	/// </summary>
	public void CampaignSetPurchased( int campaign )
	{
		if ( campaign == 1 )
		{
			m_Campaign1Purchased = true;
		}
	}

	public bool CampaignLevelIsComplete( int campaign, int level, int difficulty )
	{
		// Indexes by difficulty and level only, as difficulty * NUM_LEVELS + level; for example,
		// level 3 on difficulty 1 reads index NUM_LEVELS + 3.
		return m_LevelComplete[difficulty * NUM_LEVELS + level];
	}

	public void CampaignLevelSetComplete( int campaign, int level, int difficulty )
	{
		m_LevelComplete[difficulty * NUM_LEVELS + level] = true;
	}

	/// <summary>
	/// Takes difficulty before level, unlike CampaignLevelIsComplete. Levels 1 and below are always
	/// open; later levels need the previous level complete on the same difficulty, so level 4 needs
	/// level 3.
	/// </summary>
	public bool CampaignLevelIsUnlocked( int campaign, int difficulty, int level )
	{
		return level <= 1 || CampaignLevelIsComplete( campaign, level - 1, difficulty );
	}

	public bool CampaignLevelIsAvailable( int campaign, int difficulty, int level )
	{
		// Same as CampaignLevelIsUnlocked; purchase state plays no part.
		return CampaignLevelIsUnlocked( campaign, difficulty, level );
	}

	public bool CampaignLevelIsPurchased( int campaign, int level )
	{
		// Owning the whole campaign covers every level; otherwise the per-level flag decides.
		return CampaignIsPurchased( campaign ) || m_LevelPurchased[level];
	}

	public void CampaignLevelSetPurchased( int campaign, int level )
	{
		m_LevelPurchased[level] = true;
	}

	public bool CampaignDifficultyIsComplete( int campaign, int difficulty )
	{
		// True only when every counted level is done on that difficulty; N * 100 / N is exactly
		// 100 in float for these small counts.
		return CampaignDifficultyGetProgressPercent( campaign, difficulty ) >= 100f;
	}

	public float CampaignDifficultyGetProgressPercent( int campaign, int difficulty )
	{
		int numComplete = 0;
		// Counts FIRST_LEVEL through LAST_LEVEL only; levels below FIRST_LEVEL are not counted.
		for ( int l = CampaignData.FIRST_LEVEL; l <= CampaignData.LAST_LEVEL; ++l )
		{
			if ( CampaignLevelIsComplete( campaign, l, difficulty ) )
			{
				numComplete++;
			}
		}
		// For example, 3 of 10 counted levels done gives 30.
		return numComplete * 100f / ( CampaignData.LAST_LEVEL - CampaignData.FIRST_LEVEL + 1 );
	}

	// Endless maps
	public bool EndlessMapIsUnlocked( int map )
	{
		// Out-of-range maps give false instead of throwing, and the unused index 0 is never
		// reported as unlocked.
		return map >= 1 && map <= MaxEndlessMaps && m_EndlessMapUnlocked[map];
	}

	public int EndlessMapGetBestMiningPercent( int map, int difficulty )
	{
		// Unlike EndlessMapIsUnlocked, this does no range check, so map must lie between 0 and
		// MaxEndlessMaps.
		return m_EndlessMapBestMiningPercent[difficulty * ( MaxEndlessMaps + 1 ) + map];
	}

	// Structures and station abilities
	public bool StructureIsUnlocked( StructureType type )		{ return m_StructureUnlocked[(int)type]; }
	public bool StructureIsPurchased( StructureType type )		{ return m_StructurePurchased[(int)type]; }
	public void StructureSetPurchased( StructureType type )		{ m_StructurePurchased[(int)type] = true; }
	/// <summary>
	/// Purchasable means unlocked but not yet owned.
	/// </summary>
	public bool StructureIsPurchasable( StructureType type )	{ return StructureIsUnlocked( type ) && !StructureIsPurchased( type ); }

	public int StructureGetNumPurchasable()
	{
		int num = 0;
		// Walks every StructureType value, including Unknown and X_StationAbility; those two count
		// only if their unlocked flag has been set.
		foreach ( StructureType type in Enum.GetValues( typeof( StructureType ) ) )
		{
			if ( StructureIsPurchasable( type ) )
			{
				num++;
			}
		}
		return num;
	}

	public bool StationAbilityIsUnlocked( StationAbilityType type )		{ return m_StationAbilityUnlocked[(int)type]; }
	public bool StationAbilityIsPurchased( StationAbilityType type )	{ return m_StationAbilityPurchased[(int)type]; }
	public void StationAbilitySetPurchased( StationAbilityType type )	{ m_StationAbilityPurchased[(int)type] = true; }
	public bool StationAbilityIsPurchasable( StationAbilityType type )	{ return StationAbilityIsUnlocked( type ) && !StationAbilityIsPurchased( type ); }

	public int StationAbilityGetNumPurchasable()
	{
		int num = 0;
		foreach ( StationAbilityType type in Enum.GetValues( typeof( StationAbilityType ) ) )
		{
			if ( StationAbilityIsPurchasable( type ) )
			{
				num++;
			}
		}
		return num;
	}

	// Persistent upgrades, by (int)PersistentUpgradeType
	public int PersistentUpgradeGetLevel( int type )
	{
		return m_PersistentUpgradeLevel[type];
	}

	public float PersistentUpgradeGetEffect( int type )
	{
		// For example, level 3 with 0.1 per level gives about 0.3.
		return m_PersistentUpgradeLevel[type] * GlobalDefines.PERSISTENT_UPGRADE_EFFECT_PER_LEVEL[type];
	}

	public bool PersistentUpgradeCanAddLevel( int type )
	{
		return m_PersistentUpgradeLevel[type] < GlobalDefines.PERSISTENT_UPGRADE_LEVEL_MAX[type];
	}

	public void PersistentUpgradeAddLevel( int type )
	{
		// Calls at the maximum level are ignored, so the level never exceeds
		// PERSISTENT_UPGRADE_LEVEL_MAX.
		if ( PersistentUpgradeCanAddLevel( type ) )
		{
			m_PersistentUpgradeLevel[type]++;
		}
	}

	/// <summary>
	/// The price of the next level, 0 at max level.
	/// </summary>
	public int PersistentUpgradeGetCost( int type )
	{
		// The current level indexes the price table, so level 0 pays the first entry. With a max
		// of 5 and prices 100 to 500, level 4 pays 500 and level 5 returns 0.
		return PersistentUpgradeCanAddLevel( type ) ? GlobalDefines.PERSISTENT_UPGRADE_BUCKS_COST[type][m_PersistentUpgradeLevel[type]] : 0;
	}

	// Battle rewards
	public void RewardsForceFake()		{ m_RewardsWaiting = true; }
	public bool RewardsAreWaiting()		{ return m_RewardsWaiting; }

	// Daily quests
	public bool DailyQuestSystemIsActive()			{ return m_DailyQuestSystemActive; }
	public int DailyQuestGetNotificationID()		{ return m_DailyQuestNotificationID; }
	public void DailyQuestSetNotificationID( int id )	{ m_DailyQuestNotificationID = id; }
	public void DailyQuestClearNotificationID()		{ m_DailyQuestNotificationID = -1; }

	// Timed reward; the time is in unix seconds
	public long TimedRewardGetNextTime()				{ return m_TimedRewardNextTime; }
	public void TimedRewardSetNextTime( long time )		{ m_TimedRewardNextTime = time; }
	public int TimedRewardGetNotificationID()			{ return m_TimedRewardNotificationID; }
	public void TimedRewardSetNotificationID( int id )	{ m_TimedRewardNotificationID = id; }
	public void TimedRewardClearNotificationID()		{ m_TimedRewardNotificationID = -1; }

	/// <summary>
	/// Debug: unlocks every structure, ability and endless map, and completes every campaign 1
	/// level at every difficulty. Purchases are left as they are.
	/// </summary>
	public void UnlockEverything()
	{
		// Runs from SpaceStation up to but excluding X_StationAbility, so Unknown and
		// X_StationAbility stay as they are.
		for ( StructureType s = StructureType.SpaceStation; s < StructureType.X_StationAbility; ++s )
		{
			m_StructureUnlocked[(int)s] = true;
		}
		// Nova is set by name; no other ability type is touched.
		m_StationAbilityUnlocked[(int)StationAbilityType.Nova] = true;

		for ( int map = 1; map <= MaxEndlessMaps; ++map )
		{
			m_EndlessMapUnlocked[map] = true;
		}

		for ( int d = 0; d < NUM_DIFFICULTIES; ++d )
		{
			// Starts at PROLOGUE_LEVEL rather than FIRST_LEVEL.
			for ( int l = CampaignData.PROLOGUE_LEVEL; l <= CampaignData.LAST_LEVEL; ++l )
			{
				CampaignLevelSetComplete( 1, l, d );
			}
		}
	}
}
