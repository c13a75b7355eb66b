// Stand-in for the AppLovin ad SDK: prints what it would do, loads and shows nothing.
using UnityEngine;

public static class AppLovin
{
	public static void InitializeSdk()
	{
		Debug.Log("[AppLovin] InitializeSdk");
	}

	public static void SetUnityAdListener(string gameObjectName)
	{
		Debug.Log("[AppLovin] listener " + gameObjectName);
	}

	public static void ShowInterstitial()
	{
		Debug.Log("[AppLovin] would show an interstitial");
	}

	public static void LoadRewardedInterstitial()
	{
		Debug.Log("[AppLovin] would load a rewarded interstitial");
	}

	public static void ShowRewardedInterstitial()
	{
		Debug.Log("[AppLovin] would show a rewarded interstitial");
	}
}
