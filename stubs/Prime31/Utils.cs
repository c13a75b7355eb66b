// Stand-in for Prime31's Utils (logObject: prints an object or a list of them).
using System.Collections;
using UnityEngine;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj == null) { Debug.Log("null"); return; }
			IEnumerable list = obj as IEnumerable;
			if (list != null && !(obj is string))
			{
				int n = 0;
				foreach (object o in list) { Debug.Log(o == null ? "null" : o.ToString()); n++; }
				if (n == 0) Debug.Log("[]");
				return;
			}
			Debug.Log(obj.ToString());
		}
	}
}
