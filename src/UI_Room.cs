using UnityEngine;

public class UI_Room : MonoBehaviour
{
	public static UI_Room instance = null;
	public UIPanel panel;

	public void btn_Player(int slot)
	{
	}

	public bool isActive()
	{
		return false;
	}

	public void set_MySatus(int status)
	{
	}

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag, bool isBring)
	{
	}

	/// <summary>
	/// Start: the tutorial's practice room goes straight into play, with no match and no other
	/// players.
	/// </summary>
	public void btn_Start()
	{
		if(Tutorial.instance != null && Tutorial.instance.IS_TUTO)
			Main.instance.set_Play();
	}
}
