// Stand-in for Prime31's Etcetera plugin: EtceteraAndroid (a web view over the game). Prints the address.
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
	{
		Debug.Log("[WebView] " + url);
	}
}
