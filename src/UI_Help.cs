/*
 * Help popup created from the panel/help resource; the static instance field keeps at most one
 * copy open.
 */
using UnityEngine;

public class UI_Help : MonoBehaviour {
	public UIPanel panel;
	public UIScrollList list;
	public UIListItem[] items;

	public SpriteText title;


	public static UI_Help instance = null;
	/// <summary>
	/// view(true) does nothing while a popup exists. view(false) dismisses and destroys the whole
	/// panel object, then clears instance so the next view(true) loads a new one.
	/// </summary>
	public static void view(bool isflag){
		if (isflag) {
			if(instance != null)return;
			GameObject obj = (GameObject)Instantiate( Resources.Load("panel/help") );
			instance = obj.transform.Find("script").GetComponent<UI_Help>();
		} else 
			if(instance != null){
				instance.panel.Dismiss();
				DestroyImmediate (instance.panel.gameObject);
				instance = null;
			}
	}
	
	void Start () {
		title = transform.parent.Find("tab/title").GetComponent<SpriteText> ();
		title.Text = Language.getStr ("TXT_HELP");
		// Each template in items is added to the scroll list as a new entry, in array order.
		for (int i = 0; i < items.Length; i++) {
			list.CreateItem(items[i].gameObject);
		}
	}
	
	public void btn_Exit(){
		UI_Main.instance.snd_check.Play ();
		view (false);
	}
}
