/*
 * Refreshes one channel row every frame from its ST_CHANNEL, setting the name, a load bar frame, a
 * background frame and an optional grade range.
 */
using UnityEngine;

public class Item_Channel : MonoBehaviour {
	public UIListItem item;
	public SpriteText text_name;
	public SpriteText text_limit;
	public PackedSprite img_bar;
	public PackedSprite img_back;
	public int ind_bar;
	public int ind_img;
	public ST_CHANNEL ch;

	void Update () {
		text_name.Text = ch.ch_name;
		// The bar frame is the fill percentage in 20% steps, capped at 4. For example, 30 of 120
		// users gives 25% and frame 1; a full channel gives 100%, which is 5, clamped to 4.
		int rate = ch.connect_user * 100 / ch.connect_max;
		int ind = Mathf.Min( 4, rate / 20 );
		// The list item's GameObject name must parse as an integer; its value modulo 3 picks one
		// of three background frames.
		int item_num = int.Parse (item.name);
		
		img_bar.PlayAnim( ind );
		img_back.PlayAnim (item_num % 3);
		
		text_limit.Text = string.Empty;
		// The range is shown only when at least one limit is nonzero; both limits index into
		// Data.grade.
		if (ch.limit_min != 0 || ch.limit_max != 0) {
			string min = Data.grade[ch.limit_min].getName();
			string max = Data.grade[ch.limit_max].getName();
			text_limit.Text = min + " ~ " + max;
		}
	}
}
