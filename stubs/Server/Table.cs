// Stand-in for the game server: a table's seats and rounds (dealer, bank, bets, cards, catches, payouts), judged with the game's own CardDefine rules.
using System;
using System.Collections.Generic;
using CardDefine;
using FreeNet;
using LormeTec;

namespace Server
{
	// A client that has sent USER_INIT; seated when Table is set.
	public class Player
	{
		readonly Game game;
		public readonly Conn Conn;
		public string AccountId = "";
		public string Name = "";
		public Account Account;     // null: an id the web side does not know; it plays with the coins it claimed
		public long GuestCoin;

		public Table Table;
		public int Seat = -1;
		public bool Gone;           // disconnected during a round it plays in; the seat is freed at the round's end
		public bool ExitReserved;   // CALL_EXIT_ROOM during a round; done at the round's end
		public bool Expect;         // a DEALER_RESULT_DONE or JACKPOT_END is awaited from it

		// This round.
		public bool InRound;
		public int Bet;
		public bool HasBet;
		public int[] Cards = new int[3];    // card ints (value * 10 + suit), 0 = no third card
		public bool Got1, Done1, Got2, Done2, ThirdDecided, ThirdDone, ResultDone;
		public bool Caught, CatchWin;
		public int CatchMultiple;

		public Player(Game game, Conn conn)
		{
			this.game = game;
			Conn = conn;
		}

		// The balance: the account's in the web side's Store (so the lobby sees it), else the claimed one.
		public long Coin
		{
			get
			{
				if (Account == null)
					return GuestCoin;
				lock (game.Store.Sync)
					return Account.Coin;
			}
		}

		public void AddCoin(long delta)
		{
			if (Account == null)
			{
				GuestCoin = Math.Max(0, GuestCoin + delta);
				return;
			}
			lock (game.Store.Sync)
				Account.Coin = Math.Max(0, Account.Coin + delta);
		}

		public void ResetRound()
		{
			InRound = false;
			Bet = 0;
			HasBet = false;
			Cards = new int[3];
			Got1 = Done1 = Got2 = Done2 = ThirdDecided = ThirdDone = ResultDone = false;
			Caught = CatchWin = false;
			CatchMultiple = 1;
		}

		public void Send(CPacket msg)
		{
			if (!Gone)
				Conn.Send(msg);
		}
	}

	public enum Phase
	{
		Idle,           // fewer than two players
		WaitStart,      // WAIT_GAME_START sent; the dealer's client answers GAME_START or REQ_JACKPOT
		Jackpot,        // JACKPOT_WINNER / JACKPOT_REFUSE sent; waiting for JACKPOT_END
		DealerBet,      // round: WAIT_DEALER_BATTING sent
		Betting,        // WAIT_USER_BATTING sent
		FirstCard,
		SecondCard,
		ThirdCard,      // the players draw or check
		DealerReady,    // ALL_CARD sent; waiting for DEALER_CHOICE_READY
		DealerChoice,   // WAIT_DEALER_CHOICE sent; catches, draw or check, DEALER_TURN_DONE
		Result,         // RESULT sent; waiting for RESULT_DONE (the round ends after it)
		DealerResult,   // DEALER_RESULT sent; waiting for DEALER_RESULT_DONE
		WaitNext,       // WAIT_NEXT_GAME sent; the dealer's client answers START_NEXT_GAME
	}

	public class Table
	{
		public const int SeatCount = 8;

		// Time-outs (seconds) after which the server acts for whoever has not answered. The client's
		// own timers are shorter: 3 s before GAME_START, 10 s to bet, 8 s to choose.
		const int WaitStartSeconds = 10;
		const int JackpotSeconds = 20;
		const int DealerBetSeconds = 10;
		const int BettingSeconds = 14;
		const int FirstCardSeconds = 10;
		const int SecondCardSeconds = 15;
		const int ThirdCardSeconds = 30;
		const int DealerReadySeconds = 10;    // plus one a player: the third-card animations
		const int DealerChoiceSeconds = 25;   // from WAIT_DEALER_CHOICE and from each catch
		const int ResultSeconds = 15;         // plus two a player: the payout show
		const int DealerResultSeconds = 10;
		const int WaitNextSeconds = 10;

		public const int Warnings = 3;        // rounds the dealer keeps a tripled bank before handing it over

		public readonly Game Game;
		public readonly Channel Channel;
		public readonly string Uid;
		public readonly int TabStd;         // the starting bank ("tab_std"); the least bet is a tenth
		public readonly bool Private;
		public readonly Player[] Seats = new Player[SeatCount];

