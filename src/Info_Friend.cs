using UnityEngine;

/// <summary>
/// Friends screen from the lobby: tab 0 the friend list (PK_LIST_ROOM_FRIEND), tab 1 the Kakao list
/// (PK_LIST_KAKAO); both in UI_Friend's 60-byte records. A tap on a row shows that player.
/// </summary>
public class Info_Friend : MonoBehaviour
{
	public const int TAB_FRIEND = 0;
	public const int TAB_KAKAO = 1;

	public static Info_Friend instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public SpriteText txt_listnone;
	public UIScrollList list;
	public GameObject item;			/* row: ST_PLAYER on the root, txt_name, txt_clan, txt_score, img_rank	*/
	public UIButton btn_friend;
	public UIButton btn_kakao;
	public int tab;

	public static void view(bool isflag, int tab)
	{
		if(isflag){
			if(instance == null){
				GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_friend") );
				instance = pn.transform.Find("script").GetComponent<Info_Friend>();
			}
			instance.panel.BringIn();
			instance.set_Tab(tab);
		}else{
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	void Awake()
	{
		txt_title.Text = Constant.TXT("TXT_FRIEND", "FRIEND");
		list.SetValueChangedDelegate(btn_List);
	}

	/// <summary>Clears the list and asks the tab's list; the tab's own button is disabled.</summary>
	public void set_Tab(int _tab)
	{
		tab = _tab;
		btn_friend.controlIsEnabled = (tab != TAB_FRIEND);
		btn_kakao.controlIsEnabled = (tab != TAB_KAKAO);
		list.ClearList(true);
		txt_listnone.Text = string.Empty;
		if(tab == TAB_KAKAO)
			UserData.instance.net.send_ListKakao();
		else
			UserData.instance.net.send_ListRoomFriend();
		LoadingBar.view(2f, panel.transform);
	}

	// button-------------------------------------------
	public void btn_Friend()
	{
		UI_Main.instance.snd_check.Play();
		set_Tab(TAB_FRIEND);
	}

	public void btn_Kakao()
	{
		UI_Main.instance.snd_check.Play();
		set_Tab(TAB_KAKAO);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_check.Play();
		view(false, 0);
		UI_Lobby.view(true);
	}

	public void btn_List(IUIObject obj)
	{
		ST_PLAYER st = ((Component)list.SelectedItem).GetComponent<ST_PLAYER>();
		UI_Main.instance.snd_check.Play();
		UserData.instance.net.send_UserInfo(st.id);
	}

	ST_PLAYER get_Item(int id)
	{
		for(int i=0; i<list.Count; i++){
			ST_PLAYER st = ((Component)list.GetItem(i)).GetComponent<ST_PLAYER>();
			if(st.id == id) return st;
		}
		return null;
	}

	public void set_Receive(int flag, byte[] data)
	{
		switch(flag){
			case Net.PK_LIST_ROOM_FRIEND:
			case Net.PK_LIST_KAKAO:
				// A reply for the other tab (the player switched meanwhile) is dropped.
				if((flag == Net.PK_LIST_KAKAO) != (tab == TAB_KAKAO)) break;
				add_List(data);
				LoadingBar.view(false);
				break;
			// A friend added or deleted: the friend list is asked again.
			case Net.PK_FRIEND_ADD:
			case Net.PK_FRIEND_DEL:
				if(tab == TAB_FRIEND) set_Tab(TAB_FRIEND);
				break;
			// A listed player's details.
			case Net.PK_USERINFO:{
				ST_PLAYER st = get_Item(Net.readInt(data, 0));
				if(st == null) break;
				st.set_UserInfo(data);
				UI_Detail.view(st);
			}
			break;
		}
	}

	/// <summary>
	/// An int count, then 60-byte records: id 0, codename(20) 4, mark bytes 24-27, clan name(20) 28,
	/// score 48, Kakao id (long) 52.
	/// </summary>
	void add_List(byte[] data)
	{
		list.ClearList(true);
		int cnt = Mathf.Min(Net.readInt(data, 0), (data.Length - 4) / 60);
		for(int i=0; i<cnt; i++){
			int pos = 4 + i * 60;
			Transform row = list.CreateItem(item).transform;
			ST_PLAYER st = row.GetComponent<ST_PLAYER>();
			st.id = Net.readInt(data, pos);
			st.codename = Net.readStringU(data, pos + 4, 20);
			for(int k=0; k<4; k++) st.guild_mark[k] = Net.readByte(data, pos + 24 + k);
			st.guild_name = Net.readStringU(data, pos + 28, 20);
			st.score = Net.readInt(data, pos + 48);
			st.kakao_id = "" + Net.readLong(data, pos + 52);
			row.Find("txt_name").GetComponent<SpriteText>().Text = st.codename;
			row.Find("txt_clan").GetComponent<SpriteText>().Text = st.guild_name;
			row.Find("txt_score").GetComponent<SpriteText>().Text = "" + st.score;
			row.Find("img_rank").GetComponent<PackedSprite>().PlayAnim(st.get_Rank());
		}
		if(cnt == 0) txt_listnone.Text = Language.getStr("NONE_FRIEND_LIST");
	}
}
