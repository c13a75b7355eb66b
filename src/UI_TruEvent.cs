/*
 * Shows an event panel that UI_Lobby opens on enable when Constant.CARRRIER_IS_TH is set, and
 * closes it once the lobby goes inactive. Its button asks for confirmation. On yes, it requests
 * Constant.WWW_EVENT_TH with the user id appended, shows the response error or text in a popup,
 * and then closes itself.
 */
using UnityEngine;
using System.Collections;

public class UI_TruEvent : MonoBehaviour
{
    public static UI_TruEvent instance = null;

    //widget data
	public UIPanel			panel;					/* current panel for script manage		*/

    public static void view(bool is_flag)
    {
        if (is_flag == true)
        {
            // A second view(true) does nothing while a panel exists.
            if (instance != null)
                return;

            GameObject inst = (GameObject)GameObject.Instantiate(Resources.Load("panel/lobby_thevent"));
            instance = inst.transform.Find("script").GetComponent<UI_TruEvent>();
        }
        else
        {
            if (instance != null)
            {
                instance.panel.Dismiss();
                Object.DestroyImmediate(instance.panel.gameObject);
                instance = null;
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
        //script off case
        if(UI_Lobby.instance.is_active == false)
            view(false);
    }

    public void btn_Click()
    {
        Debug.Log("button click!!!");
        UI_Popup.view(popup_Select, "-INFO-", Language.getStr("MSG_RATING"));
    }

	public void popup_Select(IUIObject obj)
	{
		UIBtnChangePanel btn = (UIBtnChangePanel)obj;
		UI_Main	main_script	= UI_Main.instance;
		if(btn.name == "yes")
		{
			UI_Main.instance.snd_yes.Play();
            StartCoroutine(queryEvent());
            Debug.Log("TRUEH url = " + Constant.WWW_EVENT_TH + UserData.instance.my_data.id);
		}
		else
		{
			UI_Main.instance.snd_no.Play();
		}
		UI_Popup.view(false);
    }

    IEnumerator queryEvent()
    {
        // The URL is the base string followed by the user id. The coroutine waits for the
        // response, shows the error when one is set and otherwise the text, then closes the panel.
        WWW www = new WWW(Constant.WWW_EVENT_TH + UserData.instance.my_data.id);
        yield return www;
        if (www.error != null)
        {
            UI_Popup.view(UI_Popup.TYPE_INFO, "-INFO-", www.error);
        }
        else if (www.text != null)
		{
            UI_Popup.view(UI_Popup.TYPE_INFO, "-INFO-", www.text);
		}
		view(false);
        www.Dispose();
        www = null;
    }
}
