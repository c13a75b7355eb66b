/*
 * Marks map radio buttons whose object names are map numbers. On start, each button numbered below
 * 100 turns its "new" sprite on only if its number is in Constant.SC_NEW_MAP_LIST. Every frame,
 * the "check" sprite follows UI_MakeRoom.instance.room_map.
 */
using UnityEngine;

public class Item_MakeRoom : MonoBehaviour
{
	public UIRadioBtn[]	btn;
	
	void Start()
	{
		foreach(UIRadioBtn item in btn)
		{
			int map_num		= int.Parse(item.transform.name);
			if(map_num<100)
			{
				Transform obj	= item.transform.Find("new");
				PackedSprite new_icon	= obj.GetComponent<PackedSprite>();
				new_icon.PlayAnim("OFF");
				for(int i=0; i<Constant.SC_NEW_MAP_LIST.Length; ++i)
				{
					if(map_num == Constant.SC_NEW_MAP_LIST[i])
					{
						new_icon.PlayAnim("ON");
						break;
					}
				}
			}
		}
	}

	void Update()
	{
		int main_map = UI_MakeRoom.instance.room_map;
		foreach(UIRadioBtn item in btn)
		{
			int map_num		= int.Parse(item.transform.name);
			Transform obj	= item.transform.Find("check");
			PackedSprite check_icon	= obj.GetComponent<PackedSprite>();
			if(map_num == main_map)
 			{
				check_icon.PlayAnim("ON");
			}
			else if(map_num == 100 && main_map >= 100)
			{
				// Button 100 stands for every map numbered 100 or above, so a room_map of 104
				// checks it.
				check_icon.PlayAnim("ON");
			}
			else
			{
				check_icon.PlayAnim("OFF");
			}
		}
	}
}
