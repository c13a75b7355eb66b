using UnityEngine;

public class ST_GUILD : MonoBehaviour
{
	public int id;

	public bool is_Master(int user_id)
	{
		return false;
	}

	public void set_ClanInfo(byte[] data)
	{
	}
}
