/*
 * Tests the room's side features by sitting the real client at a level-1 table and filling other
 * places with Seat objects that speak the game protocol directly on the table's port. Sit walks
 * the lobby to the table, then seeds the engine's Random so jackpot requests come only where a
 * test wants them. Join seats a protocol-level player, and PlayAlong answers the server's round
 * prompts for it until a condition holds or a chosen prompt arrives. Assertions read the client's
 * PlayManager and views, the packets a Seat receives, and the Store or Game state on the server
 * side.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FreeNet;
using LormeTec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Json = Facebook.MiniJSON.Json;

/// <summary>The room's jobs R4-R9 (JOBS.md): chat, invite, leave, connection watch, jackpot, auto play and debug view.</summary>
public class RoomExtrasTests
{
	const int Port = 10023;		// level 1: a bank of 1,000, bets of 100 to 1,000

	static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
	static string Scene() { return GameManager.Instance.GetCurrentSceneName(); }

	/// <summary>A seed for the engine's Random under which the dealer's client asks for the jackpot (1 in 50) at these game starts;
	/// nothing else in the room draws from it.</summary>
	static int Jackpots(params bool[] starts)
	{
		// Tries seeds from 0 upward and returns the first whose draws match the pattern; each
		// start takes one Next(0, 50), and 0 means a jackpot request. Jackpots(false, false,
		// false, false) therefore needs four nonzero draws in a row. The search relies on the
		// engine's Random, seeded with the same number in Sit, drawing the same sequence as
		// System.Random.
		for (int s = 0; ; s++)
		{
			var r = new System.Random(s);
			if (starts.All(j => (r.Next(0, 50) == 0) == j)) return s;
		}
	}

	/// <summary>Logs in and sits at a level-1 table (the dealer when first there); no jackpot unless the seed asks.</summary>
	static PlayManager Sit(Play play, string login, int seed = -1)
	{
		play.Lobby(login);
		play.Until(() => Get<UI_ListItem_LevelInfo>("UI_ListItem_LevelInfo1").txt_name.text == "Level1");	// room_list is in
		Host.Press("UI_ListItem_LevelInfo1", "go");
		play.Until(() => Play.Shown("UI_ListItem_Chanel(Clone)"));
		Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");
		// The ConnectHelper going away marks a finished connection. The seed is set only after
		// that, so the draws at game starts come from it.
		play.Until(() => Play.Shown("PlayManager") && !Play.Shown("ConnectHelper"));
		UnityEngine.Random.InitState(seed >= 0 ? seed : Jackpots(false, false, false, false));
		return Get<PlayManager>("PlayManager");
	}

	static Seat Join(Play play, string accountId, string name)
	{
		// Each Seat brings 100,000 coins, the same default the test accounts get, and must be let
		// into the room before it is returned.
		var seat = new Seat(play.Settings.GameHost, Port, accountId, name, 100000);
		seat.Send(PROTOCOL.ENTER_GAME_ROOM_REQ);
		Assert.NotNull(seat.Next(PROTOCOL.ENTER_GAME_ROOM_DONE));
		return seat;
	}

	/// <summary>
	/// Pairs each prompt the server sends a player with the reply a player sends back.
	/// </summary>
	static readonly (PROTOCOL when, PROTOCOL answer)[] PlayerPart = {
		(PROTOCOL.WAIT_USER_BATTING, PROTOCOL.USER_BATTING), (PROTOCOL.WAIT_FIRST_CARD, PROTOCOL.CALL_FIRST_CARD),
		(PROTOCOL.FIRST_CARD, PROTOCOL.FIRST_CARD_DONE), (PROTOCOL.WAIT_SECOND_CARD, PROTOCOL.CALL_SECOND_CARD),
		(PROTOCOL.SECOND_CARD, PROTOCOL.SECOND_CARD_DONE), (PROTOCOL.DEALER_AUTO, PROTOCOL.CHECK_THIRD_CARD),
		(PROTOCOL.THIRD_CARD, PROTOCOL.THIRD_CARD_DONE), (PROTOCOL.RESULT, PROTOCOL.RESULT_DONE),
		(PROTOCOL.DEALER_RESULT, PROTOCOL.DEALER_RESULT_DONE) };

	/// <summary>The Seat plays a player's part (the least bet, no third card) until the condition holds or it has answered `stopAfter`.</summary>
	static void PlayAlong(Seat seat, Func<bool> until = null, PROTOCOL? stopAfter = null, float seconds = 60f)
	{
		// The deadline is wall-clock time, unlike the game seconds of Play.Until.
		DateTime end = DateTime.Now.AddSeconds(seconds);
		// With no condition, the loop ends only through stopAfter or the deadline, so a stopAfter
		// that never arrives fails the test.
		while (until == null || !until())
		{
			Assert.True(DateTime.Now < end, "timed out; screen:\n" + Host.Screen());
			// Each prompt is polled for 1 ms in table order, so the condition is rechecked after
			// every pass.
			foreach (var (when, answer) in PlayerPart)
				if (seat.Next(when, 0.001f) != null)
				{
					// 100 is the smallest bet at level 1; every other reply carries no data.
					if (answer == PROTOCOL.USER_BATTING) seat.Send(answer, 100); else seat.Send(answer);
					if (when == stopAfter) return;
				}
		}
	}

	/// <summary>
	/// Returns null when no chat packet arrives, so a missing message fails the equality check
	/// rather than throwing.
	/// </summary>
	static string NextChat(Seat seat) { return seat.Next(PROTOCOL.SEND_ROOM_MESSAGE_REQ)?.pop_string(); }

	/// <summary>
	/// Half a second of frames lets the key press be handled before the caller looks.
	/// </summary>
	static void Escape() { Input.PressKey(KeyCode.Escape); Host.Run(0.5f, null, false); }

	static void Cheat(string presses)
	{
		// Any character other than 'L' presses button 3. R9 shows the bot still on after the
		// closing resetCheat, so here it ends the entry rather than undoing it.
		foreach (char c in presses) Host.Press("PlayManager", c == 'L' ? "onDebuggingButton2" : "onDebuggingButton3");
		Host.Press("PlayManager", "resetCheat");
	}

	[Fact]
	public void R4_ChatAndEmoticonsShowOverTheSendersSeatAndInTheLogForBoth()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		string frank = play.Account("frank1", "Frank F");
		PlayManager pm = Sit(play, "erin01");
		using Seat seat = Join(play, frank, "Frank F");
		play.Until(() => pm.players[0].playerId == frank);		// server seat 1 is the client's place 0; mine is 7
		Host.Press("ChatComm", "openChatInput");
		Assert.True(Play.Shown("ChatPanel") && TouchScreenKeyboard.visible);
		Host.Key("hello table");
		Host.Run(0.5f, null, false);
		Assert.False(Play.Shown("ChatPanel"));
		Host.Press("ChatComm", "openChatInput");
		Host.Key("");											// empty: nothing goes out
		Host.Run(1f, null, false);
		Host.Press("ChatComm", "openChatInput");				// closes the panel the empty text left open
		Host.Press("ChatComm", "openChatInput");
		Host.Press("ChatComm", "openChatInput");				// closed before anything is typed: nothing goes out
		Host.Key("too late");
		Host.Run(1f, null, false);
		// The seat's message goes out after the client's typing, so the client's line is relayed
		// first; nothing from the empty or late inputs comes between.
		seat.Send(PROTOCOL.SEND_ROOM_MESSAGE_REQ, "1t00hi there");
		Assert.Equal("0t00hello table", NextChat(seat));
		Assert.Equal("1t00hi there", NextChat(seat));
		play.Until(() => pm.players[0].chatView.gameObject.activeSelf);
		Assert.Equal(("hello table", "hi there"), (pm.players[7].chatView.chatText.text, pm.players[0].chatView.chatText.text));
		// The log starts each line with a newline and names each sender by display name.
		Assert.Equal("\nErin E : hello table\nFrank F : hi there", Get<Text>("ChatLog").text);

		Host.Press("EmotiSelect", "On");
		Host.Run(0.5f, null, false);
		Host.Press("EmotiSelect", "Select", "3");
		// Choosing emoticon 3 sends its code as a room message and closes the selector.
		Assert.Equal("0e13", NextChat(seat));
		play.Until(() => pm.players[7].emoView.transform.Cast<Transform>().Any(t => t.name == "Emoticon3(Clone)"));
		Assert.False(Play.Shown("EmotiSelect"));
	}

	[Fact]
	public void R5_InviteListsFriendsNotSeatedAndPostsTheInvitationWithTheRoomId()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E");
		string frank = play.Account("frank1", "Frank F"), gina = play.Account("gina01", "Gina G"), hank = play.Account("hank01", "Hank H");
		play.Store.Friends.Add(new server::Server.Friendship { From = me, To = frank, Accepted = true });
		// An accepted friendship counts whichever side asked for it.
		play.Store.Friends.Add(new server::Server.Friendship { From = gina, To = me, Accepted = true });
		play.Store.Friends.Add(new server::Server.Friendship { From = hank, To = me });		// asked, not a friend yet
		// With a push key set, the server files the invitation under that key in Store.Pushes.
		play.Store.ById(frank).GcmKey = "frank-phone";
		PlayManager pm = Sit(play, "erin01");
		using Seat seat = Join(play, gina, "Gina G");
		// The friend already at the table is left out, which leaves one list item.
		play.Until(() => pm.players[0].playerId == gina);
		Host.Press("MenuController", "onInvitePressed");
		play.Until(() => Play.Shown("InviteFriendListItem(Clone)"));
		Host.Run(1f, null, false);
		var item = Assert.Single(Host.Objects(), g => g.name == "InviteFriendListItem(Clone)").GetComponent<InviteFriendListItem>();
		Assert.Equal("Frank F", item.userName.text);

		Host.Press("InviteFriendListItem(Clone)", "onInviteButton");
		play.Until(() => play.PushesWaiting() && Play.Shown("popup1"));
		Assert.False(item.inviteButton.interactable);
		// MiniJSON reads integers as long, hence the long port and coin; room_id is a string.
		var sent = (Dictionary<string, object>)Json.Deserialize(Assert.Single(play.Store.Pushes["frank-phone"]));
		Assert.Equal((me, frank, "1", (long)Port, 100L, "Erin E"), (sent["From"], sent["To"], sent["room_id"], sent["channel"], sent["coin"], sent["from_name"]));
		Assert.Equal((Play.Text("Done"), Play.Text("Success")), (pm.popup1.title.text, pm.popup1.content.text));
	}

	[Fact]
	public void R5_InviteRefusedWithoutFriendsOrSeats()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		PlayManager pm = Sit(play, "erin01");
		Host.Press("MenuController", "onInvitePressed");
		play.Until(() => Play.Shown("popup1"));
		Assert.Equal(Play.Text("NoFriends"), pm.popup1.content.text);
		Assert.False(Play.Shown("InviteFriendController"));
		Host.Press("popup1", "onOkPressed");
		play.Until(() => !Play.Shown("popup1"));

		// Seven joiners plus this client fill all eight places.
		for (int i = 1; i < 8; i++) Join(play, "guest" + i, "Guest " + i);		// closed when the server stops
		play.Until(() => pm.players.All(p => !p.emptySeat));
		Host.Press("MenuController", "onInvitePressed");
		play.Until(() => Play.Shown("popup1"));
		Assert.Equal(Play.Text("RoomFull"), pm.popup1.content.text);
		Assert.False(Play.Shown("InviteFriendListItem(Clone)"));
	}

	[Fact]
	public void R6_EscapeAsksAndLeavesAtOnceWhenNoRoundCanRun()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		PlayManager pm = Sit(play, "erin01");
		// LevelUsers[0] is level 1's count: 1 while seated, back to 0 after leaving.
		Assert.Equal(1, play.Store.LevelUsers[0]);
		Escape();
		Assert.True(Play.Shown("popup2"));
		Assert.Equal((Play.Text("BtnExitGame"), Play.Text("ExitGame")), (pm.popup2.title.text, pm.popup2.content.text));
		Escape();												// Escape again closes the question
		play.Until(() => !Play.Shown("popup2"));
		Assert.Equal("Room", Scene());

		// Alone, no round can run, so OK on the exit button's question leaves at once.
		Host.Press("MenuController", "onExitPressed");
		Assert.True(Play.Shown("popup2"));
		Host.Press("popup2", "onOkPressed");
		play.Until(() => Scene() == "Lobby" && Play.Shown("Panel_Lobby_Main"));
		play.Until(() => play.Store.LevelUsers[0] == 0);
	}

	[Fact]
	public void R6_ReservedExitCanBeCancelledAndOtherwiseLeavesAfterTheRound()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		string frank = play.Account("frank1", "Frank F");
		Sit(play, "erin01");
		using Seat seat = Join(play, frank, "Frank F");
		// Stopping once the bet prompt is answered means a round is under way when Escape is
		// pressed.
		PlayAlong(seat, stopAfter: PROTOCOL.WAIT_USER_BATTING);		// a round runs, I deal
		Escape();
		Host.Press("popup2", "onOkPressed");
		// A reserved exit hides the home and invite buttons and shows the reservation mark.
		play.Until(() => Play.Shown("ExitReserver") && !Play.Shown("button_home") && !Play.Shown("button_invite"));
		Escape();												// reserved: Escape asks nothing
		Assert.False(Play.Shown("popup2"));

		Host.Press("MenuController", "onExitPressed");			// cancels the reservation, then asks again
		Host.Press("popup2", "onCancelPressed");
		play.Until(() => !Play.Shown("ExitReserver") && Play.Shown("button_home") && Play.Shown("button_invite"));
		PlayAlong(seat, stopAfter: PROTOCOL.WAIT_USER_BATTING);		// the next round: I stayed to deal it
		Assert.Equal("Room", Scene());

		Escape();
		Host.Press("popup2", "onOkPressed");
		// The client is still in the room once the result is answered. The move to the lobby comes
		// after the round, and the seat is told the client left.
		PlayAlong(seat, stopAfter: PROTOCOL.RESULT);
		Assert.Equal("Room", Scene());
		PlayAlong(seat, () => Scene() == "Lobby");
		Assert.NotNull(seat.Next(PROTOCOL.EXIT_USER_INFO));
	}

	/// <summary>Holds the game server's one lock: it sends nothing, not even KEEP_ALIVE, until released.</summary>
	static ManualResetEventSlim Silence(server::Server.Game game)
	{
		// The held event makes sure the lock is taken before this returns. The caller must Set
		// release, or the server stays blocked. A background thread cannot keep the process alive.
		var held = new ManualResetEventSlim();
		var release = new ManualResetEventSlim();
		new Thread(() => { lock (game.Lock) { held.Set(); release.Wait(); } }) { IsBackground = true }.Start();
		held.Wait();
		return release;
	}

	[Fact]
	public void R7_SilentServerTurnsThePingMarkRedThenDisconnectsBackToTheLobby()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		PlayManager pm = Sit(play, "erin01");
		// The client is the only one seated, so the first occupied place holds its connection.
		var conn = play.Game.Channels.SelectMany(c => c.Tables).SelectMany(t => t.Seats).First(p => p != null).Conn;
		DateTime heard = conn.LastReceived;
		play.Until(() => conn.LastReceived > heard, 600f);		// alone at the table, the client sends only the keep-alive echo

		ManualResetEventSlim release = Silence(play.Game);
		try
		{
			PingMark ping = Get<PingMark>("PingMark");
			Assert.False(ping.stateOverrided);
			play.Until(() => ping.stateOverrided, 600f);			// over 10 s late: red
			Assert.Equal("Room", Scene());
			play.Until(() => Play.Shown("popup1"), 600f);			// 20 s: disconnected
			Assert.Equal((Play.Text("NetworkError"), Play.Text("Disconnected")), (pm.popup1.title.text, pm.popup1.content.text));
		}
		finally { release.Set(); }
		// The lock is released before OK is pressed, so the server runs again during the return to
		// the lobby.
		Host.Press("popup1", "onOkPressed");
		play.Until(() => Scene() == "Lobby" && Play.Shown("Panel_Lobby_Main"));
	}

	[Fact]
	public void R7_ServerGoneShowsTheDisconnectPopup()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		PlayManager pm = Sit(play, "erin01");
		// Stopping the game server drops the connection; cancelling the popup also returns to the
		// lobby.
		play.Game.Stop();
		play.Until(() => Play.Shown("popup1"));
		Assert.Equal(Play.Text("Disconnected"), pm.popup1.content.text);
		Host.Press("popup1", "onCancelPressed");
		play.Until(() => Scene() == "Lobby" && Play.Shown("Panel_Lobby_Main"));
	}

	[Fact]
	public void R7_HealthyLinkShowsAGoodPingMark()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		Sit(play, "erin01");
		PingMark ping = Get<PingMark>("PingMark");
		Image icon = ping.GetComponent<Image>();
		// The icon is set some time after sitting; the three seconds let it settle on a measured
		// state.
		play.Until(() => icon.sprite != null);
		Host.Run(3f, null, false);
		Assert.InRange(Array.IndexOf(ping.Icon, icon.sprite), 2, 4);	// normal, good or very good; not disconnected (0) or bad (1)
	}

	[Fact]
	public void R8_DealersClientStartsTheJackpotWinnerIsShownAndTheJackpotKeptFresh()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		string frank = play.Account("frank1", "Frank F");
		// The first two game starts request the jackpot; the third does not.
		PlayManager pm = Sit(play, "erin01", Jackpots(true, true, false));
		Text jackpot = Get<JackpotValueUpdater>("JackpotView").jackpotText;
		play.Until(() => jackpot.text == "5,000,000");
		play.Store.Jackpot = 6000000;
		play.Until(() => jackpot.text == "6,000,000", 30f);		// fetched again every 10 s

		using Seat seat = Join(play, frank, "Frank F");
		Assert.NotNull(seat.Next(PROTOCOL.WAIT_GAME_START));
		Assert.NotNull(seat.Next(PROTOCOL.JACKPOT_WINNER));		// my client, the dealer, asked for it
		JackpotWinView win = pm.jackpotWin;
		// The winner is the one account whose coins rose by exactly 10,000 from the 100,000 that
		// both accounts started with.
		string winner = play.Store.Accounts.Single(a => a.Coin == 100000 + 10000).Name;	// ten banks of 1,000
		play.Until(() => win.gameObject.activeSelf && win.winnerName.text == winner && win.winMoneyText.text == "10,000");
		// 6,000,000 minus the 10,000 prize.
		play.Until(() => jackpot.text == "5,990,000");			// fetched again as the prize shows
		// With the jackpot empty, the next request is refused.
		play.Store.Jackpot = 0;
		seat.Send(PROTOCOL.JACKPOT_END);
		Assert.NotNull(seat.Next(PROTOCOL.WAIT_GAME_START, 15f));	// my client's JACKPOT_END, before the server's 20 s
		play.Until(() => !win.gameObject.activeSelf);

		Assert.NotNull(seat.Next(PROTOCOL.JACKPOT_REFUSE));		// asked again, with nothing in the jackpot
		seat.Send(PROTOCOL.JACKPOT_END);
		Assert.NotNull(seat.Next(PROTOCOL.WAIT_GAME_START, 15f));
		Assert.False(win.gameObject.activeSelf);
		Assert.NotNull(seat.Next(PROTOCOL.GAME_START));			// and a plain start the third time
	}

	[Fact]
	public void R8_AJackpotOverTwoBillionCoinsIsShownInFull()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		PlayManager pm = Sit(play, "erin01");
		CPacket won = CPacket.create((short)PROTOCOL.JACKPOT_WINNER);
		// 3,000,000,000 is beyond a 32-bit int's 2,147,483,647, so the amount must be read and
		// formatted as a wider number; pos is this client's own place.
		won.push("[{\"pos\":" + pm.playerSeat + ",\"get_money\":3000000000,\"result_money\":3000100000,\"win\":true}]");
		// SendMessage hands the hand-built packet to on_recv, the path received packets take.
		Host.Find("RoomCommunicator").SendMessage("on_recv", won);		// as the game server sends it
		play.Until(() => pm.jackpotWin.winMoneyText.text == "3,000,000,000");
	}

	[Fact]
	public void R9_CheatSequenceTurnsOnAutoPlayWhichBetsTheMost()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E"), frank = play.Account("frank1", "Frank F");
		using Seat dealer = Join(play, frank, "Frank F");			// first there: the dealer
		PlayManager pm = Sit(play, "erin01");
		Cheat("LLLRRR");
		Assert.True(pm.botPlaying && Play.Shown("cheatView"));
		Assert.NotNull(dealer.Next(PROTOCOL.WAIT_GAME_START));
		dealer.Send(PROTOCOL.GAME_START);
		Assert.NotNull(dealer.Next(PROTOCOL.WAIT_DEALER_BATTING));
		// The dealer's bet of 1,000 is the bank, the most a player may bet at level 1.
		dealer.Send(PROTOCOL.DEALER_BATTING, 1000);
		CPacket bet = dealer.Next(PROTOCOL.USER_BATTING);
		Assert.Equal((me, 1000), (bet.pop_string(), bet.pop_int32()));	// the bank; the betting timer would bet 100
	}

	[Fact]
	public void R9_CheatsToggleTheViewsAndTheDebugViewKeepsTheLast1500CharactersOfPackets()
	{
		using var play = new Play();
		play.Account("erin01", "Erin E");
		string frank = play.Account("frank1", "Frank F");
		PlayManager pm = Sit(play, "erin01");
		Cheat("LLLRRL");										// no code
		Assert.False(pm.botPlaying || Play.Shown("cheatView") || Play.Shown("debugView"));
		Cheat(new string('R', 11) + "LLRRRL");					// past ten presses it starts over
		Assert.True(Play.Shown("debugView") && !pm.botPlaying);
		Text log = Get<debugview>("debugView").debugtext;
		// Keep-alives logged in both directions show the view is recording packets as they pass.
		play.Until(() => log.text.Contains("<<< --- recieve : [KEEP_ALIVE]\n--- >>> sending : [KEEP_ALIVE]\n"), 600f);

		Host.Press("PlayManager", "onAutoplay", "true");
		Assert.True(pm.botPlaying && Play.Shown("cheatView"));
		Host.Press("PlayManager", "resetCheat");				// the bot goes off first, the log stays
		Assert.False(pm.botPlaying || Play.Shown("cheatView"));
		Assert.True(Play.Shown("debugView"));
		// A second reset closes the debug view too.
		Host.Press("PlayManager", "resetCheat");
		Assert.False(Play.Shown("debugView"));
		Host.Press("PlayManager", "onLog", "true");
		Assert.True(Play.Shown("debugView"));

		// The seat is disposed once the log is long enough. PlayAlong checks the length only
		// between passes, so more packets may be logged before it stops.
		using (Seat seat = Join(play, frank, "Frank F"))
			PlayAlong(seat, () => log.text.Length >= 1500);
		// Exactly 1,500 characters: older text is dropped as packets arrive.
		Assert.Equal(1500, log.text.Length);
		Host.Press("PlayManager", "onLog", "false");
		Assert.False(Play.Shown("debugView"));
	}
}
