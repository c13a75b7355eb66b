extern alias server;
using UnityEngine;
using Xunit;

public class J06_ChannelTests
{
	static bool InLobby()
	{
		return UI_Lobby.instance != null && UI_Lobby.instance.isActive();
	}

	static int ChatClients(World w)
	{
		// The count is taken under the same Sync lock the tests hold when they change server
		// state.
		lock (w.server.Sync) return w.server.ChatClients.Count();
	}

	[Fact]
	public void J06_PickChannel_LobbyShowsMyData_PricesTablesInventoryAndChatIn()
	{
		using (var w = new World())
		{
			w.Login();
			lock (w.server.Sync)
			{
				server::GameServer.Account a = w.server.Accounts[0];
				a.Score = 2500;			// rank 2
				// The clan is made and joined before the channel is tapped, so the lobby data
				// already carries its name and four mark indexes.
				w.server.CreateClan(a.Id, "Alpha").Mark = new[] { 1, 2, 3, 4 };
				w.server.JoinClan(a.Id, a.GuildId);
			}
			w.Tap("UI_Channel.list[0]");
			Assert.True(w.Until(InLobby), "no lobby\n" + w.Log);
			w.Frames(1);

			UI_Lobby lobby = UI_Lobby.instance;
			Assert.False(UI_Channel.instance.isActive());
			Assert.Equal("[Channel 1]", lobby.txt_title.Text);
			Assert.Equal("user1", lobby.txt_name.Text);
			Assert.Equal(2, lobby.img_rank.CurAnimIndex);
			Assert.Equal("Alpha", lobby.txt_clan.Text);
			Clan_Mark mark = lobby.script_clan_mark;
			Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { mark.img_mark0.CurAnimIndex, mark.img_mark1.CurAnimIndex, mark.img_mark2.CurAnimIndex, mark.img_mark3.CurAnimIndex });
			Assert.False(mark.img_mark0.IsHidden());

			// every price of the server in the group object of its code
			UserData u = UserData.instance;
			// The array is indexed by price code / 100000: code 100010 gives 1, which is
			// price_sp_weapon, and 500010 gives 5, which is price_cash_weapon. The null entries
			// stand for codes with no group, and a price landing on one fails Assert.Same.
			GameObject[] groups = { null, u.price_sp_weapon, u.price_sp_equip, null, null, u.price_cash_weapon, null, u.price_cash_etc, null, u.price_cash_item };
			foreach (server::GameServer.PriceInfo p in w.server.Prices)
			{
				ST_PRICE price = Constant.get_DataPrice(p.Code);
				Assert.NotNull(price);
				Assert.Same(groups[p.Code / 100000], price.gameObject);
				Assert.Equal(p.GameId, price.game_id);
			}
			Assert.Equal(500, Constant.get_DataPrice(100010).sp);
			Assert.Equal(300, Constant.get_DataPrice(500010).cash);

			// weapon and costume tables by id, SP and cash weapons apart
			Assert.Equal("M67_Grenade", UserData.get_WeaponId(10029).name);
			Assert.Equal(30, UserData.get_WeaponId(10001).BULLETS_CLIP_MAX);
			Assert.Equal(7, u.sp_weapon.Length);
			Assert.Equal(new[] { 50001, 50002, 50011 }, u.cash_weapon.Select(x => x.id));
			Assert.Equal(25, UserData.get_CostumeId(20012).defense);
			Assert.Equal(new[] { 13, 14 }, UserData.get_CostumeId(20012).mesh_id);

			// inventory
			ST_PLAYER me = u.my_data;
			// Only the first five weapon slots and first three costume slots are compared, and the
			// last of each must be 0 after the owned ids.
			Assert.Equal(new[] { 10001, 10011, 10021, 10029, 0 }, me.wbuy.Take(5));
			Assert.Equal(new[] { 20001, 20011, 0 }, me.ebuy.Take(3));
			Assert.True(me.wdate[0] > 10000000);

			// the chat connection: my setting reached the chat server, a whisper to myself comes back
			Assert.NotNull(w.server.WaitLog("CHATSET 1 user1 0 Alpha"));
			Room_Chatting.instance.script_chat.send_Chat("W", "user1", "hello me");
			Assert.True(w.Until(() => Room_Chatting.instance.txt_chat.Contains("hello me")), w.Log);
		}
	}

	[Fact]
	public void J07_LobbyExit_ChannelsAgainWithChatClosed_EnteringAgainWorks()
	{
		using (var w = new World())
		{
			w.EnterLobby();
			Assert.True(w.Until(() => ChatClients(w) == 1), w.Log);

			w.Tap("UI_Lobby.btn_Exit");
			// Leaving the lobby must close the channel connection (isConnect 0) and then the chat
			// one, which is why ChatClients is awaited falling to 0.
			Assert.True(w.Until(() => UserData.instance.net.isConnect() == 0), "channel kept\n" + w.Log);
			Assert.True(UI_Channel.instance.isActive());
			Assert.False(UI_Lobby.instance.isActive());
			Assert.Null(Room_Chatting.instance);
			Assert.True(w.Until(() => ChatClients(w) == 0), "chat kept");

			// picked at once: the closed channel socket's last receive must not end the new one
			w.Tap("UI_Channel.list[1]");
			Assert.True(w.Until(InLobby), "no lobby again\n" + w.Log);
			// The second row is the channel named Beginner, which the title and UserData.channel
			// then show.
			Assert.Equal("[Beginner]", UI_Lobby.instance.txt_title.Text);
			Assert.Equal("Beginner", UserData.instance.channel.ch_name);
			Assert.True(w.Until(() => ChatClients(w) == 1), w.Log);
		}
	}

	[Fact]
	public void J06_BadSession_ErrorPopup_ChannelPickableAgain()
	{
		using (var w = new World())
		{
			w.Login();
			Net net = UserData.instance.net;
			// The real session is kept and replaced by an unknown string, so the server refuses
			// the channel with NET_ERR_26. After the popup is closed and the session restored, the
			// same row must reach the lobby, which shows that a failed pick leaves the channel
			// list usable.
			string session = net.str_session;
			net.str_session = "no such session";
			w.Tap("UI_Channel.list[0]");
			Assert.True(w.Until(() => UI_Popup.instance != null), w.Log);
			Assert.Equal(Language.getStr("NET_ERR_26"), UI_Popup.instance.txt_msg.Text);
			Assert.True(UI_Channel.instance.isActive());

			UI_Popup.view(false);
			net.str_session = session;
			w.Tap("UI_Channel.list[0]");
			Assert.True(w.Until(InLobby), "not pickable again\n" + w.Log);
		}
	}
}
