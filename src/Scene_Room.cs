/*
 * 룸 씬: 게임판(PlayManager 와 여덟 자리), 서버 연결(RoomCommunicator, ConnectHelper, NetKeeper, PingMark),
 * 베팅/드로우/딜러 선택 창, 패 확인 애니메이션, 결과와 잭팟 표시, 채팅과 이모티콘, 메뉴와 친구 초대, 나가기 예약.
 * 스크립트가 찾거나(GameObject.Find) 연결하는 것만 만든다. 엔진 형식의 빈 필드는 엔진이 채운다.
 * 처음에 꺼져 있는 창들은 코드가 켤 때 깨어난다.
 * Builds the room scene's objects: only what the room's scripts look up or bind.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scene_Room
{
	const int Seats = 8;            // PlayManager.players: 서버 자리 0-7, 7 은 나 (indexMap)
	const int CatchButtons = 7;     // DealerChoiceView.catchButtons: 나(7)를 뺀 자리들
	const int Emoticons = 16;       // EmoticonView.emoticons: 이모티콘 번호 (보낼 때 +10, 두 자리)
	const int EmoticonPages = 2;    // EmotiSelect.page / pageButton

	public static void Build()
	{
		Sound();
		Transform canvas = Scenes.Add<Canvas>("Canvas", null).transform;     // UIManager 팝업의 부모

		// 서버 통신: ConnectHelper 가 "RoomCommunicator" 를 찾는다. 웹 요청은 "DBCommunicator" (프로필, 잭팟, 친구)
		DBComm dbComm = Scenes.Add<DBComm>("DBCommunicator", null);
		GameObject communicator = Scenes.Obj("RoomCommunicator", null);
		RoomComm roomComm = communicator.AddComponent<RoomComm>();
		CNetworkManager netManager = communicator.AddComponent<CNetworkManager>();
		RoomMessageHandler handler = communicator.AddComponent<RoomMessageHandler>();
		roomComm.netManager = netManager;
		roomComm.msgHandler = handler;
		netManager.message_receiver = handler;
		handler.roomComm = roomComm;

		// 카드: 카드 프리팹을 만드는 CardBase (Awake 에서 instance) 와 판 가운데 덱
		CardBase cardBase = Scenes.Add<CardBase>("CardBase", null);
		cardBase.emptyCard = Scenes.Item<Card>("Card");
		Transform table = Scenes.Obj("Table", canvas).transform;
		CardDeck mainDeck = Scenes.Add<CardDeck>("MainDeck", table);

		PlayManager play = Scenes.Add<PlayManager>("PlayManager", null);
		play.roomComm = roomComm;
		play.dbComm = dbComm;
		play.mainDeck = mainDeck;

		// 자리들: 자리마다 같은 결과 금액 프리팹과 이모티콘 프리팹을 쓴다
		GameObject winMoney = WinMoneyPrefab();
		GameObject[] emoticons = new GameObject[Emoticons];
		for (int i = 0; i < Emoticons; i++) emoticons[i] = EmoticonPrefab("Emoticon" + i);
		play.players = new PlayerActor[Seats];
		for (int i = 0; i < Seats; i++) play.players[i] = Seat(i, table, mainDeck, winMoney, emoticons);

		// 잭팟 금액 ("JackpotView" 를 PlayManager 가 찾는다)
		JackpotValueUpdater jackpot = Scenes.Add<JackpotValueUpdater>("JackpotView", canvas);

		// 입장 화면과 연결 (PlayManager.connector 는 ConnectHelper 의 오브젝트)
		ConnectHelper connector = Scenes.Add<ConnectHelper>("ConnectHelper", canvas);
		connector.sp_backgroud = Sprites(3);     // 레벨 0-1/99, 2-3, 4-5
		connector.sp_table = Sprites(3);
		play.connector = connector.gameObject;
		handler.connector = connector;
		Scenes.Add<Text>("ServerStatusView", canvas);      // 받은 프로토콜을 보여주는 글자 (찾아서 쓴다)

		PingMark ping = Scenes.Add<Image>("PingMark", canvas).gameObject.AddComponent<PingMark>();
		ping.Icon = Sprites(5);     // 끊김, 나쁨, 보통, 좋음, 아주 좋음
		NetKeeper keeper = Scenes.Add<NetKeeper>("NetKeeper", null);
		keeper.pingmark = ping;
		keeper.playManager = play;
		keeper.roomComm = roomComm;
		handler.netKeeper = keeper;

		// 베팅, 드로우/체크, 딜러 선택 창 (열고 닫는 크기 애니메이션)
		BettingView bet = Window<BettingView>("BettingView", canvas);
		bet.timerView = Scenes.Add<CountDownTimer>("Timer", bet.transform);
		play.betView = bet;

		DrawChoiceView choice = Window<DrawChoiceView>("DrawChoiceView", canvas);
		choice.timerView = Scenes.Add<CountDownTimer>("Timer", choice.transform);
		play.choiceView = choice;

		DealerChoiceView dealerChoice = Window<DealerChoiceView>("DealerChoiceView", canvas);
		dealerChoice.timerView = Scenes.Add<CountDownTimer>("Timer", dealerChoice.transform);
		dealerChoice.catchButtons = new GameObject[CatchButtons];
		for (int i = 0; i < CatchButtons; i++)
			dealerChoice.catchButtons[i] = Scenes.Add<Button>("CatchButton" + i, dealerChoice.transform).gameObject;
		play.dealerChoiceView = dealerChoice;

		// 패 확인: 애니메이션이 끝을 알리는 이벤트를 PlayManager 가 기다린다
		play.handCheckView = HandCheck(canvas);
		play.handCheckView2 = HandCheck2(canvas);
		HandCheckOpened opened = Scenes.Add<HandCheckOpened>("HandCheckOpened", canvas, false);
		opened.card0 = Scenes.Add<Card>("Card0", opened.transform);
		opened.card1 = Scenes.Add<Card>("Card1", opened.transform);
		play.handCheckOpened = opened;

		PopupBigAuto auto = Scenes.Add<PopupBigAuto>("PopupBigAuto", canvas, false);
		play.popupAuto = auto;

		// 결과와 알림
		PlayerMeWinView meWin = Scenes.Add<PlayerMeWinView>("PlayerMeWinView", canvas);
		meWin.backlight = Scenes.Add<EffectBackLight>("Backlight", meWin.transform, false);
		meWin.WinIcon = Scenes.Obj("WinIcon", meWin.transform, false);
		meWin.LoseIcon = Scenes.Obj("LoseIcon", meWin.transform, false);
		play.meWin = meWin;

		play.phaseMsgView = Scenes.Add<PhaseMessageView>("PhaseMessageView", canvas, false);

		Dealer3WinView dealer3 = Scenes.Add<Dealer3WinView>("Dealer3WinView", canvas, false);
		dealer3.m_view = ScaleAni(dealer3.gameObject);
		play.dealer3win = dealer3;

		JackpotWinView jackpotWin = Scenes.Add<JackpotWinView>("JackpotWinView", canvas, false);
		jackpotWin.jackpotValueUpdater = jackpot;
		Animator jackpotAni = jackpotWin.gameObject.AddComponent<Animator>();
		jackpotAni.AddEvent("Go", "phaseShowMoney", 2f);
		play.jackpotWin = jackpotWin;

		Transform waiting = Scenes.Obj("Waiting", canvas).transform;
		play.panel_wait = Scenes.Obj("panel_wait", waiting, false);
		play.panel_waitUser = Scenes.Obj("panel_waitUser", waiting, false);

		// 나가기 예약 표시와 메뉴 (초대/홈 버튼은 둘이 함께 쓴다)
		MenuController menu = Scenes.Add<MenuController>("MenuController", canvas);
		menu.playManager = play;
		menu.popupMenu = Scenes.Obj("popupMenu", menu.transform, false);
		ScaleAni(menu.popupMenu);
		menu.button_musicOn = Scenes.Add<Button>("button_musicOn", menu.transform).gameObject;
		menu.button_musicOff = Scenes.Add<Button>("button_musicOff", menu.transform).gameObject;
		menu.button_invite = Scenes.Add<Button>("button_invite", menu.transform).gameObject;
		menu.button_home = Scenes.Add<Button>("button_home", menu.transform).gameObject;

		ExitReserver exit = Scenes.Add<ExitReserver>("ExitReserver", canvas, false);
		exit.buttonInvite = menu.button_invite;
		exit.buttonHome = menu.button_home;
		menu.panelExitReserve = exit.gameObject;
		play.exitReserv = exit;

		// 확인 팝업: popup2 는 나가기 묻기, popup1 은 끊김과 게임 오버
		play.popup1 = Popup("popup1", canvas);
		play.popup2 = Popup("popup2", canvas);
		menu.popup2 = play.popup2;
		connector.errorPopup = Popup("errorPopup", canvas);          // 연결 시간 초과: 다시 시도 / 취소
		connector.roomErrorPopup = Popup("roomErrorPopup", canvas);  // 입장 오류

		// 친구 초대
		InviteFriendController invite = Scenes.Add<InviteFriendController>("InviteFriendController", canvas, false);
		ScaleAni(invite.gameObject);
		invite.dbComm = dbComm;
		invite.popup = play.popup1;
		invite.playManager = play;
		invite.friendListObject = Scenes.Item<InviteFriendListItem>("InviteFriendListItem");
		invite.listViewContainer = Scenes.Obj("ListView", invite.transform);
		menu.panelInvite = invite.gameObject;

		// 채팅과 이모티콘
		ChatInputTaker chatInput = Scenes.Add<ChatInputTaker>("ChatInputTaker", canvas);
		chatInput.canvas = canvas.GetComponent<Canvas>();
		chatInput.panel = Scenes.Obj("ChatPanel", chatInput.transform, false);
		chatInput.text = Scenes.Add<Text>("ChatLog", chatInput.panel.transform);
		ChatComm chat = Scenes.Add<ChatComm>("ChatComm", null);
		chat.playManager = play;
		chat.roomComm = roomComm;
		chat.chatInput = chatInput;
		play.chatComm = chat;

		EmotiSelect emotiSelect = Scenes.Add<EmotiSelect>("EmotiSelect", canvas, false);
		emotiSelect.popup = ScaleAni(emotiSelect.gameObject);
		emotiSelect.chatComm = chat;
		emotiSelect.page = new GameObject[EmoticonPages];
		emotiSelect.pageButton = new Button[EmoticonPages];
		for (int i = 0; i < EmoticonPages; i++)
		{
			emotiSelect.page[i] = Scenes.Obj("Page" + i, emotiSelect.transform, i == 0);
			emotiSelect.pageButton[i] = Scenes.Add<Button>("PageButton" + i, emotiSelect.transform);
		}

		// 디버그: 로그 창 (debugview), 치트 버튼
		debugview log = Scenes.Add<debugview>("debugView", canvas, false);
		play.debugView = log.gameObject;
		play.debugButton1 = Scenes.Add<Button>("debugButton1", canvas, false).gameObject;
		play.debugButton2 = Scenes.Add<Button>("debugButton2", canvas, false).gameObject;
		play.cheatView = Scenes.Obj("cheatView", canvas, false);
		play.logger = Scenes.Obj("logger", canvas, false);
	}

	/// <summary>효과음과 배경음: 타이틀 씬의 것이 남아 있지 않으면 이 씬의 것</summary>
	static void Sound()
	{
		if (GameObject.Find("SEPlayer") == null)
			Scenes.Add<AudioSource>("SEPlayer", null).gameObject.AddComponent<SEPlayer>();
		if (GameObject.Find("BGMPlayer") == null)
			Scenes.Add<AudioSource>("BGMPlayer", null).gameObject.AddComponent<BGMPlayer>();
	}

	/// <summary>한 자리: PlayerActor 가 이름으로 찾는 자식들과 연결하는 표시들</summary>
	static PlayerActor Seat(int index, Transform table, CardDeck mainDeck, GameObject winMoney, GameObject[] emoticons)
	{
		PlayerActor p = Scenes.Add<PlayerActor>("PlayerActor" + index, table);
		Transform t = p.transform;
		t.localPosition = new Vector3((index - 3.5f) * 120f, index == Seats - 1 ? -300f : 200f, 0f);

		Scenes.Add<Image>("MainPanel", t);
		Image profile = Scenes.Add<Image>("profile", t);
		Scenes.Add<Image>("profileImage", profile.transform);
		Scenes.Add<Text>("NameView", t);

		p.mainDeck = mainDeck.transform;
		p.myCards = Scenes.Add<CardDeck>("MyCards", t);
		p.handPosOpen = Hand("HandPosOpen", t, 40f);
		p.handPosClose = Hand("HandPosClose", t, 15f);

		p.waitingMarker = Scenes.Add<Waitingtimer>("WaitingMarker", t, false);
		p.waitingMarker.initialScale = 1f;
		p.catchMarker = Scenes.Add<CatchMark>("CatchMark", t, false).gameObject;
		p.catchMarker.AddComponent<Animation>();
		p.CheckMark = Scenes.Add<Animator>("CheckMark", t).gameObject;     // "Go" 로 체크 표시를 띄운다
		p.WinMoneyView = winMoney;

		p.chatView = Scenes.Add<PlayerChatView>("ChatView", t, false);
		p.emoView = Scenes.Add<EmoticonView>("EmoticonView", t);
		p.emoView.emoticons = emoticons;
		p.emoView.initialScale = Vector2.one;

		// WinnerView 는 Start 에서 옆의 "WinEffect" 와 자기 아래 "Win", "Lose" 를 찾는다
		Scenes.Obj("WinEffect", t, false);
		p.winnerView = Scenes.Add<WinnerView>("WinnerView", t);
		Scenes.Obj("Win", p.winnerView.transform, false);
		Scenes.Obj("Lose", p.winnerView.transform, false);

		ScoreMultiView score = Scenes.Add<ScoreMultiView>("ScoreMultiView", t, false);
		score.backlight = Scenes.Add<EffectBackLight>("Backlight", score.transform, false);
		score.score2 = Scenes.Obj("score2", score.transform, false);
		score.score3 = Scenes.Obj("score3", score.transform, false);
		score.score5 = Scenes.Obj("score5", score.transform, false);
		p.scoreView = score;
		return p;
	}

	/// <summary>카드 세 장의 자리: HandPosition 이 Start 에서 handPos1-3 을 찾는다</summary>
	static HandPosition Hand(string name, Transform seat, float gap)
	{
		HandPosition hand = Scenes.Add<HandPosition>(name, seat);
		for (int i = 0; i < 3; i++)
			Scenes.Obj("handPos" + (i + 1), hand.transform).transform.localPosition = new Vector3((i - 1) * gap, 0f, 0f);
		return hand;
	}

	/// <summary>처음 두 장 확인: 올라옴(showup) → 끌어서 펼침(open2, removeArrow) → 접음(close)</summary>
	static HandCheckView HandCheck(Transform canvas)
	{
		HandCheckView view = Scenes.Add<HandCheckView>("HandCheckView", canvas, false);
		Animator ani = view.gameObject.AddComponent<Animator>();
		ani.AddEvent("showup", "onShowupEnd", 1f);
		ani.AddEvent("removeArrow", "onOpenEnd", 1f);
		ani.AddEvent("open2", "onOpenEnd", 1f);
		ani.AddEvent("close", "onCloseEnd", 0.5f);
		view.ani = ani;
		view.dragMover = Scenes.Add<DragMover>("HandCheckCards", view.transform);
		view.card0 = Scenes.Add<Card>("Card0", view.dragMover.transform);
		view.card1 = Scenes.Add<Card>("Card1", view.dragMover.transform);
		return view;
	}

	/// <summary>세 번째 카드 확인: 올라옴(ShowUp2) → 끌어서 펼침(OpenHand2Ani) → 접음(close)</summary>
	static HandCheckView2 HandCheck2(Transform canvas)
	{
		HandCheckView2 view = Scenes.Add<HandCheckView2>("HandCheckView2", canvas, false);
		Animator ani = view.gameObject.AddComponent<Animator>();
		ani.AddEvent("ShowUp2", "openDragMoveStart", 1f);
		ani.AddEvent("OpenHand2Ani", "onOpenHandStart", 0f);
		ani.AddEvent("OpenHand2Ani", "onOpenEnd", 1f);
		ani.AddEvent("close", "onCloseEnd", 0.5f);
		view.ani = ani;
		view.dragMover = Scenes.Add<DragMover>("HandCheckCards2", view.transform);
		view.cardHolder1 = Scenes.Obj("cardHolder1", view.dragMover.transform);
		view.cardHolder2 = Scenes.Obj("cardHolder2", view.dragMover.transform);
		view.cardHolder3 = Scenes.Obj("cardHolder3", view.dragMover.transform);
		view.card0 = Scenes.Add<Card>("Card0", view.cardHolder1.transform);
		view.card1 = Scenes.Add<Card>("Card1", view.cardHolder2.transform);
		view.card2 = Scenes.Add<Card>("Card2", view.cardHolder3.transform);
		return view;
	}

	/// <summary>결과 금액 글자 프리팹: "Go" 가 끝나면 스스로 없어진다</summary>
	static GameObject WinMoneyPrefab()
	{
		GameObject go = Scenes.Obj("WinMoneyView", null);
		go.AddComponent<Text>();
		go.AddComponent<WinMoneyView>();
		go.AddComponent<Animator>().AddEvent("Go", "destroyMe", 1.5f);
		return Scenes.Prefab(go);
	}

	/// <summary>이모티콘 프리팹: 그림 몇 장을 돌려 보여준다</summary>
	static GameObject EmoticonPrefab(string name)
	{
		GameObject go = Scenes.Obj(name, null);
		EmotiControl emo = go.AddComponent<EmotiControl>();
		emo.sprites = Sprites(2);
		emo.frameDelay = 0.2f;
		emo.loopDelay = 0.4f;
		return Scenes.Prefab(go);
	}

	/// <summary>처음에 꺼진 창: 열고 닫는 크기 애니메이션(PopupEffAni)과 함께</summary>
	static T Window<T>(string name, Transform canvas) where T : Component
	{
		T view = Scenes.Add<T>(name, canvas, false);
		ScaleAni(view.gameObject);
		return view;
	}

	static PopupActor Popup(string name, Transform canvas)
	{
		return Window<PopupActor>(name, canvas);
	}

	static PopupEffScaleAni ScaleAni(GameObject go)
	{
		PopupEffScaleAni ani = go.AddComponent<PopupEffScaleAni>();
		ani.OnAniLength = 0.2f;
		ani.OffAniLength = 0.2f;
		ani.OnAniFrom = 0.5f;
		ani.animationTarget = go;
		return ani;
	}

	static Sprite[] Sprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = new Sprite();
		return sprites;
	}
}
