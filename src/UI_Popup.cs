using UnityEngine;

/// <summary>
/// The one message popup: an info form with an ok button, or a yes/no form whose buttons hand the
/// press to the caller's delegate (the caller closes it with view(false)).
/// </summary>
public class UI_Popup : MonoBehaviour
{
	public enum STATE
	{
		STATE_NORMAL = 0,
	}

	public const int TYPE_INFO = 0;
	public const int TYPE_EXIT = 30;			/* ok quits the application			*/

	public static UI_Popup instance = null;

	public UIPanel				panel;
	public SpriteText			txt_title;
	public SpriteText			txt_msg;
	public UIBtnChangePanel		yes;
	public UIBtnChangePanel		no;
	public UIBtnChangePanel		ok;

	public int					type;
	public int					data;				/* kept for the caller, e.g. an invited room id	*/

	static void open(string title, string msg)
	{
		// The popup object is reused. A call while one is showing overwrites the title and message
		// of the popup already on screen.
		if(instance == null)
		{
			GameObject inst = (GameObject)Instantiate(Resources.Load("panel/popup"));
			instance = inst.transform.Find("script").GetComponent<UI_Popup>();
		}
		instance.txt_title.Text = title;
		instance.txt_msg.Text = msg;
		// data is reset on every open, so a caller must set it after calling view.
		instance.data = 0;
		instance.panel.BringIn();
		Debug.Log("[POPUP] " + title + " : " + msg);
	}

	public static void view(int type, string title, string msg)
	{
		open(title, msg);
		instance.type = type;
		instance.ok.gameObject.SetActiveRecursively(true);
		instance.yes.gameObject.SetActiveRecursively(false);
		instance.no.gameObject.SetActiveRecursively(false);
	}

	public static void view(EZValueChangedDelegate callback, string title, string msg)
	{
		open(title, msg);
		instance.type = TYPE_INFO;
		instance.ok.gameObject.SetActiveRecursively(false);
		instance.yes.gameObject.SetActiveRecursively(true);
		instance.no.gameObject.SetActiveRecursively(true);
		// Yes and no get the same delegate, so the callback has to tell the two buttons apart
		// itself.
		instance.yes.SetValueChangedDelegate(callback);
		instance.no.SetValueChangedDelegate(callback);
	}

	public static void view(UI_Popup.STATE state, string title, string msg)
	{
		// STATE_NORMAL is 0, the same value as TYPE_INFO, so it opens a plain ok popup.
		view((int)state, title, msg);
	}

	public static void view(bool isflag)
	{
		// view(true) does nothing. Only the type and callback overloads open the popup.
		if(isflag == false && instance != null)
		{
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}

	public void btn_Ok()
	{
		view(false);
		// Only TYPE_EXIT quits. Any other type just closes the popup.
		if(type == TYPE_EXIT)
		{
			UserData.instance.Quit();
		}
	}

	public int get_Data()
	{
		return data;
	}
}
