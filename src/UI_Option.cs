/*
 * Options popup with two tabs, selected through DEPTH. btn_Game and btn_Kakao only change DEPTH.
 * Update then opens the matching sub-panel, closes the other, disables the active tab's button and
 * eases the t_left marker toward its active spot. The static instance keeps a single popup, and
 * closing it also closes both sub-panels.
 */
using UnityEngine;

public class UI_Option : MonoBehaviour {
	private const int DEPTH_GAME = 0;
	private const int DEPTH_KAKAO = 1;
	
	public UIPanel panel;
	public UIPanel panel_game;
	public UIPanel panel_kakao;
	public AudioSource snd_check;

	public UIButton btn_game;
	public UIButton btn_kakao;
	
	public Transform t_active_left;
	public Transform t_deactive_left;
	public Transform t_left;
	
	public SpriteText txt_title;

	/// <summary>
	/// Starts at 0, the game tab.
	/// </summary>
	private int DEPTH;
	
	public static UI_Option instance = null;
	public static void view(bool isflag){
		if (isflag) {
			if(instance != null)return;
			GameObject obj = (GameObject)Instantiate( Resources.Load("panel/option") );
			instance = obj.transform.Find("script").GetComponent<UI_Option>();
			instance.panel.BringIn();
		} else 
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate (instance.panel.gameObject);
				instance = null;
				
				UI_OptionGame.view(false);
				UI_OptionKakao.view(false);
			}
	}

	void Start () {
		if (!Constant.is_Kakao ())
			btn_kakao.gameObject.SetActiveRecursively (false);
	}
	
	void Awake(){
		// Placed at the inactive position at once, so Update can slide it toward the active one.
		set_Position(t_deactive_left, t_left, true);
		txt_title.Text = Language.getStr("TXT_OPTION_TITLE");

	}
	
	void Update(){
		set_Position();
	}
	#region Unity
	void set_Position(){
		// Acts only while the selected sub-panel is not open, so the view calls run once per tab
		// switch rather than every frame.
		if (DEPTH == DEPTH_GAME && UI_OptionGame.instance == null) {
			UI_OptionGame.view(true);
			UI_OptionKakao.view(false);
			btn_game.controlIsEnabled = false;
			btn_kakao.controlIsEnabled = true;
		} else 
		if (DEPTH == DEPTH_KAKAO && UI_OptionKakao.instance == null) {
			UI_OptionGame.view(false);
			UI_OptionKakao.view(true);
			btn_game.controlIsEnabled = true;
			btn_kakao.controlIsEnabled = false;
		}
		
		set_Position(t_active_left, t_left, false);
	}
	/// <summary>
	/// Immediate mode snaps the target to the source. Otherwise each call moves it 20% of the
	/// remaining distance until it is within 1 unit: from 10 units away it moves 2, then 1.6.
	/// </summary>
	public void set_Position(Transform src, Transform tgt, bool is_immediate){
		if (is_immediate) {
			if (src.position != tgt.position)
				tgt.position = src.position;
		} else {
			float dist = Vector3.Distance(src.position, tgt.position);
			
			if (dist > 1)
				tgt.position = Vector3.Lerp(tgt.position, src.position, 0.2f);
		}
	}
	#endregion

	

	#region Button
	public void btn_Game(){
		DEPTH = DEPTH_GAME;
	}
	public void btn_Kakao(){
		DEPTH = DEPTH_KAKAO;
	}

	public void btn_Exit()
	{
		if(instance == null)return;
		snd_check.Play ();
		view (false);
	}
	#endregion
}
