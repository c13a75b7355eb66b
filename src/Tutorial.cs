/*
 * Runs a step-by-step controls tutorial as a single panel instance, with TUTO_INDEX holding the
 * current step from the T_ constants. While IS_TUTO is set and the game is in play depth, Update
 * shows the hint panel for the current step. For the move, look and run steps, Update also times
 * held input with the shared f_move timer. The other steps advance when their check_ method is
 * called, and each of those moves on only from its own step. check_Quit closes the panel and
 * reports completion only from the last step.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

	/// <summary>
	/// Step ids in order; TUTO_INDEX moves from 0 up to T_QUIT (12).
	/// </summary>
	public const int		T_MOVE_LEFT						=0;
	public const int		T_MOVE_RIGHT					=1;
	public const int		T_FIRE							=2;
	public const int		T_RELOAD						=3;
	public const int		T_CHANGE						=4;
	public const int		T_THROW							=5;
	public const int		T_DOWN							=6;
	public const int		T_UP							=7;
	public const int		T_JUMP							=8;
	public const int		T_RUN_MOVE						=9;
	public const int		T_QUICK_ROTATE					=10;
	public const int		T_MENU							=11;
	public const int		T_QUIT							=12;
	public UIPanel panel;
	public bool IS_TUTO;
	public int TUTO_INDEX = 0;

	/// <summary>
	/// Template of the step now shown; set_Display clones a panel only when this changes, not every
	/// frame.
	/// </summary>
	private UIPanel panel_ref = null;
	private UIPanel panel_display = null;
	
	public UIPanel p_move_left, p_move_right, p_fire,p_reload, p_change, p_throwing,p_down, p_up,p_jump,p_run_move,p_quick_rotate,p_menu,p_quit;
	public static Tutorial	instance					=null;
	/// <summary>
	/// Null checks on instance make repeated opens or closes do nothing; opening takes the Tutorial
	/// component from the prefab's child named script.
	/// </summary>
	public static void view(bool isflag)
	{
		if(isflag)
		{
			if(instance!=null)return;

			GameObject obj	=Instantiate(Resources.Load("panel/tutorial")) as GameObject;

			instance		=obj.transform.Find("script").GetComponent<Tutorial>();
			instance.panel.BringIn();

		}
		else
		{
			if(instance==null)return;
			
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance		=null;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	/// <summary>
	/// Seconds of held input for the current timed step, shared by check_Move, check_Turn and
	/// check_Run and reset when each advances.
	/// </summary>
	private float	f_move								=0.0f;	
	
	// Update is called once per frame
	void Update () {

		if(Main.instance==null||!Main.instance.active){
			return;	
		}
		if(Main.instance.DEPTH != Main.DP_PLAY){
			return;	
		}
		
		if(!IS_TUTO)
		{
			return;
		}
		
		set_Display();
		set_Event();
		// Rewritten every frame, so the play timer stays at 1000 while the tutorial runs.
		UI_Control.instance.PLAY_TIME=1000.0f;

	}
	//==================================================================
	//	튜토리얼 허가
	//==================================================================
	public  static bool is_Tuto_check = false;

	/// <summary>
	/// Adds frame time while the move stick is past 0.5 and advances after more than 1 second in
	/// total, about 61 frames at 60 fps; releasing the stick doesn't reset the count.
	/// </summary>
	public void check_Move()
	{
		PlayerBuffer so		=Main.instance.get_Player().state;		
		Vector2 pvector 	=so.btn_Move;
		Debug.Log(" pvector:"+pvector+","+f_move);
		if(pvector.magnitude > 0.5f)
		{
			f_move +=Time.deltaTime;
		}
		
		if(f_move > 1.0f)
		{
			TUTO_INDEX 		=T_MOVE_RIGHT;
			f_move 			=0.0f;
		}
		
	}
	/// <summary>
	/// Look input past 0.1 for more than 0.5 seconds in total advances to T_FIRE.
	/// </summary>
	public void check_Turn()
	{
		PlayerBuffer so		=Main.instance.get_Player().state;		
		Vector2 pvector 	=so.btn_Sight;
		
		if(pvector.magnitude > 0.1f)
		{
			f_move +=Time.deltaTime;
		}
		
		if(f_move > 0.5f)
		{
			TUTO_INDEX 		=T_FIRE;
			f_move 			=0.0f;
		}
		
	}	
	/// <summary>
	/// Moves on only when a shot is fired with the clip already at zero.
	/// </summary>
	public void check_Shot(bool is_fire)
	{
		if(IS_TUTO&& TUTO_INDEX == T_FIRE && is_fire)
		{
			ST_WEAPON data	= Main.instance.get_Player().get_Weapon();
			if(data.BULLETS_CLIP_CNT==0)
			{
				TUTO_INDEX 	= T_RELOAD;
			}
		}	
	}
	
	public void check_Reload()
	{
		if(IS_TUTO&& TUTO_INDEX == T_RELOAD)
		{
			TUTO_INDEX 		= T_CHANGE;
		}	
	}	
	public void check_ChangeWeapon()
	{
		if(IS_TUTO&& TUTO_INDEX == T_CHANGE)
		{
			TUTO_INDEX 		= T_THROW;
		}	
	}		
	public void check_Grenade()
	{
		if(IS_TUTO&& TUTO_INDEX == T_THROW)
		{
			TUTO_INDEX 		= T_DOWN;
		}	
	}	
	/// <summary>
	/// State 1 moves T_DOWN to T_UP and state 0 moves T_UP to T_JUMP; the two tests need different
	/// states, so one call advances at most one step.
	/// </summary>
	public void check_Stand(int state)
	{
		if(IS_TUTO&& TUTO_INDEX == T_DOWN  && state == 1)
		{
			TUTO_INDEX 		= T_UP;
		}

		if(IS_TUTO&& TUTO_INDEX == T_UP && state == 0)
		{
			TUTO_INDEX 		= T_JUMP;
		}
		
	}		
	public void check_Jump()
	{
		if(IS_TUTO&& TUTO_INDEX == T_JUMP)
		{
			TUTO_INDEX 		= T_RUN_MOVE;
		}	
	}
	/// <summary>
	/// Counts only frames with run held and the stick past 0.5; more than 1 second in total
	/// advances to T_QUICK_ROTATE.
	/// </summary>
	public void check_Run()
	{
		PlayerBuffer so		=Main.instance.get_Player().state;		
		Vector2 pvector 	=so.btn_Move;
		
		if(so.btn_Run && pvector.magnitude > 0.5f)
		{
			f_move +=Time.deltaTime;
		}
		
		if(f_move > 1.0f)
		{
			TUTO_INDEX 		=T_QUICK_ROTATE;
			f_move 			=0.0f;
		}
		
	}
	public void check_QTurn()
	{
		if(IS_TUTO&& TUTO_INDEX == T_QUICK_ROTATE)
		{
			TUTO_INDEX 		=T_MENU;
		}	
	}	
	public void check_Menu()
	{
		if(IS_TUTO&& TUTO_INDEX == T_MENU)
		{
			TUTO_INDEX 		=T_QUIT;
		}	
	}		
	/// <summary>
	/// Completion is sent and SF_TUTORIAL set to 0 only from the final step; the panel closes
	/// either way.
	/// </summary>
	public void check_Quit()
	{
		if(IS_TUTO)
		{
			if(TUTO_INDEX  ==T_QUIT)
			{
				UserData.instance.net.send_Tutorial();
				PlayerPrefs.SetInt("SF_TUTORIAL",0);
			}
			view(false);
		}
	}
	
	
	public void set_Tutorial_Popup()
	{
		if(TUTO_INDEX==T_QUIT)
		{
    		UI_Popup.view(UI_Control.instance.popup_Select, "EXIT",Constant.TXT("TXT_MSG_TUTOR_SUCCESS","튜토리얼 완료!!! \n 기본적인 조작을 익히셨습니다 왼쪽 버튼 선택시 수행완료 보너스 경험치와 SP 를 지급해드립니다"));				
		}
		else
		{
    		UI_Popup.view(UI_Control.instance.popup_Select, "EXIT", Constant.TXT("TXT_QES_TUTOR_EXIT","튜토리얼을 중단하고 대기실로 나가시겠습니까?"));
		}
	}
	/// <summary>
	/// grp is the child path prefix for the text objects, left empty for the move and run panels.
	/// </summary>
	public void set_Display()
	{
		UIPanel display 			=null;
		string txt 					=null;
		string		grp				=string.Empty;			
		switch(TUTO_INDEX)
		{
			case T_MOVE_LEFT:
    			display				=p_move_left;
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_MOVE_LEFT");
				break;
			case T_MOVE_RIGHT:
    			display				=p_move_right;    		
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_MOVE_RiGHT");  			
				break;
			case T_FIRE:
    			display				=p_fire;								
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_FIRE");								
    			grp					="centerpoint/";
				break;
			case T_RELOAD:
    			display				=p_reload;								
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_RELOAD");								
    			grp					="centerpoint/";				
				break;
			case T_CHANGE:
    			display				=p_change;								
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_CHANGE");								
    			grp					="centerpoint/";				
				break;
			case T_THROW:
    			display				=p_throwing;	
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_THROW");	
    			grp					="centerpoint/";								
				break;
			case T_DOWN:
    			display				=p_down;	
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_DOWN");	
    			grp					="centerpoint/";								
				break;
			case T_UP:
    			display				=p_up;	
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_UP");	
    			grp					="centerpoint/";								
				break;
			case T_JUMP:
    			display				=p_jump;	
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_JUMP");	
    			grp					="centerpoint/";				
				break;
			case T_RUN_MOVE:
    			display				=p_run_move;					
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_RUN");	
				break;
			case T_QUICK_ROTATE:
    			display				=p_quick_rotate;
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_ROTATE");	
    			grp					="centerpoint/";    			
				break;
			case T_MENU:
    			display				=p_menu;
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_MENU");	    			
    			grp					="centerpoint/";				
				break;
			case T_QUIT:
    			display				=p_quit;
    			txt			        =Constant.TXT("TXT_MSG_TUTOR_QUIT");	    			
    			grp					="centerpoint/";			
				break;
		}
		
		if(display!=null && display!=panel_ref)
		{
			SpriteText	title		=display.transform.Find(grp+"txt_tltle").GetComponent<SpriteText>();
			SpriteText	info		=display.transform.Find(grp+"txt_info").GetComponent<SpriteText>();
			// The text must hold a '|' between title and body, e.g. "Move|Push the stick" gives
			// title "Move" and info "Push the stick".
			string[]	arrs		=txt.Split('|');
			title.Text				=arrs[0];
			info.Text				=arrs[1];
						
            if (panel_display != null)
			    panel_display.Dismiss();
			
			panel_ref 				=display;
			// A clone of the template is shown, parented under the tutorial's root panel.
			panel_display	 		=Instantiate(display) as UIPanel;
			panel_display.transform.parent		=panel.transform;
			panel_display.BringIn();
		}
	}
	/// <summary>
	/// Only the timed steps are polled here; the others wait for their check_ method to be called.
	/// </summary>
	public void set_Event()
	{
		switch(TUTO_INDEX)
		{
			case T_MOVE_LEFT:
				check_Move();
				break;
			case T_MOVE_RIGHT:
				check_Turn();
				break;
			case T_FIRE:
				break;
			case T_RELOAD:
				break;
			case T_CHANGE:
				break;
			case T_THROW:
				break;
			case T_DOWN:
				break;
			case T_UP:
				break;
			case T_JUMP:
				break;
			case T_RUN_MOVE:
				check_Run();						
				break;
			case T_QUICK_ROTATE:
				break;
			case T_MENU:
				break;
			case T_QUIT:
				break;
		}
	}
	
	
}
