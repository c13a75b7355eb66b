using UnityEngine;

public class UI_Channel : MonoBehaviour
{
	public static UI_Channel instance = null;

	public UIPanel			panel;
	public UIScrollList		list;					/* channel rows (Item_Channel); a tap on a row picks it	*/

	public void SET_DEPTH(int depth)
	{
	}

	public bool isActive()
	{
		return false;
	}

	public void set_Channel()
	{
	}

	public void set_ChannelData(byte[] data)
	{
	}

	public void set_Receive(int flag, byte[] data)
	{
	}

	public static void view(bool isflag)
	{
	}
}