		public Phase Phase = Phase.Idle;
		DateTime deadline = DateTime.MaxValue;

		public int DealerSeat = -1;         // the dealer, or the one who will be at the next start
		public bool Tenure;                 // a dealer holds a bank on the table
		public long Bank;                   // "tab"
		public int Warning;                 // "war_co"

		int[] deck;
		int deckPos;
		bool dealerReady, dealerThirdDecided, dealerTurnDone;

		public Table(Game game, Channel channel, string uid, int tabStd, bool isPrivate)
		{
			Game = game;
			Channel = channel;
			Uid = uid;
			TabStd = tabStd;
			Private = isPrivate;
		}

		#region Seats

		// The client's betMin (tab_std / 10); a player needs at least that to sit and to play.
		public static long MinCoinFor(int tabStd)
		{
			return Math.Max(1, tabStd / 10);
		}

		public long MinCoin { get { return MinCoinFor(TabStd); } }

		public int SeatedCount
		{
			get
			{
				int n = 0;
				foreach (Player p in Seats)
					if (p != null)
						n++;
				return n;
			}
		}

		int PresentCount
		{
			get
			{
				int n = 0;
				foreach (Player p in Seats)
					if (p != null && !p.Gone)
						n++;
				return n;
			}
		}

		List<Player> InRound()
		{
			List<Player> list = new List<Player>();
			foreach (Player p in Seats)
				if (p != null && p.InRound)
					list.Add(p);
			return list;
		}

		Player Dealer { get { return DealerSeat >= 0 ? Seats[DealerSeat] : null; } }

		public bool RoundRunning { get { return Phase >= Phase.DealerBet && Phase <= Phase.Result; } }

		bool BetsShown { get { return Phase >= Phase.Betting && Phase <= Phase.DealerChoice; } }

		// The next dealer clockwise from `from`: the first present player who can put up the starting
		// bank, else the richest present one; -1 when nobody is present.
		int NextDealerFrom(int from)
		{
			int richest = -1;
			for (int i = 1; i <= SeatCount; i++)
			{
				int s = ((from < 0 ? SeatCount - 1 : from) + i) % SeatCount;
				Player p = Seats[s];
				if (p == null || p.Gone)
					continue;
				long coin = p.Coin;
				if (coin >= TabStd)
					return s;
				if (richest < 0 || coin > Seats[richest].Coin)
					richest = s;
			}
			return richest;
		}

		public void Join(Player p)
		{
			int seat = Array.IndexOf(Seats, null);
			Seats[seat] = p;
			p.Table = this;
			p.Seat = seat;
			p.Gone = false;
			p.ExitReserved = false;
			p.Expect = false;
			p.ResetRound();
			if (Dealer == null)
				DealerSeat = seat;

			CPacket done = CPacket.create((short)PROTOCOL.ENTER_GAME_ROOM_DONE);
			done.push(seat);
			p.Send(done);
			p.Send(Str(PROTOCOL.GET_ROOM_INFO, RoomInfo()));
			BroadcastExcept(p, Str(PROTOCOL.ENTER_NEW_USER_INFO, Game.Json(new { user_position = seat, user_uid = p.AccountId, user_name = p.Name, coin = p.Coin })));
			Game.CountUsers(Channel);
			Console.WriteLine("game: " + p.AccountId + " sits at table " + Uid + " seat " + seat);

			if (RoundRunning)
				p.Send(Empty(PROTOCOL.WAIT_GAME_END));
			else if (Phase == Phase.Idle)
			{
				if (PresentCount >= 2)
					BeginWaitStart();
				else
					p.Send(Empty(PROTOCOL.WAIT_GAME_USER));
			}
		}

		// Frees the seat and tells the others; a dealer's bank goes back to the dealer.
		void Remove(Player p)
		{
			int seat = p.Seat;
			if (seat < 0 || Seats[seat] != p)
				return;
			if (seat == DealerSeat)
				EndTenure();
			Seats[seat] = null;
			p.Table = null;
			p.Seat = -1;
			p.Expect = false;
			p.InRound = false;
			if (seat == DealerSeat)
				DealerSeat = NextDealerFrom(seat);
			Broadcast(Str(PROTOCOL.EXIT_USER_INFO, Game.Json(new { user_position = seat })));
			Console.WriteLine("game: " + p.AccountId + " leaves table " + Uid + " seat " + seat);
			if (SeatedCount == 0)
			{
				Phase = Phase.Idle;
				deadline = DateTime.MaxValue;
				Game.RemoveTable(this);
			}
			else
				Game.CountUsers(Channel);
		}

