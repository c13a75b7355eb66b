using UnityEngine;

/// <summary>
/// One channel of the channel list: its name, address, load and rank range.
/// </summary>
public class ST_CHANNEL : MonoBehaviour
{
	public string ch_name;
	public string ip;
	public int port;
	public int connect_max;
	public int connect_user;
	public int limit_max;
	public int limit_min;

	public void set(ST_CHANNEL ch)
	{
		ch_name = ch.ch_name;
		ip = ch.ip;
		port = ch.port;
		connect_max = ch.connect_max;
		connect_user = ch.connect_user;
		limit_max = ch.limit_max;
		limit_min = ch.limit_min;
	}
}
