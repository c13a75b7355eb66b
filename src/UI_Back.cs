using UnityEngine;

/// <summary>
/// The menu background behind the login and channel screens.
/// </summary>
public class UI_Back : MonoBehaviour
{
	public static UI_Back instance = null;

	public UIPanel panel;

	public static void view(bool isflag)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/back"));
				instance = inst.transform.Find("script").GetComponent<UI_Back>();
			}
			instance.panel.BringIn();
		}
		else if(instance != null)
		{
			instance.panel.Dismiss();
		}
	}
}
