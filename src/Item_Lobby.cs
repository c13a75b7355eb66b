using UnityEngine;

public class Item_Lobby : MonoBehaviour
{
	public ST_ROOM st_room;
}
