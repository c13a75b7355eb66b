using UnityEngine;

/// <summary>
/// The option screen's Kakao tab: a panel of its own.
/// </summary>
public class UI_OptionKakao : MonoBehaviour
{
	public UIPanel			panel;

	public static UI_OptionKakao instance = null;

	public static void view(bool isflag)
	{
		if(isflag)
		{
			if(instance != null)return;
			GameObject obj = (GameObject)Instantiate(Resources.Load("panel/option_kakao"));
			instance = obj.transform.Find("script").GetComponent<UI_OptionKakao>();
			instance.panel.BringIn();
		}
		else
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				instance = null;
			}
	}
}
