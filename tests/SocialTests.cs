/*
 * Drives the lobby's social screens end to end. Each test builds accounts, friendships, mail and
 * gifts directly in the server store of a Play session, then logs a client in. It presses UI
 * handlers through Host by object name and method name, and checks both what the screen shows and
 * what the store holds. Rows and Row find list items by their clone name and a visible text, so a
 * test picks a row by what it shows rather than where it sits. Relog returns to the title and logs
 * in as another account in the same session, which is how a change made by one user is checked
 * from the other side.
 */
extern alias server;
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Friendship = server::Server.Friendship;

/// <summary>The lobby's social jobs: friends (L5), finding a user (L6), the mailbox (L7), messages (L8), gifts (L9).</summary>
public class SocialTests
{
	/// <summary>
	/// Unity names each instantiated list item after its prefab with a (Clone) suffix; these are
	/// the row names the three lists produce.
	/// </summary>
	const string FriendRow = "UI_ListItem_FriendInfo(Clone)", PostRow = "UI_ListItem_Post(Clone)", GiftRow = "UI_ListItem_Gift(Clone)";

	/// <summary>
	/// Counts every object of that name; the waits below use a count above zero, or an exact count,
	/// to tell when a list has filled.
	/// </summary>
	static int Rows(string item) { return Host.Objects().Count(g => g.name == item); }

	/// <summary>The NAME#N of the shown row with a text that reads the given one.</summary>
	static string Row(string item, string shows)
	{
		var rows = Host.Objects().Where(g => g.name == item).ToList();
		// Only active Text components count because includeInactive is false, so a hidden label
		// with the same words does not match.
		int i = rows.FindIndex(g => g.GetComponentsInChildren<Text>(false).Any(t => t.text == shows));
		Assert.True(i >= 0, shows + " is not listed:\n" + Host.Screen());
		// The match is named by its 1-based position among same-named rows in Host.Objects order;
		// for example, the third such post row gives UI_ListItem_Post(Clone)#3.
		return item + "#" + (i + 1);
	}

	static T Shown<T>(string name) { return Host.Find(name).GetComponent<T>(); }

	/// <summary>
	/// Writes the pair straight into the server store without the client. From is the asker, and
	/// accepted=false leaves a pending request that From sees as waiting and To sees with accept
	/// and refusal buttons.
	/// </summary>
	static void Link(Play play, string from, string to, bool accepted = false) { play.Store.Friends.Add(new Friendship { From = from, To = to, Accepted = accepted }); }

	/// <summary>
	/// Opens the friends list, waits for it to fill, then opens the named friend's info panel; the
	/// send-message and send-item handlers pressed later live on that panel, so this must run
	/// first.
	/// </summary>
	static void OpenFriendInfo(Play play, string name)
	{
		Host.Press("Panel_Lobby_Bottom", "OnClickFriends");
		play.Until(() => Rows(FriendRow) > 0);
		Host.Press(Row(FriendRow, name), "ShowFriendInfo");
		play.Until(() => Play.Shown("Panel_Lobby_FriendInfo"));
	}

	static void Lobby(Play play, string login) { play.Lobby(login); }

	/// <summary>
	/// Going back to the title first lets Lobby log in as a different account against the same
	/// store.
	/// </summary>
	static void Relog(Play play, string login) { GameManager.Instance.ToTitle(); Lobby(play, login); }

