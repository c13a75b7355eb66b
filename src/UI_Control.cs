using UnityEngine;

/// <summary>
/// Play controls: the touch sticks and buttons fill the local player's PlayerBuffer; PLAY_TIME is
/// the match clock sent with each game frame.
/// </summary>
public class UI_Control : MonoBehaviour
{
	public float PLAY_TIME;
	public static UI_Control instance = null;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The move stick, the sight (turn) stick and the run button, held until the next change.
	/// </summary>
	public void set_Input(float move_x, float move_y, float sight_x, float sight_y, bool run)
	{
		PlayerBuffer so		= Main.instance.get_Player().state;
		so.btn_Move			= new Vector2(move_x, move_y);
		so.btn_Sight		= new Vector2(sight_x, sight_y);
		so.btn_Run			= run;
	}

	/// <summary>
	/// One shot takes a bullet from the clip; the tutorial hears of it.
	/// </summary>
	public void btn_Fire()
	{
		s_Player	player	= Main.instance.get_Player();
		ST_WEAPON	weapon	= player.get_Weapon();
		bool		is_fire	= weapon.BULLETS_CLIP_CNT > 0;
		if(is_fire)
			weapon.set_Bullets(weapon.BULLETS_CLIP_CNT-1);
		player.state.btn_Fire	= is_fire;

		if(Tutorial.instance != null)
			Tutorial.instance.check_Shot(is_fire);
	}

	/// <summary>
	/// The exit popup: yes leaves play (through the tutorial's check_Quit when it runs) and brings
	/// the menus back.
	/// </summary>
	public void popup_Select(IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		if(btn.name == "yes")
		{
			if(Tutorial.instance != null)
				Tutorial.instance.check_Quit();
			UI_Main.instance.set_On();
			UI_Main.instance.snd_yes.Play();
		}
		else
		{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
	}
}
