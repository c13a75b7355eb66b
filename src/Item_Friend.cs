using UnityEngine;

public class Item_Friend : MonoBehaviour
{
	public bool is_invite;
	public ST_PLAYER user;
}