	[Fact]
	public void FriendsListAcceptsRefusesAndShowsAFriendsInfo()
	{
		using (var play = new Play())
		{
			string me = play.Account("alice1", "Alice A"), bob = play.Account("bob001", "Bob B", 250000);
			string carol = play.Account("carol1", "Carol C"), dave = play.Account("dave01", "Dave D"), erin = play.Account("erin01", "Erin E");
			// Bob is an accepted friend, Carol and Dave have asked Alice, and Alice has asked
			// Erin, so the list holds four rows in three states.
			Link(play, me, bob, true); Link(play, carol, me); Link(play, dave, me); Link(play, me, erin);
			Lobby(play, "alice1");
			Host.Press("Panel_Lobby_Bottom", "OnClickFriends");
			play.Until(() => Rows(FriendRow) == 4);
			var carolRow = Shown<UI_ListItem_FriendInfo>(Row(FriendRow, "Carol C"));
			// An incoming request shows both the accept and the refusal buttons.
			Assert.True(carolRow.btn_accept.gameObject.activeSelf && carolRow.btn_refusal.gameObject.activeSelf);
			// An outgoing request shows only the waiting marker.
			Assert.True(Shown<UI_ListItem_FriendInfo>(Row(FriendRow, "Erin E")).m_waiting.gameObject.activeSelf);
			var bobRow = Shown<UI_ListItem_FriendInfo>(Row(FriendRow, "Bob B"));
			// An accepted friend shows no buttons and no waiting marker.
			Assert.False(bobRow.btn_accept.gameObject.activeSelf || bobRow.m_waiting.gameObject.activeSelf);
			Assert.False(bobRow.txt_accept.gameObject.activeInHierarchy || bobRow.txt_refusal.gameObject.activeInHierarchy);

			Host.Press(Row(FriendRow, "Carol C"), "OnClickAccept");
			// Accepting updates the store link and hides the button on the same row object, which
			// stays in the list.
			play.Until(() => play.Store.Link(me, carol).Accepted && !carolRow.btn_accept.gameObject.activeSelf);
			Host.Press(Row(FriendRow, "Dave D"), "OnClickRefusal");
			// Refusing removes both the row and the store link, leaving three rows.
			play.Until(() => Rows(FriendRow) == 3 && play.Store.Link(me, dave) == null);

			Host.Press(Row(FriendRow, "Erin E"), "ShowFriendInfo");     // asked, not yet a friend: no info
			Assert.False(Host.Run(1f, () => Play.Shown("Panel_Lobby_FriendInfo"), false));
			Host.Press(Row(FriendRow, "Bob B"), "ShowFriendInfo");
			play.Until(() => Play.Shown("Panel_Lobby_FriendInfo"));
			var info = Shown<Panel_Lobby_FriendInfo>("Panel_Lobby_FriendInfo");
			Assert.Equal("Bob B", info.m_textName.text);
			// Coins are shown with thousands separators.
			Assert.Equal("250,000", info.m_textCoin.text);
			// Worked: (250,000 − 100,000) / (2,000,000 − 100,000) = 150,000 / 1,900,000 ≈ 0.0789,
			// compared to 4 decimal places.
			Assert.Equal(150000f / 1900000f, info.m_expBar.fillAmount, 4);  // level 1 runs from 100,000 to 2,000,000
			Host.Press(Row(FriendRow, "Carol C"), "ShowFriendInfo");    // accepted just now: a friend
			// The same panel object is kept; only its name text changes to Carol's.
			play.Until(() => info.m_textName.text == "Carol C");
		}
	}

