using UnityEngine;
using Xunit;

public class J01_LoginTests
{
	[Fact]
	public void J01_NewDeviceGetsAnAccountAndSeesTheChannels_SecondStartLogsIn()
	{
		using (var w = new World())
		{
			w.server.Notice = "Server notice";
			w.Login();
			Assert.Equal(2, UI_Channel.instance.list.Count);
			var row = UI_Channel.instance.list.GetItem(0).transform.Find("script").GetComponent<Item_Channel>();
			w.Frames(1);
			Assert.Equal("Channel 1", row.text_name.Text);
			Assert.Equal("Server notice", UI_Channel.instance.txt_notice.Text);
			Assert.Single(w.server.Accounts);
			Assert.Contains(w.server.LogSnapshot(), l => l.StartsWith("ACCOUNT ") && l.EndsWith("created"));
			// Once the channels are shown, the login connection is expected to be closed, with
			// isConnect giving 0.
			Assert.Equal(0, UserData.instance.net.isConnect());

			// the same device again: logged in without a new account
			var again = new World(false);
			Net.PORT_LOGIN = w.server.Port;
			again.Login();
			// One account after the second login shows that the same device was matched to the
			// account it already had.
			Assert.Single(w.server.Accounts);
		}
	}

	[Fact]
	public void J02_NoServerShowsNetworkFail()
	{
		using (var w = new World(false))
		{
			Assert.True(w.Until(() => UI_Popup.instance != null));
			Assert.Equal(Language.getStr("network fail"), UI_Popup.instance.txt_msg.Text);
			Assert.True(J43_NetTests.Released(UserData.instance.net));		// the failed connect keeps no socket open
		}
	}

	[Fact]
	public void J03_NewerServerVersionShowsUpdatePopupAndLoginGoesOn()
	{
		using (var w = new World(true, 104))
		{
			w.Login();
			Assert.Equal(20, UI_Popup.instance.type);
			Assert.Equal(Constant.TXT("UPDATE_URL", ""), UI_Popup.instance.txt_msg.Text);
		}
	}

	// The form is filled and sent on the login screen, before the login request goes out.
	static void Certify(World w, string pass)
	{
		// The form is sent only after isConnect reports 1, so it goes out while the login
		// connection is open.
		Assert.True(w.Until(() => UserData.instance.net.isConnect() == 1));
		Program.Deliver("UI_Certify_Min.view true");
		Program.Deliver("UI_Certify_Min.tf_id = tester");
		Program.Deliver("UI_Certify_Min.tf_pass = " + pass);
		Program.Deliver("UI_Certify_Min.btn_Ok");
	}

	[Fact]
	public void J04_CertificationWrongPasswordErrsRightOneRequestsTheAccount()
	{
		// A wrong password leaves the form open under a popup titled --INFO--2002. The right one,
		// in a fresh World, closes the form, and the server logs the certification and the new
		// account for this device's UDID.
		using (var w = new World())
		{
			Certify(w, "9999");
			Assert.True(w.Until(() => UI_Popup.instance != null && UI_Popup.instance.txt_title.Text == "--INFO--2002"));
			Assert.NotNull(UI_Certify_Min.instance);
		}
		using (var w = new World())
		{
			Certify(w, "1234");
			Assert.True(w.Until(() => UI_Certify_Min.instance == null));
			Assert.NotNull(w.server.WaitLog("CERTIFY tester ok"));
			Assert.NotNull(w.server.WaitLog("ACCOUNT " + Constant.get_UDID() + " 1 user1 created"));
			w.Login();
		}
	}

	[Fact]
	public void J05_PushKeyReachesTheServer()
	{
		using (var w = new World())
		{
			w.Login();
			// The key is built from the same sender id, so Constant.GCM_CODE must equal it, and
			// the server's PUSH line must carry it.
			string key = kr.co.solvilor.gcm.GCMBridge.MakeKey("YOUR_GCM_SENDER_ID");
			Assert.Equal(key, Constant.GCM_CODE);
			Assert.NotNull(w.server.WaitLog("PUSH " + Constant.get_UDID() + " " + key));
		}
	}
}
