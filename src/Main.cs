using UnityEngine;

/// <summary>
/// Play scene controller; its object is inactive while the menus run.
/// </summary>
public class Main : MonoBehaviour
{
	public const int		DP_PLAY = 1;

	public static Main		instance = null;

	public int				DEPTH;

	public s_Player			player;		// the local player

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Enters play with the local player only (my data, the equipped weapon): the menus go off,
	/// as UI_Main.set_On turns the play scene off when they come back.
	/// </summary>
	public void set_Play()
	{
		UI_Main.instance.gameObject.SetActiveRecursively(false);
		gameObject.SetActiveRecursively(true);
		DEPTH = DP_PLAY;
		player.init(this, UserData.instance.my_data);
	}

	public s_Player get_Player()
	{
		return player;
	}
}
