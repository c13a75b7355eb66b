// Stand-in for the AdColony video-ad SDK. Every zone has a video; showing one "plays" it and
// reports it finished on a later frame, as the SDK does once the video has played.
using UnityEngine;

public static class AdColony
{
	public delegate void VideoFinishedDelegate(bool ad_was_shown);
	public delegate void AdAvailabilityChangeDelegate(bool available, string zone_id);

	public static VideoFinishedDelegate OnVideoFinished;
	public static AdAvailabilityChangeDelegate OnAdAvailabilityChange;

	public static void Configure(string app_version, string app_id, params string[] zone_ids)
	{
		Debug.Log("[AdColony] Configure " + app_id + " zones: " + string.Join(",", zone_ids ?? new string[0]));
		// A set-up SDK reports each zone's video as it becomes available.
		if (OnAdAvailabilityChange != null)
			foreach (string zone in zone_ids ?? new string[0]) OnAdAvailabilityChange(true, zone);
	}

	public static bool IsVideoAvailable(string zone_id)
	{
		return true;
	}

	public static bool ShowVideoAd(string zone_id)
	{
		Debug.Log("[AdColony] would show a video for zone " + zone_id);
		new GameObject("AdColony").AddComponent<AdColonyVideo>();
		return true;
	}
}

// The shown video: it reports the finish on its first update and goes.
public class AdColonyVideo : MonoBehaviour
{
	void Update()
	{
		if (AdColony.OnVideoFinished != null) AdColony.OnVideoFinished(true);
		Destroy(gameObject);
	}
}
