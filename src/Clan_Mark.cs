using UnityEngine;

public class Clan_Mark : MonoBehaviour
{
	public void draw(ST_PLAYER player)
	{
	}
}
