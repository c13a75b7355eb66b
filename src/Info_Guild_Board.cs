/*
 * Shows a clan board panel for one ST_GUILD, as a single shared instance. view with a non-null
 * guild builds the panel and lets only the clan master edit the notice, then sets a flag so that
 * Update asks the server for the first 50 posts once the panel has finished coming in. set_Receive
 * turns the list packet into the notice text and one list item per post. After a post is added, it
 * asks for the list again. view(null) closes and destroys the panel.
 */
using UnityEngine;

public class Info_Guild_Board : MonoBehaviour {
	
	public static Info_Guild_Board instance = null;
	public static void view(ST_GUILD data){
		if(data != null){
			// A second view call while the panel is open does nothing, so only one panel and one
			// list request exist at a time.
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_guild_board") );
			instance = pn.transform.Find("script").GetComponent<Info_Guild_Board>();
			instance.input_notice.Text = string.Empty;
			// Brought in first: BringIn activates the whole tree, the write mark included.
			instance.panel.BringIn();
			instance.input_notice.controlIsEnabled = UserData.instance.my_clan.is_Master(UserData.instance.my_data.id);

			if(instance.input_notice.controlIsEnabled){
				instance.mark_write.active = true;
			}else{
				instance.mark_write.active = false;
			}

			// The request is not sent here; Update sends it after the panel's transition ends.
			instance.flag_req_list = true;
			// The loading bar stays up until the list packet arrives and set_Receive hides it.
			LoadingBar.view(3f, instance.panel.transform);

		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}
	
	public UIPanel panel;

	public SpriteText txt_Control;

	public UIScrollList list;
	public UIListItem item;
	public PackedSprite mark_write;
	public UITextField input_notice;
	public UITextField input_board_new;
	public UIScrollList scroll_board;

	public Transform prefab;
	public Transform t_slider_board;

	bool flag_req_list;
	
	// Use this for initialization
	void Start () {
		txt_Control.Text = Constant.TXT("TXT_INPUT_NOTICE", "게시글을 남겨주세요. 클랜마스터는 공지의 수정이 가능합니다.");
		list.slider.gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		// The flag is cleared before the send, so each view call makes exactly one list request.
		if(flag_req_list){
			if(!panel.IsTransitioning){
				flag_req_list = false;
				UserData.instance.net.send_Board_List(UserData.instance.my_data.guild_id, 0, 50);
			}
		}
	}

	// 공지수정
	public void set_Notice(){
		// Any result but EMPTY or OVER (over 50) is taken as valid.
		int rs = UI_Util.check_StringLen(input_notice.Text, 50);
		if(rs == UI_Util.EMPTY){
			// The popup opens only if no other popup is already showing, so repeated taps do not
			// stack popups.
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("CLAN_NOTICE_EMPTY") );
			return;
		}else if(rs == UI_Util.OVER){
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("CLAN_NOTICE_INPUT_OVER") );
			return;
		}else{
			Debug.Log("set_Notice :" + input_notice.Text );
			// The second argument is 1 here, while btn_New posts with 0.
			UserData.instance.net.send_Board_Add(UserData.instance.my_clan.id, 1, input_notice.Text);
		}
	}
	
	// 게시판_글쓰기 버튼
	public void btn_New(){
		int rs = UI_Util.check_StringLen(input_board_new.Text, 50);
		if(rs == UI_Util.EMPTY){
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("CLAN_BOARD_EMPTY") );
			return;
		}else if(rs == UI_Util.OVER){
			if(UI_Popup.instance == null) UI_Popup.view(UI_Popup.TYPE_INFO, "--INFO--", Language.getStr("CLAN_BOARD_INPUT_OVER") );
			return;
		}else{
			Debug.Log("Board New :" + input_board_new.Text );
			UserData.instance.net.send_Board_Add(UserData.instance.my_clan.id, 0, input_board_new.Text);
		}
		
	}

	/// <summary>
	/// PK_BOARD_LIST fills the notice and the list from a packet; PK_BOARD_ADD follows a post and asks
	/// for the list again.
	/// </summary>
	public void set_Receive(int flag, byte[] data){
		switch(flag){
			// 값 읽어들이기
			case Net.PK_BOARD_LIST:{
				int noticeID = Net.readInt(data, 0);
				int cnt = Net.readInt(data, 4);
				string notice = Net.readStringU(data,8, 200);
				// A notice that is null, empty or a single "-" shows the default notice text
				// instead.
				if(notice == null || notice.Equals(string.Empty) || notice.Equals("-") ){
					instance.input_notice.Text = Language.getStr("CLAN_NOTICE_DEFAULT");
				}else{
					instance.input_notice.Text = notice;
				}

				int size = 230;
				list.ClearList(true);
				for(int i=0; i<cnt; i++){
					// Posts start after the 8-byte header and the 200-long notice field. Each post
					// takes 230: sender 20, date 10 and message 200. For example, the second post
					// (i=1) starts at 438, so its message is read from 468.
					int pos = (i * size) + 208;
					// ITEM
					GameObject item = (GameObject)Instantiate(prefab.gameObject);
					Item_Board ib = item.transform.Find("script").GetComponent<Item_Board>();
					ib.txt_sender.Text = Net.readStringU(data, pos, 20);
					ib.txt_date.Text = Net.readStringU(data, pos + 20, 10);
					ib.txt_msg.Text = Net.readStringU(data, pos + 30, 200);
					list.AddItem( item );
				}

				// The slider shows only when more than three posts are listed.
				if(list.Count > 3){
					list.slider.gameObject.SetActiveRecursively(true);
				}else{
					list.slider.gameObject.SetActiveRecursively(false);
				}

				LoadingBar.view(false);
			}
			break;

			case Net.PK_BOARD_ADD:{
				UserData.instance.net.send_Board_List(UserData.instance.my_data.guild_id, 0, 50);
			}
			break;
		}
	}
}
