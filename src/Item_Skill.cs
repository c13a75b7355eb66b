using UnityEngine;

public class Item_Skill : MonoBehaviour
{
	public void set(ST_PRICE price)
	{
	}
}