		// After someone left between rounds.
		void AfterLeave(bool wasDealer)
		{
			if (SeatedCount == 0)
				return;
			switch (Phase)
			{
				case Phase.WaitStart:
				case Phase.WaitNext:
					if (PresentCount < 2)
						GoIdle();
					else if (wasDealer)
						BeginWaitStart();   // a new dealer has to start it
					break;
				case Phase.Jackpot:
				case Phase.DealerResult:
					Pump(false);
					break;
				case Phase.Idle:
					break;
			}
		}

		public void OnDisconnect(Player p)
		{
			if (RoundRunning && p.InRound)
			{
				p.Gone = true;   // plays on by default until the round's end
				Console.WriteLine("game: " + p.AccountId + " dropped during a round at table " + Uid);
				Pump(false);
				return;
			}
			bool wasDealer = p.Seat == DealerSeat;
			Remove(p);
			AfterLeave(wasDealer);
		}

		void EndTenure()
		{
			if (!Tenure)
				return;
			Player d = Dealer;
			if (d != null)
				d.AddCoin(Bank);
			Tenure = false;
			Bank = 0;
			Warning = 0;
		}

		#endregion

		#region Messages

		static CPacket Empty(PROTOCOL p)
		{
			return CPacket.create((short)p);
		}

		static CPacket Str(PROTOCOL p, string s)
		{
			CPacket msg = CPacket.create((short)p);
			msg.push(s);
			return msg;
		}

		static CPacket Int(PROTOCOL p, int v)
		{
			CPacket msg = CPacket.create((short)p);
			msg.push(v);
			return msg;
		}

		// FIRST_CARD, SECOND_CARD, THIRD_CARD: [str "spade/heart/diamond/club", int32 1-13]; number 0 = no card.
		static CPacket Card(PROTOCOL p, int card)
		{
			CPacket msg = CPacket.create((short)p);
			if (card == 0)
			{
				msg.push("");
				msg.push(0);
			}
			else
			{
				msg.push(ShapeName(card));
				msg.push((int)CardInt.ToValue(card));
			}
			return msg;
		}

		static string ShapeName(int card)
		{
			return ((ShapeSingle)(int)CardInt.ToShape(card)).ToString();
		}

		void Broadcast(CPacket msg)
		{
			byte[] bytes = msg.to_bytes();
			foreach (Player p in Seats)
				if (p != null && !p.Gone)
					p.Conn.Send(bytes);
		}

		void BroadcastExcept(Player except, CPacket msg)
		{
			byte[] bytes = msg.to_bytes();
			foreach (Player p in Seats)
				if (p != null && p != except && !p.Gone)
					p.Conn.Send(bytes);
		}

		// GET_ROOM_INFO / GAME_START: {"tab_std","tab","dea_po","war_co","players":[{"uid","name","pos","coin","is_d","wait"}]}.
		// A player's coin leaves out what is on the table: the dealer's bank, and a bet until the payout.
		string RoomInfo()
		{
			List<object> players = new List<object>();
			foreach (Player p in Seats)
			{
				if (p == null)
					continue;
				long coin = p.Coin;
				if (BetsShown && p.InRound && p.HasBet)
					coin -= p.Bet;
				players.Add(new { uid = p.AccountId, name = p.Name, pos = p.Seat, coin = coin, is_d = p.Seat == DealerSeat, wait = RoundRunning && !p.InRound });
			}
			return Game.Json(new { tab_std = TabStd, tab = Tenure ? Bank : 0, dea_po = Math.Max(0, DealerSeat), war_co = Warning, players = players });
		}

