using UnityEngine;

/// <summary>
/// A player's input and state for the current play frame, filled by the play controls and read
/// by Net.send_Game and the tutorial.
/// </summary>
public class PlayerBuffer
{
	public Vector2		btn_Move;
	public Vector2		btn_Sight;
	public bool			btn_Stand;
	public bool			btn_Jump;
	public bool			btn_Fire;
	public bool			btn_Throw;
	public bool			btn_Reload;
	public bool			btn_Run;
	public int			sel_weapon;
	public int			BULLETS_W1;
	public int			BULLETS_W2;
	public int			isKnife;

	public Vector3		info_position;
	public Vector3		info_sight;
	public float		into_hp;
}
