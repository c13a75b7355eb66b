using UnityEngine;

/*
	[Friend Item]
	* one row of UI_Friend's player lists: its user's codename, rank and clan
*/

public class Item_Friend : MonoBehaviour
{
	public bool			is_invite;				/* invited once; a second press says so	*/
	public ST_PLAYER	user;
	public SpriteText	txt_name;
	public PackedSprite	img_rank;
	public SpriteText	txt_clan;

	// The lobby tab lists only players in the lobby, so its rows can be invited; the other tabs
	// do not say where the player is (a whisper goes instead).
	void Start()
	{
		UI_Friend friend = UI_Friend.instance;
		if(friend != null && transform.parent.parent == friend.scroll_user.transform)
			user.state = ST_PLAYER.USER_STATE_LOBBY;
	}

	void Update()
	{
		txt_name.Text = user.codename;
		txt_clan.Text = user.guild_name;
		img_rank.PlayAnim(user.get_Rank());
	}
}
