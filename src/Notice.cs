using UnityEngine;

/// <summary>
/// The server notice banner: shows the text for the given seconds, then closes.
/// </summary>
public class Notice : MonoBehaviour
{
	public static Notice instance = null;

	public UIPanel		panel;
	public SpriteText	txt_notice;
	public float		time_close;

	public static void view(bool isflag, string msg, int time)
	{
		if(isflag)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/notice"));
				instance = inst.transform.Find("script").GetComponent<Notice>();
			}
			instance.txt_notice.Text = msg;
			instance.time_close = time;
			instance.panel.BringIn();
		}
		else if(instance != null)
		{
			instance.panel.Dismiss();
			DestroyImmediate(instance.panel.gameObject);
			instance = null;
		}
	}

	void Update()
	{
		time_close -= Time.deltaTime;
		if(time_close <= 0)
			view(false, null, 0);
	}
}
