using System;

/// <summary>
/// A bucks reward that can be claimed once per interval. Times are unix seconds (UTC).
/// </summary>
public static class TimedRewardManager
{
	private static long GetTimeNow()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static bool IsRewardActive()
	{
		return GlobalDefines.TIMED_REWARD_ACTIVE;
	}

	public static bool IsRewardReadyToClaim()
	{
		return IsRewardActive() && GetSecondsUntilReady() == 0;
	}

	/// <summary>
	/// Seconds left until the reward can be claimed, 0 when ready.
	/// </summary>
	public static int GetSecondsUntilReady()
	{
		return (int)Math.Max( 0, PersistentDataManager.GetData().TimedRewardGetNextTime() - GetTimeNow() );
	}

	/// <summary>
	/// Adds the reward and starts the next interval. False when not ready.
	/// </summary>
	public static bool ClaimReward()
	{
		if ( !IsRewardReadyToClaim() )
		{
			return false;
		}

		PersistentData data = PersistentDataManager.GetData();
		data.SpaceBucksAdd( GlobalDefines.TIMED_REWARD_BUCKS );
		data.TimedRewardSetNextTime( GetTimeNow() + GlobalDefines.TIMED_REWARD_INTERVAL_SECONDS );
		PersistentDataManager.Save();

		NotificationManager.SendTimedRewardNotification( GlobalDefines.TIMED_REWARD_INTERVAL_SECONDS );
		return true;
	}
}
