using UnityEngine;

/// <summary>
/// The notice banner: shows a server notice for some seconds, then hides.
/// </summary>
public class Notice : MonoBehaviour
{
	public static Notice instance = null;

	public UIPanel		panel;
	public SpriteText	txt_notice;
	public float		time_close;			/* seconds left on screen	*/

	public static void view(bool isflag, string msg, int time)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/notice"));
				instance = inst.transform.Find("script").GetComponent<Notice>();
			}
			instance.txt_notice.Text = msg;
			// A new notice replaces the text and restarts the countdown in seconds; 0 closes it on
			// the next frame.
			instance.time_close = time;
			instance.panel.BringIn();
			Debug.Log("[NOTICE] " + msg);
		}
		else
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
		}
	}

	void Update()
	{
		time_close -= Time.deltaTime;
		// The panel is destroyed when time runs out, so the next notice builds a new one.
		if(time_close <= 0)
			view(false, null, 0);
	}
}
