/*
 * Sets the letter help text and its title from localized strings on start.
 */
using UnityEngine;

public class Help5 : MonoBehaviour {
	public SpriteText txt_letter;
	public SpriteText txt_letterTitle;
	
	void Start () {
		
		txt_letter.Text = Language.getStr ("help_letter");
		txt_letterTitle.Text = Language.getStr ("help_letter_title");
	}
	
}
