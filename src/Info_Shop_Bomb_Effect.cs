using UnityEngine;

public class Info_Shop_Bomb_Effect : MonoBehaviour
{
	public static void view(bool isflag, int type, int value)
	{
	}
}
