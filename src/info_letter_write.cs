/*
 * Composes and sends a text letter, carried in the ST_LETTER component on the panel object.
 * view(true) creates a single panel. set_Done copies the recipient and body fields into that
 * component and warns when the body wraps past five lines. btn_Ok validates the stored values:
 * recipient up to 10, body up to 200, and at most five displayed lines. It then shows a loading
 * bar and sends the letter. set_Receive closes the panel and shows a confirmation when the reply
 * arrives.
 */
using UnityEngine;

public class Info_Letter_Write : MonoBehaviour
{
	public static Info_Letter_Write instance = null;
	public UIPanel panel;
	public UITextField input_name;
	public UITextField input_info;
	public SpriteText txt_title;
	public SpriteText txt_to;
	
	public static void view(bool isflag)
	{
		if(isflag){
			if(instance != null) return;
			
			GameObject panel = (GameObject)Instantiate(Resources.Load("panel/info_letter_write"));
			instance = panel.transform.Find("script").GetComponent<Info_Letter_Write>();
			
			instance.panel.BringIn();
		}
		else if(instance != null){
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}
	
	public void set_Done()
	{
		// This is the same component btn_Ok validates and sends, so btn_Ok sees only what set_Done
		// last stored here.
		ST_LETTER st_let = panel.gameObject.GetComponent<ST_LETTER>();
		st_let.sender = input_name.text;
		
		st_let.info = input_info.Text;

		// This only warns and the text is still stored; btn_Ok repeats the check to block the
		// send.
		if(input_info.spriteText.GetDisplayLineCount() > 5)
		{
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("LONG_LETTER"));
		}
		Debug.Log("line = "+input_info.spriteText.GetDisplayLineCount());
		Debug.Log("capacity = "+input_info.spriteText.DisplayString.Length);
	}
	
	public void btn_Ok()
	{
		UI_Main.instance.snd_yes.Play();
		ST_LETTER st_let = panel.gameObject.GetComponent<ST_LETTER>();
		
		// Recipient name limit is 10.
		int len_check = UI_Util.check_StringLen(st_let.sender, 10);
		
		if(len_check == UI_Util.EMPTY)	{
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Constant.TXT("NONE_INPUT", "NONE_INPUT"));
			
			return;
		}
		else if(len_check == UI_Util.OVER) {
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Constant.TXT("LONG_ID", "LONG_ID"));
			
			return;
		}
		
		// Body limit is 200; a NORMAL result is then checked against the five-line display limit as
		// well.
		len_check = UI_Util.check_StringLen(st_let.info, 200);
		Debug.Log(string.Format("letter.info[{0:S}]:", st_let.info));
		
		if(len_check == UI_Util.EMPTY) 
		{
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Constant.TXT("EMPTY_LETTER", "EMPTY_LETTER"));
			
			return;
		}
		else if(len_check == UI_Util.OVER)
		{
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Constant.TXT("LONG_LETTER", "LONG_LETTER"));
			
			return;
		}
		
		
		if(len_check == UI_Util.NORMAL)
		{
			if(input_info.spriteText.GetDisplayLineCount() > 5 )
			{
				if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Constant.TXT("LONG_LETTER", "LONG_LETTER"));
				
				return;
			}
		}
		LoadingBar.view(5.0f);
		UserData.instance.net.send_Letter_Add(st_let);
	}
	
	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false);
	}
	
	/// <summary>
	/// btn_Exit plays the refusal sound and destroys the panel before the loading bar is hidden and
	/// the LETTER_WRITE message is shown; flag and data are not read.
	/// </summary>
	public void set_Receive(int flag, byte[] data)
	{
		 btn_Exit();
		 LoadingBar.view(false);
		 MessageError.view(true, Language.getStr("LETTER_WRITE"));
		 Debug.Log("Letter success Receive!!!!!");	
	}
	
	void Awake()
	{
		txt_title.Text = Constant.TXT("TXT_LETTER_WRITE_TITLE");
		txt_to.Text = Constant.TXT("TXT_SEND_TO");
	}
}
