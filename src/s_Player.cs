using UnityEngine;

public class s_Player : MonoBehaviour
{
	public s_Player_Info info;
	public Main main;
	public ST_PLAYER player_data;
	public PlayerBuffer state;

	public ST_WEAPON get_Weapon()
	{
		return null;
	}
}