	[Fact]
	public void FindUserRefusesBadKeywordsThenTheAskShowsOnTheOtherSide()
	{
		using (var play = new Play())
		{
			string me = play.Account("alice1", "Alice A"), carol = play.Account("carol1", "Carol C");
			// Caroline is already Alice's friend, so the search for "carol" must leave her out.
			Link(play, me, play.Account("carolk", "Caroline K"), true);
			Lobby(play, "alice1");
			Host.Press("Panel_Lobby_Bottom", "OnClickFriends");
			play.Until(() => Rows(FriendRow) == 1);
			Host.Press("Panel_Lobby_FriendsList", "OnClickAdd");
			play.Until(() => Play.Shown("Popup_AddFriend(Clone)"));
			Host.Press("Popup_AddFriend(Clone)", "OnClickFind");
			// An empty keyword is refused on the client with the Inputkeyword text.
			Assert.Equal(Play.Text("Inputkeyword"), play.Message());
			Host.Type("m_FindName", "Ca");
			Host.Press("Popup_AddFriend(Clone)", "OnClickFind");
			Assert.Equal(Play.Text("keyword5Letters"), play.Message());
			Host.Type("m_FindName", new string('a', 31));
			Host.Press("Popup_AddFriend(Clone)", "OnClickFind");
			// 31 letters pass the lower bound but break the 30-letter cap; this reply is compared
			// as literal text, not through Play.Text.
			Assert.Equal("It will be up to 30 letters.", play.Message());

			Host.Type("m_FindName", "carol");
			Host.Press("Popup_AddFriend(Clone)", "OnClickFind");
			// A valid search replaces the search popup with the result list.
			play.Until(() => Play.Shown("Popup_AddFriendList(Clone)") && !Play.Shown("Popup_AddFriend(Clone)"));
			Assert.Equal(1, Rows("UI_ListItem_FindFriend(Clone)"));             // Caroline is a friend already
			string row = Row("UI_ListItem_FindFriend(Clone)", "Carol C");
			Host.Press(row, "SendAsk");
			Assert.Equal(Play.Text("RequestSent"), play.Message());
			Friendship ask = play.Store.Link(me, carol);
			Assert.True(ask.From == me && !ask.Accepted);
			Host.Press(row, "SendAsk");                                         // asked already: the server refuses
			Assert.Equal(Play.Text("Fail"), play.Message());

			Relog(play, "carol1");
			// On Carol's login the lobby shows the friend-request marker before any list is
			// opened.
			play.Until(() => Play.Shown("m_ImgAskFriend"));
			Host.Press("Panel_Lobby_Bottom", "OnClickFriends");
			play.Until(() => Rows(FriendRow) == 1);
			Assert.True(Shown<UI_ListItem_FriendInfo>(Row(FriendRow, "Alice A")).btn_accept.gameObject.activeSelf);
		}
	}

