/*
 * Shop price entry: the first set overload fills it from raw values and routes the amount to sp or
 * cash by the id's category, and the second copies another entry field by field.
 */
using UnityEngine;

public class ST_PRICE : MonoBehaviour 
{
	public int id;
	public int game_id;
	public int days;
	public int sp;
	public int cash;
	public int item_level;
	public int type_sale;

	public void set(int _id, int _game_id, int _sp, int _days, int _type_sale, int _item_level)
	{
		id = _id;
		game_id = _game_id;
		days = _days;
		type_sale = _type_sale;
		item_level = _item_level;

		// The category is _id/100000; e.g. _id 512345 gives 5, so _sp goes into cash. The field
		// not chosen keeps its earlier value.
		switch(_id / 100000)
		{
		case 1: 
		case 2:
			sp = _sp;
			break;
		case 5:
		case 7:
		case 9:
			cash = _sp;
			break;
		}
	}

	public void set(ST_PRICE _st)
	{
		id = _st.id;
		game_id = _st.game_id;
		sp = _st.sp;
		days = _st.days;
		type_sale = _st.type_sale;
		cash = _st.cash;
		item_level = _st.item_level;
	}
}
