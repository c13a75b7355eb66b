/*
 * Sets the movement and shooting help texts and their two titles from localized strings once, in
 * Start.
 */
using UnityEngine;

public class Help1 : MonoBehaviour {
	public SpriteText txt_move;
	public SpriteText txt_shot;
	public SpriteText txt_moveTitle;
	public SpriteText txt_shotTitle;
	
	void Start () {
		txt_move.Text = Language.getStr ("help_character");
		txt_shot.Text = Language.getStr ("help_shot");
		txt_moveTitle.Text = Language.getStr ("help_character_title");
		txt_shotTitle.Text = Language.getStr ("help_shot_title");
	}
}
