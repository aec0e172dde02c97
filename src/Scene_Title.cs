/*
 * 타이틀 씬: 스플래시, 점검/버전 확인, 로그인과 회원가입, 페이스북 로그인, 그리고 씬이 바뀌어도 남는 관리자들.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Scene_Title
{
	/// <summary>
	/// Builds the title scene: the lasting managers go first as root objects, then the title panels
	/// and popups under one canvas, where an object made with false starts hidden.
	/// </summary>
	public static void Build()
	{
		Managers();
		Transform canvas = Scenes.Add<Canvas>("Canvas", null).transform;

		Framework_Title framework = Scenes.Add<Framework_Title>("Framework_Title", null);
		Panel_Title_Main main = Scenes.Add<Panel_Title_Main>("Panel_Title_Main", canvas);
		// The server box starts hidden and holds the default server address until it is edited.
		main.m_inputServer = Scenes.Add<InputField>("InputServer", main.transform, false);
		main.m_inputServer.text = CommOptions.ServerDefine.AddressDefault;
		main.m_inputWebServer = Scenes.Add<InputField>("InputWebServer", main.transform, false);
		main.m_inputWebServer.text = ProcessManager.WEB_URL.Replace("http://", "").TrimEnd('/');
		framework.m_panelMain = main;
		framework.m_panelRegister = Scenes.Add<Panel_Title_Register>("Panel_Title_Register", canvas, false);

		// The Facebook login popup and its email and name popups are hidden siblings under the
		// canvas; the email and name popups are reached through the login popup's fields, and the
		// login popup through the main panel's.
		Popup_FacebookLogin facebook = Scenes.Add<Popup_FacebookLogin>("Popup_FacebookLogin", canvas, false);
		Scenes.Add<Button>("ButtonYes", facebook.transform);
		Scenes.Add<Button>("ButtonNo", facebook.transform);
		facebook.p_FacebookEmail = Scenes.Add<Popup_FacebookEmail>("Popup_FacebookEmail", canvas, false).gameObject;
		Scenes.Add<Button>("ButtonOK", facebook.p_FacebookEmail.transform);
		facebook.p_FacebookName = Scenes.Add<Popup_FacebookName>("Popup_FacebookName", canvas, false).gameObject;
		Scenes.Add<Button>("ButtonOK", facebook.p_FacebookName.transform);
		main.p_FacebookLogin = facebook.gameObject;

		// The version check panel starts shown with its checking text, while its update, error and
		// inspect parts start hidden, each with its own buttons, so the two Exit buttons share a
		// name under different parents.
		UpdateManager updater = Scenes.Add<UpdateManager>("UpdateManager", canvas);
		Panel_Title_VersionCheck check = Scenes.Add<Panel_Title_VersionCheck>("Panel_VersionCheck", canvas);
		updater.panel_VersionCheck = check.gameObject;
		check.m_txtCheking = Scenes.Add<Text>("Checking", check.transform);
		updater.panel_checking = check.m_txtCheking.gameObject;
		updater.panel_update = Scenes.Obj("Update", check.transform, false);
		check.m_txtUpdate = Scenes.Add<Text>("TextUpdate", updater.panel_update.transform);
		Scenes.Add<Button>("ButtonUpdate", updater.panel_update.transform);
		Scenes.Add<Button>("ButtonExit", updater.panel_update.transform);
		updater.panel_error = Scenes.Obj("Error", check.transform, false);
		Scenes.Add<Button>("ButtonRetry", updater.panel_error.transform);
		Scenes.Add<Button>("ButtonExit", updater.panel_error.transform);
		updater.panel_Inspect = Scenes.Obj("Inspect", check.transform, false);
		updater.Text_Inspect = Scenes.Add<Text>("TextInspect", updater.panel_Inspect.transform);

		UI_Splash splash = Scenes.Add<UI_Splash>("Splash", canvas);
		splash.updater = updater;
		// On entry the splash plays its "splash" state and raises VersionCheck one second into it;
		// splash.updater is set before this.
		Animator splashAni = splash.gameObject.AddComponent<Animator>();
		splashAni.entryState = "splash";
		splashAni.AddEvent("splash", "VersionCheck", 1f);
	}

	/// <summary>씬이 바뀌어도 남는 관리자들 (이미 있으면 새 것은 스스로 없어진다)</summary>
	static void Managers()
	{
		Scenes.Add<GameManager>("GameManager", null);
		Scenes.Add<ProcessManager>("ProcessManager", null);
		Scenes.Add<AdManager>("AdManager", null);
		Scenes.Add<AndroidManager>("AndroidManager", null);
		Scenes.Add<ImageManager>("ImageManager", null);
		// Each AudioSource is added before its player script, so that object already has an
		// AudioSource when SEPlayer or BGMPlayer is added.
		Scenes.Add<AudioSource>("SEPlayer", null).gameObject.AddComponent<SEPlayer>();
		Scenes.Add<AudioSource>("BGMPlayer", null).gameObject.AddComponent<BGMPlayer>();

		UIManager ui = Scenes.Add<UIManager>("UIManager", null);
		// These fields hold the prefab objects that Scenes.Popup makes, each with a 0.2 second
		// scale animation.
		ui.p_MessageBox = Scenes.Popup<Popup_MessageBox>("Popup_MessageBox");
		ui.p_AddFriend = Scenes.Popup<Popup_AddFriend>("Popup_AddFriend");
		ui.p_AddFriendList = Scenes.Popup<Popup_AddFriendList>("Popup_AddFriendList");
		// GetComponent reaches the popup script that Popup added to the prefab, and the list item
		// prefab is bound to that script.
		ui.p_AddFriendList.GetComponent<Popup_AddFriendList>().m_listItem_findFriend = Scenes.Item<UI_ListItem_FindFriend>("UI_ListItem_FindFriend");
		ui.p_Post = Scenes.Popup<Popup_Post>("Popup_Post");
		ui.p_PostSend = Scenes.Popup<Popup_PostSend>("Popup_PostSend");
		ui.p_ItemSend = Scenes.Popup<Popup_ItemSend>("Popup_ItemSend");
		ui.p_Gift = Scenes.Popup<Popup_Gift>("Popup_Gift");
		ui.p_Gift.GetComponent<Popup_Gift>().m_txtaccept.gameObject.AddComponent<Shadow>();	// 수락 글자의 그림자를 켜고 끈다
		ui.p_Invite = Scenes.Popup<Popup_Invite>("Popup_Invite");
		ui.p_PrivateRoom = Scenes.Popup<Popup_PrivateRoom>("Popup_PrivateRoom");
		ui.p_Notice = Scenes.Popup<Popup_Notice>("Popup_Notice");
		ui.p_ReEnterWait = Scenes.Popup<Popup_ReEnterWait>("Popup_ReEnterWait");
		ui.p_Chanel = Scenes.Popup<Popup_ChanelList>("Popup_ChanelList");
		ui.p_Chanel.GetComponent<Popup_ChanelList>().m_listItem_chanel = Scenes.Item<UI_ListItem_Chanel>("UI_ListItem_Chanel");
	}
}
