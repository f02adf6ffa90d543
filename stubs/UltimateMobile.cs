// Stands in for Stan's Assets "Ultimate Mobile" plugin: game services (sign-in, achievements) and
// local / push notifications. Everything is kept in memory and logged.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : new()
	{
		static T s_Instance;
		public static T instance { get { if (s_Instance == null) s_Instance = new T(); return s_Instance; } }
	}
}

public enum UM_ConnectionState { UNDEFINED, CONNECTING, CONNECTED, DISCONNECTED }

public class UM_Player
{
	public string Name;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
	readonly HashSet<string> m_Unlocked = new HashSet<string>();

	public UM_ConnectionState ConnectionSate { get; private set; } = UM_ConnectionState.DISCONNECTED;
	public UM_Player Player { get; private set; }
	public IReadOnlyCollection<string> UnlockedAchievements => m_Unlocked;

	// The player's name comes from GAME_PLAYER_NAME, "Player" when unset.
	public void Connect()
	{
		Player = new UM_Player { Name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") ?? "Player" };
		ConnectionSate = UM_ConnectionState.CONNECTED;
		UnityEngine.Debug.Log("Game service: connected as " + Player.Name);
	}

	public void ShowAchievementsUI()
	{
		UnityEngine.Debug.Log("Achievements unlocked: " + string.Join(", ", m_Unlocked));
	}

	public void UnlockAchievement(string id)
	{
		if (m_Unlocked.Add(id)) UnityEngine.Debug.Log("Achievement unlocked: " + id);
	}

	public void ResetAchievements()
	{
		m_Unlocked.Clear();
		UnityEngine.Debug.Log("Achievements reset");
	}
}

public class UM_PushRegistrationResult
{
	public string deviceId;
	public bool IsSucceeded;
}

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
	public class LocalNotification
	{
		public int Id;
		public string Title;
		public string Message;
		public DateTime FireTime;
	}

	readonly List<LocalNotification> m_Pending = new List<LocalNotification>();
	int m_NextId = 1;

	public static event Action<UM_PushRegistrationResult> OnPushIdLoadResult;

	public IReadOnlyList<LocalNotification> PendingNotifications => m_Pending;

	public int ScheduleLocalNotification(string title, string message, int secondsDelay)
	{
		var n = new LocalNotification { Id = m_NextId++, Title = title, Message = message, FireTime = DateTime.UtcNow.AddSeconds(secondsDelay) };
		m_Pending.Add(n);
		UnityEngine.Debug.Log("Notification " + n.Id + " scheduled in " + secondsDelay + "s: " + title);
		return n.Id;
	}

	public void CancelLocalNotification(int id)
	{
		m_Pending.RemoveAll(n => n.Id == id);
	}

	public void CancelAllLocalNotifications()
	{
		m_Pending.Clear();
	}

	// The device id is derived from this machine's name.
	public void RetrieveDevicePushId()
	{
		OnPushIdLoadResult?.Invoke(new UM_PushRegistrationResult { deviceId = "device-" + Environment.MachineName, IsSucceeded = true });
	}
}
