using UnityEngine;

public class Notice : MonoBehaviour
{
	public static void view(bool isflag, string msg, int time)
	{
	}
}
