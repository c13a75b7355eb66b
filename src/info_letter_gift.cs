/*
 * Sends SP to another player as a gift letter. view(true) creates a single panel and wires the
 * numeric keypad, whose buttons build the amount digit by digit in s_let.data. Each frame, Update
 * copies the recipient field into s_let along with type 2 and a notice built from the player's
 * codename. btn_Ok checks the recipient length and a positive amount, then hands s_let to the
 * network send and shows a loading bar. set_Receive handles the reply by closing the panel,
 * showing a message and requesting the player's user info again.
 */
using UnityEngine;

public class Info_Letter_Gift : MonoBehaviour
{
	public static Info_Letter_Gift instance = null;
	public UIPanel panel;
	public SpriteText s_text;
	public UIButton[] num_btn;
	public ST_LETTER s_let;
	public UITextField t_field;
	public SpriteText my_sp;
	public SpriteText txt_title;
	public SpriteText txt_to;
	public SpriteText txt_desc;
	
	public static void view(bool isflag)
	{
		if(isflag){
			if(instance != null) return;
			
			GameObject panel = (GameObject)Instantiate(Resources.Load("panel/info_letter_gift"));
			instance = panel.transform.Find("script").GetComponent<Info_Letter_Gift>();
			
			instance.panel.BringIn();
			// The keypad delegates are added only here, once for each newly created instance.
			instance.numPadInit();
		}
		else if(instance != null){
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}
	
	void Update()
	{
		// These are overwritten every frame, so btn_Ok always sends the current field text.
		s_let.type = 2;
		s_let.sender = t_field.Text;
		s_let.info = string.Format(Constant.TXT("MSG_RECEIVE_SP", "{0}님으로 부터 전송된 SP가 도착 하였습니다"), UserData.instance.my_data.codename);
		s_text.Text = s_let.data + "";
		my_sp.Text = UserData.instance.my_data.sp + "";
	}
	
	public void numPadInit()
	{
		for(int i = 0; i < num_btn.Length; i++){
			num_btn[i].AddValueChangedDelegate(btn_Number);
		}
	}
	
	public void btn_Ok()
	{
		UI_Main.instance.snd_yes.Play();
		
		// Only a NORMAL length reaches the send.
		int len_check = UI_Util.check_StringLen(s_let.sender, 10);
		
		if(len_check == UI_Util.EMPTY){
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("NONE_INPUT"));
			return;
		}
		else if(len_check == UI_Util.OVER){
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("LONG_ID"));
			return;
		}
		
		// A zero amount shows the MSG_SEND_SP prompt and nothing is sent.
		if(s_let.data <= 0)	{
			UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("MSG_SEND_SP"));
			return;
		}
		
		UserData.instance.net.send_Letter_Add(s_let);
		LoadingBar.view(5.0f);
	}
	
	public void btn_Exit()	
	{
		UI_Main.instance.snd_no.Play();
		view(false);
	}

	/// <summary>
	/// Each digit button's object name is its digit. A digit is appended as data*10+digit while the
	/// amount's decimal text is shorter than 7 characters; for example, 123 followed by 4 gives
	/// 1234. At seven digits, further presses only play the error sound, which caps the amount at
	/// 9999999.
	/// </summary>
	public void btn_Number(IUIObject obj)
	{
		UIButton btn = (UIButton)obj;
		string val = btn.gameObject.name;
		
		string str = s_let.data + "";
		if(str.Length < 1 && val.Equals("0")) return;
		
		if(str.Length < 7){
			s_let.data = (s_let.data * 10) + int.Parse(val);
			
			str += val;
			UI_Main.instance.snd_typing.Play();
		}else{
			UI_Main.instance.snd_typing_err.Play();
		}
	}
	
	public void btn_Clear()
	{
		// Integer division drops the last digit: 1234 becomes 123, and 0 stays 0 but plays the
		// error sound.
		if(s_let.data != 0){
			UI_Main.instance.snd_typing.Play();	
		}else{
			UI_Main.instance.snd_typing_err.Play();
		}
		
		s_let.data /= 10;
	}
	
	/// <summary>
	/// btn_Exit plays the refusal sound and destroys the panel before the message is shown. The
	/// player's user info is then requested again. flag and data are not read.
	/// </summary>
	public void set_Receive(int flag, byte[] data)
	{
		 btn_Exit();
		 LoadingBar.view(false);
		 MessageError.view(true, Language.getStr("LETTER_WRITE"));
		 Debug.Log("Letter Gift success Receive!!!!!");
		 
		 UserData.instance.net.send_UserInfo(UserData.instance.my_data.id);
		 LoadingBar.view(false);
	}	
	
	void Awake()
	{
		txt_title.Text = Constant.TXT("TXT_SP_SEND_TITLE");
		txt_to.Text = Constant.TXT("TXT_SEND_TO");
		txt_desc.Text =  Constant.TXT("TXT_SP_SEND_DESC");
	}
}
