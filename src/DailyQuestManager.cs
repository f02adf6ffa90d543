using System;

/// <summary>
/// Daily quests: three slots in PersistentData, filled once per day after the first quest turns
/// the system on. Quest indices count only the slots that hold a quest.
/// </summary>
public static class DailyQuestManager
{
	private static int[] m_ProgressSnapshot = new int[3];

	private static DailyQuestSaveData[] GetSlots()
	{
		return PersistentDataManager.GetData().m_DailyQuests;
	}

	/// <summary>
	/// The index-th slot that is not blank, or null when there are fewer quests.
	/// </summary>
	public static DailyQuest GetQuest( int index )
	{
		foreach ( DailyQuestSaveData slot in GetSlots() )
		{
			if ( slot.m_Type != DailyQuestType.None && index-- == 0 )
			{
				return new DailyQuest( slot );
			}
		}
		return null;
	}

	public static int GetNumActiveQuests()			{ return CountQuests( q => q.IsActive() ); }
	public static int GetNumCompleteQuests()			{ return CountQuests( q => q.IsComplete() ); }
	public static int GetNumAvailableQuestSlots()	{ return CountQuests( q => q.IsBlank() ); }

	private static int CountQuests( Predicate<DailyQuest> match )
	{
		int num = 0;
		foreach ( DailyQuestSaveData slot in GetSlots() )
		{
			if ( match( new DailyQuest( slot ) ) )
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// True when a slot already holds a quest of this type, so no slot gets a duplicate.
	/// </summary>
	public static bool IsQuestAlreadyActive( DailyQuestType type )
	{
		foreach ( DailyQuestSaveData slot in GetSlots() )
		{
			if ( slot.m_Type == type )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Whole days since 1970-01-01 UTC.
	/// </summary>
	public static long GetCurrentQuestDay()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400;
	}

	public static bool IssueFirstQuest()
	{
		PersistentData data = PersistentDataManager.GetData();
		if ( data.m_DailyQuestSystemActive )
		{
			return false;
		}

		data.m_DailyQuestSystemActive	= true;
		data.m_DailyQuestLastIssueDay	= GetCurrentQuestDay();
		new DailyQuest( data.m_DailyQuests[0] ).CreateQuest();

		MetricsManager.DailyQuestFirstIssued();
		NotificationManager.UpdateDailyQuestNotifications();
		return true;
	}

	/// <summary>
	/// On the first check of a new day, fills every blank slot. True if any quest was issued.
	/// </summary>
	public static bool CheckForNewQuests()
	{
		PersistentData data = PersistentDataManager.GetData();
		long day = GetCurrentQuestDay();
		if ( !data.m_DailyQuestSystemActive || day <= data.m_DailyQuestLastIssueDay )
		{
			return false;
		}

		data.m_DailyQuestLastIssueDay = day;

		int numIssued = 0;
		foreach ( DailyQuestSaveData slot in data.m_DailyQuests )
		{
			if ( new DailyQuest( slot ).CreateQuest() )
			{
				numIssued++;
			}
		}

		if ( numIssued == 0 )
		{
			return false;
		}

		MetricsManager.DailyQuestsIssued( numIssued );
		NotificationManager.UpdateDailyQuestNotifications();
		return true;
	}

	public static bool IsCancelAvailable()
	{
		return PersistentDataManager.GetData().m_DailyQuestLastCancelDay < GetCurrentQuestDay();
	}

	/// <summary>
	/// Cancels an active quest, once a day. Index as in GetQuest.
	/// </summary>
	public static bool CancelQuest( int index )
	{
		DailyQuest quest = GetQuest( index );
		if ( quest == null || !quest.IsActive() || !IsCancelAvailable() )
		{
			return false;
		}

		DailyQuestType type = quest.GetQuestType();
		quest.Cancel();
		PersistentDataManager.GetData().m_DailyQuestLastCancelDay = GetCurrentQuestDay();

		MetricsManager.DailyQuestCanceled( type );
		NotificationManager.UpdateDailyQuestNotifications();
		return true;
	}

	public static void ResetQuestProgressMonitor()
	{
		DailyQuestSaveData[] slots = GetSlots();
		for ( int i = 0; i < slots.Length; ++i )
		{
			m_ProgressSnapshot[i] = slots[i].m_Progress;
		}
	}

	public static bool HaveQuestsProgressed()
	{
		DailyQuestSaveData[] slots = GetSlots();
		for ( int i = 0; i < slots.Length; ++i )
		{
			if ( slots[i].m_Progress > m_ProgressSnapshot[i] )
			{
				return true;
			}
		}
		return false;
	}

	public static void NotifyFriendlyUnitBuilt( FriendlyUnitType type )
	{
		if ( type != FriendlyUnitType.Fighter )
		{
			return;
		}

		foreach ( DailyQuestSaveData slot in GetSlots() )
		{
			DailyQuest quest = new DailyQuest( slot );
			if ( quest.GetQuestType() == DailyQuestType.BuildFighters && quest.IsActive() )
			{
				quest.IncrementProgress();
			}
		}
	}
}
