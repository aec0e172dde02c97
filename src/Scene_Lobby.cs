/*
 * 로비 씬: 프레임워크와 메인 위로 열리고 닫히는 패널들, 하단 메뉴, 채널 정보, 효과음과 음악, 소식 전광판, 대기 표시.
 * 패널들은 켜진 채로 깨어나 UIManager 에 등록되고, Framework_Lobby.Start 가 메인만 남기고 닫는다.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scene_Lobby
{
	public static void Build()
	{
		// Kept so that m_panels can be filled at the end, once every panel exists.
		Framework_Lobby framework = Scenes.Add<Framework_Lobby>("Framework_Lobby", null);
		Scenes.Add<RoomChannelInfo>("RoomChannelInfo", null);
		Scenes.Add<ReconnectionTimeCounter>("ReconnectionTimeCounter", null);
		// The AudioSource is added first, so SEPlayer and BGMPlayer reuse it in Awake instead of
		// adding a second one.
		Scenes.Add<AudioSource>("SEPlayer", null).gameObject.AddComponent<SEPlayer>();
		Scenes.Add<AudioSource>("BGMPlayer", null).gameObject.AddComponent<BGMPlayer>();		// 로비 음악: 설정에서 켜고 끔
		Transform canvas = Scenes.Add<Canvas>("Canvas", null).transform;

		// 등급 그림 (ImageManager 는 타이틀 씬에서 남은 것): 레벨 목록이 그 크기를 읽는다
		Sprite[] rank = ImageManager.Instance.Rank;
		// Only null slots are replaced; sprites already loaded are kept.
		for (int i = 0; i < rank.Length; i++) if (rank[i] == null) rank[i] = new Sprite();

		Panel_Lobby_Main main = Scenes.Add<Panel_Lobby_Main>("Panel_Lobby_Main", canvas);
		// One item per user level, the same count as Framework_Lobby.userCount; names start at 1,
		// so index 0 is UI_ListItem_LevelInfo1.
		main.levelItem = new UI_ListItem_LevelInfo[USER.UserLevel.levelSize];
		for (int i = 0; i < main.levelItem.Length; i++)
		{
			main.levelItem[i] = Scenes.Add<UI_ListItem_LevelInfo>("UI_ListItem_LevelInfo" + (i + 1), main.transform);
			main.levelItem[i].gameObject.AddComponent<Button>();
		}

		Panel_Lobby_Roulette roulette = Panel<Panel_Lobby_Roulette>(canvas);
		roulette.icons = new Sprite[4];		// JackpotItem.Jackpot 순서
		roulette.m_roulette = Scenes.Add<Image>("m_roulette", roulette.transform);
		// The eight items are children of the wheel image, not of the panel.
		roulette.m_items = new UI_RouletteItem[8];
		for (int i = 0; i < roulette.m_items.Length; i++)
			roulette.m_items[i] = Scenes.Add<UI_RouletteItem>("UI_RouletteItem" + (i + 1), roulette.m_roulette.transform);
		roulette.m_result = Scenes.Add<UI_RouletteResult>("UI_RouletteResult", roulette.transform, false);

		Panel_Lobby_Setting setting = Panel<Panel_Lobby_Setting>(canvas);
		// Each toggle is named after the CountryLanguage value equal to its index.
		setting.m_languageList = new Toggle[3];		// CountryLanguage 순서
		for (int i = 0; i < setting.m_languageList.Length; i++)
			setting.m_languageList[i] = Scenes.Add<Toggle>(((CountryLanguage)i).ToString(), setting.transform);

		Panel_Lobby_Shop shop = Panel<Panel_Lobby_Shop>(canvas);
		Transform groupInfo = Scenes.Obj("GroupInfo", shop.transform).transform;
		// Both value texts are named TextValue and differ only by parent; Host.Find("TextValue")
		// gets the coin one and TextValue#2 the star one.
		Scenes.Add<Text>("TextValue", Scenes.Obj("InfoCoin", groupInfo).transform);
		Scenes.Add<Text>("TextValue", Scenes.Obj("InfoStar", groupInfo).transform);
		shop.m_coinItem = Scenes.Item<UI_ListItem_ShopCoin>("UI_ListItem_ShopCoin");
		shop.m_ticketItem = Scenes.Item<UI_ListItem_ShopTicket>("UI_ListItem_ShopTicket");

		Panel_Lobby_FriendsList friends = Panel<Panel_Lobby_FriendsList>(canvas);
		friends.ListItem_Friend = Scenes.Item<UI_ListItem_FriendInfo>("UI_ListItem_FriendInfo");
		UI_ListItem_FriendInfo friendItem = friends.ListItem_Friend.GetComponent<UI_ListItem_FriendInfo>();
		friendItem.txt_accept.transform.SetParent(friendItem.btn_accept.transform, false);		// 글자는 버튼 안에
		friendItem.txt_refusal.transform.SetParent(friendItem.btn_refusal.transform, false);
		friendItem.btn_accept.gameObject.SetActive(false);		// 요청받은 친구에게만 켜짐
		friendItem.btn_refusal.gameObject.SetActive(false);
		friendItem.m_waiting.gameObject.SetActive(false);		// 내가 요청한 친구에게만 켜짐
		friends.m_panel_friendInfo = Scenes.Add<Panel_Lobby_FriendInfo>("Panel_Lobby_FriendInfo", friends.transform, false);

		Panel_Lobby_PostList post = Panel<Panel_Lobby_PostList>(canvas);
		post.m_postItem = Scenes.Item<UI_ListItem_Post>("UI_ListItem_Post");
		post.m_giftItem = Scenes.Item<UI_ListItem_Gift>("UI_ListItem_Gift");

		// The order must match PanelMode, because Framework_Lobby indexes m_panels by (int)mode;
		// main at index 0 is the only panel its Start leaves visible.
		framework.m_panels = new UI_Panel[]
		{
			main, Panel<Panel_Lobby_UserInfo>(canvas), roulette, setting, shop, friends, post, Panel<Panel_Lobby_ChangeUserInfo>(canvas),
		};

		// The bottom menu and the ticker are outside m_panels, so switching panels never hides
		// them.
		Panel_Lobby_Bottom bottom = Scenes.Add<Panel_Lobby_Bottom>("Panel_Lobby_Bottom", canvas);
		bottom.m_ImgAskFriend = Scenes.Add<Image>("m_ImgAskFriend", bottom.transform, false);	// 알림 표시는 꺼진 채 시작
		bottom.m_ImgMessage = Scenes.Add<Image>("m_ImgMessage", bottom.transform, false);

		Scenes.Add<Text>("UI_TextScroll", canvas).gameObject.AddComponent<UI_TextScroll>();
		Scenes.Obj("Non-Click", canvas);		// UIManager 가 켜진 것을 찾아 둔다
		Scenes.Add<WaitSpinner>("WaitSpinner", canvas);
	}

	/// <summary>메인 위로 올라오고 내려가는 패널</summary>
	static T Panel<T>(Transform canvas) where T : UI_Panel
	{
		// The object is named after its type, so the shop panel is "Panel_Lobby_Shop"; the main
		// panel is built without this helper and gets no Panel_Animation, which SetPanelMode only
		// asks for when leaving a non-Main mode.
		T panel = Scenes.Add<T>(typeof(T).Name, canvas);
		panel.gameObject.AddComponent<Panel_Animation>().panel = panel;
		return panel;
	}
}
