/*
 * Fills the help page's eleven body texts and its title from Language.getStr when the component
 * starts, using keys uihelp1 to uihelp11 and uihelpTitle. Every SpriteText field must be assigned,
 * because Start sets each one without a null check.
 */
using UnityEngine;

public class Help0 : MonoBehaviour {
	public SpriteText txt1;
	public SpriteText txt2;
	public SpriteText txt3;
	public SpriteText txt4;
	public SpriteText txt5;
	public SpriteText txt6;
	public SpriteText txt7;
	public SpriteText txt8;
	public SpriteText txt9;
	public SpriteText txt10;
	public SpriteText txt11;
	public SpriteText txtTitle;
	
	void Start () {
		txt1.Text = Language.getStr ("uihelp1");
		txt2.Text = Language.getStr ("uihelp2");
		txt3.Text = Language.getStr ("uihelp3");
		txt4.Text = Language.getStr ("uihelp4");
		txt5.Text = Language.getStr ("uihelp5");
		txt6.Text = Language.getStr ("uihelp6");
		txt7.Text = Language.getStr ("uihelp7");
		txt8.Text = Language.getStr ("uihelp8");
		txt9.Text = Language.getStr ("uihelp9");
		txt10.Text = Language.getStr ("uihelp10");
		txt11.Text = Language.getStr ("uihelp11");
		txtTitle.Text = Language.getStr ("uihelpTitle");

		
	}
	
}
