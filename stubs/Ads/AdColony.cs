// Stand-in for the AdColony video-ad SDK. No video is ever available unless a test sets VideoAvailable.
using UnityEngine;

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);

	public static VideoFinishedDelegate OnVideoFinished;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	// Test-only switch: no game code or host sets it.
	public static bool VideoAvailable = false;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Debug.Log("[AdColony] Configure " + app_id + " zones: " + string.Join(",", zone_ids ?? new string[0]));
		// A set-up SDK reports each zone's video as it becomes available.
		if (VideoAvailable && OnAdAvailabilityChange != null)
			foreach (string zone in zone_ids ?? new string[0]) OnAdAvailabilityChange(true, zone);
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		return VideoAvailable;
	}

	public static bool ShowVideoAd(string zone_id)
	{
		if (!VideoAvailable)
		{
			Debug.Log("[AdColony] no video for zone " + zone_id);
			return false;
		}
		Debug.Log("[AdColony] would show a video for zone " + zone_id);
		if (OnVideoFinished != null) OnVideoFinished(true);
		return true;
	}
}
