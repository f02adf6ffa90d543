/*
 * Wraps one saved daily quest record and derives its state from the type and progress. A type of
 * None means blank; otherwise, progress below the type's target means active, and progress at or
 * above it means complete.
 */
using UnityEngine;

public class DailyQuest 
{
	protected DailyQuestSaveData m_Data;
	
	public DailyQuest( DailyQuestSaveData data )
	{
		m_Data = data;
	}
	
	public DailyQuestType GetQuestType()
	{
		return m_Data.m_Type;
	}

    public int GetProgressTarget()
    {
        return GlobalDefines.DAILY_QUEST_TARGET[(int)m_Data.m_Type];
    }
	
	public int GetProgress()
	{
		return m_Data.m_Progress;
	}
	
	public bool IsActive()
	{
		return m_Data.m_Type != DailyQuestType.None && GetProgress() < GetProgressTarget();
	}
	
	public bool IsComplete()
	{
		return m_Data.m_Type != DailyQuestType.None && GetProgress() >= GetProgressTarget();
	}
	
	public bool IsBlank()
	{
		return m_Data.m_Type == DailyQuestType.None;
	}
	
	/// <summary>
	/// Progress has no cap; going past the target still counts as complete, because the check uses
	/// &gt;=.
	/// </summary>
	public void IncrementProgress()
	{
		m_Data.m_Progress ++;
	}
	
	/// <summary>
	/// Pays only a complete quest and returns 0 otherwise. The bucks amount is read from the table
	/// before the record is collected.
	/// </summary>
	public int CollectReward()
	{
		if( IsComplete() )
		{
			MetricsManager.DailyQuestCompleted( m_Data.m_Type );
			
			int bucksReward = GlobalDefines.DAILY_QUEST_REWARD[(int)m_Data.m_Type];
			
			m_Data.Collect();
			
			NotificationManager.UpdateDailyQuestNotifications();
			
			return bucksReward;
		}
		
		return 0;
	}
	
	public void Cancel()
	{
		// Completed quests are not cancelled, so an uncollected reward is kept.
		if( IsActive() )
		{
			m_Data.Cancel();
		}
	}
	
	public long GetDayIssued()
	{
		return m_Data.m_DayIssued;
	}

	public bool CreateQuest()
	{
		if( IsBlank() )
		{
			m_Data.Reset();
			
			DailyQuestType newQuestType = DailyQuestType.None;
			do
			{
				// Random.Range with ints excludes the upper bound, so types 1 to 13 are drawn. The
				// loop redraws while DailyQuestManager reports that type as already active.
				newQuestType = (DailyQuestType)Random.Range( 1, 14 );
			}
			while( DailyQuestManager.IsQuestAlreadyActive( newQuestType ) );
				
			m_Data.m_Type = newQuestType;
			m_Data.m_DayIssued = DailyQuestManager.GetCurrentQuestDay();
		
			return true;
		}
		
		return false;
	}
}
