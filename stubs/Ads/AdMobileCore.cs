// Stand-in for the MobileCore ad SDK: prints what it would do, shows nothing.
using UnityEngine;

public static class AdMobileCore
{
	public static void Initialize(string devHash)
	{
		Debug.Log("[MobileCore] Initialize");
	}

	// No offer wall is shown: returns false, so the caller goes on as after a closed wall.
	public static bool ShowOfferWall(bool isFinish, string gameObjectName, string callbackMethod)
	{
		Debug.Log("[MobileCore] would show the offer wall (finish: " + isFinish + ")");
		return false;
	}

	public static void ShowStikee()
	{
		Debug.Log("[MobileCore] would show the stickee");
	}

	public static void HideStikee()
	{
		Debug.Log("[MobileCore] would hide the stickee");
	}

	public static void OpenUrl(string url, bool internalBrowser)
	{
		Debug.Log("[MobileCore] would open " + url);
	}
}
