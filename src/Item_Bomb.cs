using UnityEngine;

public class Item_Bomb : MonoBehaviour
{
	public void set(ST_PRICE price)
	{
	}
}
