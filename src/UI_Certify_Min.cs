/*
 * Shows one credential panel, loaded from resources, and sends the typed id and password to the
 * server as a certification request.
 */
using UnityEngine;

public class UI_Certify_Min : MonoBehaviour
{
    public static UI_Certify_Min instance = null;

    //widget data
	public UIPanel			panel;					/* current panel for script manage		*/
    public UITextField      tf_id, tf_pass;  /* login infomation                     */
    
    /// <summary>
    /// view(true) does nothing while a panel exists, so at most one copy lives. view(false)
    /// dismisses and destroys the panel and clears instance, so the next view(true) builds a fresh
    /// one.
    /// </summary>
    public static void view(bool isflag)
    {
        if (isflag == true)
        {
            if (instance != null)
                return;

            GameObject inst = (GameObject)GameObject.Instantiate(Resources.Load("panel/lobby_certify_min"));
            instance = inst.transform.Find("script").GetComponent<UI_Certify_Min>();
			instance.panel.BringIn();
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

    public void btn_Ok()
    {
        string id = tf_id.Text;
        string pass = tf_pass.Text;
		// UI_Login handles the PK_CERTIFY reply by hiding the loading bar, closing this panel and
		// requesting the account.
		UserData.instance.net.send_Certify(0, id, pass);
       	LoadingBar.view(5.0f);
    }
}
