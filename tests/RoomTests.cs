extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using FreeNet;
using UnityEngine;
using Xunit;
using Json = Facebook.MiniJSON.Json;
using P = LormeTec.PROTOCOL;

/// <summary>The room's jobs R1-R3 (JOBS.md): the game against seats played through the protocol. The server deals at random;
/// the tests rig the two cards it dealt (value * 10 + suit: 4 spades, 3 hearts, 2 diamonds, 1 clubs) before they are called.</summary>
public class RoomTests
{
	const int Level1 = 10023, Private = 19923;   // the game server's ports: level 1 (bank 1,000, least bet 100), private tables
	const int JackpotFreeSeed = 7;               // UnityEngine.Random's first draw under it is not the dealer's 1-in-50 jackpot
	static PlayManager Pm => Host.Find("PlayManager").GetComponent<PlayManager>();
	static PlayerActor Actor(int i) => Pm.players[i];    // 7 is me; seat s shows at (s + 7 - my seat) % 8
	static string N(long v) => v.ToString("N0");
	static bool Active(string name) => Host.Find(name).activeInHierarchy;
	static long Coin(Play play, string id) => play.Store.ById(id).Coin;
	static Dictionary<string, object> Read(CPacket p) => (Dictionary<string, object>)Json.Deserialize(p.pop_string());
	static Dictionary<string, object> DealerOf(Dictionary<string, object> result) => (Dictionary<string, object>)result["dealer"];
	static Dictionary<string, object> User(Dictionary<string, object> result, string uid) =>
		((List<object>)result["user"]).Cast<Dictionary<string, object>>().First(u => (string)u["uid"] == uid);
	static int[] CardsOf(Dictionary<string, object> who) => ((List<object>)who["card"]).Select(c => (int)(long)c).ToArray();
	static CPacket Wait(Seat s, P id, float seconds = 30f) { CPacket p = s.Next(id, seconds); Assert.True(p != null, "no " + id + "; screen:\n" + Host.Screen()); return p; }

	// a player sat at a level 1 table (the first one seated at a table deals first), or at a new private table with that bank
	static Seat Sit(Play play, string id, string name, int bank = 0, string host = null)
	{
		var s = new Seat(host ?? play.Settings.GameHost, bank > 0 ? Private : Level1, id, name, 1000000);
		if (bank > 0) s.Send(P.CREATE_PRIVATE_ROOM, bank); else s.Send(P.ENTER_GAME_ROOM_REQ);
		Wait(s, P.ENTER_GAME_ROOM_DONE);
		return s;
	}
	static string RoomOf(Seat s) { s.Send(P.GET_ROOM_UID); return Wait(s, P.ROOM_UID_INFO).pop_string(); }

	static string Logged(Action act)
	{
		var log = new System.Text.StringBuilder();
		Action<string> output = Debug.Output;
		Debug.Output = s => { log.AppendLine(s); output(s); };
		try { act(); } finally { Debug.Output = output; }
		return log.ToString();
	}

	static void Deal(Play play, params (string id, int a, int b)[] hands)
	{
		var game = play.Game;
		lock (game.Lock)
			foreach (var p in game.Channels.SelectMany(c => c.Tables).SelectMany(t => t.Seats).Where(p => p != null))
				foreach (var h in hands.Where(h => h.id == p.AccountId)) { p.Cards[0] = h.a; p.Cards[1] = h.b; }
	}

	static void In(Play play, string scene) => play.Until(() => GameManager.Instance.GetCurrentSceneName() == scene && (scene == "Room" ? !Play.Shown("ConnectHelper") : Play.Shown("Panel_Lobby_Main")));
	static void Enter(Play play)
	{
		Host.Press("UI_ListItem_LevelInfo1", "go");
		play.Until(() => Play.Shown("UI_ListItem_Chanel(Clone)"));
		Host.Press("UI_ListItem_Chanel(Clone)", "OnClikc");
		In(play, "Room");
	}
	static void Invited(Play play, string me, int port, string room)
	{
		Host.Push("AndroidManager", "OnMessage", "{\"From\":\"1\",\"To\":\"" + me + "\",\"room_id\":\"" + room + "\",\"channel\":" + port + ",\"coin\":100,\"from_name\":\"Frank F\"}");
		play.Until(() => Play.Shown("Popup_Invite(Clone)"));
		Host.Press("Popup_Invite(Clone)", "OnClickOk");
	}
	static void Leave(Play play)
	{
		Input.PressKey(KeyCode.Escape);
		play.Until(() => Play.Shown("popup2"));
		Host.Press("popup2", "onOkPressed");
		In(play, "Lobby");
	}
	static void Bet(Play play, string method)
	{
		play.Until(() => Active("BettingView") && Pm.betView.betButton.interactable);
		Host.Press("BettingView", method);
		Host.Press("PlayManager", "confirmBetting");
	}
	static void OpenHand(Play play) { play.Until(() => Pm.handCheckView.dragMover.on); Host.Press("HandCheckCards", "onDragEnd"); }

