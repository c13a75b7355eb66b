/*
 * Shows the option screen's game tab as a panel built from the option_game prefab. view(true)
 * builds it and brings it in only when none is up. view(false) dismisses and destroys it and
 * clears instance.
 */
using UnityEngine;

/// <summary>
/// The option screen's game tab: a panel of its own with the game settings' labels.
/// </summary>
public class UI_OptionGame : MonoBehaviour
{
	public UIPanel			panel;
	public SpriteText		txt_sound;
	public SpriteText		txt_aim;
	public SpriteText		txt_control;
	public SpriteText		txt_gyro;

	public static UI_OptionGame instance = null;

	public static void view(bool isflag)
	{
		if(isflag)
		{
			if(instance != null)return;
			GameObject obj = (GameObject)Instantiate(Resources.Load("panel/option_game"));
			instance = obj.transform.Find("script").GetComponent<UI_OptionGame>();
			instance.panel.BringIn();
		}
		else
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
	}

	/// <summary>
	/// The labels are filled from Language strings once, when the script starts.
	/// </summary>
	void Start()
	{
		txt_sound.Text = Language.getStr("HELP_SOUND");
		txt_aim.Text = Language.getStr("HELP_AIM");
		txt_control.Text = Language.getStr("HELP_CONTROL");
		txt_gyro.Text = Language.getStr("HELP_GYRO");
	}
}
