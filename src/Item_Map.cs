using UnityEngine;

public class Item_Map : MonoBehaviour
{
	//widget infomation
	public PackedSprite img_new;			/* map icon for new		*/
	public PackedSprite img_check;			/* map icon for selection	*/
	public PackedSprite img_btn_map;		/* map iamge with btn		*/

	private int			 map_num;			/* the number of map		*/
	private bool		 is_new;			/* if map is new case		*/
	
	void Start()
	{
		// The map number is used as the animation name.
		img_btn_map.PlayAnim(""+map_num+"");
	}

	void Update()
	{
		if(UI_MakeRoom.instance.room_map == map_num)
		{
			img_check.PlayAnim("ON");
		}
		else if(UI_MakeRoom.instance.room_map >= 100 && map_num == 100)
		{
			img_check.PlayAnim("ON");
		}
		else
		{
			img_check.PlayAnim("OFF");
		}
		
		if(is_new)
		{
			// Restarts the new-map animation when it stops, and also on every 200th frame.
			if(img_new.Animating == false	||	Time.frameCount%200 == 0)
			{				
				img_new.PlayAnim("ON");
			}			
		}
		else
		{
			img_new.PlayAnim("OFF");
		}
	}

	/*
	**	map data stting case(map lv, is_new)
	*/
	public void init(int _map_num, bool _is_new)
	{
		img_check.PlayAnim("OFF");
		map_num = _map_num;
		is_new = _is_new;
	}
}
