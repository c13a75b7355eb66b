/*
 * Opening the ranking screen clears both lists and asks for the top MAX_RANK users and clans at
 * once. Each reply rebuilds its own list from fixed-size records. Closing destroys the panel and
 * clears the instance, so the next open builds it again.
 */
using UnityEngine;

/// <summary>
/// Ranking screen: the user ranking (PK_RANK_USER) and the clan ranking (PK_RANK_CLAN), asked on show.
/// </summary>
public class Info_Rank : MonoBehaviour
{
	public const int MAX_RANK = 50;
	/// <summary>
	/// Offsets: ranking 0, id 4, codename 8-27, score 28, clan name 32-51.
	/// </summary>
	public const int USER_RECORD = 52;		/* ranking, id, codename(20), score, clan name(20)	*/
	/// <summary>
	/// Offsets: ranking 0, clan id 4, name 8-27, point 28, members 32.
	/// </summary>
	public const int CLAN_RECORD = 36;		/* ranking, clan id, name(20), point, members	*/

	public static Info_Rank instance = null;

	public UIPanel panel;
	public SpriteText txt_title;
	public UIScrollList list_user;
	public UIScrollList list_clan;
	public GameObject item_user;		/* row: txt_ranking, txt_name, txt_score, txt_clan, img_rank	*/
	public GameObject item_clan;		/* row: txt_ranking, txt_name, txt_score, txt_member		*/

	public static void view(bool isflag)
	{
		if(isflag){
			if(instance != null) return;
			GameObject pn = (GameObject)Instantiate( Resources.Load("panel/info_rank") );
			instance = pn.transform.Find("script").GetComponent<Info_Rank>();
			instance.panel.BringIn();
			instance.list_user.ClearList(true);
			instance.list_clan.ClearList(true);
			// Start 0, count MAX_RANK: the first 50 places.
			UserData.instance.net.send_ListRankUser(0, MAX_RANK);
			UserData.instance.net.send_ListRankClan(0, MAX_RANK);
			// The bar is hidden on the user-ranking reply.
			LoadingBar.view(3f, instance.panel.transform);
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
		txt_title.Text = Constant.TXT("TXT_RANK_TITLE", "RANKING");
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_check.Play();
		view(false);
		UI_Lobby.view(true);
	}

	/// <summary>
	/// The row must have a child with that name carrying a SpriteText.
	/// </summary>
	static void set_Text(Transform row, string child, string txt)
	{
		row.Find(child).GetComponent<SpriteText>().Text = txt;
	}

	/// <summary>
	/// 209 and 210: an int count, then records (USER_RECORD / CLAN_RECORD bytes each), one row a record.
	/// </summary>
	public void set_Receive(int flag, byte[] data)
	{
		switch(flag){
			case Net.PK_RANK_USER:{
				list_user.ClearList(true);
				// The count is clamped to what the bytes hold: a count of 50 with 4 + 52*10 bytes
				// gives 10 rows.
				int cnt = Mathf.Min(Net.readInt(data, 0), (data.Length - 4) / USER_RECORD);
				for(int i=0; i<cnt; i++){
					int pos = 4 + i * USER_RECORD;
					Transform row = list_user.CreateItem(item_user).transform;
					int score = Net.readInt(data, pos + 28);
					set_Text(row, "txt_ranking", "" + Net.readInt(data, pos));
					set_Text(row, "txt_name", Net.readStringU(data, pos + 8, 20));
					set_Text(row, "txt_score", "" + score);
					set_Text(row, "txt_clan", Net.readStringU(data, pos + 32, 20));
					// The rank icon comes from the score alone.
					row.Find("img_rank").GetComponent<PackedSprite>().PlayAnim(UserData.instance.my_data.get_Rank(score));
				}
				LoadingBar.view(false);
			}
			break;

			case Net.PK_RANK_CLAN:{
				list_clan.ClearList(true);
				int cnt = Mathf.Min(Net.readInt(data, 0), (data.Length - 4) / CLAN_RECORD);
				for(int i=0; i<cnt; i++){
					int pos = 4 + i * CLAN_RECORD;
					Transform row = list_clan.CreateItem(item_clan).transform;
					set_Text(row, "txt_ranking", "" + Net.readInt(data, pos));
					set_Text(row, "txt_name", Net.readStringU(data, pos + 8, 20));
					set_Text(row, "txt_score", "" + Net.readInt(data, pos + 28));
					set_Text(row, "txt_member", "" + Net.readInt(data, pos + 32));
				}
			}
			break;
		}
	}
}
