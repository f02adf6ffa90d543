// Stands in for the ad network: every ad is shown and watched to the end.
using System;

public static class AdManager
{
	public static void ShowAd()
	{
		UnityEngine.Debug.Log("Ad shown");
	}

	public static void ShowRewardedAd(Action<bool> cb = null)
	{
		UnityEngine.Debug.Log("Rewarded ad watched");
		cb?.Invoke(true);
	}
}
