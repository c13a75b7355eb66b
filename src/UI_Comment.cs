/*
 * Shows the login server's notice in a lobby panel; view(true) builds the panel once and fills the
 * notice on every show, while view(false) destroys it so the next show rebuilds it.
 */
using UnityEngine;

/// <summary>
/// The lobby's comment line: the login server's notice, shown with the lobby.
/// </summary>
public class UI_Comment : MonoBehaviour
{
	public static UI_Comment instance = null;

	public UIPanel		panel;
	public SpriteText	txt_comment;

	public static void view(bool isflag)
	{
		if(isflag == true)
		{
			if(instance == null)
			{
				GameObject inst = (GameObject)Instantiate(Resources.Load("panel/lobby_comment"));
				instance = inst.transform.Find("script").GetComponent<UI_Comment>();
			}
			// Set on every show, not only when built, so a notice changed since the last show is
			// displayed.
			instance.txt_comment.Text = UserData.instance.net.str_notice;
			instance.panel.BringIn();
		}
		else
		{
			if(instance != null)
			{
				instance.panel.Dismiss();
				DestroyImmediate(instance.panel.gameObject);
				// Cleared so the next view(true) builds a new panel instead of using the destroyed
				// one.
				instance = null;
			}
		}
	}
}
