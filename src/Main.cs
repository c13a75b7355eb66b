using UnityEngine;

/// <summary>
/// Play scene controller; its object is inactive while the menus run.
/// </summary>
public class Main : MonoBehaviour
{
	public const int		DP_PLAY = 1;

	public static Main		instance = null;

	public int				DEPTH;

	void Awake()
	{
		instance = this;
	}

	public s_Player get_Player()
	{
		return null;
	}
}