	[Fact]
	public void MailboxListsGiftsAndMessagesReadMarksReadDeleteAndReply()
	{
		using (var play = new Play())
		{
			string me = play.Account("alice1", "Alice A"), carol = play.Account("carol1", "Carol C"), dave = play.Account("dave01", "Dave D");
			// Check = 2 marks the old mail as read, so its row shows no new marker; the fresh mail
			// keeps its default Check and shows as new.
			var old = play.Store.AddMail(dave, me); old.Text = "Old news"; old.Time = DateTime.Now.AddDays(-3); old.Check = 2;
			var fresh = play.Store.AddMail(carol, me); fresh.Text = "Hello there"; fresh.Time = DateTime.Now.AddHours(-2);
			var gift = play.Store.AddGift(carol, me); gift.Message = "For you"; gift.ItemType = "Coin"; gift.Amount = 500;
			Lobby(play, "alice1");
			Host.Press("Panel_Lobby_Bottom", "OnClickMessage");
			play.Until(() => Rows(PostRow) == 2 && Rows(GiftRow) == 1);
			Assert.Equal("For you", Shown<UI_ListItem_Gift>(GiftRow).m_title.text);
			var freshRow = Shown<UI_ListItem_Post>(Row(PostRow, "Hello there"));
			var oldRow = Shown<UI_ListItem_Post>(Row(PostRow, "Old news"));
			Assert.True(freshRow.m_new.gameObject.activeSelf);
			Assert.False(oldRow.m_new.gameObject.activeSelf);
			// Ages round down to the unit: two hours and three days before now.
			Assert.Equal("2h ago", freshRow.m_time.text);
			Assert.Equal("3d ago", oldRow.m_time.text);

			Host.Press(Row(PostRow, "Hello there"), "ShowPost");
			// Opening a post marks it read in the store (Check becomes 2) and clears the new
			// marker on its row.
			play.Until(() => Play.Shown("Popup_Post(Clone)") && fresh.Check == 2);
			Assert.False(freshRow.m_new.gameObject.activeSelf);
			var post = Shown<Popup_Post>("Popup_Post(Clone)");
			Assert.Equal("Carol C", post.m_name.text);
			Assert.Equal(fresh.Time.ToString("yyyy-MM-dd HH:mm:ss"), post.m_time.text);
			// A reply is sent from over the open post and is stored unread (Check 0) with Carol as
			// its recipient.
			Host.Press("Popup_Post(Clone)", "OnReply");
			play.Until(() => Play.Shown("Popup_PostSend(Clone)"));
			Host.Type("m_message", "Hi Carol");
			Host.Press("Popup_PostSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("Success"), play.Message());
			Assert.Contains(play.Store.Mails, m => m.From == me && m.To == carol && m.Text == "Hi Carol" && m.Check == 0);
			Host.Press("Popup_Post(Clone)", "OnClickOK");
			play.Until(() => !Play.Shown("Popup_Post(Clone)"));
			Host.Press(Row(PostRow, "Old news"), "ShowPost");
			play.Until(() => Play.Shown("Popup_Post(Clone)"));
			Host.Run(2f, null, false);                                          // read it before deleting
			Host.Press("Popup_Post(Clone)", "OnDelete");
			Assert.Equal(Play.Text("DelMessage"), play.Message());
			// Deleting removes the mail from the store and the list and closes the popup, while
			// the other mail stays.
			play.Until(() => Rows(PostRow) == 1 && !play.Store.Mails.Contains(old) && !Play.Shown("Popup_Post(Clone)"));
			Assert.Contains(fresh, play.Store.Mails);
		}
	}

	[Fact]
	public void SendMessageRefusesEmptyAndLongThenShowsUnreadToTheOther()
	{
		using (var play = new Play())
		{
			string me = play.Account("alice1", "Alice A"), bob = play.Account("bob001", "Bob B");
			Link(play, me, bob, true);
			Lobby(play, "alice1");
			OpenFriendInfo(play, "Bob B");
			Host.Press("Panel_Lobby_FriendInfo", "OnClickSendMessage");
			play.Until(() => Play.Shown("Popup_PostSend(Clone)"));
			// Empty text is refused before anything reaches the store.
			Host.Press("Popup_PostSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("InputMessage"), play.Message());
			// 201 characters is over the length limit.
			Host.Type("m_message", new string('x', 201));
			Host.Press("Popup_PostSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("MessageLong"), play.Message());
			// Neither refusal stored a mail.
			Assert.Empty(play.Store.Mails);
			Host.Type("m_message", "See you");
			Host.Press("Popup_PostSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("Success"), play.Message());
			play.Until(() => !Play.Shown("Popup_PostSend(Clone)"));
			var mail = Assert.Single(play.Store.Mails);
			Assert.True(mail.From == me && mail.To == bob && mail.Text == "See you");

			Relog(play, "bob001");
			// Bob sees the unread-message marker on login, and his only row is from Alice and
			// marked new.
			play.Until(() => Play.Shown("m_ImgMessage"));
			Host.Press("Panel_Lobby_Bottom", "OnClickMessage");
			play.Until(() => Rows(PostRow) == 1);
			var row = Shown<UI_ListItem_Post>(PostRow);
			Assert.Equal("Alice A", row.m_name.text);
			Assert.True(row.m_new.gameObject.activeSelf);
		}
	}

	/// <summary>
	/// Plays one turn of the gift handshake as login. The gift must be listed as new, and its popup
	/// button must read label and be enabled. Accepting must succeed, move the stored status to
	/// next and close the popup.
	/// </summary>
	static void GiftStep(Play play, string login, string label, server::Server.Gift gift, int next)
	{
		Relog(play, login);
		Host.Press("Panel_Lobby_Bottom", "OnClickMessage");
		play.Until(() => Rows(GiftRow) == 1);
		Assert.True(Shown<UI_ListItem_Gift>(GiftRow).m_new.gameObject.activeSelf);
		Host.Press(GiftRow, "ShowGift");
		play.Until(() => Play.Shown("Popup_Gift(Clone)"));
		var popup = Shown<Popup_Gift>("Popup_Gift(Clone)");
		Assert.Equal(label, popup.m_txtaccept.text);
		Assert.True(popup.m_btnaccept.interactable);
		Host.Press("Popup_Gift(Clone)", "OnClickAccept");
		Assert.Equal(Play.Text("Success"), play.Message());
		play.Until(() => gift.Status == next && !Play.Shown("Popup_Gift(Clone)"));
	}

	[Fact]
	public void GiftRefusesBadAmountsThenTheHandshakeMovesTheCoins()
	{
		using (var play = new Play())
		{
			string me = play.Account("alice1", "Alice A"), bob = play.Account("bob001", "Bob B", 50000);
			Link(play, me, bob, true);
			Lobby(play, "alice1");
			OpenFriendInfo(play, "Bob B");
			Host.Press("Panel_Lobby_FriendInfo", "OnClickSendItem");
			// Alice holds 100,000, so the range shown is 1~20000, a fifth of her coins.
			play.Until(() => Play.Shown("Popup_ItemSend(Clone)") && Shown<Popup_ItemSend>("Popup_ItemSend(Clone)").m_reserveCoin.text == "1~20000");
			Host.Press("Popup_ItemSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("InputCoin"), play.Message());
			Host.Type("m_amount", "20001");                                     // over a fifth of 100,000
			Host.Press("Popup_ItemSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("NotEnoughCoins30"), play.Message());
			// Zero is dropped silently: no message box appears, the popup stays open and no gift
			// is made.
			Host.Type("m_amount", "0");
			Host.Press("Popup_ItemSend(Clone)", "OnClickOK");
			Host.Run(1f, null, false);
			Assert.False(Play.Shown("Popup_MessageBox(Clone)"));
			Assert.True(Play.Shown("Popup_ItemSend(Clone)"));
			Assert.Empty(play.Store.Gifts);

			Host.Type("m_amount", "20000");
			Host.Type("m_message", "Enjoy");
			// 20,000 is exactly the cap and is accepted. The coins leave Alice at once (100,000 −
			// 20,000 = 80,000) while the gift waits at status 1.
			Host.Press("Popup_ItemSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("Success"), play.Message());
			var gift = Assert.Single(play.Store.Gifts);
			Assert.True(gift.Status == 1 && gift.Amount == 20000 && gift.Message == "Enjoy");
			Assert.Equal(80000, play.Store.ById(me).Coin);
			// Close is pressed with the argument "false" to get back to the main lobby, whose coin
			// text must show the deduction.
			Host.Press("Panel_Lobby_FriendsList", "Close", "false");
			play.Until(() => Play.Shown("Panel_Lobby_Main"));
			play.Until(() => Shown<Panel_Lobby_Main>("Panel_Lobby_Main").m_textCoin.text == "80,000");

			Host.Press("Panel_Lobby_Bottom", "OnClickMessage");                 // the sender waits for the call
			play.Until(() => Rows(GiftRow) == 1);
			Host.Press(GiftRow, "ShowGift");
			play.Until(() => Play.Shown("Popup_Gift(Clone)"));
			// At status 1 the sender sees Call disabled with the waiting marker.
			var waiting = Shown<Popup_Gift>("Popup_Gift(Clone)");
			Assert.True(waiting.m_txtaccept.text == "Call" && !waiting.m_btnaccept.interactable && waiting.m_waiting.gameObject.activeSelf);

			// Status runs 1 → 2 when Bob calls, 2 → 3 when Alice agrees, and 3 → 0 when Bob
			// receives, each turn taken by the account whose move it is.
			GiftStep(play, "bob001", "Call", gift, 2);
			GiftStep(play, "alice1", "Agree", gift, 3);
			GiftStep(play, "bob001", "Receive", gift, 0);
			// Bob ends with 50,000 + 20,000 = 70,000 in the store, and USER.MyInfo.ip on his
			// client holds the same value.
			Assert.Equal(70000, play.Store.ById(bob).Coin);
			Assert.Equal(70000, USER.MyInfo.ip);
			// A received gift leaves the list.
			play.Until(() => Rows(GiftRow) == 0);
			Host.Press("Panel_Lobby_PostList", "Close", "false");
			play.Until(() => Play.Shown("Panel_Lobby_Main") && Shown<Panel_Lobby_Main>("Panel_Lobby_Main").m_textCoin.text == "70,000");
		}
	}

	[Fact]
	public void ServerRefusalsShowTheirMessagesAndMoveNothing()
	{
		using (var play = new Play())
		{
			string me = play.Account("alice1", "Alice A"), bob = play.Account("bob001", "Bob B"), carol = play.Account("carol1", "Carol C");
			Link(play, me, bob, true); Link(play, carol, me);
			Lobby(play, "alice1");
			OpenFriendInfo(play, "Bob B");
			// The request is removed from the store after the list has loaded, so the client still
			// offers Accept for Carol.
			lock (play.Store.Sync) play.Store.Friends.Remove(play.Store.Link(me, carol));   // Carol takes her request back
			Host.Press(Row(FriendRow, "Carol C"), "OnClickAccept");
			// The server refuses with Fail, and the row keeps its accept button.
			Assert.Equal(Play.Text("Fail"), play.Message());
			Assert.True(Shown<UI_ListItem_FriendInfo>(Row(FriendRow, "Carol C")).btn_accept.gameObject.activeSelf);

			lock (play.Store.Sync) play.Store.ById(me).Coin = 10000;           // spent elsewhere: the client still counts 100,000
			Host.Press("Panel_Lobby_FriendInfo", "OnClickSendItem");
			play.Until(() => Play.Shown("Popup_ItemSend(Clone)"));
			// 15,000 is under the client's cap of 20,000 but over the stored 10,000, so only the
			// server can refuse it.
			Host.Type("m_amount", "15000");
			Host.Press("Popup_ItemSend(Clone)", "OnClickOK");
			Assert.Equal(Play.Text("NotEnoughCoins30"), play.Message());
			// Nothing moves: no gift is made and both balances stay, with Bob keeping the default
			// 100,000.
			Assert.Empty(play.Store.Gifts);
			Assert.Equal(10000, play.Store.ById(me).Coin);
			Assert.Equal(100000, play.Store.ById(bob).Coin);
		}
	}

	[Fact]
	public void PassTimeCountsFromTheServersLocalTime()
	{
		// Builds a local-time stamp that far before now, formatted with a ".0" fraction in the
		// invariant culture, and passes it to GetPassTime.
		Func<TimeSpan, string> age = ago => UTIL.GetPassTime((DateTime.Now - ago).ToString("yyyy-MM-dd HH:mm:ss.0", CultureInfo.InvariantCulture));
		// Under a minute reads Just now.
		Assert.Equal("Just now", age(TimeSpan.FromSeconds(50)));
		Assert.Equal("Just now", age(TimeSpan.FromMinutes(-3)));             // the server's clock a little ahead
		// Values are cut down, not rounded: 59.9 minutes reads 59m and 23.9 hours reads 23h.
		Assert.Equal("59m ago", age(TimeSpan.FromMinutes(59.9)));
		Assert.Equal("1h ago", age(TimeSpan.FromMinutes(61)));
		Assert.Equal("23h ago", age(TimeSpan.FromHours(23.9)));
		// Three and a half days reads 3d.
		Assert.Equal("3d ago", age(TimeSpan.FromDays(3.5)));
	}
}
