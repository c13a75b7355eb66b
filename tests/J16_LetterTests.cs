extern alias server;
using server::GameServer;
using Xunit;

/// <summary>Letters J16-J20: mailbox, read, claim, delete, write, SP gift; the second player is the server stand-in acting for him.</summary>
public class J16_LetterTests
{
	// In the lobby (the tutorial offer declined), with the second player made after me and any admin gift already claimed.
	static (Account me, Account other) Lobby(World w)
	{
		w.EnterLobby();
		// The tutorial offer does not always show, so it is declined only when a popup is up.
		if (UI_Popup.instance != null) w.Tap("UI_Lobby.tutorial_Popup no");
		Account me, other = w.server.AddAccount("other-device");
		lock (w.server.Sync) me = w.server.FindAccount(UserData.instance.my_data.id);
		// Waits until the admin gift is claimed and deleted, so the mailbox counts below hold only
		// the letters the test writes.
		Assert.True(w.Until(() => { lock (w.server.Sync) return !me.Letters.Exists(l => l.Sender == Server.ADMIN); }), w.Log);
		// Also waits until the client's SP matches the server's, so SP changes are measured from a
		// settled value.
		Assert.True(w.Until(() => { lock (w.server.Sync) return UserData.instance.my_data.sp == me.Sp; }), w.Log);
		return (me, other);
	}

	static void OpenMailbox(World w, int rows)
	{
		w.Tap("UI_Lobby.btn_Letter");
		// The rows come in a reply after the screen opens, so the test waits on the row count.
		Assert.True(w.Until(() => Info_Letter.instance != null && Info_Letter.instance.list.Count == rows), w.Log);
	}

	static ST_LETTER Row(int i)
	{
		return ((UIListItemContainer)Info_Letter.instance.list.GetItem(i)).GetComponent<ST_LETTER>();
	}

	// Opens row i and waits for its detail.
	static ST_LETTER Open(World w, int i)
	{
		w.Tap("Info_Letter.list[" + i + "]");
		// A check of 1 marks the letter as read, so waiting on it means the read reached the
		// client.
		Assert.True(w.Until(() => Info_Letter_Detail.instance != null && Info_Letter_Detail.instance.letter.check == 1), w.Log);
		return Info_Letter_Detail.instance.letter;
	}

