/*
 * Wraps the UM_GameServiceManager singleton for sign-in state, the player name and achievements.
 * Init connects only on its first call. Achievement ids are built from numbers: campaign 2, level
 * 5 gives "Campaign2Level5", and endless level 10 gives "EndlessLevel10".
 */
using System;
using SA.Common.Pattern;
using UnityEngine;


public static class SocialManager
{
	private static bool m_bInitDone = false;
	
	
	public static void Init()
	{
		if(!m_bInitDone)
		{
			Debug.Log("Starting Social Manager");
			
			Singleton<UM_GameServiceManager>.instance.Connect();
			
			m_bInitDone = true;
		}
	}
	

	public static bool IsSignedIn()
	{
		// Only the CONNECTED state counts as signed in; every other connection state returns
		// false.
		return (Singleton<UM_GameServiceManager>.instance.ConnectionSate == UM_ConnectionState.CONNECTED);
	}
	

	public static string GetPlayerName()
	{
		if(IsSignedIn() && Singleton<UM_GameServiceManager>.instance.Player != null)
		{
			return Singleton<UM_GameServiceManager>.instance.Player.Name;
		}
		// An empty string, not null, is returned when the player is not connected or no player
		// object is available.
		return String.Empty;
	}

	public static void ShowAchievementDashboard()
	{
		Singleton<UM_GameServiceManager>.instance.ShowAchievementsUI();
	}


	public static void UnlockAchievement(string achievementName, float percent = 100.0f)
	{
		Singleton<UM_GameServiceManager>.instance.UnlockAchievement(achievementName);
	}

	public static void UnlockAchievementCampaignLevelComplete(int campaign, int level)
	{
		string achievement = "Campaign" + campaign + "Level" + level;
		UnlockAchievement(achievement);
	}

	public static void UnlockAchievementEndlessLevelComplete(int level)
	{
		string achievement = "EndlessLevel" + level;
		UnlockAchievement(achievement);
	}

	public static void ResetAllAchievements()
	{
		Singleton<UM_GameServiceManager>.instance.ResetAchievements();
	}

	public static void RequestSocialNetworkBackendAuthentication()
	{
	}
}
