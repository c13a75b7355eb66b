/*
 * Shows one player's details in a popup panel. The first non-null call to view builds the panel
 * from the lobby_detail prefab, and later calls reuse it while it is up. view(null) dismisses and
 * destroys the panel and clears instance, so the next view builds a new one.
 */
using UnityEngine;

/*
	[Player Detail]
	* a player's codename, rank, clan and record
*/

public class UI_Detail : MonoBehaviour
{
	public static UI_Detail instance = null;

	public UIPanel		panel;
	public SpriteText	txt_name;
	public PackedSprite	img_rank;
	public SpriteText	txt_clan;
	public Clan_Mark	script_clan_mark;
	public SpriteText	txt_record;				/* wins / losses		*/
	public SpriteText	txt_kill;				/* kills / deaths		*/
	public SpriteText	txt_score;

	public static void view(ST_PLAYER player)
	{
		if(player == null)
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
			return;
		}

		if(instance == null)
		{
			GameObject inst = (GameObject)Instantiate(Resources.Load("panel/lobby_detail"));
			instance = inst.transform.Find("script").GetComponent<UI_Detail>();
		}
		instance.txt_name.Text		= player.codename;
		instance.img_rank.PlayAnim(player.get_Rank());
		instance.txt_clan.Text		= player.guild_name;
		if(instance.script_clan_mark != null)
			instance.script_clan_mark.draw(player);
		// Counts get letter suffixes: 12 wins and 3 losses show as "12W 3L".
		instance.txt_record.Text	= player.cnt_win+"W "+player.cnt_lose+"L";
		instance.txt_kill.Text		= player.cnt_kill+"K "+player.cnt_death+"D";
		instance.txt_score.Text		= string.Empty+player.score;
		instance.panel.BringIn();
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(null);
	}
}