	// the seats' parts of a round, as the client plays them
	static void TakeCards(params Seat[] seats)
	{
		foreach (var (wait, call, card, done) in new[] { (P.WAIT_FIRST_CARD, P.CALL_FIRST_CARD, P.FIRST_CARD, P.FIRST_CARD_DONE), (P.WAIT_SECOND_CARD, P.CALL_SECOND_CARD, P.SECOND_CARD, P.SECOND_CARD_DONE) })
			foreach (Seat s in seats) { Wait(s, wait); s.Send(call); Wait(s, card); s.Send(done); }
	}
	static void DealerStarts(Seat d)      // the first round and the bank
	{
		Wait(d, P.WAIT_GAME_START); d.Send(P.GAME_START);
		Wait(d, P.WAIT_DEALER_BATTING); d.Send(P.DEALER_BATTING, 1000);
		Wait(d, P.WAIT_USER_BATTING);
	}
	static Dictionary<string, object> DealerTurn(Seat d)     // once the client has its third card: ready, no choice; RESULT
	{
		Wait(d, P.ALL_CARD); d.Send(P.DEALER_CHOICE_READY);
		Wait(d, P.WAIT_DEALER_CHOICE); d.Send(P.DEALER_TURN_DONE);
		return Read(Wait(d, P.RESULT));
	}
	static void SeatsPlay(Play play, (string id, int a, int b)[] hands, int[] bets, params Seat[] seats)    // bet, cards, check
	{
		foreach (Seat s in seats) Wait(s, P.WAIT_USER_BATTING, 8f);    // the dealing client starts and banks (else the server would, at 10 s)
		Deal(play, hands);
		for (int i = 0; i < seats.Length; i++) seats[i].Send(P.USER_BATTING, bets[i]);
		TakeCards(seats);
		foreach (Seat s in seats) { Wait(s, P.DEALER_AUTO); s.Send(P.CHECK_THIRD_CARD); Wait(s, P.THIRD_CARD); s.Send(P.THIRD_CARD_DONE); }
	}
	static Dictionary<string, object> EndRound(params Seat[] seats)     // RESULT_DONE, then DEALER_RESULT (returned) and its DONE
	{
		foreach (Seat s in seats) s.Send(P.RESULT_DONE);
		Dictionary<string, object> dealerResult = null;
		foreach (Seat s in seats) { dealerResult = Read(Wait(s, P.DEALER_RESULT)); s.Send(P.DEALER_RESULT_DONE); }
		return dealerResult;
	}

	[Fact]
	public void R1_PublicTableShowsTheRoomAndThePlayersInTheirSeats()
	{
		using var play = new Play();
		string dana = play.Account("dana01", "Dana D", 50000), fay = play.Account("fay001", "Fay F");
		play.Account("erin01", "Erin E", 20000);
		play.Lobby("erin01");
		using Seat d = Sit(play, dana, "Dana D");
		Enter(play);
		Assert.Equal((1, 0, 1000), (Pm.playerSeat, Pm.dealerSeat, Pm.tableBetStarting));
		Assert.Equal(("Erin E", "20,000", false), (Actor(7).playerName, Actor(7).allMoneyView.text, Actor(7).dealer));
		Assert.Equal(("Dana D", "50,000", true), (Actor(6).playerName, Actor(6).allMoneyView.text, Actor(6).dealerMarker.activeSelf));
		using (Seat f = Sit(play, fay, "Fay F"))
			play.Until(() => Actor(0).playerName == "Fay F" && Actor(0).allMoneyView.text == "100,000");
		play.Until(() => Actor(0).emptySeat && Actor(0).playerName == "");
	}

