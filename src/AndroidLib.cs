using UnityEngine;
using System.IO;

/// <summary>
/// Access to the Android activity and storage for the plugins.
/// </summary>
public class AndroidLib
{
	public static AndroidJavaObject ACTIVITY = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

	/// <summary>
	/// Text of a file shipped with the application, or null when there is none.
	/// </summary>
	public static string getAssetData(string fname)
	{
		string path = Path.Combine(Application.dataPath, fname);
		if(File.Exists(path) == false)
			return null;
		return File.ReadAllText(path);
	}

	public static string getExternalStorageDirectory()
	{
		return Application.persistentDataPath;
	}
}
