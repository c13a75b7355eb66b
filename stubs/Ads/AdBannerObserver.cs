// Stand-in for the AdMob banner plugin: prints what it would do, loads no banner (the callback is never called).
using UnityEngine;

public static class AdBannerObserver
{
	public static void load(string publisherId, string testDeviceId, float refreshInterval, int position, AdMobDelegate callback, int unknown, int bannerId)
	{
		Debug.Log("[AdMob] would load banner " + bannerId + " at position " + position);
	}

	public static void SetVisibleAdmobView(int visibility, int bannerId)
	{
		Debug.Log("[AdMob] banner " + bannerId + " visibility " + visibility);
	}
}
