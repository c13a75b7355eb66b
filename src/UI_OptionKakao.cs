using UnityEngine;

public class UI_OptionKakao : MonoBehaviour
{
	public static UI_OptionKakao instance = null;

	public static void view(bool isflag)
	{
	}
}
