/*
 * Sets the weapon and costume help texts and their two titles from localized strings when the
 * component starts.
 */
using UnityEngine;

public class Help2 : MonoBehaviour {
	public SpriteText txt_weapon;
	public SpriteText txt_costume;
	public SpriteText txt_weaponTitle;
	public SpriteText txt_costumeTitle;
	
	void Start () {
		txt_weapon.Text = Language.getStr ("help_weapon");
		txt_costume.Text = Language.getStr ("help_costume");
		txt_weaponTitle.Text = Language.getStr ("help_weapon_title");
		txt_costumeTitle.Text = Language.getStr ("help_costume_title");
	}
}
