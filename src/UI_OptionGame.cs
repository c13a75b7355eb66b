using UnityEngine;

public class UI_OptionGame : MonoBehaviour
{
	public static UI_OptionGame instance = null;

	public static void view(bool isflag)
	{
	}
}