		public void OnPacket(Player p, PROTOCOL id, CPacket msg)
		{
			switch (id)
			{
				case PROTOCOL.GET_ROOM_INFO:
					p.Send(Str(PROTOCOL.GET_ROOM_INFO, RoomInfo()));
					break;
				case PROTOCOL.GET_ROOM_UID:
					p.Send(Str(PROTOCOL.ROOM_UID_INFO, Uid));
					break;
				case PROTOCOL.SEND_ROOM_MESSAGE_REQ:
					Chat(p, msg.pop_string());
					break;
				case PROTOCOL.CALL_EXIT_ROOM:
					if (RoundRunning && p.InRound)
						p.ExitReserved = true;
					else
					{
						p.Send(Empty(PROTOCOL.EXIT_ROOM_SUCCESS));
						bool wasDealer = p.Seat == DealerSeat;
						Remove(p);
						AfterLeave(wasDealer);
					}
					break;
				case PROTOCOL.CANCEL_EXIT_ROOM:
					p.ExitReserved = false;
					break;

				case PROTOCOL.GAME_START:
				case PROTOCOL.START_NEXT_GAME:
					if (Phase == Phase.WaitStart || Phase == Phase.WaitNext)
						StartRound();
					break;
				case PROTOCOL.REQ_JACKPOT:
					if (Phase == Phase.WaitStart)
						Jackpot();
					else
						p.Send(Empty(PROTOCOL.JACKPOT_REFUSE));
					break;
				case PROTOCOL.JACKPOT_END:
					if (Phase == Phase.Jackpot)
					{
						p.Expect = false;
						Pump(false);
					}
					break;

				case PROTOCOL.DEALER_BATTING:
					msg.pop_int32();   // the client always offers tab_std; the bank is tab_std, or all the dealer has
					if (Phase == Phase.DealerBet && p.Seat == DealerSeat && !Tenure)
					{
						PlaceBank();
						Pump(false);
					}
					break;
				case PROTOCOL.USER_BATTING:
					{
						int bet = msg.pop_int32();
						if (Phase == Phase.Betting && p.InRound && p.Seat != DealerSeat && !p.HasBet)
						{
							PlaceBet(p, bet);
							Pump(false);
						}
					}
					break;

				case PROTOCOL.CALL_FIRST_CARD:
					if (Phase == Phase.FirstCard && p.InRound && !p.Got1)
					{
						p.Got1 = true;
						p.Send(Card(PROTOCOL.FIRST_CARD, p.Cards[0]));
					}
					break;
				case PROTOCOL.FIRST_CARD_DONE:
					if (Phase == Phase.FirstCard && p.InRound && p.Got1)
					{
						p.Done1 = true;
						Pump(false);
					}
					break;
				case PROTOCOL.CALL_SECOND_CARD:
					if (Phase == Phase.SecondCard && p.InRound && !p.Got2)
					{
						p.Got2 = true;
						p.Send(Card(PROTOCOL.SECOND_CARD, p.Cards[1]));
					}
					break;
				case PROTOCOL.SECOND_CARD_DONE:
					if (Phase == Phase.SecondCard && p.InRound && p.Got2)
					{
						p.Done2 = true;
						Pump(false);
					}
					break;

				case PROTOCOL.CALL_THIRD_CARD:
				case PROTOCOL.CHECK_THIRD_CARD:
					if (Phase == Phase.ThirdCard && p.InRound && p.Seat != DealerSeat && !p.ThirdDecided)
					{
						p.ThirdDecided = true;
						// No draw against an auto dealer or with an auto hand: the client checks then.
						bool draw = id == PROTOCOL.CALL_THIRD_CARD && !DealerAuto && !CardInt.isAuto(p.Cards);
						if (draw)
							p.Cards[2] = deck[deckPos++];
						p.Send(Card(PROTOCOL.THIRD_CARD, draw ? p.Cards[2] : 0));
					}
					break;
				case PROTOCOL.THIRD_CARD_DONE:
					if (Phase == Phase.ThirdCard && p.InRound && p.ThirdDecided)
					{
						p.ThirdDone = true;
						Pump(false);
					}
					break;

				case PROTOCOL.DEALER_CHOICE_READY:
					if (Phase == Phase.DealerReady && p.Seat == DealerSeat)
					{
						dealerReady = true;
						Pump(false);
					}
					break;
				case PROTOCOL.DEALER_ONE_MATCHING_CHOICE:
					Catch(p, msg.pop_int32());
					break;
				case PROTOCOL.DEALER_CALL_THIRD_CARD:
				case PROTOCOL.DEALER_CHECK_THIRD_CARD:
					if (Phase == Phase.DealerChoice && p.Seat == DealerSeat && !dealerThirdDecided)
					{
						dealerThirdDecided = true;
						bool draw = id == PROTOCOL.DEALER_CALL_THIRD_CARD && !DealerAuto;
						if (draw)
							p.Cards[2] = deck[deckPos++];
						p.Send(Card(PROTOCOL.THIRD_CARD, draw ? p.Cards[2] : 0));
						deadline = After(DealerChoiceSeconds);
					}
					break;
				case PROTOCOL.DEALER_TURN_DONE:
					if (Phase == Phase.DealerChoice && p.Seat == DealerSeat)
					{
						dealerTurnDone = true;
						Pump(false);
					}
					break;

				case PROTOCOL.RESULT_DONE:
					if (Phase == Phase.Result && p.InRound)
					{
						p.ResultDone = true;
						Pump(false);
					}
					break;
				case PROTOCOL.DEALER_RESULT_DONE:
					if (Phase == Phase.DealerResult)
					{
						p.Expect = false;
						Pump(false);
					}
					break;
			}
		}

