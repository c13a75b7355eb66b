/*
 * Shows a quit-confirmation panel as a single instance loaded from Resources. Yes closes it and
 * calls UserData.Quit, while Cancel plays the no sound and closes it. A hidden text field can be
 * shown only in the Title scene, where btn_Cheat matches its text against two fixed words to
 * switch the server list.
 */
using UnityEngine;
public class UI_Quit : MonoBehaviour {
	
	public UIPanel		panel;
	
	public UITextField			tf;
	public SpriteText			txt_title;
	public SpriteText			txt_desc;	
	public static UI_Quit	instance					=null;
	public static void view(bool		isflag)
	{
		if(isflag)
		{
			if(instance!=null)return;

			GameObject obj			=Instantiate(Resources.Load("panel/quit")) as GameObject;

			instance				=obj.transform.Find("script").GetComponent<UI_Quit>();
			instance.panel.BringIn();
		}
		else
		{
			if(instance==null)return;
			
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance				=null;
		}
	}
	// Use this for initialization
	void Start () {
		txt_title.Text				=Language.getStr("TXT_EXIT_GAME_TITLE");
		txt_desc.Text				=Language.getStr("TXT_EXIT_GAME_INFO");

		// The text field starts hidden; btn_Active shows it.
		tf.gameObject.SetActiveRecursively(false);	
	}
	
	public void btn_Yes()
	{
		if(instance==null)return;
		
		view(false);
		UserData.instance.Quit();
	}
	
	public void btn_Cancel()
	{
		if(instance==null)return;
		if(UI_Main.instance!=null)
		{
			UI_Main.instance.snd_no.Play();		
		}
		view(false);
				
	}
	
	public void MyCustomLogout(string message)
	{
		Debug.Log("My Logout : " + message);
	}
	public void btn_Active()
	{
		if(Application.loadedLevelName!="Title")
		{
			return;		
		}
		
		tf.gameObject.SetActiveRecursively(true);			
		
	}
	
	/// <summary>
	/// On a match, the login address becomes the first entry of the chosen server list; any other
	/// text changes nothing.
	/// </summary>
	public void btn_Cheat()
	{
		if(tf.Text=="tdev"){
			Constant.Servers			=Constant.Thi_Alpa;	
			Net.IP_LOGIN				=Constant.Servers[0];
		}
		else if(tf.Text=="kdev"){
			Constant.Servers			=Constant.Thi_Dev;	
			Net.IP_LOGIN				=Constant.Servers[0];
		}
	}

}
