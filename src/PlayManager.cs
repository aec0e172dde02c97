/*
 * Runs one card-table room on the client. It takes the room messages delivered through roomComm
 * (room info, joins and leaves, bets, cards, dealer choices, results), updates the eight
 * PlayerActor seats and the popup views, and sends the matching acknowledgements and choices back.
 * Server seat numbers are turned into actor indices through indexMap, so that the local player
 * always sits at actor 7. A round moves through betting, two dealt cards, a draw-or-check choice
 * for a third card, the dealer's choice and catches, and then settlement and the next-game
 * handshake; the dealer's client drives the start and next-game requests. Many steps are scheduled
 * by Invoke with method names given as strings, and coroutines wait on shared fields such as
 * CheckedDealerAuto and DrawingAniCounter.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using Facebook.MiniJSON;

public class PlayManager : MonoBehaviour {


	public GameObject debugView;
	public GameObject debugButton1;
	public GameObject debugButton2;

	public GameObject connector;
	public RoomComm roomComm;
	public ChatComm chatComm;
	public DBComm dbComm;

	public Sprite[] profileImage;
	public Sprite profileBasic;

	public CardDeck mainDeck;

	public HandCheckView handCheckView;
	public HandCheckView2 handCheckView2;
	public HandCheckOpened handCheckOpened;
	public PlayerMeWinView meWin;
	public DrawChoiceView choiceView;
	public DealerChoiceView dealerChoiceView;
	public PopupBigAuto popupAuto;
	public JackpotWinView jackpotWin;
	public Dealer3WinView dealer3win;

	public PopupActor popup2;
	public PopupActor popup1;
	public GameObject panel_wait;
	public GameObject panel_waitUser;
	public PhaseMessageView phaseMsgView;
	public ExitReserver exitReserv;


	public PlayerActor[] players;
	public BettingView betView;

	public string playerMeId;
	public string roomSerial;
	public bool roomSerialSafe;

	public int tableBetStarting;
	public int dealerBet;
	public int betMin;
	public int betMax;

	/// <summary>
	/// Set when an exit request was sent in the middle of a round. proccessDealerResult then leaves
	/// the room, and while it is set Update does not open the exit prompt again.
	/// </summary>
	bool exitReserved;
	int warningCount;
	/// <summary>
	/// True while this client only watches the current round; openBetting returns early and
	/// playerMe is marked nonPlaying.
	/// </summary>
	bool isWaitingForGameEnd;
	/// <summary>
	/// While true, callStartGame returns at once; sendGameDone clears it at the end of each round.
	/// </summary>
	bool sentGamestart;

	int currentBetting;
	bool dealerHasChoice;
	/// <summary>
	/// Stops proccessResult from settling the same round twice; openBetting clears it when the next
	/// round's betting opens.
	/// </summary>
	bool resultShown;
	/// <summary>
	/// Number of actors with imPlaying, refreshed by countPlayingUser. It sizes the arrays used in
	/// settlement and decides whether the dealer may catch.
	/// </summary>
	int playingUserCount;
	int myTurn;
	/// <summary>
	/// The local player's three cards, converted from the server's shape/number pairs and indexed
	/// by card order 0–2.
	/// </summary>
	int[] cardBuffer;

	/// <summary>
	/// Maps a server seat number to an index into players. It stays the identity until
	/// setPlayersInfo rotates it around playerSeat.
	/// </summary>
	int[] indexMap = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };

	public int playerSeat;
	public int dealerSeat;

	// 동작 관련 변수들
	public CommOptions.LockingPhase currentLock;
	public CommOptions.LockingPhase passingLock;
	public CommOptions.PlayPhase nowDoing;
	// 서버의 상태를 수신
	public CommOptions.ServerPhase nowServerDoing;

	// 3-1그림 카드 준비 애니메이션 카운터
	int DrawingAniCounter;
	/// <summary>
	/// openDrawChoice waits until this is true. OnDealerAuto sets it, and cardSent clears it again
	/// when card 0 arrives.
	/// </summary>
	bool CheckedDealerAuto;

	public GameObject logger;

	 /// <summary>
	 /// Filled one letter per debug button press; resetCheat compares it with cheatKey and
	 /// cheatKey2 and then clears it.
	 /// </summary>
	 string cheatValue = string.Empty;
	 string cheatKey = "LLLRRR";
	 string cheatKey2 = "LLRRRL";
	public GameObject cheatView;

	/// <summary>
	/// Allocates the buffer on first use and zeroes all three slots, so a card from an earlier
	/// round cannot be read as a new one. It runs before card 0 is requested and after a bet is
	/// confirmed.
	/// </summary>
	void emptyCardBuffer() {
		if (cardBuffer == null) {
			cardBuffer = new int[3];
		}
		cardBuffer[0] = 0;
		cardBuffer[1] = 0;
		cardBuffer[2] = 0;
	}

	/// <summary>
	/// Every lookup of an actor by server seat goes through here, so it reflects the current
	/// rotation in indexMap.
	/// </summary>
	int MappedIndex(int seat) {
		
		return indexMap[seat];
	}



	public bool botPlaying {
		get; set;
	}

	public PlayerActor playerMe { get { return players[MappedIndex(playerSeat)]; }
	}
	public PlayerActor playerDealer {
		 get { return players[MappedIndex(dealerSeat)];}
	}

	/// <summary>
	/// Scans the seats after seat clockwise, wrapping modulo 8, so the eighth step lands on seat
	/// itself. It returns the first actor that is neither waiting nor empty, or null when none
	/// qualify. Example: seat 6 checks 7, 0, 1, … and finally 6.
	/// </summary>
	public PlayerActor playerNextOf(int seat) {
		for (int i = 0; i < 8; i++) {
			int indexChecking = (i + seat + 1 ) % 8;
			PlayerActor p = players[MappedIndex(indexChecking)];
			if (!p.nonPlaying && ! p.emptySeat)
				return p;
		}
		return null;
	}

	public PlayerActor playerWho(string accountid) {
		foreach (PlayerActor p in players) {
			if (p.playerId == accountid)
				return p;
		}
		return null;
	}

	/// <summary>
	/// Gives the local player's 1-based position in turn order after the dealer, or 0 if this
	/// client is the dealer or is not reached. Example: dealer at 2 with players at 4 and 5 and me
	/// at 5: step one moves to 4, step two reaches 5, so it returns 2.
	/// </summary>
	public int computeMyTurn() {
		if (dealerSeat > 8)
			return 0;
		if (dealerSeat == playerSeat)
			return 0;

		int fromSeat = dealerSeat;
		int currentSeat = dealerSeat;

		for (int i = 0; i < playingUserCount; i++) {
			fromSeat = currentSeat;
			PlayerActor nextone = playerNextOf(fromSeat);
			if (nextone != null)
				currentSeat = nextone.seatIndex;

			if (currentSeat == playerSeat) {
				return i + 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Any pending reservation is cancelled first, so the server is not left holding an exit
	/// request while the dialog is open; confirming the dialog calls reserveExit.
	/// </summary>
	public void promptExit() {
		if (exitReserved) {
			cancelReserveExit();
		}
		popup2.setTitle(Lang.Instance.getValue("BtnExitGame"));
		popup2.setContent(Lang.Instance.getValue("ExitGame"));
		popup2.On(reserveExit, null);
	}

	public void reserveExit() {
		// Leaves at once when the connection panel is showing, when this client is not playing, or
		// when only one player is playing. Otherwise the exit is only reserved until the dealer
		// result arrives.
		if (connector.activeInHierarchy || !playerMe.imPlaying  || playingUserCount == 1) {
			ExitToLobby(true, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
			return;
		}
		roomComm.sendExit();
		exitReserved = true;
		exitReserv.show();
	}

	public void cancelReserveExit() {
		roomComm.sendExitCancel();
		exitReserved = false;
		exitReserv.hide();
	}

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = 30;

		bool dev = false;
		// debugButton2 is shown only on the Windows player and editor, because dev is a local
		// constant false.
		if (Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.WindowsEditor || dev) {
			debugButton2.SetActive(true);
		}

		
		botPlaying = false;
		betView.Off ();
		reset ();
	}

	/// <summary>
	/// Escape closes popup2 first if it is open. Otherwise it opens the exit prompt, unless an exit
	/// is already reserved.
	/// </summary>
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (popup2.gameObject.activeInHierarchy) {
				popup2.onCancelPressed();
				return;
			}
			if (!exitReserved) {
				promptExit ();
			}
		}
	}
		
	public void reset() {
		foreach (PlayerActor p in players) {
			p.reset ();
			p.setProfileImageBasic ();
		}
		prepare ();
	}

	/// <summary>
	/// Registers this manager with the room message handler so that incoming packets reach it. The
	/// connector panel is shown when the network manager reports no connection.
	/// </summary>
	public void prepare() {
		roomComm.msgHandler.setPlayManager (this);


		if (!roomComm.netManager.is_connected()) {
			connector.SetActive (true);
		}
		nowDoing = CommOptions.PlayPhase.Preparing;
		for (int i = 0;i < players.Length;  i++) {
			players[i].SetDealer(false);
		}
		// Replaces the card buffer with a fresh zeroed array.
		cardBuffer = new int[3];
	}

	public void resetAll() {
		// 딜러 3승 등으로 게임판을 리셋할 때
		// prepare 에서 더 바뀌는 요소만 남김
		// mainDesk 리셋
		// 베팅 메시지 창
		// wait marker 와 자동 체크표시
		// 모든 코루틴
		// 카운티아 취소하는  코드들

		prepare ();
		removeAllPlayerCards ();
		// Drops every pending Invoke and coroutine, including drawingAniCheck, openDrawChoice and
		// lock_checking, so nothing scheduled in the discarded round fires afterwards.
		CancelInvoke ();
		StopAllCoroutines ();
		meWin.hideResult ();
		betView.Off ();
		choiceView.Off ();
		dealerChoiceView.Off ();
		handCheckView.gameObject.SetActive (false);
		handCheckOpened.gameObject.SetActive (false);

	}

	/// <summary>
	/// Parses the chat format: character 0 is the seat digit, character 1 is the type, 't' for
	/// text, which starts at character 4, or 'e' for an emoticon. Text is shown on the seat and
	/// forwarded to the chat log with the player's name.
	/// </summary>
	public void outChat(string chat) {
		string seatStr = chat.Substring (0, 4);
		int seat = int.Parse (seatStr.Substring (0, 1));

		string textType = seatStr.Substring (1, 1);

		if (textType == "t") {
			string message = chat.Substring (4);
			players [MappedIndex(seat)].sayChat (message);
			chatComm.outChat ((players [MappedIndex(seat)].playerName + " : " + message));
		}
		if (textType == "e") {
			// The two digits after the type give the emoticon number offset by 10; for example
			// "3e12" makes seat 3 show emoticon 2.
			int emoticonOrder = int.Parse (seatStr.Substring (2, 2)) - 10;
			players [MappedIndex(seat)].sayEmo (emoticonOrder);
		}
	}

	/// <summary>
	/// Must run before setRoomInfo, because setPlayersInfo builds indexMap from playerSeat.
	/// </summary>
	public void onEnterRoom(int myposition) {
		playerSeat = myposition;
	}

	public void onDisconnected() {
		Debug.Log ("disconnected");
		popup1.setTitle (Lang.Instance.getValue ("NetworkError"));
		popup1.setContent (Lang.Instance.getValue ("Disconnected"));
		// Both the confirm and the cancel buttons go to the lobby without calling disconnect,
		// since the connection is already lost.
		popup1.On(() => {
			ExitToLobby (false, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
		}, () => {
			ExitToLobby (false, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
		});
	}

	public void disconnect() {
		// Removes the handler through setOnDisconnected before disconnecting, so a deliberate
		// disconnect does not go through the disconnect handler.
		roomComm.setOnDisconnected(null);
		roomComm.Disconnect ();
	}

	// ready for exit
	public void ExitToLobby(bool callDisconnect, float ReconnectBlockTime) {
		Debug.Log ("exit to lobby called ..... ");
		if (callDisconnect) {
			disconnect ();
		}
		// Stores the block time in ReconnectionTimeCounter before switching scenes. A reserved
		// exit after the dealer result passes the short value; the other paths pass the long one.
		ReconnectionTimeCounter.timeLeft = ReconnectBlockTime;
		GameManager.Instance.ToLobby ();
	}

	public void ExitNow(){
		ExitToLobby (true, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
	}

	/// <summary>
	/// Marks the local player as a spectator (or not) and shows or hides the wait panel to match.
	/// </summary>
	public void setWaiting(bool waiting) {
		isWaitingForGameEnd = waiting;
		playerMe.nonPlaying = waiting;
		panel_wait.SetActive (waiting);
	}

	public void showWaitingUserMessage(bool show) {
		panel_waitUser.SetActive (show);
		if (show) {
			// While the waiting-for-users panel is shown, the dealer's scheduled start and
			// next-game requests are cancelled, so a round cannot start with too few players.
			CancelInvoke ("sendStartGame");
			CancelInvoke ("sendNextGame");
		}
	}

	public void setWarningCount(int count) {
		Debug.Log ("-- warning count -- " + count);
		warningCount = count;
		// Only counts 1 to 3 show a round message; any other value is stored silently.
		switch (warningCount) {
		case 1:
			phaseMsgView.On(Lang.Instance.getValue("FirstRound"));
			break;
		case 2:
			phaseMsgView.On (Lang.Instance.getValue ("SecondRound"));
			break;
		case 3:
			phaseMsgView.On (Lang.Instance.getValue ("ThirdRound"));
			break;
		}
	}

	/// <summary>
	/// MiniJSON returns integers as long, hence the (int)(long) casts here and throughout. A join
	/// with the local player's own uid leaves that actor untouched.
	/// </summary>
	public void OnEnterNewUser(string info) {
		Dictionary<string, object> dict = Json.Deserialize (info) as Dictionary<string, object>;
		int seat = (int)(long)dict ["user_position"];
		string uid = dict ["user_uid"] as string;
		string uname = dict ["user_name"] as string;
		long umoney = (long)dict ["coin"];

		int actorindex = MappedIndex(seat);
		if (uid != playerMeId) {
			players [actorindex].reset();
			players [actorindex].setPlayerInfo (uid, uname, seat, actorindex, umoney);
			players [actorindex].setProfileImage ();
        }
		countPlayingUser ();
	}

	public void OnExitUser(string info) {
		Dictionary<string, object> dict = Json.Deserialize (info) as Dictionary<string, object>;
		int seat = (int)(long)dict ["user_position"];

		int actorindex = MappedIndex(seat);
		players [actorindex].reset ();
		players [actorindex].setProfileImageBasic ();
		countPlayingUser ();
	}

	public void setRoomInfo(string roomInfoData) {
		Debug.Log ("set room info : " + roomInfoData);
		Dictionary<string,object> roomInfo = Json.Deserialize (roomInfoData) as Dictionary<string, object>;

		// tab_std is the starting table bet, tab the dealer's current bet, dea_po the dealer seat
		// and war_co the warning count.
		tableBetStarting = ((int)(long)roomInfo ["tab_std"]);
		dealerBet = ((int)(long)roomInfo ["tab"]);
		dealerSeat = ((int)(long)roomInfo ["dea_po"]);
		warningCount = ((int)(long)roomInfo ["war_co"]);

		List<object> users = roomInfo ["players"] as List<object>;

		setPlayersInfo (users);
	}

	public void setPlayersInfo(List<object> playersList) {
		// Rotates seats so that playerSeat maps to actor 7. Example: playerSeat 2 gives gap 5, so
		// seat 2 maps to 7, seat 3 to 0 and seat 1 to 6.
		int gap = 7 - playerSeat;
		for (int i = 0; i < 8; i++) {
			indexMap [i] = (i + gap) % 8;
		}
		// Starts with all eight actors and removes each occupied one; whatever remains is reset to
		// an empty seat below.
		List<int> emptyActors = new List<int> ();

		for (int i = 0; i < 8; i++) {
			emptyActors.Add (i);
		}

		foreach (var p in playersList) {
			Dictionary<string, object> dict = (Dictionary<string, object>)p;
			string uid = dict ["uid"] as string;
			string name = dict ["name"] as string;
			int index = (int)(long) dict ["pos"];
			long money = (long)dict ["coin"];
			bool dealer = (bool) dict ["is_d"];
			bool wait = (bool) dict ["wait"];

			int actorindex = MappedIndex(index);
            players[actorindex].setPlayerInfo(uid, name, index, actorindex, money);
			
			players [actorindex].SetDealer (dealer);
			players [actorindex].nonPlaying = wait;
			players [actorindex].setProfileImage ();
			emptyActors.Remove (actorindex);
		}

		foreach (int emp in emptyActors) {
			players [emp].reset ();
			players [emp].setProfileImageBasic ();
		}

		countPlayingUser ();
	}

	public void countPlayingUser() {
		int playingUser = 0;
		int seatTaken = 0;
		foreach (PlayerActor p in players) {
			if (p.imPlaying)
				playingUser++;
			if (!p.emptySeat)
				seatTaken++;
		}
		playingUserCount = playingUser;

		// The waiting message appears only when both the playing count and the occupied seats are
		// below 2; for example one seated player shows it, while two seated but not yet playing
		// players do not.
		showWaitingUserMessage(playingUserCount < 2 && seatTaken < 2);
	}

	public void callStartGame(float delayTime) {
		if (sentGamestart) {
			return;
		}
		// Only the dealer's client sends start requests. With a 1 in 50 chance it asks for a
		// jackpot instead of scheduling sendStartGame, and any earlier scheduled start is
		// cancelled first.
		if (playerSeat == dealerSeat) {
			CancelInvoke ("sendStartGame");
			if (JackpotTime()) {
				roomComm.Send(LormeTec.PROTOCOL.REQ_JACKPOT);
			}
			else Invoke ("sendStartGame", delayTime);
		}

        // Every client refreshes the jackpot display, whether or not it is the dealer.
        JackpotValueUpdater ju = GameObject.Find("JackpotView").GetComponent<JackpotValueUpdater>();
        ju.updateJackpotValueNow();


    }

	void sendStartGame() {
		roomComm.sendStartGame ();
	}

	public void onWaitNextGame() {
		callNextGame (3);
	}

	public void callNextGame(float delayTime) {

		// Only the dealer's client schedules the next-game request; on other clients this does
		// nothing.
		if (playerSeat == dealerSeat) {
			if (debugview.view != null) {
				debugview.view.put ("****** call next game 에서 send next game 인보크함 (딜러임)"
					+ delayTime + "초후");
			}
			Invoke ("sendNextGame", delayTime);
		}
	}

	void sendNextGame() {
		if (debugview.view != null) {
			debugview.view.put ("****** send next game 호출됨 / room comm 에서 send Next Game 패킷 보냄 + on starting new round 호출함");
		}
		roomComm.sendNextGame ();
	}

	public void OnStartingNewRound() {
		phaseMsgView.On (Lang.Instance.getValue ("NewRound"));
		setWaiting (false);

		if (debugview.view != null) {
			debugview.view.put ("****** on starting new round 에서 procced next game 과 send game done 을 캔슬함");
		}
		// Cancels any leftover settlement steps from the previous round, so they cannot run after
		// the new round has begun.
		CancelInvoke ("proccedNextGame");
		CancelInvoke ("sendGameDone");
		// The dealer may choose again this round until dealerChoiceDone clears this.
		dealerHasChoice = true;

		setMainDeckFree ();
		playerReadyForNextRound ();

	}
		

	public void playerReadyForNextRound() {
		foreach (PlayerActor p in players) {
			// 대기 배팅을 한 사람이 초대 시작 직전에 들어옴
			if (!p.emptySeat && p.nonPlaying) {
				p.nonPlaying = false;
			}
			p.auto = false;
			p.multiplier = 1;
			p.catched = false;
			p.catchedMultiple = 1; // 잡힌 배수는 다를 수 있으므로 따로 저장 (multiple)
			p.cleanView ();
		}
		countPlayingUser ();
	}

	public void setTablebetView(int tablebet) {
		dealerBet = tablebet;
		playerDealer.setBet(tablebet);
	}

	public void setDealer(int dealerIndex) {
		dealerSeat = dealerIndex;
		Debug.Log ("setDealer 에서 딜러설정 =" + dealerSeat);
		for (int i = 0; i < players.Length; i++) {
			players[i].SetDealer (players [i].seatIndex == dealerSeat);
		}
	}

	/// <summary>
	/// Every client deducts the starting table bet from the dealer's displayed money, but only the
	/// dealer's client reports the bet to the server.
	/// </summary>
	public void startDealerBet() {
		dealerBet = tableBetStarting;
		playerDealer.money -= dealerBet;

		// 딜러에게만 세팅완료 보냄
		if (playerSeat == dealerSeat) {
			Debug.Log ("+++++ start dealer bet 에서 room comm 으로 딜러베팅함 " + dealerBet);
			roomComm.sendDealerBet(dealerBet);
		}
	}

	public void setBetMinMax() {
		// Clamps money stored as a long into an int, so that Mathf.Min below works on ints.
		int myMoney = playerMe.money > int.MaxValue ? int.MaxValue : (int)playerMe.money;
		// 딜러의 소지금이 아닌 베팅금만 남아있다고 생각해야함
		betMin = tableBetStarting / 10;

		// Example: tableBetStarting 1000 gives betMin 100. With dealerBet 5000 and 3000 money,
		// betMax is 3000.
		betMax = Mathf.Min(dealerBet, myMoney);
	}

	public void openBetting() {
		resultShown = false;
		if (isWaitingForGameEnd) {
			return;
		}

		setBetMinMax ();

		// Every playing actor shows a betting wait marker. Only a playing non-dealer local player
		// gets the bet view, whose timer calls confirmBetting when it runs out.
		int time = CommOptions.ServerDefine.WaitTime_Betting;
		foreach (PlayerActor p in players) {
			if (p.imPlaying) {
				p.startBettingWait (time);
			}
		}
		if (!playerMe.dealer && playerMe.imPlaying == true) {
			betView.On (betMin, betMax);
			betView.startTimer (time, confirmBetting);
			if (botPlaying) {
				Invoke ("botPlay_bet", 3.0f);
			}
		}
	}

	public void confirmBetting() {
		// Cancels a pending bot bet, so a manual confirm and the bot cannot both send a bet.
		CancelInvoke ("botPlay_bet");

		if (playerMe.imPlaying) {
			currentBetting = betView.currentValue;
			playerMe.setBet(currentBetting, true);
			betView.Off ();
			roomComm.sendPlayerBet (currentBetting);
		}

		// 카드 번호 오류 방지
		emptyCardBuffer();

	}

	public void setPlayerBettingView(string accountid, int betSize) {
		Debug.Log (accountid + " /// 가 베팅함 " + betSize);
		PlayerActor p = playerWho (accountid);
		if (p == null) {
			Debug.LogError ("플레이어 정보 불일치.");
			return;
		}
		p.setBet(betSize,true);
		// Money is lowered here by the bet for each reported bet, including the local player's
		// echoed bet.
		p.money -= betSize;
	}


	public void setMainDeckFree() {
		// The deck is emptied and then refilled with a fixed set of card values for the round.
		mainDeck.setEmpty ();
		mainDeck.set (new int[]{ 11,12,13,14 } );
	}

	public void waitForCardCall(int waitingCardOrder) {
		// Card 0 clears the buffer before it is requested; each request is sent after 0.2 s. Card
		// 2 is not requested here but by callThirdCard.
		if (waitingCardOrder == 0) {
			emptyCardBuffer();
			Invoke ("callCard0", 0.2f);
		}
		if (waitingCardOrder == 1) {
			Invoke ("callCard1", 0.2f);
		}
	}

	/// <summary>
	/// Each card request is skipped when the local player is not playing.
	/// </summary>
	public void callCard0() {
		if (! playerMe.imPlaying) {
			return;
		}
		roomComm.requestCard(0);
	}
	public void callCard1() {
		if (! playerMe.imPlaying) {
			return;
		}
		roomComm.requestCard(1);
	}
	public void callCard2() {
		if (! playerMe.imPlaying) {
			return;
		}
		roomComm.requestCard (2);
	}

	public void cardSent(int sentCardOrder, string shape, int number) {
		// A number of 0 means no card came. It ends the dealer's choice: the dealer's client sends
		// its turn end, and other clients acknowledge card 2.
		if (number == 0) {
			dealerChoiceDone ();
			if (playerSeat == dealerSeat) {
				Invoke ("sendDealerTurnEnd", 0.2f);
			} else {
				Invoke ("sendCardDone2", 0.2f);
			}
			return;
		}
		
		// The card is stored by its order, so cards 0 and 1 are both in the buffer before
		// drawCards and ShowCards read them.
		cardBuffer[sentCardOrder] = CardDefine.Converter.getCardIntFromServerdata(shape, number);

		// Card 0 only resets the dealer-auto flag and is acknowledged. Card 1 starts the deal
		// animation, and card 2 plays the third-card flow.
		if (sentCardOrder == 0) {
			// 체크했다가 다시 시작 될 때를 위해 false 로 초기화
			CheckedDealerAuto = false;
			Invoke ("sendCardDone0", 0.2f);
		}
		if (sentCardOrder == 1) {
			drawCards ();
		}
		if (sentCardOrder == 2) {
			// 1, 2번 카드는 ShowCards 안에서 해결해줌
			playerMe.setDeck (cardBuffer, true);

			// The dealer's third card also shows the auto mark and ends the dealer's turn. A
			// non-dealer only acknowledges card 2.
			if (playerSeat == dealerSeat) {
				playerMe.StartThirdCardDrawAniMe (0, () => {
					handCheckView2.setCards(playerMe.myCards.Pick(2), playerMe.myCards.Pick(0), playerMe.myCards.Pick(1));
					handCheckView2.gameObject.SetActive(true);
					handCheckView2.openHand(null , () => {
						playerMe.judgeScores();
						playerMe.showAutoMark(true);
						playerMe.showScoreMultiMark(true);

						playerMe.onThirdCardDone();
						dealerChoiceDone();
						sendDealerTurnEnd();
						handCheckView2.gameObject.SetActive(false);
					});
				});

			} else {
				playerMe.StartThirdCardDrawAniMe (0, () =>{
					handCheckView2.setCards(playerMe.myCards.Pick(2), playerMe.myCards.Pick(0), playerMe.myCards.Pick(1));
					handCheckView2.gameObject.SetActive(true);
					handCheckView2.openHand(null , () => {
						Debug.Log("세번재 카드를 받았고 third card done 을 보냄.");
						playerMe.judgeScores();
						playerMe.showScoreMultiMark(true);

						playerMe.onThirdCardDone();
						sendCardDone2();
						handCheckView2.gameObject.SetActive(false);
					});
				});
			}
		}
	}
	/// <summary>
	/// Deals two cards to each playing actor, starting left of the dealer, and counts the
	/// animations so that drawingAniCheck knows when they have all finished.
	/// </summary>
	public void drawCards() {
		DrawingAniCounter = 0;
		for (int i = 0; i < 8; i++) {
			int seat = (dealerSeat + i + 1 ) % 8;
			int index = MappedIndex(seat);
			
			if (players [index].imPlaying) {
				
				// Actor 7 is always the local player after the rotation, so only that actor gets
				// the real cards from the buffer; others get placeholder values.
				if (index == 7) { // 딜러가 아닌 나는 뒷장을 그림
					players [index].setDeck (cardBuffer, false);
				} else {
					players [index].setDeck (new int[]{11,11}, false);
				}
				players [index].setCardsMainPosition();
				players [index].closeAllCards();
				players [index].StartDrawAni (0, DrawingAniCounter * 0.2f, false,() => { DrawingAniCounter--;});
				// Second cards start after all first cards. Example with 3 players: the first
				// cards go at 0, 0.2 and 0.4 s and the second cards at 0.6, 0.8 and 1.0 s.
				players [index].StartDrawAni (1, (DrawingAniCounter + playingUserCount) * 0.2f, false, () => {DrawingAniCounter--;});
				DrawingAniCounter++;
			}
		}
		// Two animations were started per actor and each callback decrements once, so doubling
		// makes the counter reach 0 only after all of them have finished.
		DrawingAniCounter *= 2;
		StartCoroutine (drawingAniCheck ());

		// Animation 멈춤버그..?
		Invoke ("AniTimeOut", 5f);
	}
	public void AniTimeOut() {
		Debug.LogError ("animation stuck");
		DrawingAniCounter = 0;
	}

	/// <summary>
	/// Waits for the deal animations, or for the timeout, and then cancels the timeout and shows
	/// the cards.
	/// </summary>
	IEnumerator drawingAniCheck() {
		yield return new WaitUntil( () => DrawingAniCounter <= 0 );
		CancelInvoke ("AniTimeOut");
		ShowCards();
	}

	public void ShowCards(){
		if (debugview.view != null) {
			debugview.view.put ("Show Cards 시작");
		}
		// The frame rate is raised while the hand view animates; ShowCardsEnd sets it back to 30.
		Application.targetFrameRate = 48;

		// 3번째 카드위 있은 유저들 자리 배치
		foreach (PlayerActor p in players) {
			// Actor 7, the local player, is skipped because its hand is shown through
			// handCheckView instead.
			if (p.imPlaying && p.positionInClient != 7) {
				p.setCardsInHandPosition();
			}
		}

		// 내가 안플레이눙이면 아래  진행 불가
		if (playerMe.imPlaying == false) {
			return;
		}

		// 오토 판정
		playerMe.auto = CardDefine.CardInt.isAuto (cardBuffer);

		handCheckView.gameObject.SetActive (true); // setActive를 해줘야 다른 스크립트에서 오브젝트를 컨트롤할 수 있음 iTween 은 그렇지 않은 듯
		handCheckView.setCards (playerMe.myCards.Pick (0),
		                       playerMe.myCards.Pick (1));

		// 나의 자리에 있는 덱을 치워줌
		playerMe.setDeckVisible (false);

		// The dealer's hand opens by itself: an auto hand opens after 5 and then shows the auto
		// popup, any other hand opens after 3; both then close through ShowCardsEnd. A non-dealer
		// goes on to openDrawChoice.
		if (playerMe.dealer) {
			// 나는 딜러임.

			if (playerMe.auto) {
				if (debugview.view != null) {
					debugview.view.put ("나는 오토임. 자동으로 카드를 펼거임");
				}
				handCheckView.callbackOnOpenDone = () => {
					if (debugview.view != null) {
						debugview.view.put ("카드가 펼쳐졌고 (1). 팝업마크를 띄우고 카드를 집어넣을거임.");
					}
					popupAuto.On (1f, () => {
						ShowCardsEnd (null);
					},1);
				};
				handCheckView.showUp (() => { // 패가 올라오고 나가는 애니메이션이 끝났을 때

					if (debugview.view != null) {
						debugview.view.put ("카드가 5초후 펼쳐질 것임. (2)");
					}
					handCheckView.openHandDelayed (5, null);
				});
			} else {
				if (debugview.view != null) {
					debugview.view.put ("나는 오토가 아님.");
				}
				handCheckView.showUp (() => { // 패가 올라오고 나가는 애니메이션이 끝났을 때
					handCheckView.openHandDelayed (3, () => {
						if (debugview.view != null) {
							debugview.view.put ("카드를 펼침. (3) 펼쳤으니 다시 접을거임.");
						}
						ShowCardsEnd (null);
					});
				});
			}
		} else {
			// 딜러가 아님
			if (debugview.view != null) {
				debugview.view.put ("나는 일반유저임. 카드애니메이션 시작함.");
			}
			handCheckView.showUp (() => { // 패가 올라오고 나가는 애니메이션이 끝났을 때
				StartCoroutine (openDrawChoice ());
			});
		}
		// Card 1 is acknowledged whatever the role, but only when the local player is playing,
		// because of the return above.
		Invoke ("sendCardDone1", 0.1f);
		foreach (PlayerActor p in players) {
			if (p.imPlaying && p.seatIndex != playerSeat && ! p.dealer) {
				p.startWaitMarker (CommOptions.ServerDefine.WaitTime_PlayerChoiceOther, null);
			}
		}
	}

	void sendCardDone0() {
		roomComm.sendCardDone (0);
	}

	void sendCardDone1() {
		roomComm.sendCardDone (1);
	}
	void sendCardDone2() {
		roomComm.sendCardDone (2);
	}
	/// <summary>
	/// Runs a non-dealer's third-card decision. It waits until the dealer's auto status is known,
	/// works out a forced outcome, runs the choice countdown and waits for the hand to open, then
	/// applies either the forced outcome or the player's choice.
	/// </summary>
	IEnumerator openDrawChoice() {
		if (debugview.view != null) {
			debugview.view.put ("카드 펼침 애니메이션 코루틴 시작. 딜러의 오토여부 기다리는중");
		}
		yield return new WaitUntil (() => CheckedDealerAuto);
		if (debugview.view != null) {
			debugview.view.put ("딜러 오토여부 왔음 : " + playerDealer.auto);
		}
		// 0 means a free choice, 1 means the dealer is auto and the player checks, 2 means the
		// player is auto and checks after a popup, and 3 means a forced draw.
		int forcedChoice = 0;

		if (playerDealer.auto) {
			forcedChoice = 1;

		} else if (playerMe.auto) {
			forcedChoice = 2;

		} else {
			int sumSKM = CardDefine.CardInt.getSumSKM (cardBuffer);

			if (sumSKM <= 3) {
				// A sum of 3 or less forces a draw, except a sum of exactly 3 with multiplier 2,
				// which keeps the free choice. Example: a sum of 2 gives 3, and a sum of 3 with
				// multiplier 2 gives 0.
				if (! (sumSKM == 3 && CardDefine.CardInt.getMultiplier(cardBuffer) == 2)) {
					forcedChoice = 3;
				} else {
					forcedChoice = 0;
				}
			} else {
				forcedChoice = 0;
			} 
		}

		if (debugview.view != null) {
			debugview.view.put ("강제 룰 조건검사 결과 : " + forcedChoice);
		}

		bool isTimeUp = false;


		// For bot play, the timer event built with 4 opens the hand without waiting for the
		// player.
		CountDownTimer.CountDownTimerEvent[] actions = new CountDownTimer.CountDownTimerEvent[] {
			new CountDownTimer.CountDownTimerEvent(4, () => {
				if (debugview.view != null) {
					debugview.view.put ("봇플레이 실행 : 카드 펼치기");
				}
				handCheckView.openHand(null);
			})
		};


		// When the countdown ends it opens the hand and sets isTimeUp, which the final wait below
		// depends on.
		choiceView.On (CommOptions.ServerDefine.WaitTime_PlayerChoice, () => {
				if (debugview.view != null) {
					debugview.view.put ("초이스 카운트다운 끝. 카드펼침.");
				}
				handCheckView.openHand(null);
				isTimeUp = true;
		}, botPlaying ? actions : null);

		if (debugview.view != null) {
			debugview.view.put ("카드 펼치기 애니메이션 끝나기를 기다림.");
		}
		// Nothing is decided until the hand's opening animation has finished, whether it was
		// started by the player, the bot or the timeout.
		yield return new WaitUntil(()=> handCheckView.openDone == true);
		if (debugview.view != null) {
			debugview.view.put ("카드 펼치기 애니메이션이 끝남.");
		}

		if (forcedChoice > 0) {
			// 강제 룰 선택임
			if (debugview.view != null) {
				debugview.view.put ("강제 선택룰 애니메이션 진행하기전 1초 쉼");
			}
			yield return new WaitForSeconds(1);
			switch (forcedChoice) {
			case 1: // 딜러 오토
				if (debugview.view != null) {
					debugview.view.put ("강제 선택룰 딜러가 오토라서 체크함 : 1");
				}
				checkThirdCard ();
				phaseMsgView.On("DEALER IS AUTO");
				Debug.Log ("딜러가 오토이므로 선택지를 열지않고 강제 체크.");
				break;
			case 2: // 내가 오토
				if (debugview.view != null) {
					debugview.view.put ("강제 선택룰 내가 오토라서 체크함  : 2");
				}
				popupAuto.On (checkThirdCard, 0);
				Debug.Log ("내가 오토이므로 선택지를 열지않고 강제 체크.");
				break;
			case 3: // 합(킹편3)
				if (debugview.view != null) {
					debugview.view.put ("강제 선택룰 합 3이하 드로우. : 3");
				}
				callThirdCard ();
				Debug.Log ("합 3이하라서 선택지를 열지않고 강제 드로우");
				break;
			}
			// A forced outcome ends the coroutine here, so the countdown wait below never applies
			// to it.
			yield break;
		}

		if (forcedChoice == 0) { // 강제 룰 선택이 아니면
			if (debugview.view != null) {
				debugview.view.put ("강제 선택이 아니라서 선택지를 오픈함");
			}

			// Both choices are unlocked, and a bot decides after 2 s through botPlay_draw.
			choiceView.unblockChoice(true,true);
			if (botPlaying) {
			if (debugview.view != null) {
				debugview.view.put ("봇플레이 인1보크함");
			}
			Invoke ("botPlay_draw", 2.0f);
		}
		}
		if (debugview.view != null) {
			debugview.view.put ("카운트다운이 끝나기를 기다림");
		}
		// If the countdown runs out, the player checks by default.
		yield return new WaitUntil (() => isTimeUp);
		if (debugview.view != null) {
			debugview.view.put ("카운트다운이 끝남. 그냥 체크함");
		}
		checkThirdCard ();
	}

	/// <summary>
	/// Releases openDrawChoice on every client. It also records the dealer's auto status, which
	/// both openDrawChoice and openDealerChoice read.
	/// </summary>
	public void OnDealerAuto(bool dealerIsAuto) {
		CheckedDealerAuto = true;
		playerDealer.auto = dealerIsAuto;
		if (playerMe.dealer) { // 내가 딜러일 때
			return;
		} 
	}

	/// <summary>
	/// Closes the hand first and requests card 2 only after the close animation, which ShowCardsEnd
	/// skips when the local player is not playing.
	/// </summary>
	public void callThirdCard() {
		if (debugview.view != null) {
			debugview.view.put ("드로우 선택함 (일반유저)");
		}
		CancelInvoke ("botPlay_draw");
		ShowCardsEnd (() => {
			roomComm.requestCard (2);
		});
		choiceView.Off ();
	}

	/// <summary>
	/// Checking sends the third-card check once the hand has closed.
	/// </summary>
	public void checkThirdCard() {
		if (debugview.view != null) {
			debugview.view.put ("체크선택함 (일반유저)");
		}
		CancelInvoke ("botPlay_draw");
		choiceView.Off ();
		ShowCardsEnd (roomComm.sendThirdCardCheck);
	}

	/// <summary>
	/// Plays the third-card animation for every playing actor except the local player, one second
	/// apart, starting left of the dealer.
	/// </summary>
	public void drawThirdCardAni() {
		if (debugview.view != null) {
			debugview.view.put ("세번재카드 드로우 애니를 시작함");
		}
		float stepTime = 1.0f;
		int drawOrderCounter = 0;
		for (int i = 0; i < 8; i++) {
			int seat = (dealerSeat + i + 1) % 8;
			
			// 카드를 주지 않은 유저는 (자신)  제외
			int index = MappedIndex(seat);
			if (players [index].imPlaying && seat != playerSeat) 
			{
				players[index].setCardsInHandPositionNoAni(); // 딜러가 펼치는 카드는 그대로 둬야 함
				players [index].StartThirdCardDrawAni (drawOrderCounter * stepTime + 0.05f);
				players[index].stopWaitingMarker();
				drawOrderCounter++;
			}
		}

		if (playerSeat == dealerSeat) {
			// The dealer reports ready once all animations are done. Example: 3 other players get
			// 3 × 1 + 1 = 4 s.
			Invoke ("sendDealerChoiceReady", drawOrderCounter * stepTime + 1f);
		}
	}

	public void ShowCardsEnd() {
		ShowCardsEnd (null);
	}

	public void ShowCardsEnd(UnityAction onDone) {
		if (debugview.view != null) {
			debugview.view.put ("카드 접기 애니메이션 진행");
		}
		// When the local player is not playing, nothing runs and onDone is never called.
		if (playerMe.imPlaying == false) {
			return;
		}
		handCheckView.closeHand (() => {
			if (debugview.view != null) {
				debugview.view.put ("카드 접기 애니메이션 끝났고 콜백 실행함.");
			}
			playerMe.setDeckVisible (true);
			playerMe.setCardsOpenPosition ();
			handCheckView.gameObject.SetActive (false);
			popupAuto.gameObject.SetActive (false);
			if (onDone != null)
				onDone ();
			Application.targetFrameRate = 30;
		});
	}

	/// <summary>
	/// Receives every player's cards, records each actor's auto and multiplier, and then starts the
	/// third-card animation.
	/// </summary>
	public void setAllUserCards(string allCardData) {
		// 다른사람 카드받고 오토판단하고 펼쳐줌
		if (debugview.view != null) {
			debugview.view.put ("올카드 받음");
		}
		Debug.Log (allCardData);
		Dictionary<string, object> dict = Json.Deserialize (allCardData) as Dictionary<string, object>;
		List<object> cardDatas = dict ["data"] as List<object>;

		foreach (var c in cardDatas) {
			int[] cards = new int[3];
			Dictionary<string, object> userDict = c as Dictionary<string,object>;
			int seat = (int)(long)userDict["user_position"];
			string uid = userDict ["user_uid"] as string;
			bool dealer = (bool) userDict ["is_dealer"];
			List<object> userCards = userDict ["cards"] as List<object>;
			int cardorder  = 0;
			foreach(var card in userCards) {
				Dictionary<string,object> cardInfo = card as Dictionary<string,object>;
				// Cards are stored in arrival order, so the list must hold at most three entries
				// to fit the array.
				cards[cardorder++] = CardDefine.Converter.getCardIntFromServerdata(cardInfo["card_pa"] as string,(int)(long)cardInfo["card_va"]);
			}
			int actorindex = MappedIndex(seat);
			players [actorindex].setDeck (cards, true);
			players [actorindex].auto = CardDefine.CardInt.isAuto (cards);
			if (players [actorindex].auto) {
				Debug.Log (seat + " 플레이어는 auto임");
			}
			int multiplier = CardDefine.CardInt.getMultiplier(cards);
			players [actorindex].multiplier = multiplier;
			if (multiplier > 1) {
				Debug.Log (seat + " 플레이어 배수 " + multiplier);
			}

			// An auto dealer loses the choice step, so openDealerChoice will only send the turn
			// end.
			if (players [actorindex].auto && dealer) {
				dealerChoiceDone();
			}
		}

		drawThirdCardAni ();
	}

	public void sendDealerChoiceReady() {
		roomComm.sendDealerChoiceReady ();
	}

	/// <summary>
	/// On the dealer's client this forces a draw, opens the choice view, or ends the turn. On other
	/// clients it shows the dealer's wait marker.
	/// </summary>
	public void openDealerChoice() {
		if (debugview.view != null) {
			debugview.view.put ("딜러 초이스 오픈 현재 dealerHasChoice " + dealerHasChoice);
		}
		if (playerSeat == dealerSeat) {
			if (dealerHasChoice) {
				// Uses the same forced-draw rule as openDrawChoice, applied to the dealer's own
				// cards.
				int sumSKM = CardDefine.CardInt.getSumSKM (cardBuffer);
				if ( sumSKM <= 3) { // 3 이하 자동 드로우
					if (! (sumSKM == 3 && CardDefine.CardInt.getMultiplier(cardBuffer) == 2)) {
						if (debugview.view != null) {
							debugview.view.put ("딜러 카드 3이하라서 강제 드로우함");
						}
						roomComm.sendDealerChoice (LormeTec.PROTOCOL.DEALER_CALL_THIRD_CARD);
						return; // 바로 강제드로우
					}
				}
				
				// Catch buttons follow each actor's catchable flag only with more than two
				// players; with two players every catch button stays disabled.
				if (playingUserCount > 2) {
					for(int i=0;i<players.Length;i++) {
						bool select =  players[i].catchable;
						dealerChoiceView.setCatchButtonEnabled(i, select);
					}
				} else {// 2명
					for(int i=0;i<players.Length;i++) {
						dealerChoiceView.setCatchButtonEnabled(i, false);
					}
				}
				if (debugview.view != null) {
					debugview.view.put ("딜러 선택지를 염");
				}
				// The choice time depends on the number of players, and dealerChoiceCheck runs
				// when it expires.
				dealerChoiceView.On (CommOptions.ServerDefine.WaitTime_DealerChoice(playingUserCount), dealerChoiceCheck);

				handCheckOpened.setCards (playerMe.myCards.Pick (0),
				                         playerMe.myCards.Pick (1));
				handCheckOpened.gameObject.SetActive (true);
				playerDealer.setDeckVisible (false);


				if (botPlaying) {
					if (debugview.view != null) {
						debugview.view.put ("봇플레이 딜러턴");
					}
					Invoke ("botPlay_dealer", 3.0f);
				}

			} else {
				if (debugview.view != null) {
					debugview.view.put ("딜러 선택 false dealer turn end 보냄");
				}
				sendDealerTurnEnd();
			}
		} else {
			if (debugview.view != null) {
				debugview.view.put ("딜러가 아니라서 딜러 선택을 기다림");
			}
			playerDealer.startWaitMarker (CommOptions.ServerDefine.WaitTime_DealerChoiceOther (playingUserCount), null);
			// The waiting message is shown only when the dealer is not auto.
			if (!playerDealer.auto)
				phaseMsgView.On (Lang.Instance.getValue ("WaitingChoice"));
		}
	}

	public void dealerChoiceDone() {
		if (debugview.view != null) {
			debugview.view.put ("딜러는 더이상 선택권이 없음");
		}
		dealerHasChoice = false;
	}

	public  void sendDealerTurnEnd() {
		if (debugview.view != null) {
			debugview.view.put ("딜러의 선택이 끝났음");
		}
		dealerChoiceView.Off ();
		handCheckOpened.gameObject.SetActive (false);
		roomComm.sendDealerChoice (LormeTec.PROTOCOL.DEALER_TURN_DONE);
	}
		
	/// <summary>
	/// Takes an index into players, not a server seat. It sends that actor's seatIndex and records
	/// the catch with the dealer's current multiplier, which settlement later uses. It does nothing
	/// when the target is not playing.
	/// </summary>
	public void dealerChoiceCatch(int targetPlayerInGameIndex) {
		if (players [targetPlayerInGameIndex].imPlaying) {
			int targetSeatIndex = players [targetPlayerInGameIndex].seatIndex;
			// 0 은 1번자리
			roomComm.sendDealerChoiceCatch (targetSeatIndex);
			// 잡힌사람 잡힘 표시 하고 딜러 초이스 닫음
			players[targetPlayerInGameIndex].catched = true;
			players [targetPlayerInGameIndex].catchedMultiple = playerDealer.multiplier;
			dealerChoiceView.Off ();
			handCheckOpened.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Closes the dealer's choice, shows the hand view so it can close, and reports the check only
	/// after the close animation.
	/// </summary>
	public void dealerChoiceCheck() {
		if (debugview.view != null) {
			debugview.view.put ("딜러 가 체크를 선택함");
		}
		CancelInvoke ("botPlay_dealer");

		dealerChoiceView.Off ();
		handCheckOpened.gameObject.SetActive (false);
		handCheckView.gameObject.SetActive (true);
		ShowCardsEnd (() => {
			handCheckOpened.gameObject.SetActive (false);
			roomComm.sendDealerChoice (LormeTec.PROTOCOL.DEALER_CHECK_THIRD_CARD);
		});
	}
	public void dealerChoiceDraw() {
		if (debugview.view != null) {
			debugview.view.put ("딜러 가 드로우를 선택함");
		}
		CancelInvoke ("botPlay_dealer");
		dealerChoiceView.Off ();
		
		handCheckOpened.gameObject.SetActive (false);
		handCheckView.gameObject.SetActive (true);

		ShowCardsEnd (() => {
			handCheckOpened.gameObject.SetActive (false);
			roomComm.sendDealerChoice (LormeTec.PROTOCOL.DEALER_CALL_THIRD_CARD);
			
		});
	}

	public void showMeWin(bool show, bool win) {
		if (show) {
			meWin.showResult (win);
		} else {
			meWin.hideResult ();
		}
	}

	public void proccessResult(string resultRowData) {
		// Returns at once if this round was already settled.
		if (resultShown) {
			return;
		}
		resultShown = true;
		playerDealer.stopWaitingMarker();

		Debug.Log ("game result : " + resultRowData);
		Dictionary<string, object> dict = Json.Deserialize (resultRowData) as Dictionary<string, object>;
		List<object> playersResult = dict ["user"] as List<object>;
		Dictionary<string, object> dealerResult = dict ["dealer"] as Dictionary<string, object>;


		foreach (var playersData in playersResult) {

			Dictionary<string, object> playerResult = playersData as Dictionary<string, object>;
			string uid = playerResult ["uid"] as string;
			int seat = (int)(long)playerResult ["seat"];
			string result = playerResult ["result"] as string;
			int betsize = (int)(long)playerResult ["bet"];
			long money = (long)playerResult ["money"];
			int[] finalCards = new int[3];

			List<object> cards = playerResult ["card"] as List<object>;
			int cardsIndex = 0;
			foreach (var card in cards) {
				
				int cardInt = (int)(long)card;

				finalCards[cardsIndex] = cardInt;
				cardsIndex++;
			}



			PlayerActor p = players [MappedIndex(seat)];
			if (p.playerId != uid) {
				Debug.Log ("!!!!!! 플레이어 정보 불일치 !!!!!!! " + uid);
			}

			p.betSize = betsize;
			p.ResultMoneyBuffer = money;

			p.setDeck (finalCards, true);
			// Final cards face up only for the local player, auto hands and caught hands; the
			// others stay in the hand position.
			if (seat == playerSeat || p.auto || p.catched) {
				p.setCardsOpenPosition ();
			} else {
				p.setCardsInHandPositionNoAni ();
			}


			bool win = (result == "win") ? true : false;
			p.win = win;
		}

		// 딜러 정보
		int dealerbet = (int)(long)dealerResult ["dealerbet"];
		long dealerMoney = (long)dealerResult ["money"];
		playerDealer.ResultMoneyBuffer = dealerMoney;

		int[] dealerCards = new int[3];
		List<object> cardsDealer = dealerResult ["card"] as List<object>;
		int cardsDealerIndex = 0;
		foreach (var card in cardsDealer) {
			
			int cardInt = (int)(long)card;
			
			dealerCards [cardsDealerIndex] = cardInt;
			cardsDealerIndex++;
		}
		// The dealer's pot for settlement starts from the table bet held before this result. Only
		// then is dealerBet replaced by the server's new value, which the log after settlement
		// compares against.
		playerDealer.winMoneyBuffer = dealerBet;
		dealerBet = dealerbet;

		// Other clients reveal the dealer's cards through the third-card animation and then open
		// them all.
		if (playerSeat != dealerSeat) {
			playerDealer.setDeck (dealerCards, true);
			playerDealer.setCardsInHandPositionNoAni ();
			playerDealer.StartThirdCardDrawAni (0.0f, playerDealer.openAllCards);
		}

		// Collects the actor indices of playing actors; the array is sized by playingUserCount,
		// which must match the imPlaying count.
		int[] playerSeated = new int[playingUserCount];
		int counter = 0;
		foreach (PlayerActor p in players) {
			if (p.imPlaying) {
				playerSeated[counter] = p.positionInClient;
				counter++;
			}
		}

		List<int[]> finalCardsList = new List<int[]>();
		List<int> catchedList = new List<int> ();
		for (int i = 0; i < playerSeated.Length; i++) {
			finalCardsList.Add (players[playerSeated[i]].finalCards);
			if (players [playerSeated [i]].catched)
				catchedList.Add (i);
		}

		// WinMoneyOrder returns positions in finalCardsList; they are turned back into actors
		// through playerSeated.
		int[] winPlaceCards = CardDefine.CardInt.WinMoneyOrder(finalCardsList, catchedList);

		int currentWinPlace = 1;
		// Places are numbered 1, 2, … over non-dealers only, in the order returned, so the dealer
		// never takes a place.
		foreach (int i in winPlaceCards) {
			if (!players[playerSeated [i]].dealer) {
				Debug.Log (playerSeated [i] + " 플레이어 순위 " + currentWinPlace);
				players [playerSeated [i]].winPlace = currentWinPlace;
				currentWinPlace++;
			}
		}
		startResultShow ();
	}

	/// <summary>
	/// Settles in display order: losers first, in actor order, then winners by place. This way the
	/// losers' payments reach the dealer's pot before the winners are paid from it.
	/// </summary>
	public void startResultShow() {
		List<int> combinedIndex = new List<int> ();
		int[] winIndex = new int[]{ -1, -1, -1, -1,
									-1, -1, -1, -1 };

		foreach (PlayerActor p in players) {
			if (p.imPlaying && !p.dealer) {
				if (p.win) {
					// Each winner goes into slot winPlace − 1, so the scan below lists winners in
					// order of place and skips unused slots.
					winIndex [p.winPlace - 1] = p.positionInClient;
				} else {
					combinedIndex.Add (p.positionInClient);
				}

			}
		}
		foreach (int i in winIndex) {
			if (i >= 0)
				combinedIndex.Add (i);
		}
		Debug.Log ("***\t\t      정산을 시작합니다.");
		float delay = 0;
		int counter = 0;
		foreach (int resultIndex in combinedIndex) {
			// Results appear at 2 s, 4 s, 6 s and so on, one per player.
			delay = counter * 2.0f + 2.0f; 

			PlayerActor p = players [resultIndex];
			Debug.Log (string.Format ("{0} : {1}", p.playerName, p.win ? "승" : "패"));

			int result = 0;
			if (p.win) {
				// A winner is paid bet × own multiplier, capped by what is left in the pot.
				// Example: pot 1000, first winner 300 × 2 = 600 leaves 400; a next winner owed 500
				// gets 400 and the pot reaches 0.
				int debt = (p.betSize * p.multiplier);
				int reward = 0; // 딜러가 줄 수 있는 잔고보다 승자의 보상이 더 크면 딜러잔고만큼 줌
				if (playerDealer.winMoneyBuffer >= debt) {
					reward = debt;
				} else if (playerDealer.winMoneyBuffer > 0) {
					reward = playerDealer.winMoneyBuffer;
				} else {
					reward = 0;
				}
				p.winMoneyBuffer = reward;
				playerDealer.winMoneyBuffer -= reward;
				if (playerDealer.winMoneyBuffer < 0) {
					playerDealer.winMoneyBuffer = 0;
				}

				Debug.Log (string.Format("---- ---- 딜러가 {0}에게 패배, -{1} 손실", p.playerName, reward));
				result = -reward;
			} else {
				// A loser owes bet × the dealer's multiplier, or bet × the multiplier recorded at
				// the catch if caught.
				int debt = (p.betSize * playerDealer.multiplier);

				if (p.catched) {
					debt = (p.betSize * p.catchedMultiple);
				}
				// The loss is capped at money plus bet. Example: bet 200, money 100, debt 400
				// gives a loss of 300.
				int loss = (debt > p.money + p.betSize) ? (int)(p.money + p.betSize) : debt;
				p.winMoneyBuffer = loss;
				playerDealer.winMoneyBuffer += loss;
				Debug.Log (string.Format("---- ---- 딜러가 {0}에게 승리, +{1} 획득", p.playerName, loss));
				result = loss;
			}
			p.showResultDelayed (delay);
			playerDealer.ShowDealerResult (delay, result);

			counter++;
		}
		Debug.Log (string.Format("---- ---- 딜러벳 정산 계산값-서버값 : {0} : {1} ({2})", playerDealer.winMoneyBuffer, dealerBet, playerDealer.winMoneyBuffer == dealerBet));
		// Moves to the next game 3 s after the last result; with no one to settle, delay stays 0
		// and this fires at 3 s.
		Invoke ("proccedNextGame", delay + 3.0f);
	}

	/// <summary>
	/// Handles one catch result as soon as it arrives: it marks the caught actor with the result
	/// and the dealer's multiplier, and shows it.
	/// </summary>
	public void proccessResultOne(string result) {
		Debug.Log (result);
		playerDealer.showCatchMark();
		playerDealer.resetWaitingMarker(0f);

		Dictionary<string, object> dict = Json.Deserialize (result) as Dictionary<string, object>;
		int seat = (int)(long)dict ["index"];
		bool win = ("win" == (dict ["result"] as string));

		players [MappedIndex(seat)].win = win;
		players [MappedIndex(seat)].catched = true;
		players [MappedIndex(seat)].catchedMultiple = playerDealer.multiplier;

		if (seat == playerSeat) {
			// The local player sees the caught marker for 1 s before the win or loss view appears.
			StartCoroutine (meCatchedResult (win));
		} else {
			players [MappedIndex(seat)].showCatchedWin();
		}

		if (playerMe.dealer) { // 잡힌사람 승패가지고 내가 딜러이면
			int catchableCount = 0;

			foreach (PlayerActor p in players) {
				if (p.catchable)
					catchableCount++;
			}

			// With no catchable actor left the dealer checks at once; otherwise the choice reopens
			// after 2.5 s so another catch can be made.
			if(catchableCount == 0) {
				dealerChoiceCheck();
			} else {
				Invoke ("openDealerChoice", 2.5f);
			}
		}
	}

	IEnumerator meCatchedResult(bool iswin) {
		playerMe.catchedMarker.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		meWin.showResult (iswin);
	}

	/// <summary>
	/// Finishes the round: it applies the new table bet and dealer money, clears cards and bet
	/// limits, and either leaves for lack of money or reports the round done.
	/// </summary>
	public void proccedNextGame() {
		
		setTablebetView (dealerBet);
		playerDealer.SetDealerResultMoney ();
		meWin.hideResult ();
		removeAllPlayerCards ();
		setBetMinMax ();
		// A non-dealer below the new minimum bet, or anyone with negative money, leaves the game
		// instead of reporting the round done.
		if (!playerMe.dealer && playerMe.money < betMin) {
			OutOfMoney();
			return;
		}
		if (playerMe.money < 0) {
			OutOfMoney();
			return;
		}

		// The 2 s delay can be cancelled by OnStartingNewRound.
		Invoke ("sendGameDone", 2f);
	}

	public void removeAllPlayerCards() {
		foreach (PlayerActor p in players) {
			if (p.imPlaying)
				p.sendAllCardsToDeck ();
			p.cleanView();
		}
	}

	public void sendGameDone() {
		Debug.Log ("!!!   라운드 종료. RESULT_DONE 보냄.");
		Debug.Log ("setting game is going false !!!!");
		sentGamestart = false;
		roomComm.sendResultDone ();
	}

	/// <summary>
	/// Applies the dealer's end-of-round status, then always acknowledges it to the server.
	/// </summary>
	public void proccessDealerResult(string d_result) {
		Debug.Log ("*** *** *** dealer result +++ : " + d_result);
		Dictionary<string, object> dict = Json.Deserialize (d_result) as Dictionary<string, object>;

		string command = dict ["game"] as string;
		int warning = (int)(long)dict ["warring_count"];
		int dealerbet = (int)(long)dict ["table_batting"];
		long money = (long)dict ["dealer_money"];
		setTablebetView (dealerbet);
		playerDealer.money = money;


		switch (command) {
		case "CONTINUE_GAME":
			break;
		case "DEALER_THREE":
			setWarningCount(warning);
			break;
		case "NEW_GAME":
			// On a new game after three warnings, a positive pot is shown as the dealer's
			// winnings.
			if (warningCount == 3 && playerDealer.winMoneyBuffer > 0) {
				dealer3win.setValue(playerDealer.playerName, playerDealer.winMoneyBuffer);
				dealer3win.gameObject.SetActive(true);
			}

			if (playerMe.dealer && playerMe.money < betMin) {
					OutOfMoney();
				}
			break;
		}
		roomComm.Send (LormeTec.PROTOCOL.DEALER_RESULT_DONE);
		// A reserved exit is carried out only after the acknowledgement, and uses the short block
		// time.
		if (exitReserved) {
			ExitToLobby(true, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Short);
		}
	}

	public void OutOfMoney() {
		// Disconnects first, so both popup buttons exit without disconnecting again.
		disconnect ();
		popup1.setTitle ("Game Over");
		popup1.setContent ("You lost all money");
		popup1.On (() => {
			ExitToLobby(false, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
		}, () => {
			ExitToLobby(false, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
		});
	}


	public bool JackpotTime() {
		// Random.Range with ints excludes the upper bound, so the values run from 0 to 49 and this
		// is true 1 time in 50.
		int ran = Random.Range (0, 50);
		if (ran == 0)
			return true;
		return false;
	}

	public void onJackpotWinner(string jackpotWinData) {
		// Wraps the data in an object under "data", so that a top-level array can be deserialized
		// as a dictionary. Example: [..] becomes {"data":[..]}.
		string jackpotJson = "{\"data\":" + jackpotWinData + "}";
		Debug.Log ("jackpot !!!!!!!!!!!!!!!! " + jackpotJson);
		Dictionary<string, object> jackpotDic = Json.Deserialize (jackpotJson) as Dictionary<string, object>;
		List<object> jackpotList = jackpotDic ["data"] as List<object>;
		foreach (var jack in jackpotList) {
			Dictionary<string, object> pjdic = jack as Dictionary<string, object>;
			int pos = (int)(long)pjdic ["pos"];
			long getMoney = (long)pjdic ["get_money"];
			long result = (long)pjdic ["result_money"];
			bool win = (bool)pjdic ["win"];
			// Each winning entry overwrites the view's values, so with several winners the last
			// one listed is shown.
			if (win) {
				PlayerActor winner = players [MappedIndex(pos)];
				jackpotWin.setValues (winner.playerName, winner.getProfileImage (), getMoney);
			}
		}
		// JACKPOT_END is sent 2 s after the show ends.
		jackpotWin.startShow( () => {
			JackpotEnd (2);
		});

	}

	public void JackpotEnd(float delay) {
		Invoke ("sendJackpotEnd", delay);
	}

	public void sendJackpotEnd() {
		roomComm.Send (LormeTec.PROTOCOL.JACKPOT_END);
	}

	public void lock_reset() {
		currentLock = CommOptions.LockingPhase.LOCK;
		passingLock = CommOptions.LockingPhase.LOCK;

	}
	/// <summary>
	/// Each call overwrites passingLock, so any coroutine that is still waiting now compares
	/// against the newest condition. onPass runs once currentLock matches it.
	/// </summary>
	public void lock_try(CommOptions.LockingPhase condition, UnityAction onPass) {
		passingLock = condition;
		StartCoroutine (lock_checking (onPass));
	}

	IEnumerator lock_checking(UnityAction onPass) {
		yield return new WaitUntil (() => currentLock == passingLock) ;
		if (onPass != null)
			onPass ();
	}



	/// <summary>
	/// Sending the app to the background leaves the room and disconnects. Resuming does nothing.
	/// </summary>
	public  void OnApplicationPause(bool paused) {
		if (paused) {
			// home 버튼
			ExitToLobby(true, CommOptions.ServerDefine.WaitTime_ReconnectionBlock_Long);
		}
		else
		{
			// 앱으로 다시 돌아오기
		}
	}

	public void onDebuggingButton() {
		if (logger.activeInHierarchy) {
			logger.SetActive (false);
		} else {
			logger.SetActive(true);
		}
	}

	public void onDebuggingButton2() {
		// The sequence restarts once it is longer than 10 letters, before the next letter is
		// added.
		if (cheatValue.Length > 10)
			cheatValue = string.Empty;
		cheatValue += "L";
	}

	public void onDebuggingButton3() {
		if (cheatValue.Length > 10)
			cheatValue = string.Empty;
		cheatValue += "R";
	}

	/// <summary>
	/// With bot play on, this only turns bot play off. Otherwise a sequence equal to cheatKey turns
	/// it on, and one equal to cheatKey2 shows the debug view, which is hidden first in every case.
	/// </summary>
	public void resetCheat() {
		if (botPlaying) {
			Debug.Log ("bot play disabled ******************");
			botPlaying = false;
			cheatView.SetActive(false);
			return;
		}

		if (cheatValue == cheatKey) {
			Debug.Log ("bot play enabled *****************");
			cheatView.SetActive(true);
			botPlaying = true;
		}


		if (debugView.activeInHierarchy) {
			debugView.SetActive(false);
		}
		if (cheatValue == cheatKey2) {
			debugView.SetActive(true);
		}


		cheatValue = string.Empty;
	}

	/// <summary>
	/// Sets the bet view to its maximum through SendMessage, and then confirms as if the player had
	/// pressed it.
	/// </summary>
	public void botPlay_bet() {
		betView.SendMessage ("setBetMax");
		confirmBetting ();
	}

	/// <summary>
	/// The bot does nothing on an auto hand. Otherwise it checks when the sum is above 4 and draws
	/// on 4 or less.
	/// </summary>
	public void botPlay_draw() {
		if (! playerMe.auto) {
			if (CardDefine.CardInt.getSumSKM (cardBuffer) > 4) {
				checkThirdCard ();
			} else {
				callThirdCard ();
			}
		}
	}

	/// <summary>
	/// Uses the same rule as botPlay_draw, applied to the dealer's choice.
	/// </summary>
	public void botPlay_dealer() {
		if (! playerMe.auto) {
			if (CardDefine.CardInt.getSumSKM (cardBuffer) > 4) {
				dealerChoiceCheck ();
			} else {
				dealerChoiceDraw();
			}
		}
	}

	public void onAutoplay(bool on) {
		botPlaying = on;
		cheatView.SetActive (on);
	}

	public void onLog(bool on) {
		if (on) {
			debugView.SetActive (true);
		} else if (debugView.activeInHierarchy) {
			debugView.SetActive (false);
		}
	}
}
