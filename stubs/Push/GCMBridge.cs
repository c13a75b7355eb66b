// Stand-in for the GCM push plugin's Java class kr.co.solvilor.gcm.GCMBridge (reached through AndroidJavaClass).
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace kr.co.solvilor.gcm
{
	public static class GCMBridge
	{
		public static void InitGCMBridge(object activity, bool debug)
		{
			Debug.Log("[GCM] InitGCMBridge debug=" + debug);
		}

		// Registers at once and answers as the Java side does, by SendMessage to the "SolvilorGCM" object.
		// The key is fixed by the project number and the device: the same inputs give the same key.
		public static void Regist(object activity, string projectNumber)
		{
			string key = MakeKey(projectNumber);
			Debug.Log("[GCM] Regist " + projectNumber);
			GameObject target = GameObject.Find("SolvilorGCM");
			if (target != null)
				target.SendMessage("CBgcmRegist", key);
		}

		public static void Unregist(object activity)
		{
			Debug.Log("[GCM] Unregist");
		}

		public static string MakeKey(string projectNumber)
		{
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes((projectNumber ?? "") + "|" + SystemInfo.deviceUniqueIdentifier));
			StringBuilder sb = new StringBuilder("APA91");
			for (int i = 0; i < 20; i++)
				sb.Append(hash[i].ToString("x2"));
			return sb.ToString();
		}
	}
}
