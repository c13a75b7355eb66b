using UnityEngine;

public class ST_CHANNEL : MonoBehaviour
{
	public string ch_name;
	public int connect_max;
	public int connect_user;
	public int limit_max;
	public int limit_min;
}