		// "<seat>t00<text>" or "<seat>e<n+10>", echoed to the table with the sender's own seat.
		void Chat(Player p, string chat)
		{
			if (chat == null || chat.Length < 4 || !char.IsDigit(chat[0]))
				return;
			if (chat[1] != 't' && !(chat[1] == 'e' && char.IsDigit(chat[2]) && char.IsDigit(chat[3])))
				return;
			Broadcast(Str(PROTOCOL.SEND_ROOM_MESSAGE_REQ, p.Seat + chat.Substring(1)));
		}

		#endregion

		#region Round

		static DateTime After(int seconds)
		{
			return DateTime.UtcNow.AddSeconds(seconds);
		}

		bool DealerAuto { get { Player d = Dealer; return d != null && CardInt.isAuto(d.Cards); } }

		public void Tick(DateTime now)
		{
			if (now < deadline)
				return;
			deadline = DateTime.MaxValue;
			Pump(true);
		}

		void GoIdle()
		{
			EndTenure();
			Phase = Phase.Idle;
			deadline = DateTime.MaxValue;
			if (Dealer == null)
				DealerSeat = NextDealerFrom(DealerSeat);
			Broadcast(Empty(PROTOCOL.WAIT_GAME_USER));
		}

		// GET_ROOM_INFO (so every client knows the dealer) and WAIT_GAME_START; the dealer's client
		// answers GAME_START, or REQ_JACKPOT.
		void BeginWaitStart()
		{
			if (PresentCount < 2)
			{
				GoIdle();
				return;
			}
			if (Dealer == null || Dealer.Gone)
				DealerSeat = NextDealerFrom(DealerSeat);
			Phase = Phase.WaitStart;
			deadline = After(WaitStartSeconds);
			Broadcast(Str(PROTOCOL.GET_ROOM_INFO, RoomInfo()));
			Broadcast(Empty(PROTOCOL.WAIT_GAME_START));
		}

		// REQ_JACKPOT: the jackpot pays a random player ten starting banks (at most what it holds),
		// or is refused when empty; each client answers JACKPOT_END after its show.
		void Jackpot()
		{
			Phase = Phase.Jackpot;
			deadline = After(JackpotSeconds);
			List<Player> present = new List<Player>();
			foreach (Player p in Seats)
				if (p != null && !p.Gone)
				{
					present.Add(p);
					p.Expect = true;
				}
			long prize;
			lock (Game.Store.Sync)
			{
				prize = Math.Min(Game.Store.Jackpot, (long)TabStd * 10);
				if (prize > 0)
					Game.Store.Jackpot -= prize;
			}
			if (prize <= 0 || present.Count == 0)
			{
				Broadcast(Empty(PROTOCOL.JACKPOT_REFUSE));
				return;
			}
			Player winner = present[Game.Random.Next(present.Count)];
			winner.AddCoin(prize);
			List<object> list = new List<object>();
			foreach (Player p in present)
				list.Add(new { pos = p.Seat, get_money = p == winner ? prize : 0, result_money = p.Coin, win = p == winner });
			Console.WriteLine("game: jackpot " + prize + " to " + winner.AccountId + " at table " + Uid);
			Broadcast(Str(PROTOCOL.JACKPOT_WINNER, Game.Json(list)));
		}

