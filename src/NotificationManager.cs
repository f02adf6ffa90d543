/*
 * Schedules and cancels local notifications through the UM_NotificationController singleton, and
 * registers the device for push messages. Only the first call to Init does its work, because a
 * static flag guards it. The daily-quest and timed-reward methods each keep at most one pending
 * notification: each cancels the stored id, clears it, schedules a new notification and saves the
 * new id in persistent data. Push registration relies on a callback: InitPush subscribes a handler
 * and then requests the push id, and the handler passes a successful id to CommsManager.
 */
using SA.Common.Pattern;
using UnityEngine;


public static class NotificationManager
{
	private static bool m_bInitDone = false;

	public static void Init()
	{
		// The flag turns repeat calls into no-ops, so OnPushIdLoaded is never subscribed more than
		// once.
		if(!m_bInitDone)
		{
			ResetApplicationBadgeNumber();

			InitPush();
			
			m_bInitDone = true;
		}
	}


	public static void UpdateDailyQuestNotifications()
	{
		PersistentData data = PersistentDataManager.GetData();

		// remove existing pending notification
		CancelPendingNotification(data.DailyQuestGetNotificationID());
		data.DailyQuestClearNotificationID();

		// add new pending notification if we have space for a new quest
		if(DailyQuestManager.GetNumAvailableQuestSlots() > 0)
		{
			// The notification is due one day later, and its title and body are looked up by text
			// key.
			var id = SendLocalNotification(Utils.SystemGetTimeSecondsForOneDay(),
				TextDataManager.GetText("DailyQuestNotificationTitle"),
				TextDataManager.GetText("DailyQuestNotification"));

			data.DailyQuestSetNotificationID(id);

			// Saving keeps the new id, so a later call can cancel this notification before
			// scheduling the next one.
			PersistentDataManager.Save();
		}
	}


	public static void SendTimedRewardNotification(int secondsDelay)
	{
		PersistentData data = PersistentDataManager.GetData();

		// remove existing pending notification
		CancelPendingNotification(data.TimedRewardGetNotificationID());
		data.TimedRewardClearNotificationID();

		// add new pending notification
		var id = SendLocalNotification(secondsDelay,
			TextDataManager.GetText("TimedRewardNotificationTitle"),
			TextDataManager.GetText("TimedRewardNotification"));

		data.TimedRewardSetNotificationID(id);

		PersistentDataManager.Save();
	}


	public static int SendLocalNotification(int secondsDelay, string titleText, string messageText)
	{
		return Singleton<UM_NotificationController>.instance.ScheduleLocalNotification(titleText, messageText, secondsDelay);
	}


	public static void CancelPendingNotification(int id)
	{
		// Negative ids are skipped and never passed to the controller.
		if(id >= 0)
		{
			Singleton<UM_NotificationController>.instance.CancelLocalNotification(id);
		}
	}


	public static void CancelAllPendingNotifications()
	{
		Singleton<UM_NotificationController>.instance.CancelAllLocalNotifications();
	}


	public static void ResetApplicationBadgeNumber()
	{
	}


	private static void InitPush()
	{
		// The handler is subscribed before the request is made, so the result event cannot fire
		// before anything is listening.
		UM_NotificationController.OnPushIdLoadResult += OnPushIdLoaded;
		Singleton<UM_NotificationController>.instance.RetrieveDevicePushId();
	}


	private static void OnPushIdLoaded(UM_PushRegistrationResult res) {
		// A failed registration is ignored, and nothing here asks again.
		if(res.IsSucceeded) {
			CommsManager.SendNotificationDeviceToken(res.deviceId, DeviceTokenSendCB);
		}
	}

	static void DeviceTokenSendCB(WWW result)
	{
		// A non-null WWW error marks a failed send; success and failure are both only logged.
		if(result.error != null)
			Debug.Log("Send Device Token Comms Error: " + result.error);
		else
			Debug.Log("Send Device Token Comms Success: " + result.text);
	}
}