	[Fact]
	public void J16_LetterFromTheOtherPlayer_ListedThenReadInDetail()
	{
		using var w = new World();
		var (me, other) = Lobby(w);
		Assert.Null(w.server.WriteLetter(other, me.Codename, "hello there"));

		OpenMailbox(w, 1);
		Assert.Equal(other.Codename, Row(0).sender);
		Assert.Equal(0, Row(0).check);
		// The date is the UTC day of sending, as yyyy-MM-dd.
		Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), Row(0).date);

		Open(w, 0);
		w.Frames(1);
		Assert.Equal("hello there", Info_Letter_Detail.instance.txt_info.Text);
		Assert.Equal(other.Codename, Info_Letter_Detail.instance.txt_sender.Text);
		Assert.Equal(1, Row(0).check);
		lock (w.server.Sync) Assert.True(me.Letters[0].Read);

		// Back to the lobby: the mailbox and its detail close.
		w.Tap("Info_Letter.btn_Exit");
		Assert.True(w.Until(() => UI_Lobby.instance.isActive()));
		Assert.Null(Info_Letter.instance);
		Assert.Null(Info_Letter_Detail.instance);
	}

	[Fact]
	public void J17_ClaimSpItemAndClan()
	{
		using var w = new World();
		var (me, other) = Lobby(w);
		int sp = me.Sp;
		// Type 2 carries SP, as the gift test also shows. The type 1 letter below carries the clan
		// id.
		w.server.WriteLetter(other, me.Codename, "sp", 2, 500);
		w.server.WriteLetter(other, me.Codename, "awp", 3, 100030);
		Clan k = w.server.CreateClan(other.Id, "Wolves");
		w.server.WriteLetter(other, me.Codename, "join us", 1, k.Id);
		OpenMailbox(w, 3);

		ST_LETTER letter = Open(w, 0);
		Assert.Equal(2, letter.type);
		Assert.True(w.Until(() => Info_Letter_Detail.instance.btn_attach.controlIsEnabled));
		w.Tap("Info_Letter_Detail.btn_Receipt");
		Assert.True(w.Until(() => UserData.instance.my_data.sp == sp + 500), w.Log);
		// A claimed letter drops to type 0 in both the detail and the row, and the attach button
		// turns off, so it cannot be claimed twice.
		Assert.Equal(0, letter.type);
		Assert.Equal(0, Row(0).type);
		Assert.False(Info_Letter_Detail.instance.btn_attach.controlIsEnabled);
		Assert.Contains(Language.getStr("LETTER_GET_SP"), MessageError.instance.send_msg);

		w.Tap("Info_Letter_Detail.btn_Exit");
		letter = Open(w, 1);
		Assert.True(w.Until(() => Info_Letter_Detail.instance.txt_attach.Text.Contains("AWP")), w.Log);
		w.Tap("Info_Letter_Detail.btn_Receipt");
		Assert.True(w.Until(() => letter.type == 0), w.Log);
		// Expires null means the claimed weapon does not expire.
		lock (w.server.Sync) Assert.Contains(me.OwnedWeapons, o => o.Id == 10003 && o.Expires == null);
		Assert.Contains(Language.getStr("LETTER_GET_ITEM"), MessageError.instance.send_msg);

		// A clan letter claimed: the player is a member of that clan.
		w.Tap("Info_Letter_Detail.btn_Exit");
		Open(w, 2);
		w.Tap("Info_Letter_Detail.btn_Receipt");
		Assert.True(w.Until(() => MessageError.instance != null && MessageError.instance.send_msg == Language.getStr("LETTER_GET_GUILD")), w.Log);
		lock (w.server.Sync) Assert.Equal(k.Id, me.GuildId);
	}

	[Fact]
	public void J18_Delete_ConfirmedRemovesRowAndClosesDetail()
	{
		using var w = new World();
		var (me, other) = Lobby(w);
		w.server.WriteLetter(other, me.Codename, "bye");
		OpenMailbox(w, 1);
		Open(w, 0);

		w.Tap("Info_Letter_Detail.btn_Delete");
		Assert.Contains(Language.getStr("LETTER_DEL_NOTICE"), UI_Popup.instance.txt_msg.Text);
		// The row is removed only after yes on the confirmation popup.
		w.Tap("Info_Letter_Detail.popup_Select yes");
		Assert.True(w.Until(() => Info_Letter.instance.list.Count == 0), w.Log);
		Assert.Null(Info_Letter_Detail.instance);
		Assert.Null(UI_Popup.instance);
		Assert.Equal(Language.getStr("LETTER_DEL"), MessageError.instance.send_msg);
		lock (w.server.Sync) Assert.Empty(me.Letters);
	}

	[Fact]
	public void J19_Write_ChecksThenDeliveredToTheRecipient()
	{
		using var w = new World();
		var (me, other) = Lobby(w);
		OpenMailbox(w, 0);
		w.Tap("Info_Letter.btn_Write");
		Assert.NotNull(Info_Letter_Write.instance);

		// Each refused text shows its popup and sends nothing.
		(string to, string text, string msg)[] refused = {
			("", "hi", "NONE_INPUT"),
			(other.Codename, "", "EMPTY_LETTER"),
			(other.Codename, new string('a', 201), "LONG_LETTER"),
			(other.Codename, "1\n2\n3\n4\n5\n6", "LONG_LETTER"),
		};
		// The refused cases are: empty name, empty text, 201 characters, and six lines.
		foreach (var r in refused)
		{
			Send(w, r.to, r.text);
			Assert.NotNull(UI_Popup.instance);
			Assert.Contains(Constant.TXT(r.msg, r.msg), UI_Popup.instance.txt_msg.Text);
			UI_Popup.view(false);
		}
		// None of the refused texts reached the network.
		Assert.DoesNotContain("PK_LETTER_WRITE", w.Log);

		// An unknown codename is refused by the server.
		Send(w, "nobody", "hi");
		Assert.True(w.Until(() => UI_Popup.instance != null), w.Log);
		Assert.Contains(Language.getStr("NET_ERR_16"), UI_Popup.instance.txt_msg.Text);
		UI_Popup.view(false);

		// Five lines pass, where six were refused.
		Send(w, other.Codename, "five\nlines\nare\nstill\nfine");
		Assert.True(w.Until(() => Info_Letter_Write.instance == null), w.Log);
		Assert.Equal(Language.getStr("LETTER_WRITE"), MessageError.instance.send_msg);
		lock (w.server.Sync)
		{
			Letter l = Assert.Single(other.Letters);
			Assert.Equal((me.Codename, 0, "five\nlines\nare\nstill\nfine"), (l.Sender, l.Type, l.Text));
		}
	}

	// Types the text and recipient (each committed as the keyboard closes) and taps Ok.
	static void Send(World w, string to, string text)
	{
		Info_Letter_Write.instance.input_info.Text = text;	// may hold line breaks, which a host line cannot
		Info_Letter_Write.instance.input_info.Commit();
		w.Tap("Info_Letter_Write.input_name = " + to);
		w.Tap("Info_Letter_Write.btn_Ok");
	}

	[Fact]
	public void J20_Gift_PadAndClear_ZeroRejected_TooLittleSpRefused()
	{
		using var w = new World();
		var (me, other) = Lobby(w);
		int sp = me.Sp;
		OpenMailbox(w, 0);
		w.Tap("Info_Letter.btn_Gift");
		Info_Letter_Gift gift = Info_Letter_Gift.instance;
		w.Tap("Info_Letter_Gift.t_field = " + other.Codename);

		// A zero amount is refused before sending.
		w.Tap("Info_Letter_Gift.btn_Ok");
		// The amount is still zero here.
		Assert.Contains(Language.getStr("MSG_SEND_SP"), UI_Popup.instance.txt_msg.Text);
		UI_Popup.view(false);

		// The pad takes at most 7 digits; clear drops the last one.
		foreach (char d in "99999999") gift.num_btn[d - '0'].Tap();
		Assert.Equal(9999999, gift.s_let.data);
		w.Tap("Info_Letter_Gift.btn_Ok");
		Assert.True(w.Until(() => UI_Popup.instance != null), w.Log);
		// 9999999 is more than my SP, so the server refuses. Both balances stay unchanged, and the
		// other's stays at 10000.
		Assert.Contains(Language.getStr("NET_ERR_05"), UI_Popup.instance.txt_msg.Text);
		UI_Popup.view(false);
		lock (w.server.Sync) Assert.Equal((sp, 10000), (me.Sp, other.Sp));

		// Seven clears drop all seven digits.
		for (int i = 0; i < 7; i++) w.Tap("Info_Letter_Gift.btn_Clear");
		Assert.Equal(0, gift.s_let.data);
		w.Tap("Info_Letter_Gift.btn_Number 3");
		w.Tap("Info_Letter_Gift.btn_Number 0");
		w.Tap("Info_Letter_Gift.btn_Number 0");
		Assert.Equal("300", gift.s_text.Text);
		w.Tap("Info_Letter_Gift.btn_Ok");
		// My SP drops by 300, and the gift lands as a type 2 letter with data 300.
		Assert.True(w.Until(() => Info_Letter_Gift.instance == null && UserData.instance.my_data.sp == sp - 300), w.Log);
		lock (w.server.Sync)
		{
			Letter l = Assert.Single(other.Letters);
			Assert.Equal((me.Codename, 2, 300), (l.Sender, l.Type, l.Data));
		}
	}
}
