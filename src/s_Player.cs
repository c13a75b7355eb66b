using UnityEngine;

/// <summary>
/// A player in play: his data, the weapon in hand, this frame's input and state, and his counters.
/// </summary>
public class s_Player : MonoBehaviour
{
	public s_Player_Info info;
	public Main main;
	public ST_PLAYER player_data;
	public PlayerBuffer state;

	private ST_WEAPON weapon = null;

	/// <summary>
	/// Fresh counters and input; the weapon is a copy of the table's main weapon (slot 0), so its
	/// ammo changes in play leave the table alone.
	/// </summary>
	public void init(Main m, ST_PLAYER data)
	{
		main		= m;
		player_data	= data;
		info		= new s_Player_Info();
		state		= new PlayerBuffer();

		if(weapon == null)
			weapon	= gameObject.AddComponent<ST_WEAPON>();
		weapon.init(UserData.get_WeaponId(data.get_Wlist(0)));
	}

	public ST_WEAPON get_Weapon()
	{
		return weapon;
	}
}
