/*
 * Draws one letter row each frame from its ST_LETTER. check picks the bar and read-marker frames,
 * type picks the icon frame, sender and date fill the texts, and the button is disabled while the
 * id is 0.
 */
using UnityEngine;

public class Item_Letter : MonoBehaviour
{
	public UIButton btn;
	public ST_LETTER letter;
	public PackedSprite bar;
	public PackedSprite img_read;
	public PackedSprite img_type;
	public SpriteText txt_sender;
	public SpriteText txt_date;

	
	void Start()
	{
		
	}
	
	void Update()
	{
		bar.PlayAnim(letter.check);
		img_read.PlayAnim(letter.check);
		img_type.PlayAnim(letter.type);
		
		txt_sender.Text = letter.sender;
		txt_date.Text = letter.date;
		
		btn.controlIsEnabled = letter.id == 0 ? false : true;
	}
}
