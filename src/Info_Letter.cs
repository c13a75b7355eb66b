/*
 * Shows the mailbox panel and asks the server for the letter list; the PK_LETTER_LIST reply
 * rebuilds one row per letter. A tapped row opens Info_Letter_Detail, prefilled from that row, and
 * asks for its text. Replies for writing, deleting and taking letters pass on to whichever child
 * popup is open. set_Check and set_Delete update a single row without asking for the list again.
 */
using UnityEngine;

/// <summary>
/// Mailbox: one Item_Letter row (with its ST_LETTER) per letter of PK_LETTER_LIST; a row opens
/// Info_Letter_Detail, the buttons open Info_Letter_Write and Info_Letter_Gift.
/// </summary>
public class Info_Letter : MonoBehaviour
{
	public static Info_Letter instance = null;
	public UIPanel panel;
	public UIScrollList list;
	public GameObject item;			// row template: Item_Letter and ST_LETTER on its root
	public SpriteText txt_none;		// shown when the mailbox is empty

	public static void view(bool isflag)
	{
		if(isflag){
			// A second open while the mailbox is shown is ignored.
			if(instance != null) return;

			GameObject obj = (GameObject)Instantiate(Resources.Load("panel/info_letter"));
			instance = obj.transform.Find("script").GetComponent<Info_Letter>();
			instance.panel.BringIn();
			UserData.instance.net.send_Letter_List();
		}
		else if(instance != null){
			// The child popups are closed first so none outlives the mailbox.
			Info_Letter_Detail.view(false);
			Info_Letter_Write.view(false);
			Info_Letter_Gift.view(false);
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}

	void Awake()
	{
		list.SetValueChangedDelegate(btn_Letter);
	}

	// A tapped row opens the detail with that letter and asks its text.
	public void btn_Letter(IUIObject obj)
	{
		UIListItemContainer cont = list.SelectedItem as UIListItemContainer;
		if(cont == null) return;
		ST_LETTER row = cont.GetComponent<ST_LETTER>();
		// Rows with id 0 open nothing.
		if(row.id == 0) return;

		UI_Main.instance.snd_check.Play();
		Info_Letter_Detail.view(true);
		// The type and attachment stay 0 until PK_LETTER_DETAIL fills them.
		ST_LETTER letter = Info_Letter_Detail.instance.letter;
		letter.id = row.id;
		letter.type = 0;
		letter.data = 0;
		letter.sender = row.sender;
		letter.date = row.date;
		letter.check = row.check;
		letter.info = string.Empty;
		UserData.instance.net.send_Letter_Detail(letter);
	}

	public void btn_Write()
	{
		UI_Main.instance.snd_check.Play();
		Info_Letter_Write.view(true);
	}

	public void btn_Gift()
	{
		UI_Main.instance.snd_check.Play();
		Info_Letter_Gift.view(true);
	}

	public void btn_Exit()
	{
		UI_Main.instance.snd_no.Play();
		view(false);
		UI_Lobby.view(true);
	}

	ST_LETTER get_Row(int letter_id)
	{
		for(int i = 0; i < list.Count; i++){
			ST_LETTER row = ((UIListItemContainer)list.GetItem(i)).GetComponent<ST_LETTER>();
			if(row.id == letter_id) return row;
		}
		return null;
	}

	/// <summary>
	/// Marks the row as read; an id not in the list is ignored.
	/// </summary>
	public void set_Check(int letter_id)
	{
		ST_LETTER row = get_Row(letter_id);
		if(row != null) row.check = 1;
	}

	/// <summary>
	/// Removes the first row with that id, then shows the empty text if no rows remain.
	/// </summary>
	public void set_Delete(int letter_id)
	{
		for(int i = 0; i < list.Count; i++){
			if(((UIListItemContainer)list.GetItem(i)).GetComponent<ST_LETTER>().id != letter_id) continue;
			list.RemoveItem(i, true);
			break;
		}
		txt_none.Text = list.Count == 0 ? Language.getStr("NONE_LETTER_LIST") : string.Empty;
	}

	public void set_Receive(int flag, byte[] data)
	{
		switch(flag)
		{
		case Net.PK_LETTER_WRITE:
			// When both popups are open, the gift popup gets the reply.
			if(Info_Letter_Gift.instance != null)			Info_Letter_Gift.instance.set_Receive(flag, data);
			else if(Info_Letter_Write.instance != null)		Info_Letter_Write.instance.set_Receive(flag, data);
			break;

		case Net.PK_LETTER_LIST:
			// 42-byte records: id 0, type 4, sender 8 (20), check 28, date 32 (10).
			list.ClearList(true);
			int size = 42;
			// There is no count header: the row count is data.Length / 42, and a partial record at
			// the end is skipped. For example, 90 bytes give 2 rows and the last 6 bytes are
			// ignored. Null data leaves the list empty.
			for(int i = 0; data != null && i < data.Length / size; i++){
				int pos = i * size;
				ST_LETTER row = list.CreateItem(item).GetComponent<ST_LETTER>();
				row.id		= Net.readInt(data, pos);
				row.type	= Net.readInt(data, pos + 4);
				row.sender	= Net.readStringU(data, pos + 8, 20);
				row.check	= Net.readInt(data, pos + 28);
				row.date	= Net.readStringU(data, pos + 32, 10);
			}
			txt_none.Text = list.Count == 0 ? Language.getStr("NONE_LETTER_LIST") : string.Empty;
			break;

		case Net.PK_LETTER_DETAIL:
		case Net.PK_LETTER_DEL:
		case Net.PK_LETTER_GET:
			// Dropped when the detail popup is not open.
			if(Info_Letter_Detail.instance != null)	Info_Letter_Detail.instance.set_Receive(flag, data);
			break;
		}
	}
}