	[Fact]
	public void R1_PrivateTableOpensWithItsBankAndAnInvitationSeatsMeAtTheInvitersTable()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 20000), frank = play.Account("frank1", "Frank F");
		play.Lobby("erin01");
		Host.Press("Panel_Lobby_Main", "OnClickPrivate");
		play.Until(() => Play.Shown("Popup_PrivateRoom(Clone)"));
		Host.Type("m_bankMoney", "5000");
		Host.Press("Popup_PrivateRoom(Clone)", "ControlBankMoney");
		Host.Press("Popup_PrivateRoom(Clone)", "OnClickEnter");
		In(play, "Room");
		Assert.Equal((5000, "Erin E"), (Pm.tableBetStarting, Actor(7).playerName));
		Leave(play);

		using Seat f = Sit(play, frank, "Frank F", 3000);
		Invited(play, me, Private, RoomOf(f));
		In(play, "Room");
		Assert.Equal((3000, 1, "Frank F", true), (Pm.tableBetStarting, Pm.playerSeat, Actor(6).playerName, Actor(6).dealer));
	}

	[Fact]
	public void R1_RoomErrorsAreShown()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 2000);
		play.Lobby("erin01");
		var seats = new List<Seat> { Sit(play, "g0", "g0", 1000) };
		try
		{
			string full = RoomOf(seats[0]);
			for (int i = 1; i < 8; i++)      // seven more: the table is full
			{ seats.Add(new Seat(play.Settings.GameHost, Private, "g" + i, "g" + i, 1000000)); seats[i].Send(P.ENTER_PUBLIC_ROOM, full); Wait(seats[i], P.ENTER_GAME_ROOM_DONE); }
			seats.Add(Sit(play, "h0", "h0", 50000));                 // a least bet of 5,000: beyond my 2,000
			string rich = RoomOf(seats[8]);
			string Twin() { seats.Add(Sit(play, me, "Erin E")); return RoomOf(seats[9]); }
			// my own account seated elsewhere comes last: the server checks it first
			foreach (var (port, room, text) in new (int, Func<string>, string)[] { (Private, () => full, "RoomFull"), (Level1, () => "999", "RoomNotExist"), (Private, () => rich, "RoomBlocked"), (Level1, Twin, "RoomGameNotEnd") })
			{
				Invited(play, me, port, room());
				play.Until(() => Play.Shown("roomErrorPopup"));
				Assert.Equal(Play.Text(text), Host.Find("roomErrorPopup").GetComponent<PopupActor>().content.text);
				Host.Press("roomErrorPopup", "onOkPressed");
				Leave(play);
			}
		}
		finally { seats.ForEach(s => s.Dispose()); }
	}

	[Fact]
	public void R1_ConnectTimeOutRetriesAndCancelsBackToTheLobby()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 20000), frank = play.Account("frank1", "Frank F");
		play.Lobby("erin01");
		byte[] ip = System.Net.IPAddress.Parse(play.Settings.GameHost).GetAddressBytes();
		string down = "127.3." + ip[2] + "." + ip[3];                               // a game host with no server yet (plays use 127.1.x.y)
		CommOptions.ServerDefine.AddressDefault = down;
		Invited(play, me, Level1, "1");
		play.Until(() => Play.Shown("errorPopup"));
		Assert.Equal(Play.Text("ConnectionFailed") + ".\n" + Play.Text("Retry"), Host.Find("errorPopup").GetComponent<PopupActor>().content.text);
		Host.Press("errorPopup", "onCancelPressed");
		In(play, "Lobby");

		Invited(play, me, Level1, "1");
		play.Until(() => Play.Shown("errorPopup"));
		Host.Press("errorPopup", "onOkPressed");                                   // retry: still down, times out again
		play.Until(() => !Play.Shown("errorPopup"));
		play.Until(() => Play.Shown("errorPopup"));
		var up = new server::Server.Game(new server::Server.Settings { GameHost = down }, play.Store);
		up.Start();
		try
		{
			using Seat f = Sit(play, frank, "Frank F", 0, down);
			Host.Press("errorPopup", "onOkPressed");
			In(play, "Room");
			Assert.Equal("Frank F", Actor(6).playerName);
		}
		finally { up.Stop(); }
	}

	[Fact]
	public void R2_APlayersRoundBetsDrawsAndIsPaidAsTheServerPays()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 20000), dana = play.Account("dana01", "Dana D", 50000);
		play.Lobby("erin01");
		using Seat d = Sit(play, dana, "Dana D");
		Enter(play);
		DealerStarts(d);
		Deal(play, (me, 24, 31), (dana, 64, 13));          // I have 5 of two suits, the dealer 7: a free choice
		play.Until(() => Active("BettingView"));
		CPacket gone = CPacket.create((short)P.USER_BATTING);
		gone.push("10999"); gone.push(100);                  // a bet from someone no longer seated
		Assert.DoesNotContain("Exception", Logged(() => Host.Find("RoomCommunicator").SendMessage("on_recv", gone)));
		Assert.Equal(("100", "1,000"), (Pm.betView.minText.text, Pm.betView.maxText.text));
		Host.Press("BettingView", "setBetMax");
		Assert.Equal("1,000", Pm.betView.betText.text);
		Pm.betView.betSelect.value = 740;                   // dragged: the bet moves in steps of the least bet
		play.Until(() => Pm.betView.betText.text == "700");
		Host.Press("PlayManager", "confirmBetting");        // a win at x1 cannot break the bank: the dealer continues
		TakeCards(d);
		OpenHand(play);
		play.Until(() => Pm.choiceView.buttonDraw.interactable && Pm.choiceView.buttonCheck.interactable);
		Host.Press("PlayManager", "callThirdCard");
		var result = DealerTurn(d);
		var (mine, dealer) = (User(result, me), DealerOf(result));
		Assert.Equal((700L, 3), ((long)mine["bet"], CardsOf(mine).Length));
		play.Until(() => ((string)mine["result"] == "win" ? Pm.meWin.WinIcon : Pm.meWin.LoseIcon).activeSelf);
		Assert.Equal(CardsOf(mine), Actor(7).finalCards);
		Assert.Equal(CardsOf(dealer), Actor(6).finalCards.Where(c => c != 0));
		play.Until(() => Actor(7).allMoneyView.text == N(Coin(play, me)));
		Assert.Equal((long)mine["money"], Coin(play, me));
		Assert.Equal(Math.Abs(20000 - Coin(play, me)), Actor(7).winMoneyBuffer);     // my payout as I count it
		Assert.Equal((long)dealer["dealerbet"], Actor(6).winMoneyBuffer);           // and the bank

		Assert.Equal("CONTINUE_GAME", EndRound(d)["game"]);
		Wait(d, P.WAIT_NEXT_GAME); d.Send(P.START_NEXT_GAME);
		play.Until(() => Active("BettingView") && Pm.betView.betButton.interactable);
		Assert.Equal(N(Math.Min((long)dealer["dealerbet"], Coin(play, me))), Pm.betView.maxText.text);
	}

	[Fact]
	public void R2_TheGameBetsAndChoosesForMeOnTimeOutAutoOrThreeOrLess()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 20000), dana = play.Account("dana01", "Dana D", 50000);
		play.Lobby("erin01");
		using Seat d = Sit(play, dana, "Dana D");
		Enter(play);
		DealerStarts(d);
		// round 1, nothing pressed: the least bet, and check when the choice runs out; then I bet the least and open
		// my hand: auto (8) checks, 1 + 2 of two suits (3) draws, without a choice
		foreach (var (a, b, cards) in new[] { (24, 31, 2), (44, 41, 2), (11, 22, 3) })
		{
			if (a != 24) { Wait(d, P.WAIT_NEXT_GAME); d.Send(P.START_NEXT_GAME); Bet(play, "setBetMin"); }
			Deal(play, (me, a, b), (dana, 64, 13));
			TakeCards(d);
			if (a != 24) OpenHand(play);
			if (a == 44) play.Until(() => Active("PopupBigAuto"));     // the auto sign
			var mine = User(DealerTurn(d), me);
			Assert.Equal((100L, cards), ((long)mine["bet"], CardsOf(mine).Length));
			EndRound(d);
		}
	}

	[Fact]
	public void R2_AgainstAnAutoDealerICheckAndLosingAllMyCoinsEndsTheGame()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 150), dana = play.Account("dana01", "Dana D", 50000);
		play.Lobby("erin01");
		using Seat d = Sit(play, dana, "Dana D");
		Enter(play);
		DealerStarts(d);
		Deal(play, (me, 21, 32), (dana, 44, 51));          // 5 against an auto 9
		Bet(play, "setBetMax");
		TakeCards(d);
		OpenHand(play);
		play.Until(() => Pm.phaseMsgView.messageText.text == "DEALER IS AUTO");
		var mine = User(DealerTurn(d), me);
		Assert.Equal(("lose", 150L, 2, 0L), ((string)mine["result"], (long)mine["bet"], CardsOf(mine).Length, Coin(play, me)));
		play.Until(() => Play.Shown("popup1"), 30f);
		Assert.Equal("You lost all money", Pm.popup1.content.text);
		Host.Press("popup1", "onOkPressed");
		In(play, "Lobby");
		play.Until(() => Host.Find("m_textCoin").GetComponent<UnityEngine.UI.Text>().text == "0");     // the lobby asks for my coins
	}

	[Fact]
	public void R3_TheDealerBanksCatchesOnePlayerAndDraws()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 20000), bob = play.Account("bob001", "Bob B", 20000), cara = play.Account("cara01", "Cara C", 20000);
		play.Lobby("erin01");
		Enter(play);
		play.Until(() => Active("panel_waitUser"));
		UnityEngine.Random.InitState(JackpotFreeSeed);
		using Seat b = Sit(play, bob, "Bob B"), c = Sit(play, cara, "Cara C");
		// I 7, Bob 5 betting 500 (caught: he loses 500 at my two cards' x1), Cara 5 betting 100
		SeatsPlay(play, new[] { (me, 64, 13), (bob, 24, 31), (cara, 21, 33) }, new[] { 500, 100 }, b, c);
		Assert.Equal((19000L, "19,000", "1,000"), (Coin(play, me), Actor(7).allMoneyView.text, Actor(7).betText.text));
		play.Until(() => Active("DealerChoiceView") && Pm.dealerChoiceView.ButtonDraw.interactable, 40f);
		Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => Pm.dealerChoiceView.catchButtons[i].activeSelf));
		Assert.Equal(new[] { 24, 31, 0, 21, 33, 0 }, Actor(0).finalCards.Concat(Actor(1).finalCards));    // everyone's cards
		Host.Press("PlayManager", "dealerChoiceCatch", "0");
		var caught = Read(Wait(b, P.ONE_RESULT));
		Assert.Equal((1L, "lose"), ((long)caught["index"], (string)caught["result"]));
		play.Until(() => Active("DealerChoiceView") && Pm.dealerChoiceView.ButtonDraw.interactable);
		Assert.Equal((false, true, true), (Pm.dealerChoiceView.catchButtons[0].activeSelf, Pm.dealerChoiceView.catchButtons[1].activeSelf, Actor(0).catched));
		Host.Press("PlayManager", "dealerChoiceDraw");
		var dealer = DealerOf(Read(Wait(b, P.RESULT)));
		Assert.Equal((3, 19500L), (CardsOf(dealer).Length, Coin(play, bob)));
		play.Until(() => Actor(7).winMoneyBuffer == (long)dealer["dealerbet"] && Actor(0).allMoneyView.text == "19,500" && Actor(1).allMoneyView.text == N(Coin(play, cara)));
		Assert.Equal("CONTINUE_GAME", EndRound(b, c)["game"]);
		Wait(b, P.GAME_START);                 // my client starts my next round
	}

	[Fact]
	public void R3_AfterTheBankTriplesTheDealerPlaysThreeRoundsThenANewGameShowsDealer3Win()
	{
		using var play = new Play();
		string me = play.Account("erin01", "Erin E", 20000), bob = play.Account("bob001", "Bob B", 100000);
		play.Lobby("erin01");
		Enter(play);
		UnityEngine.Random.InitState(JackpotFreeSeed);
		using Seat b = Sit(play, bob, "Bob B");
		// I check 7 of spades (x2): Bob's 1,000 on 5 pays 2,000 and the bank is 3,000: three more rounds;
		// then two aces (draw forced), an auto 9 (no choice), 7 with the choice timing out (check)
		long bank = 0;
		foreach (var (a, c, bet, phase) in new[] { (34, 44, 1000, "FirstRound"), (11, 12, 100, "SecondRound"), (44, 51, 100, "ThirdRound"), (64, 13, 100, null) })
		{
			SeatsPlay(play, new[] { (me, a, c), (bob, 22, 31) }, new[] { bet }, b);
			if (a == 34)
			{
				play.Until(() => Active("DealerChoiceView") && Pm.dealerChoiceView.ButtonCheck.interactable, 40f);
				Assert.DoesNotContain(Pm.dealerChoiceView.catchButtons, g => g.activeSelf);      // two players: nobody to catch
				Host.Press("PlayManager", "dealerChoiceCheck");
			}
			var dealer = DealerOf(Read(Wait(b, P.RESULT)));
			Assert.Equal(a == 11 ? 3 : 2, CardsOf(dealer).Length);
			bank = (long)dealer["dealerbet"];
			play.Until(() => Actor(7).winMoneyBuffer == bank);     // the bank as I count it is the server's
			Assert.Equal(phase == null ? "NEW_GAME" : "DEALER_THREE", EndRound(b)["game"]);
			if (phase != null) play.Until(() => Pm.phaseMsgView.messageText.text == Play.Text(phase));
		}
		play.Until(() => Active("Dealer3WinView"));
		Assert.Equal(("Erin E", N(bank)), (Pm.dealer3win.m_delaerName.text, Pm.dealer3win.m_GetMoney.text));
		Assert.Equal(19000 + bank, Coin(play, me));
	}
}