		// GAME_START [room info], DEALER_SELECT [seat], then the dealer's bank: asked for
		// (WAIT_DEALER_BATTING) from a new dealer, carried over (DEALER_BATTING_DONE) in a tenure.
		void StartRound()
		{
			if (!Tenure && (Dealer == null || Dealer.Gone))
				DealerSeat = NextDealerFrom(DealerSeat);
			Player dealer = Dealer;
			int players = 0;
			foreach (Player p in Seats)
			{
				if (p == null)
					continue;
				p.ResetRound();
				p.Expect = false;
				p.InRound = !p.Gone && (p == dealer || p.Coin >= MinCoin);
				if (p.InRound)
					players++;
			}
			if (dealer == null || players < 2)
			{
				foreach (Player p in Seats)
					if (p != null)
						p.InRound = false;
				GoIdle();
				return;
			}

			deck = CardInt.getFullSet();
			CardInt.shuffle(deck);
			deckPos = 0;
			foreach (Player p in InRound())
			{
				p.Cards[0] = deck[deckPos++];
				p.Cards[1] = deck[deckPos++];
			}
			dealerReady = dealerThirdDecided = dealerTurnDone = false;

			Phase = Phase.DealerBet;
			Console.WriteLine("game: table " + Uid + " round starts, dealer seat " + DealerSeat + ", " + players + " players");
			Broadcast(Str(PROTOCOL.GAME_START, RoomInfo()));
			Broadcast(Int(PROTOCOL.DEALER_SELECT, DealerSeat));
			if (Tenure)
			{
				Broadcast(Int(PROTOCOL.DEALER_BATTING_DONE, (int)Bank));
				BeginBetting();
			}
			else
			{
				deadline = After(DealerBetSeconds);
				Broadcast(Empty(PROTOCOL.WAIT_DEALER_BATTING));
			}
			Pump(false);
		}

		void PlaceBank()
		{
			Player dealer = Dealer;
			long bank = Math.Max(0, Math.Min(TabStd, dealer.Coin));
			dealer.AddCoin(-bank);
			Bank = bank;
			Tenure = true;
			Warning = 0;
			Broadcast(Int(PROTOCOL.DEALER_BATTING_DONE, (int)bank));
		}

		void BeginBetting()
		{
			Phase = Phase.Betting;
			deadline = After(BettingSeconds);
			Broadcast(Empty(PROTOCOL.WAIT_USER_BATTING));
		}

		// The client's limits: at least tab_std / 10, at most the bank and the player's coins (the
		// least is lowered to the most when it is above it). The least is what its timer bets.
		void PlaceBet(Player p, long amount)
		{
			long max = Math.Min(Bank, p.Coin);
			long min = TabStd / 10;
			if (min > max)
				min = max;
			long bet = Math.Max(0, Math.Min(max, Math.Max(min, amount)));
			p.Bet = (int)bet;
			p.HasBet = true;
			CPacket msg = CPacket.create((short)PROTOCOL.USER_BATTING);
			msg.push(p.AccountId);
			msg.push(p.Bet);
			Broadcast(msg);
		}

		void BeginCard(int which)
		{
			Phase = which == 1 ? Phase.FirstCard : Phase.SecondCard;
			deadline = After(which == 1 ? FirstCardSeconds : SecondCardSeconds);
			Broadcast(Empty(which == 1 ? PROTOCOL.WAIT_FIRST_CARD : PROTOCOL.WAIT_SECOND_CARD));
		}

		// ALL_CARD [{"data":[{"user_position","user_uid","is_dealer","cards":[{"card_pa","card_va"}]}]}]:
		// everyone's cards after the players' third cards (the dealer's two).
		void SendAllCard()
		{
			List<object> data = new List<object>();
			foreach (Player p in InRound())
			{
				List<object> cards = new List<object>();
				foreach (int c in p.Cards)
					if (c != 0)
						cards.Add(new { card_pa = ShapeName(c), card_va = (int)CardInt.ToValue(c) });
				data.Add(new { user_position = p.Seat, user_uid = p.AccountId, is_dealer = p.Seat == DealerSeat, cards = cards });
			}
			Phase = Phase.DealerReady;
			deadline = After(DealerReadySeconds + data.Count);
			Broadcast(Str(PROTOCOL.ALL_CARD, Game.Json(new { data = data })));
		}

		void BeginDealerChoice()
		{
			Phase = Phase.DealerChoice;
			deadline = After(DealerChoiceSeconds);
			Broadcast(Empty(PROTOCOL.WAIT_DEALER_CHOICE));
		}

		// DEALER_ONE_MATCHING_CHOICE [seat]: the dealer's two cards against a catchable player's hand
		// (playing, not the dealer, not caught yet, not auto); ONE_RESULT tells everyone the player's side.
		void Catch(Player dealer, int seat)
		{
			if (Phase != Phase.DealerChoice || dealer.Seat != DealerSeat || dealerThirdDecided || DealerAuto)
				return;
			if (seat < 0 || seat >= SeatCount)
				return;
			Player target = Seats[seat];
			if (target == null || !target.InRound || target == dealer || target.Caught || CardInt.isAuto(target.Cards))
				return;
			target.Caught = true;
			target.CatchWin = CardInt.winner(target.Cards, dealer.Cards);
			target.CatchMultiple = CardInt.getMultiplier(dealer.Cards);
			deadline = After(DealerChoiceSeconds);
			Broadcast(Str(PROTOCOL.ONE_RESULT, Game.Json(new { index = seat, result = target.CatchWin ? "win" : "lose" })));
		}

