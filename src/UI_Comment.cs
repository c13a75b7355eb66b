using UnityEngine;

public class UI_Comment : MonoBehaviour
{
	public static void view(bool isflag)
	{
	}
}
