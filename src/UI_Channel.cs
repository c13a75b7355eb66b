using UnityEngine;

/// <summary>
/// Channel screen: the channel list from the login server and its notice.
/// </summary>
public class UI_Channel : MonoBehaviour
{
	public const int CHANNEL_RECORD = 80;		/* name(40) ip(20) port connect_user connect_max limit_min limit_max	*/

	public static UI_Channel instance = null;

	public UIPanel			panel;
	public UIScrollList		list;					/* channel rows (Item_Channel); a tap on a row picks it	*/
	public GameObject		item_channel;			/* channel row prefab					*/
	public SpriteText		txt_notice;

	public static void view(bool isflag)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/channel"));
				instance = inst.transform.Find("script").GetComponent<UI_Channel>();
			}
			instance.panel.BringIn();
		}
		else
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
			}
		}
	}

	public bool isActive()
	{
		return this.gameObject.active;
	}

	/// <summary>
	/// One row per channel record; each row's object is named by its index, which Item_Channel reads.
	/// </summary>
	public void set_ChannelData(byte[] data)
	{
		list.ClearList(true);
		int cnt = Net.readInt(data, 0);
		for(int i=0; i<cnt; i++)
		{
			int idx = 4 + i * CHANNEL_RECORD;
			UIListItemContainer row = list.CreateItem(item_channel);
			row.gameObject.name = "" + i;
			ST_CHANNEL ch = row.transform.Find("script").GetComponent<Item_Channel>().ch;
			ch.ch_name = Net.readStringU(data, idx, 40);
			ch.ip = Net.readString(data, idx + 40, 20);
			ch.port = Net.readInt(data, idx + 60);
			ch.connect_user = Net.readInt(data, idx + 64);
			ch.connect_max = Net.readInt(data, idx + 68);
			ch.limit_min = Net.readInt(data, idx + 72);
			ch.limit_max = Net.readInt(data, idx + 76);
		}
	}

	/// <summary>
	/// Shows the channel list with the login server's notice.
	/// </summary>
	public void set_Channel()
	{
		txt_notice.Text = UserData.instance.net.str_notice;
		Debug.Log("[CHANNEL] " + list.Count + " channels, notice: " + txt_notice.Text);
	}

	public void SET_DEPTH(int depth)
	{
	}

	public void set_Receive(int flag, byte[] data)
	{
	}

	public void btn_Option()
	{
		UI_Main.instance.snd_check.Play();
		UI_Option.view(true);
	}

	public void btn_Help()
	{
		UI_Main.instance.snd_check.Play();
		UI_Help.view(true);
	}
}