		static List<int> RealCards(int[] cards)
		{
			List<int> list = new List<int>();
			foreach (int c in cards)
				if (c != 0)
					list.Add(c);
			return list;
		}

		// RESULT, paid as PlayManager.startResultShow shows it: the losers pay the bank first (their
		// bet times the dealer's multiplier, or the dealer's two-card multiplier when caught, at most
		// all they have); then the winners, in CardInt.WinMoneyOrder, take their bet times their own
		// multiplier from the bank while it lasts. "money" is each one's new balance.
		void SendResult()
		{
			Player dealer = Dealer;
			List<Player> players = InRound();
			int dealerMultiplier = CardInt.getMultiplier(dealer.Cards);
			Dictionary<Player, bool> wins = new Dictionary<Player, bool>();
			foreach (Player p in players)
				if (p != dealer)
					wins[p] = p.Caught ? p.CatchWin : CardInt.winner(p.Cards, dealer.Cards);

			foreach (Player p in players)
			{
				if (p == dealer || wins[p])
					continue;
				long debt = (long)p.Bet * (p.Caught ? p.CatchMultiple : dealerMultiplier);
				long loss = Math.Min(debt, p.Coin);
				p.AddCoin(-loss);
				Bank += loss;
			}

			List<int[]> hands = new List<int[]>();
			List<int> caught = new List<int>();
			for (int i = 0; i < players.Count; i++)
			{
				hands.Add(players[i].Cards);
				if (players[i].Caught)
					caught.Add(i);
			}
			foreach (int i in CardInt.WinMoneyOrder(hands, caught))
			{
				Player p = players[i];
				if (p == dealer || !wins[p])
					continue;
				long debt = (long)p.Bet * CardInt.getMultiplier(p.Cards);
				long reward = Bank >= debt ? debt : Math.Max(0, Bank);
				Bank -= reward;
				p.AddCoin(reward);
			}

			List<object> users = new List<object>();
			foreach (Player p in players)
				if (p != dealer)
					users.Add(new { uid = p.AccountId, seat = p.Seat, result = wins[p] ? "win" : "lose", bet = p.Bet, money = p.Coin, card = RealCards(p.Cards) });
			string json = Game.Json(new { user = users, dealer = new { dealerbet = Bank, money = dealer.Coin, card = RealCards(dealer.Cards) } });

			Phase = Phase.Result;
			deadline = After(ResultSeconds + 2 * players.Count);
			Broadcast(Str(PROTOCOL.RESULT, json));
		}

		// The round's end. DEALER_RESULT decides the bank:
		//   NEW_GAME      the dealer gives up the bank (it is broken: below the least bet; the dealer
		//                 leaves; or the third warning round is over) and gets what is left of it;
		//   DEALER_THREE  the bank has reached three starting banks: warnings 1, 2, 3, one a round,
		//                 then NEW_GAME (the client shows Dealer3WinView then);
		//   CONTINUE_GAME the dealer keeps the bank.
		// Reserved exits and dropped players leave now (EXIT_ROOM_SUCCESS, EXIT_USER_INFO).
		void EndRound()
		{
			Player dealer = Dealer;
			int oldDealer = DealerSeat;
			string game;
			if (dealer.Gone || dealer.ExitReserved || Bank < MinCoin || Warning >= Warnings)
				game = "NEW_GAME";
			else if (Warning > 0)
			{
				Warning++;
				game = "DEALER_THREE";
			}
			else if (Bank >= 3L * TabStd)
			{
				Warning = 1;
				game = "DEALER_THREE";
			}
			else
				game = "CONTINUE_GAME";

			int warning = Warning;
			if (game == "NEW_GAME")
				EndTenure();
			string json = Game.Json(new { game = game, warring_count = warning, table_batting = Tenure ? Bank : 0, dealer_money = dealer.Coin });
			Console.WriteLine("game: table " + Uid + " dealer result " + json);

			Phase = Phase.DealerResult;
			deadline = After(DealerResultSeconds);
			List<Player> leaving = new List<Player>();
			foreach (Player p in Seats)
			{
				if (p == null)
					continue;
				p.InRound = false;
				p.Expect = false;
				if (p.Gone || p.ExitReserved)
					leaving.Add(p);
			}
			CPacket result = Str(PROTOCOL.DEALER_RESULT, json);
			foreach (Player p in Seats)
				if (p != null && !p.Gone && !p.ExitReserved)
				{
					p.Expect = true;
					p.Send(result);
				}
			foreach (Player p in leaving)
			{
				if (!p.Gone)
					p.Send(Empty(PROTOCOL.EXIT_ROOM_SUCCESS));
				Remove(p);
				p.Gone = false;
				p.ExitReserved = false;
			}
			if (SeatedCount > 0 && !Tenure)
				DealerSeat = NextDealerFrom(oldDealer);
		}

