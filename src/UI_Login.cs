/*
 * Runs the login handshake. Update steps a small state machine in depth that connects to the login
 * server and sends the login request once. set_Receive then walks the reply chain — login, account
 * or certification, version, channel list, notice — sending the next request at each step. When
 * the notice arrives it shuts the login connection, closes this panel and shows the channel
 * screen.
 */
using UnityEngine;

public class UI_Login : MonoBehaviour
{
    //GCM 서버 통신 key
    const string        PUSH_KEY = "SF_TH_GCM_PUSH";

    public static UI_Login instance;            //UI instance control

    //widget data
    public UIPanel		panel;					/* current panel for script manage		*/
    public SpriteText txt;              //imagination widget
    
    /// <summary>
    /// 0 connects; 10000 sends login; 20000 shows the failure popup; 30000 and 20001 wait.
    /// isConnect is checked in the same frame as Connect, and any result but 1 takes the failure
    /// path.
    /// </summary>
    private int depth = 0;              //private control = login data init    

    public static void view(bool isflag)
    {
        if (isflag == true)
        {
            // view(true) always instantiates a new panel and points instance at it. view(false)
            // also hides the loading bar.
            GameObject inst = (GameObject)GameObject.Instantiate(Resources.Load("panel/menu_login"));
            instance = inst.transform.Find("script").GetComponent<UI_Login>();
            instance.txt.Text = "Initialize";
        }
        else
        {
            if (instance != null)
            {
                instance.panel.Dismiss();
                Object.DestroyImmediate(instance.panel.gameObject);
                instance = null;
                LoadingBar.view(false);
            }
        }
    }

    void Start()
    {
        UI_Back.view(true);
        panel.BringIn();
    }

    void Update()
    {
        Net     net = UserData.instance.net;        //network connent class call

        //login connect information
        if (depth == 0)         //connect login server stand by
        {
            net.Connect(Net.IP_LOGIN, Net.PORT_LOGIN);

            //wait connect login server
            if (net.isConnect() == 1)
            {
                depth = 10000;
            }
            else
            {
                depth = 20000;
            }
        }
        else if (depth == 10000)    //if complete a check
        {
            //network = login
            net.send_Login();

            depth = 30000;                  //stop a network check(only login)
        }
        else if (depth == 20000)    //network login connect fail
        {
            UI_Popup.view(Constant.POPUP_OK, "--INFO--", Language.getStr("network fail"));

            depth = 20001;                  //stop a network check(only login)
        }
        else if(depth == 20001)
        {
  
        }
    }

    public void set_Receive(int flag, byte[] data)
    {
        UI_Main         main_script = UI_Main.instance;            
        Net             net         = UserData.instance.net;            //network information class

        //login result case
        if (flag == Net.PK_LOGIN)
        {
            // A non-empty session read from the first 82 bytes moves on to the version check. An
            // empty one asks for an account with send_Account.
            net.str_session = Net.readString(data, 0, 82);

            if (net.str_session.Length > 0)
            {        
                Debug.Log("----------------- set_Receive: PK_LOGIN - send_Version");
				net.send_Version();
            }
            else
            {
                net.send_Account();
            }
        }
        //sign up case
        else if(flag == Net.PK_CERTIFY)
        {
			LoadingBar.view(false);
			UI_Certify_Min.view(false);
			net.send_Account();
        }
        else if(flag == Net.PK_ACCOUNT)
        {
            int client_ver = Net.readByte(data,0);
            // Whatever the account reply holds, the login request is sent again.
            net.send_Login();
        }
        else if (flag == Net.PK_VERSION)
        {
           UI_Channel.view(true);
			net.send_Channel();

			//client version
			if(103 < Net.readInt(data,0))
	            UI_Popup.view(20, "--INFO--", Constant.TXT("UPDATE_URL","새로운 버전이 출시 되었습니다.\n최신 버전으로 업데이트 후 이용해 주시기 바랍니다.:"+Net.readInt(data,0)));

            instance.txt.Text = "Channel receive";
        }
        else if (flag == Net.PK_CHANNEL)
        {
			UI_Channel channel = UI_Channel.instance;
			channel.set_ChannelData(data);
			
			//send GCM push code
			Debug.Log("[RCV]PK_CHANNEL(Login):GCM"+Constant.GCM_CODE);
			// send_Push skips a null or empty key; the notice is requested in either case.
			send_Push(Constant.GCM_CODE);
			net.send_Notice();
			instance.txt.Text = "Notice receive";
		}
		else if (flag == Net.PK_NOTICE)
		{
            // The notice is the last step: its text, decoded from the whole packet, becomes the
            // shutdown reason for the login connection before the channel screen opens and
            // set_Channel runs.
            net.str_notice = Net.readStringU(data,0,data.Length);
			net.Shutdown("login server close ::"+net.str_notice);
            view(false);
            view(false);
			UI_Channel.view(true);
			UI_Channel.instance.set_Channel();
		}
        else if (flag == Net.PK_PUSH)
        {

        }
    }

    public static bool is_PushRegist()
    {
        // Always reports false.
        return false;
    }

    public static void set_PushInit()
    {
        SolvilorGCM.Init(null, false);
        SolvilorGCM.Regist("YOUR_GCM_SENDER_ID");		//google sender id
    }

    public static void send_Push(string str_key)
    {
        // A null or empty key sends nothing.
        if (str_key != null && str_key != string.Empty)
        {
            UserData.instance.net.send_Push_C2DM(str_key);
        }
    }
}
