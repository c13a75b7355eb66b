using UnityEngine;

/// <summary>
/// My clan as PK_CLAN_DETAIL gives it; a component on UserData's my_clan object. id 0 means no clan.
/// </summary>
public class ST_GUILD : MonoBehaviour
{
	public int id;
	public string name_clan = string.Empty;
	public int[] mark = new int[4];
	public int master_id;
	public string master_name = string.Empty;
	public int user_cnt;
	public int user_max;
	public string info = string.Empty;

	public bool is_Master(int user_id)
	{
		return id != 0 && master_id == user_id;
	}

	/// <summary>
	/// Reads PK_CLAN_DETAIL: id 0, name(20) 4, mark bytes 24-27, master id 28, master name(20) 32,
	/// members 52, max members 56, info(200) 60. Null clears the clan.
	/// </summary>
	public void set_ClanInfo(byte[] data)
	{
		if(data == null)
		{
			id = 0;
			name_clan = string.Empty;
			for(int i=0;i<mark.Length;i++) mark[i] = 0;
			master_id = 0;
			master_name = string.Empty;
			user_cnt = 0;
			user_max = 0;
			info = string.Empty;
			return;
		}

		id = Net.readInt(data, 0);
		name_clan = Net.readStringU(data, 4, 20);
		for(int i=0;i<mark.Length;i++) mark[i] = Net.readByte(data, 24+i);
		master_id = Net.readInt(data, 28);
		master_name = Net.readStringU(data, 32, 20);
		user_cnt = Net.readInt(data, 52);
		user_max = Net.readInt(data, 56);
		info = Net.readStringU(data, 60, 200);
	}
}
