/*
 * Three text fields of one board row: date, message and sender.
 */
using UnityEngine;

public class Item_Board : MonoBehaviour
{
	public SpriteText txt_date;
	public SpriteText txt_msg;
	public SpriteText txt_sender;
}