		// Everyone saw DEALER_RESULT: the dealer's next round (WAIT_NEXT_GAME, START_NEXT_GAME from the
		// dealer's client), a new game with a new dealer (as at the first start), or waiting for players.
		void AfterDealerResult()
		{
			if (PresentCount < 2)
			{
				GoIdle();
				return;
			}
			if (Tenure)
			{
				Phase = Phase.WaitNext;
				deadline = After(WaitNextSeconds);
				Broadcast(Empty(PROTOCOL.WAIT_NEXT_GAME));
			}
			else
				BeginWaitStart();
		}

		// Moves the table on as far as the answers allow. A dropped player (or, when `force`, everyone
		// who has not answered by the phase's time-out) gets the default: the bank, the least bet,
		// no third card, no catch, done.
		void Pump(bool force)
		{
			for (int guard = 0; guard < 32 && SeatedCount > 0; guard++)
			{
				if (!Step(force))
					return;
				force = false;
			}
		}

		bool Step(bool force)
		{
			Player dealer = Dealer;
			bool pending = false;
			switch (Phase)
			{
				case Phase.WaitStart:
				case Phase.WaitNext:
					if (!force)
						return false;
					StartRound();
					return true;

				case Phase.Jackpot:
				case Phase.DealerResult:
					foreach (Player p in Seats)
						if (p != null && p.Expect)
						{
							if (force || p.Gone)
								p.Expect = false;
							else
								pending = true;
						}
					if (pending)
						return false;
					if (Phase == Phase.Jackpot)
						BeginWaitStart();
					else
						AfterDealerResult();
					return true;

				case Phase.DealerBet:
					if (!Tenure)
					{
						if (!force && !dealer.Gone)
							return false;
						PlaceBank();
					}
					BeginBetting();
					return true;

				case Phase.Betting:
					foreach (Player p in InRound())
						if (p != dealer && !p.HasBet)
						{
							if (force || p.Gone)
								PlaceBet(p, 0);
							else
								pending = true;
						}
					if (pending)
						return false;
					BeginCard(1);
					return true;

				case Phase.FirstCard:
				case Phase.SecondCard:
					bool first = Phase == Phase.FirstCard;
					foreach (Player p in InRound())
						if (!(first ? p.Done1 : p.Done2))
						{
							if (force || p.Gone)
							{
								if (first) p.Done1 = true;
								else p.Done2 = true;
							}
							else
								pending = true;
						}
					if (pending)
						return false;
					if (first)
						BeginCard(2);
					else
					{
						CPacket auto = CPacket.create((short)PROTOCOL.DEALER_AUTO);
						auto.push((short)(DealerAuto ? 0 : 1));
						Broadcast(auto);
						Phase = Phase.ThirdCard;
						deadline = After(ThirdCardSeconds);
					}
					return true;

				case Phase.ThirdCard:
					foreach (Player p in InRound())
						if (p != dealer && !p.ThirdDone)
						{
							if (force || p.Gone)
							{
								if (!p.ThirdDecided)
								{
									p.ThirdDecided = true;
									p.Send(Card(PROTOCOL.THIRD_CARD, 0));
								}
								p.ThirdDone = true;
							}
							else
								pending = true;
						}
					if (pending)
						return false;
					SendAllCard();
					return true;

				case Phase.DealerReady:
					if (!dealerReady && !force && !dealer.Gone)
						return false;
					dealerReady = true;
					BeginDealerChoice();
					return true;

				case Phase.DealerChoice:
					if (!dealerTurnDone && !force && !dealer.Gone)
						return false;
					dealerTurnDone = true;
					dealerThirdDecided = true;
					SendResult();
					return true;

				case Phase.Result:
					foreach (Player p in InRound())
						if (!p.ResultDone)
						{
							if (force || p.Gone)
								p.ResultDone = true;
							else
								pending = true;
						}
					if (pending)
						return false;
					EndRound();
					return true;
			}
			return false;
		}

		#endregion
	}
}
