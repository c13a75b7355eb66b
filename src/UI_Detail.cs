using UnityEngine;

public class UI_Detail : MonoBehaviour
{
	public static UI_Detail instance = null;

	public static void view(ST_PLAYER player)
	{
	}
}
