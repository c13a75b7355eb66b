using UnityEngine;

public class UI_Back : MonoBehaviour
{
	public static void view(bool isflag)
	{
	}
}
