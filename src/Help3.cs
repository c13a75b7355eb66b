/*
 * Fills the info help page on start with the support text, the Constant.VER version string and two
 * localized titles.
 */
using UnityEngine;

public class Help3 : MonoBehaviour {
	public SpriteText txt;
	public SpriteText txt_version;
	public SpriteText txt_appid;
	public SpriteText txt_apptitle;
	public SpriteText txt_infoTitle;
	public SpriteText txt_supportTitle;
	
	void Start () {
		// A null or empty Constant.SUPPORT falls back to the localized help_support text;
		// otherwise the configured value is shown as it is.
		if (Constant.SUPPORT == null || Constant.SUPPORT.Length <= 0){
			txt.Text = Language.getStr ("help_support");}
		else{
			txt.Text = Constant.SUPPORT;}
		txt_version.Text = Constant.VER;
		txt_infoTitle.Text = Language.getStr ("help_info_title");
		txt_supportTitle.Text = Language.getStr ("help_support_title");
	}
}
