/*
 * Runs the game's HTTP traffic to its web server. Each Req method builds a request body, usually
 * SimpleJSON text with the JSON header and sometimes the bare account id as plain text, then
 * starts a Unity WWW and passes it to AddWWW under a WebProtocol number. AddWWW queues the pair
 * and may start a TimeOut coroutine. Process is called from outside, polls the queue, drives a
 * WaitSpinner and, when a request finishes, calls the Res handler that Init registered for that
 * number. Handlers treat short numeric replies as status codes and parse anything else into
 * USER.MyInfo or UI panels. Init must run before Process can dispatch anything, and some requests
 * keep a caller callback in a single field that the matching handler reads later.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class ProcessManager : MonoBehaviour
{
	/// <summary>
	/// Every endpoint property below appends its path to this base each time it is read. Changing
	/// this static value therefore redirects every request built after the change.
	/// </summary>
	public static string WEB_URL = "https://game-server.example/";
	/// <summary>
	/// Getters rather than constants keep each endpoint tied to the current WEB_URL.
	/// </summary>
	private static string WEB_URL_USER_INIT { get { return WEB_URL + "Game/userinit/user_init"; } }//유저 신 - 최초 계좌 만들기
	private static string WEB_URL_USER_INIT_FB { get { return WEB_URL + "Game/userinit/fb_login_insert"; } }//유저 페이스북 - 계좌 만들기 
	private static string WEB_URL_USER_GET_FB { get { return WEB_URL + "Game/userinit/get_info_fb"; } }//유저 페이스북 - 계좌 가져오기 
	private static string WEB_URL_LOGIN_GET { get { return WEB_URL + "Game/userinit/get_login"; } }//로그인 요청 및 정보 요청
	private static string WEB_URL_USERINFO_GET { get { return WEB_URL + "Game/userinit/get_info"; } }//사용자 정보 요청
	private static string WEB_URL_USER_UPDATE { get { return WEB_URL + "Game/game/event_update_array"; } }//유저 데이터 - 업데이트
	private static string WEB_URL_ROULLETTE_GET { get { return WEB_URL + "roulette/roulette/roulette_list"; } }
	private static string WEB_URL_FRIENDLIST_GET { get { return WEB_URL + "friend/friends/friends_view_list"; } }//친구 리스트 - 요청
	private static string WEB_URL_FRIEND_FIND { get { return WEB_URL + "friend/friends/friends_search"; } }//친구 검색
	private static string WEB_URL_FRIEND_SNEDASK { get { return WEB_URL + "friend/friends/friends_insert"; } }//친구에게 친구 요청 보내기
	private static string WEB_URL_FRIEND_ACCEPTASK { get { return WEB_URL + "friend/friends/friends_accept"; } }//친구에게 온 친구 요청 수락
	private static string WEB_URL_LOBBY_GET { get { return WEB_URL + "Room/room/room_list"; } }//로비 - 채널 리스트
	private static string WEB_URL_MESSAGELIST_GET { get { return WEB_URL + "mes/message/message_view_list"; } } //우체통 - 리스트 요청
	private static string WEB_URL_MESSAGE_CHECK { get { return WEB_URL + "mes/message/message_check"; } } //우체통 - 메시지 읽었을때 - 삭제 시
	private static string WEB_URL_MESSAGE_SEND { get { return WEB_URL + "mesIn/messageinsert/message_insert"; } } //우체통 - 메시지 보냈을때
	/// <summary>
	/// TimeOut compares a timed-out request's url against this property and WEB_URL_USERCOUNT to
	/// decide whether to show the connection message.
	/// </summary>
	private static string WEB_URL_JACKPOT_GET { get { return WEB_URL + "jackpot/jackpot/get_jackpot"; } }
	private static string WEB_URL_FRIENDINFO_GET { get { return WEB_URL + "Game/userinit/user_who"; } } //친구 정보 요청
	private static string WEB_URL_FB_UPDATE { get { return WEB_URL + "Game/userinit/fb_update"; } } //페이스북 데이터 갱신
	private static string WEB_URL_GIFT_SEND { get { return WEB_URL + "mes/message/send_item"; } } //선물 보내기
	private static string WEB_URL_GIFTLIST_GET { get { return WEB_URL + "mes/message/cross_view_list"; } } //선물 리스트 받기
	private static string WEB_URL_GIFT_ACCEPT { get { return WEB_URL + "mes/message/item_accept"; } } //선물 수락/거절/삭제
	private static string WEB_URL_SHOPLIST_GET { get { return WEB_URL + "Shop/shop/shopList"; } } //상점 - 리스트
	private static string WEB_URL_NOTICE_GET { get { return WEB_URL + "Game/game/get_notice"; } } //점검 및 공지사항 - 리스트
	private static string WEB_URL_USERINFO_CHANGE { get { return WEB_URL + "Game/userinit/user_init_modify"; } }//계정정보 수정
	private static string WEB_URL_ROOM_CHANNEL_INFO { get { return WEB_URL + "ips/ip_status/get_ip_info"; } }//채널 상세정보 요청

	private static string WEB_URL_USERCOUNT { get { return WEB_URL + "Chanel/info/user_count"; } }//현재 유저 카운드

	public static string WEB_URL_RESPONSECHECK { get { return WEB_URL + "network/momo/sample_user"; } }
	public static string WEB_URL_VERSIONCHECK { get { return WEB_URL + "Game/game/get_version"; } }//버전 체크
	public static string WEB_URL_INSPECT { get { return WEB_URL + "info/check_up/get_data"; } }//점검 체크 - 앱 실행될 때

	/// <summary>
	/// Set by the first Awake and cleared in OnApplicationQuit. Other code reaches the manager only
	/// through this field.
	/// </summary>
	public static ProcessManager Instance;

	/// <summary>
	/// Shape of every response handler. It receives the finished WWW, whose error and text the
	/// handler inspects.
	/// </summary>
	public delegate void Responser(WWW result);

	/// <summary>
	/// Guards Init. Dictionary.Add throws on a duplicate key, so a second full registration would
	/// fail on the Content-Type header or on the first protocol key.
	/// </summary>
	private bool m_isInit = false;

	/// <summary>
	/// Pending requests in the order they were sent. A list of pairs is used instead of a
	/// dictionary because the same protocol can have several requests in flight at once.
	/// </summary>
	private List<KeyValuePair<int, WWW>> m_messageQueue = new List<KeyValuePair<int, WWW>>();
	/// <summary>
	/// Maps protocol numbers to handlers. It stays empty until Init runs, and Process disposes a
	/// finished request that has no entry here without calling anything.
	/// </summary>
	private Dictionary<int, Responser> m_responsers = new Dictionary<int, Responser>();
	/// <summary>
	/// Seconds of summed Time.deltaTime that TimeOut waits before it gives up on a request.
	/// </summary>
	private const float TIMEOUT_VALUE = 10;
	/// <summary>
	/// Shared header set for JSON requests. Endpoints that post plain text build their own
	/// dictionary so this one keeps its JSON content type.
	/// </summary>
	private Dictionary<string, string> m_headers = new Dictionary<string, string>();
	/// <summary>
	/// Single callback slot for ReqSetUserInfo. A second call made before the first reply arrives
	/// overwrites it, so both replies then report to the newer callback. Each ReqSetUserInfo call
	/// sets it again, even to null, so it is never cleared in any other way.
	/// </summary>
	private BoolArgumentDelegate ResultDelegate = null;
	/// <summary>
	/// Callback for the USERINFO_GET2 reply. ResGetUserInfoWithCallback clears it after one
	/// successful call.
	/// </summary>
	NoArgumentDelegate CallbackForReqUser2 = null;
	

	/// <summary>
	/// Singleton setup. The first instance claims Instance and survives scene loads, and any later
	/// copy destroys its own GameObject.
	/// </summary>
	void Awake()
	{
		// 이미 인스턴스가 생성되어있는지 확인후 자신을 담당함
		if (Instance == null)
		{
			Instance = this;
			// Passing the component makes Unity keep its whole GameObject across scene loads.
			DontDestroyOnLoad(this);
		}
		else if (Instance != this)
		{
			// The return stops a duplicate from running any further Awake logic once it is
			// scheduled for destruction.
			Destroy(gameObject);
			return;
		}
	}

	/// <summary>
	/// Disposes every request still queued so no WWW outlives the application, then empties the
	/// shared state.
	/// </summary>
	void OnApplicationQuit()
	{
		foreach (KeyValuePair<int, WWW> kp in m_messageQueue)
		{
			kp.Value.Dispose();
		}

		m_messageQueue.Clear();
		m_headers.Clear();
		m_responsers.Clear();
		// Clearing the static lets a later Awake claim the singleton again.
		Instance = null;
	}

	/// <summary>
	/// Registers the JSON header and one handler per WebProtocol value. It has to run before
	/// Process can route any reply, and after the first success later calls return at once.
	/// </summary>
	public void Init()
	{
		if (m_isInit) return;

		m_headers.Add("Content-Type", "application/json");

		// The int cast of each enum value is the dictionary key. Process looks up the queued key
		// the same way, so requests and handlers only need to agree on the enum member.
		m_responsers.Add((int)WebProtocol.USER_ACCOUNT, new Responser(ResUserAccount));
		m_responsers.Add((int)WebProtocol.USER_GET, new Responser(ResGetLogin));
		m_responsers.Add((int)WebProtocol.USER_GET_FB, new Responser(ResGetUserInfoFacebook));
		m_responsers.Add((int)WebProtocol.USER_ACCOUNT_FB, new Responser(ResUserAccountFB));

		m_responsers.Add((int)WebProtocol.USERINFO_GET, new Responser(ResGetUserInfo));
		m_responsers.Add((int)WebProtocol.USER_UPDATE, new Responser(ResSetUserInfo));
		m_responsers.Add((int)WebProtocol.ROULLETTE_INFO, new Responser(ResOpenRoulette));

		m_responsers.Add((int)WebProtocol.FRIENDLIST_GET, new Responser(ResGetFriendList));
		m_responsers.Add((int)WebProtocol.FRIEND_FIND, new Responser(ResFindFriend));
		m_responsers.Add((int)WebProtocol.FRIEND_SNEDASK, new Responser(ResSendAskFriend));
		m_responsers.Add((int)WebProtocol.FRIEND_ACCEPTASK, new Responser(ResAcceptAsk));

		m_responsers.Add((int)WebProtocol.LOBBY_GET, new Responser(ResGetLobby));
		m_responsers.Add((int)WebProtocol.MESSAGELIST_GET, new Responser(ResPostList));
		m_responsers.Add((int)WebProtocol.MESSAGE_CHECK, new Responser(ResCheckPost));
		m_responsers.Add((int)WebProtocol.MESSAGE_SEND, new Responser(ResSendPost));

		m_responsers.Add((int)WebProtocol.JACKPOT_GET, new Responser(ResGetJackpot));
		m_responsers.Add((int)WebProtocol.FRIENDINFO_GET, new Responser(ResGetFriendInfo));
		m_responsers.Add((int)WebProtocol.FB_UPDATE, new Responser(ResUpdateFB));
		m_responsers.Add((int)WebProtocol.GIFT_SEND, new Responser(ResSendGift));
		m_responsers.Add((int)WebProtocol.GIFTLIST_GET, new Responser(ResGetGiftList));
		m_responsers.Add((int)WebProtocol.GIFT_ACCEPT, new Responser(ResAcceptGift));
		m_responsers.Add((int)WebProtocol.SHOPLIST_GET, new Responser(ResGetShopList));
		m_responsers.Add((int)WebProtocol.NOTICE_GET, new Responser(ResGetNotice));
		m_responsers.Add((int)WebProtocol.FRIENDLIST_GET_LOBBY, new Responser(ResGetFriendListLobby));
		m_responsers.Add((int)WebProtocol.MESSAGELIST_GET_LOBBY, new Responser(ResPostListLobby));
		m_responsers.Add((int)WebProtocol.GIFTLIST_GET_LOBBY, new Responser(ResGetGiftListLobby));
		m_responsers.Add((int)WebProtocol.USERINFO_CHANGE, new Responser(ResChangeUserInfo));
		m_responsers.Add((int)WebProtocol.ROOM_CHANNEL_INFO, new Responser(ResGetRoomChannelInfo));
		// USERINFO_GET2 uses the same URL as USERINFO_GET. A separate protocol number sends its
		// reply to the callback-based handler instead of the lobby-panel one.
		m_responsers.Add((int)WebProtocol.USERINFO_GET2, new Responser(ResGetUserInfoWithCallback));
		m_responsers.Add((int)WebProtocol.USERCOUNT, new Responser(ResGetCountUser));

		m_isInit = true;
	}

	/// <summary>
	/// A WWW starts its transfer when it is constructed, so the request is already in flight here
	/// and this method only tracks it. With isTimeout false the request stays queued until it
	/// completes, with no time limit.
	/// </summary>
	public void AddWWW(int protocol, WWW www, bool isTimeout, NoArgumentDelegate timeoutdele = null)
	{
		// Low thread priority applies to the WWW's background work.
		www.threadPriority = ThreadPriority.Low;

		// Appended at the end, so Process visits requests in the order they were sent.
		m_messageQueue.Add(new KeyValuePair<int, WWW>(protocol, www));
		if (isTimeout)
		{
			// The coroutine removes and disposes the request if it is still pending after
			// TIMEOUT_VALUE seconds, then runs timeoutdele.
			StartCoroutine(TimeOut(www, TIMEOUT_VALUE, timeoutdele));
		}
	}

	#region Login / Join

	/// <summary>
	/// 유저 계정 생성
	/// </summary>
	public void ReqUserAccount()
	{
		// All fields come from USER.MyInfo, so the register UI must fill loginId, loginPw, name,
		// email and phone before calling.
		JSONNode node = new JSONClass();
		node["user_uid"] = USER.MyInfo.loginId;
		node["user_pw"] = USER.MyInfo.loginPw;
		node["name"] = USER.MyInfo.name;
		node["email"] = USER.MyInfo.email;
		node["phone"] = USER.MyInfo.phone;

		Debug.Log("Send Account : " + USER.MyInfo.loginId);

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		// Uses the timeout without a callback, so a timeout shows only the generic connection
		// message and the register panel gets no Response call.
		AddWWW((int)WebProtocol.USER_ACCOUNT, new WWW(WEB_URL_USER_INIT, jsonData, m_headers), true);
	}

	/// <summary>
	/// 유저 계정 생성 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResUserAccount(WWW result)
	{
		// Error and status branches each call Panel_Title_Register.Response so the register panel
		// can recover after a failure. result.error is checked first, so reply text is only
		// compared when the transfer succeeded.
		Debug.Log("ResUserAccount : " + result.text);

		/*  0 : 회원가입 성공
		 * -100 : DB 삽입 오류
		 * -101 : 게임 ID 중복
		 * -102 : 이메일 중복
		 * -103 : 핸드폰 중복
		 */

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
			UIManager.Instance.GetPanel<Panel_Title_Register>().Response();
		}
		else if (result.text == "-101")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("IDDuplicate"));
			UIManager.Instance.GetPanel<Panel_Title_Register>().Response();
		}
		else if (result.text == "-102")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailDuplicate"));
			UIManager.Instance.GetPanel<Panel_Title_Register>().Response();
		}
		else if (result.text == "-103")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PhoneDuplicate"));
			UIManager.Instance.GetPanel<Panel_Title_Register>().Response();
		}
		else if (result.text == "-200")
		{
			// -200 also appears as a name-duplicate code, though the list above does not include
			// it.
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NameDuplicate"));
			UIManager.Instance.GetPanel<Panel_Title_Register>().Response();
		}
		else if (result.text == "USER_INIT_FAIL0")
		{
			// This code shows a fixed English message rather than a Lang lookup.
			UIManager.Instance.MessageBox("Required input must be at least five characters");
			UIManager.Instance.GetPanel<Panel_Title_Register>().Response();
		}
		else
		{
			// Any reply not matched above counts as success and goes to Deserealize, including
			// numeric codes this chain does not list.
			USER.MyInfo.Deserealize(result.text);

			UIManager.Instance.GetPanel<Panel_Title_Register>().OnClickClose();
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Registered"), Lang.Instance.getValue("Register"));
		}
	}

	/// <summary>
	/// 유저 계정 생성 - 페이스북
	/// </summary>
	public void ReqUserAccountFB()
	{
		JSONNode node = new JSONClass();
		node["fb_id"] = USER.MyInfo.facebookId;
		node["name"] = USER.MyInfo.name;
		node["email"] = USER.MyInfo.email;
		node["picture"] = USER.MyInfo.portraitURL;
		// Includes the Android registration id so the server can store it with the new Facebook
		// account.
		node["gcm_key"] = AndroidManager.instance.regId;

		Debug.Log("ReqUserAccountFB : " + node.ToString());

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.USER_ACCOUNT_FB, new WWW(WEB_URL_USER_INIT_FB, jsonData, m_headers), true);
	}

	/// <summary>
	///  유저 계정 생성 - 페이스북 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResUserAccountFB(WWW result)
	{
		// Unlike ResUserAccount, this handler makes no register-panel callback. Two codes instead
		// reopen a step in the Facebook popup: -102 reopens email input and -200 reopens name
		// input. GameObject.Find only finds an active object with exactly that name.
		Debug.Log(result.text);

		if (result.error != null)
		{
			//서버에러 팝업
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			//중복된 페이스북 계정 팝업
			UIManager.Instance.MessageBox(Lang.Instance.getValue("FacebookDuplicate"));
		}
		else if (result.text == "-101")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("IDDuplicate"));
		}
		else if (result.text == "-102")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailDuplicate"));

			GameObject.Find("Popup_FacebookLogin").GetComponent<Popup_FacebookLogin>().OpenInputEmail();
		}
		else if (result.text == "-103")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PhoneDuplicate"));
		}
		else if (result.text == "-200")
		{
			// -200 shows no message and only reopens name entry.
			GameObject.Find("Popup_FacebookLogin").GetComponent<Popup_FacebookLogin>().OpenInputName();
		}
		else if (result.text == "USER_INIT_FAIL0")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("RegisterError"));
		}
		else
		{
			USER.MyInfo.Deserealize(result.text);
			// Resets the reconnection timer before leaving for the lobby. The password-login and
			// Facebook-lookup success paths do the same.
			ReconnectionTimeCounter.timeLeft = 0.0f;
			GameManager.Instance.ToLobby();
		}
	}

	/// <summary>
	/// 유저 정보 요청 및 로그인
	/// </summary>
	public void ReqGetLogin()
	{
		JSONNode node = new JSONClass();
		node["user_uid"] = USER.MyInfo.loginId;
		node["user_pw"] = USER.MyInfo.loginPw;
		node["gcm_key"] = AndroidManager.instance.regId;

		Debug.Log(USER.MyInfo.loginId);

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		// GetLoginTimeOut re-enables the sign-in button if the server never answers.
		AddWWW((int)WebProtocol.USER_GET, new WWW(WEB_URL_LOGIN_GET, jsonData, m_headers), true, GetLoginTimeOut);
	}

	/// <summary>
	/// 유저 정보 요청 및 로그인 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetLogin(WWW result)
	{
		// Every failure path calls OnLoginFail before showing its message, so the title panel
		// always leaves its waiting state.
		if (result.error != null)
		{
			UIManager.Instance.GetPanel<Panel_Title_Main>().OnLoginFail();
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.GetPanel<Panel_Title_Main>().OnLoginFail();
			UIManager.Instance.MessageBox(Lang.Instance.getValue("IncorrectIDPassword"));
		}
		else
		{
			Debug.Log(result.text);

			USER.MyInfo.Deserealize(result.text);
			// The reply may parse without carrying an account. An empty or null accountId after
			// Deserealize is treated as bad credentials, the same as -100.
			if (USER.MyInfo.accountId == null || USER.MyInfo.accountId.Equals(string.Empty))
			{
				UIManager.Instance.GetPanel<Panel_Title_Main>().OnLoginFail();
				UIManager.Instance.MessageBox(Lang.Instance.getValue("IncorrectIDPassword"));
			}
			else
			{
				UIManager.Instance.GetPanel<Panel_Title_Main>().OnLoginSuccess();
				ReconnectionTimeCounter.timeLeft = 0.0f;
				GameManager.Instance.ToLobby();
			}
		}

	}
	/// <summary>
	/// Only restores the sign-in button. TimeOut has already shown the connection message, and the
	/// null check covers the case where the title panel is no longer present.
	/// </summary>
	private void GetLoginTimeOut()
	{
		Panel_Title_Main pm = UIManager.Instance.GetPanel<Panel_Title_Main>();
		if (pm != null)
		{
			pm.m_ButtonSignIn.interactable = true;
		}
	}


	#endregion

	#region USER INFO
	/// <summary>
	/// 사용자 정보 요청
	/// </summary>
	/// <param name="account_id"></param>
	public void ReqGetUserInfo(string account_id)
	{
		// Takes the account id as a parameter instead of reading USER.MyInfo, although a
		// successful reply still overwrites MyInfo.
		JSONNode node = new JSONClass();
		node["account_id"] = account_id;

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.USERINFO_GET, new WWW(WEB_URL_USERINFO_GET, jsonData, m_headers), true);
	}

	/// <summary>
	/// 사용자 정보 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetUserInfo(WWW result)
	{
		Debug.Log("ResGetUserInfo" + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			USER.MyInfo.Deserealize(result.text);
			// The success path assumes the lobby user-info panel is loaded, because it refreshes
			// that panel's Facebook button right after updating MyInfo.
			UIManager.Instance.GetPanel<Panel_Lobby_UserInfo>().SetFaceBookButtonEnable();
		}
	}

	/// <summary>
	/// 사용자 정보 요청 (콜백 붙히기용)
	/// </summary>
	/// <param name="account_id"></param>
	/// <param name="callback"></param>
	public void ReqGetUserInfoWithCallback(string account_id, NoArgumentDelegate callback)
	{
		// Stored before the request is sent. A second call made before the reply replaces the
		// first callback.
		CallbackForReqUser2 = callback;

		JSONNode node = new JSONClass();
		node["account_id"] = account_id;

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.USERINFO_GET2, new WWW(WEB_URL_USERINFO_GET, jsonData, m_headers), true);
	}

	/// <summary>
	/// 사용자 정보 요청 응답 (콜백 붙히기용)
	/// </summary>
	/// <param name="result"></param>
	public void ResGetUserInfoWithCallback(WWW result)
	{
		Debug.Log("ResGetUserInfo" + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			USER.MyInfo.Deserealize(result.text);

			// The callback runs only on a successful reply and is then cleared. After an error or
			// -100 it stays stored until the next call replaces it.
			if (CallbackForReqUser2 != null)
			{
				CallbackForReqUser2();
				CallbackForReqUser2 = null;
			}
		}
	}

	/// <summary>
	/// 사용자 정보 요청 - FB
	/// </summary>
	public void ReqGetUserInfoFacebook()
	{
		// Looks up the account by Facebook id and sends the current registration id and picture
		// with it.
		JSONNode node = new JSONClass();
		node["fb_id"] = USER.MyInfo.facebookId;
		node["gcm_key"] = AndroidManager.instance.regId;
		node["picture"] = USER.MyInfo.portraitURL;

		Debug.Log("ReqGetUserInfoFacebook" + node.ToString());

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.USER_GET_FB, new WWW(WEB_URL_USER_GET_FB, jsonData, m_headers), true);
	}

	/// <summary>
	/// 사용자 정보 요청 - FB - 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetUserInfoFacebook(WWW result)
	{
		Debug.Log("ResGetUserInfoFacebook : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-101")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else if (result.text == "-100")
		{
			// On -100 the handler goes on to account creation. It first asks for an email if
			// MyInfo has none, otherwise it calls ReqUserAccountFB directly. Equals is called on
			// email, so email must not be null here.
			if (USER.MyInfo.email.Equals(string.Empty))
			{
				Debug.Log("email empty");
				GameObject.Find("Popup_FacebookLogin").GetComponent<Popup_FacebookLogin>().OpenInputEmail();
			}
			else
			{
				// Chains straight into account creation. ResUserAccountFB then handles the result
				// and moves to the lobby on success.
				ReqUserAccountFB();
			}
		}
		else
		{
			USER.MyInfo.Deserealize(result.text);
			if (USER.MyInfo.accountId == null || USER.MyInfo.accountId.Equals(string.Empty))
			{
				UIManager.Instance.MessageBox(Lang.Instance.getValue("IncorrectIDPassword")); ;
			}
			else
			{
				ReconnectionTimeCounter.timeLeft = 0.0f;
				GameManager.Instance.ToLobby();
			}
		}
	}

	/// <summary>
	/// 유저 갱신
	/// </summary>
	/// <param name="list"></param>
	/// <param name="by"></param>
	/// <param name="result"></param>
	public void ReqSetUserInfo(EventList[] list, string by, BoolArgumentDelegate result = null)
	{
		// The callback is stored before anything is sent, and ResSetUserInfo and
		// SetUserInfoTimeOut read it later.
		ResultDelegate = result;

		JSONNode node = new JSONClass();
		node["account_id"] = USER.MyInfo.accountId;

		JSONArray jArray = new JSONArray();
		// Each EventList entry becomes one update event. The field is the entry's type name, the
		// value is its num, and the log line names the caller given in by.
		for (int i = 0; i < list.Length; i++)
		{
			JSONNode item = new JSONClass();
			item["event"] = "update";
			item["field"] = list[i].type.ToString();
			item["type"] = "int";
			// Assigned through AsInt, but the serialized text still carries the number in quotes,
			// which the loop below removes.
			item["value"].AsInt = list[i].num;
			item["log"] = list[i].type + " update : " + list[i].num + " By " + by;

			jArray.Add(item);
		}
		node["Event_List"] = jArray;

		string nodeStr = node.ToString();
		// For each num the quoted form is turned into a bare number. For example, num 500 changes
		// "value":"500" into "value":500, and an empty list leaves the text unchanged.
		for (int i = 0; i < list.Length; i++)
		{
			nodeStr = nodeStr.Replace("\"" + list[i].num + "\"", list[i].num.ToString());
		}
		Debug.Log("Root NODE : " + nodeStr);

		byte[] jsonData = Encoding.UTF8.GetBytes(nodeStr);
		// On timeout, SetUserInfoTimeOut reports failure to the stored callback.
		AddWWW((int)WebProtocol.USER_UPDATE, new WWW(WEB_URL_USER_UPDATE, jsonData, m_headers), true, SetUserInfoTimeOut);
	}

	/// <summary>
	/// 유저 갱신 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResSetUserInfo(WWW result)
	{
		// An empty msg marks success. Only the error branch and the three codes below set it.
		string msg = string.Empty;
		if (result.error != null)
		{
			Debug.Log("Server error: " + result.error);
			msg = Lang.Instance.getValue("NetworkError");
		}
		else
		{
			// An empty reply reports failure to the callback but shows no message, and returning
			// here skips the parsing below.
			if (string.IsNullOrEmpty(result.text))
			{
				if (ResultDelegate != null)
				{
					ResultDelegate(false, null);
				}
				return;
			}

			// The three codes map to messages. Any other text falls through as success and is
			// parsed as JSON.
			if (result.text == "-101")
			{
				msg = "Error : " + result.text;
			}
			else if (result.text == "-100")
			{
				msg = "DB Error : " + result.text;
			}
			else if (result.text == "-102")
			{
				msg = "Error : " + Lang.Instance.getValue("ValueNotValid");
			}
		}
		//여기서는 전부 에러 메시지 처리
		if (!msg.Equals(string.Empty))
		{
			Debug.Log(msg);
			UIManager.Instance.MessageBox(msg);

			if (ResultDelegate != null)
			{
				ResultDelegate(false, null);
			}
		}
		else
		{
			//마이룸에서 사용하는 경우 델리게이트가 null이 아님.

			JSONNode node = JSON.Parse(result.text);

			// With a callback, the caller receives the parsed node and MyInfo is left alone.
			// Without one, the coin, star and ticket counts are copied into MyInfo.
			if (ResultDelegate != null)
			{
				ResultDelegate(true, node);
			}
			else
			{
				// coin is read as a long, while star and ticket are read as ints.
				USER.MyInfo.ip = node["coin"].AsLong;
				USER.MyInfo.rp = node["star"].AsInt;
				USER.MyInfo.ticket = node["ticket"].AsInt;
			}
		}
	}

	/// <summary>
	/// Reports failure to the last stored callback. The slot keeps its value afterwards.
	/// </summary>
	private void SetUserInfoTimeOut()
	{

		if (ResultDelegate != null)
		{
			ResultDelegate(false, null);
		}
	}
	#endregion

	#region FRIEND

	/// <summary>
	/// 친구 리스트 요청
	/// </summary>
	public void ReqGetFriendList()
	{
		// The body is the bare account id, not JSON, so this request uses its own text/plain
		// header instead of m_headers.
		Dictionary<string, string> fl_header = new Dictionary<string, string>();
		fl_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(USER.MyInfo.accountId);
		AddWWW((int)WebProtocol.FRIENDLIST_GET, new WWW(WEB_URL_FRIENDLIST_GET, jsonData, fl_header), true);
	}

	/// <summary>
	/// 친구 리스트 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetFriendList(WWW result)
	{
		Debug.Log("ResGetFriendList : " + result.text);

		/* STATUS
		 * 0 = 나의 친구
		 * 1 = 내가 친구요청을 보냄. (내가 상대에게)
		 * 2 = 나에게 친구요청을 보냄. (상대가 나에게)
		 * 3 = 내가 친구요청을 수락함. (내가 상대의 요청을 수락)
		*/
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			// The panel is cleared first and then refilled, so an error or -100 reply leaves the
			// old list on screen.
			JSONNode node = JSON.Parse(result.text);


			UIManager.Instance.GetPanel<Panel_Lobby_FriendsList>().Clear();

			for (int i = 0; i < node.Count; i++)
			{

				// Re-parses each element from its own serialized text and gets a node with the
				// same content.
				JSONNode child_node = JSON.Parse(node[i].ToString());

				USER.FriendInfo info = new USER.FriendInfo();
				int status = child_node["status"].AsInt;
				// Entries with status 1 or 2 are skipped. Every other status value reaches the
				// panel.
				if (status == 1 || status == 2)
				{
					//친구가 아님.
					continue;
				}

				info.account_id = child_node["friends_id"];
				info.name = child_node["name"];
				// ToString returns the value in its JSON form, surrounded by quotes. The Replace
				// removes every quote character, so "\"a.png\"" becomes a.png.
				info.profile_url = child_node["picture"].ToString().Replace("\"", string.Empty);
				info.status = status;

				UIManager.Instance.GetPanel<Panel_Lobby_FriendsList>().AddFriend(info);
			}
		}
	}

	/// <summary>
	/// 친구 검색
	/// </summary>
	/// <param name="keyword"></param>
	public void ReqFindFriend(string keyword)
	{
		JSONClass node = new JSONClass();

		node["account_id"] = USER.MyInfo.accountId;
		node["name"] = keyword;
		// Assigned with AsInt, then unquoted by the Replace below so the body carries
		// "search_flag":0.
		node["search_flag"].AsInt = 0; //페이스북 : 1 , 게임 : 0

		//이때 숫자에 따옴표를 빼지 않으면 json 파서가 숫자는 제대로 읽지 못함 ㅡㅡ;
		string data = node.ToString().Replace("\"" + 0 + "\"", "0");
		Debug.Log(data);

		byte[] jsonData = Encoding.UTF8.GetBytes(data);
		// FindFriendTimeOut closes the search popup so it does not stay open when no reply comes.
		AddWWW((int)WebProtocol.FRIEND_FIND, new WWW(WEB_URL_FRIEND_FIND, jsonData, m_headers), true, FindFriendTimeOut);
	}

	/// <summary>
	/// 친구 검색 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResFindFriend(WWW result)
	{
		Debug.Log(result.text);

		// The search popup is closed before the reply is examined, so it closes on every outcome.
		// It is found by the clone name Unity gives instantiated prefabs.
		UIManager.Instance.OffPopup(GameObject.Find("Popup_AddFriend(Clone)"));

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			JSONNode node = JSON.Parse(result.text);

			// Sized to the reply's element count. Every entry is passed on with no status
			// filtering, unlike the friend list.
			USER.FriendInfo[] infos = new USER.FriendInfo[node.Count];

			for (int i = 0; i < infos.Length; i++)
			{
				JSONNode item = node[i];

				infos[i] = new USER.FriendInfo();
				infos[i].account_id = item["account_id"];
				infos[i].name = item["name"];
				infos[i].profile_url = item["picture"].ToString().Replace("\"", string.Empty);
			}

			UIManager.Instance.FindFriendList(infos);
		}
	}

	private void FindFriendTimeOut()
	{
		UIManager.Instance.OffPopup(GameObject.Find("Popup_AddFriend(Clone)"));
	}


	#endregion

	#region POST

	/// <summary>
	/// 우체통 리스트 요청
	/// </summary>
	public void ReqPostList()
	{
		// Posts the bare account id as plain text, like the friend list request.
		Dictionary<string, string> fl_header = new Dictionary<string, string>();
		fl_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(USER.MyInfo.accountId);
		AddWWW((int)WebProtocol.MESSAGELIST_GET, new WWW(WEB_URL_MESSAGELIST_GET, jsonData, fl_header), true);
	}

	/// <summary>
	/// 우체통 리스트 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResPostList(WWW result)
	{
		Debug.Log("ResPostList : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			// Each array element becomes a Post keyed by index_id. The full list, read and unread
			// alike, goes to the post panel.
			JSONArray node = JSON.Parse(result.text).AsArray;
			// Parse the retrieved JSON and do something
			List<Post> posts = new List<Post>();

			for (int i = 0; i < node.Count; i++)
			{
				JSONNode item = node[i];

				Post p = new Post(item["index_id"].AsInt);
				p.name = item["name"];
				p.picture = item["picture"].ToString().Replace("\"", string.Empty);
				p.message = item["message"];
				p.item = item["item"];
				p.messageTime = item["messagetime"];
				p.check = item["check"].AsInt;
				p.account_id = item["from"];

				posts.Add(p);
			}

			UIManager.Instance.GetPanel<Panel_Lobby_PostList>().BindPost(posts);

		}
	}

	/// <summary>
	/// Single slot for ReqCheckPost's callback. Each call replaces it, even with null, and
	/// ResCheckPost never clears it.
	/// </summary>
	NoArgumentDelegate CheckPostDelegate = null;

	/// <summary>
	/// 우체통 읽음 및 삭제
	/// </summary>
	/// <param name="message_id"></param>
	/// <param name="isRemove"></param>
	public void ReqCheckPost(int message_id, int isRemove, NoArgumentDelegate postDel = null)
	{
		// index_id and check are stored as strings and then unquoted in the body. For example,
		// message_id 42 and isRemove 1 turn "index_id":"42","check":"1" into 42 and 1.
		JSONClass node = new JSONClass();
		node["M_To"] = USER.MyInfo.accountId;
		node["index_id"] = message_id.ToString();
		node["check"] = isRemove.ToString();

		string data = node.ToString().Replace("\"" + message_id + "\"", message_id.ToString()).Replace("\"" + isRemove + "\"", isRemove.ToString());
		Debug.Log("ReqCheckPost : " + data);
		byte[] jsonData = Encoding.UTF8.GetBytes(data);

		// Set just before sending, so a reply to an earlier check runs whatever callback the
		// latest call stored.
		CheckPostDelegate = postDel;

		AddWWW((int)WebProtocol.MESSAGE_CHECK, new WWW(WEB_URL_MESSAGE_CHECK, jsonData, m_headers), true);
	}

	/// <summary>
	/// 우체통 읽음 및 삭제 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResCheckPost(WWW result)
	{
		Debug.Log("ResCheckPost : " + result.text);

		/**
		 * 0 : 성공
		 * -100 : 실패
		*/
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Fail"));
		}
		else
		{
			// The callback runs only on the exact reply "0". Other non-error replies are silently
			// ignored.
			if (result.text == "0" && CheckPostDelegate != null)
			{
				CheckPostDelegate();
			}
		}
	}

	/// <summary>
	/// 메시지 보내기
	/// </summary>
	/// <param name="to"></param>
	/// <param name="message"></param>
	/// <param name="item"></param>
	public void ReqSendPost(string to, string message, string item)
	{
		JSONClass node = new JSONClass();
		node["M_From"] = USER.MyInfo.accountId;
		node["M_To"] = to;
		// No Replace runs on this body, so Title is sent as the quoted string "1".
		node["Title"] = "1"; //기본값 - 쪽지
		node["Message"] = message;
		node["Item"] = item;

		Debug.Log("ReqSendPost : " + node.ToString());

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.MESSAGE_SEND, new WWW(WEB_URL_MESSAGE_SEND, jsonData, m_headers), true);
	}

	/// <summary>
	/// 메시지 보내기 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResSendPost(WWW result)
	{
		Debug.Log("ResSendPost : " + result.text);

		/**
		 * 0 : 성공
		 * -100 : 실패
		*/
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Fail"));
		}
		else
		{
			if (result.text == "0")
			{
				// On success the most recent popup is closed before the confirmation message
				// opens.
				UIManager.Instance.OffLastPopup();
				UIManager.Instance.MessageBox(Lang.Instance.getValue("Success"), "Message");
			}
		}
	}
	#endregion

	#region JACKPOT

	/// <summary>
	/// 룰렛 리스트 요청
	/// </summary>
	public void ReqOpenRoulette()
	{
		// A WWW built with only a URL sends a GET. OpenRouletteTimeOut returns the lobby to its
		// main panel if the request times out.
		AddWWW((int)WebProtocol.ROULLETTE_INFO, new WWW(WEB_URL_ROULLETTE_GET), true, OpenRouletteTimeOut);
	}

	/// <summary>
	/// 룰렛 리스트 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResOpenRoulette(WWW result)
	{
		if (result.error != null)
		{
			// On error the lobby returns to its main panel, the same as on timeout, so the
			// roulette view is not left open without data.
			GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.Main);
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else
		{
			JSONNode node = JSON.Parse(result.text);
			// Exactly eight slots are filled from the reply's first eight elements, and any
			// further elements are ignored.
			JackpotItem[] items = new JackpotItem[8];
			for (int i = 0; i < items.Length; i++)
			{
				JSONNode item = node[i];
				// A type string matching no case keeps this Coin default.
				JackpotItem.Jackpot jpType = JackpotItem.Jackpot.Coin;
				switch ((string)item["type"])
				{
					case "coin":
						jpType = JackpotItem.Jackpot.Coin;
						break;
					case "star":
						jpType = JackpotItem.Jackpot.Star;
						break;
					case "ticket":
						jpType = JackpotItem.Jackpot.ticket;
						break;
					case "jackpot":
						jpType = JackpotItem.Jackpot.jackpot;
						break;
				}

				// idx is read as an int, while amount and chance are read as floats.
				items[i] = new JackpotItem(item["idx"].AsInt, jpType, item["amount"].AsFloat, item["chance"].AsFloat);
			}

			UIManager.Instance.GetPanel<Panel_Lobby_Roulette>().Bind(items); ;
		}
	}

	private void OpenRouletteTimeOut()
	{
		GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.Main);
	}

	#endregion

	#region FRIEND ASK
	/// <summary>
	/// 친구 요청
	/// </summary>
	/// <param name="account_id"></param>
	public void ReqSendAskFriend(string account_id)
	{
		JSONNode node = new JSONClass();
		node["From"] = USER.MyInfo.accountId;
		node["To"] = account_id;

		Debug.Log(node.ToString());
		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.FRIEND_SNEDASK, new WWW(WEB_URL_FRIEND_SNEDASK, jsonData, m_headers), true);
	}

	/// <summary>
	/// 친구 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResSendAskFriend(WWW result)
	{
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Fail"));
		}
		else
		{
			if (result.text == "0")
			{
				UIManager.Instance.MessageBox(Lang.Instance.getValue("RequestSent"), "Friend");
				Debug.Log(result.text);
			}
		}
	}

	/// <summary>
	/// 친구 요청 수락/거절
	/// </summary>
	/// <param name="account_id"></param>
	/// <param name="accept"> 0 : 수락, 2 거절 </param>
	public void ReqAcceptAsk(string account_id, bool accept)
	{
		JSONNode node = new JSONClass();
		node["To"] = account_id;
		node["From"] = USER.MyInfo.accountId;
		// The accept flag is set with AsInt, but this body gets no Replace step, so it is sent
		// exactly as ToString produces it.
		if (accept)
		{
			node["accept"].AsInt = 0;
		}
		else
		{
			node["accept"].AsInt = 2;
		}

		string data = node.ToString();
		Debug.Log("ReqAcceptAsk : " + data);
		byte[] jsonData = Encoding.UTF8.GetBytes(data);
		AddWWW((int)WebProtocol.FRIEND_ACCEPTASK, new WWW(WEB_URL_FRIEND_ACCEPTASK, jsonData, m_headers), true);
	}

	/// <summary>
	/// 친구 요청 수락/거절 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResAcceptAsk(WWW result)
	{
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Fail"));
		}
		else
		{
			if (result.text == "0")
			{
				// The panel moves the friend to accepted only on reply "0". Other non-error
				// replies change nothing.
				UIManager.Instance.GetPanel<Panel_Lobby_FriendsList>().AcceptFriend();
				Debug.Log(result.text);
			}
		}
	}
	#endregion

	#region Lobby
	/// <summary>
	/// 로비 정보 요청
	/// </summary>
	public void ReqGetLobby()
	{
		// This is a GET request with no body. On error the handler schedules a lobby panel reset.
		AddWWW((int)WebProtocol.LOBBY_GET, new WWW(WEB_URL_LOBBY_GET), true);
	}

	/// <summary>
	/// 로비 정보 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetLobby(WWW result)
	{
		Debug.Log("ResGetLobby : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
			// Asks the lobby panel to reset itself after a 5 second delay.
			UIManager.Instance.GetPanel<Panel_Lobby_Main>().resetLobbyPanelDelayed(5f);
		}
		else
		{
			JSONNode node = JSON.Parse(result.text);

			// Each channel_info element becomes a LevelInfo built from idx, level and
			// tablebet_start. The panel receives these together with the top-level jackpot value
			// as a long.
			JSONArray channelInfos = node["channel_info"].AsArray;

			LevelInfo[] infos = new LevelInfo[channelInfos.Count];
			for (int i = 0; i < channelInfos.Count; i++)
			{
				JSONNode item = channelInfos[i];
				infos[i] = new LevelInfo(item["idx"].AsInt, item["level"].AsInt, item["tablebet_start"].AsInt);
			}

			UIManager.Instance.GetPanel<Panel_Lobby_Main>().Bind(node["jackpot"].AsLong, infos);
		}
	}

	/// <summary>
	/// 잭팟 요청
	/// </summary>
	public void ReqGetJackpot()
	{
		// Jackpot requests are left out of the spinner in Process and out of the timeout message
		// in TimeOut, so this can be polled without UI side effects.
		AddWWW((int)WebProtocol.JACKPOT_GET, new WWW(WEB_URL_JACKPOT_GET), true);
	}

	/// <summary>
	/// 잭팟 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetJackpot(WWW result)
	{
		Debug.Log("ResGetJackpot : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else
		{
			// Convert.ToInt64 throws on non-numeric text. That exception ends the handler, and
			// Process catches and logs it.
			GameManager.Instance.GetFrameworkLobby().JackpotUpdate(System.Convert.ToInt64(result.text));
		}
	}


	public void ReqGetCountUser()
	{
		// The single-space body makes WWW send a POST. Like the jackpot request, this one is kept
		// out of the spinner and the timeout message.
		byte[] jsonData = Encoding.UTF8.GetBytes(" ");
		AddWWW((int)WebProtocol.USERCOUNT, new WWW(WEB_URL_USERCOUNT, jsonData, m_headers), true);
	}

	/// <summary>
	/// Errors are only logged, so a failed count leaves the lobby display unchanged.
	/// </summary>
	private void ResGetCountUser(WWW result)
	{
		Debug.Log("ResGetCountUser : " + result.text);

		if (result.error != null)
		{
			Debug.Log("Server error : " + result.error);
		}
		else
		{
			GameManager.Instance.GetFrameworkLobby().UserCountUpdate(result.text);
		}
	}

	#endregion

	#region FRIEND INFO

	/// <summary>
	/// 친구 정보 요청
	/// </summary>
	/// <param name="account_id"></param>
	public void ReqGetFriendInfo(string account_id)
	{
		// Sends the friend's account id as plain text. The reply node goes to the friends panel
		// without further parsing.
		Dictionary<string, string> fi_header = new Dictionary<string, string>();
		fi_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(account_id);
		AddWWW((int)WebProtocol.FRIENDINFO_GET, new WWW(WEB_URL_FRIENDINFO_GET, jsonData, fi_header), true);
	}

	/// <summary>
	/// 친구 정보 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetFriendInfo(WWW result)
	{
		Debug.Log("ResGetFriendInfo : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Fail"));
		}
		else
		{
			JSONNode node = JSON.Parse(result.text);
			UIManager.Instance.GetPanel<Panel_Lobby_FriendsList>().ShowFriendInfo(node);
		}
	}

	#endregion

	#region BottonMsg

	/// <summary>
	/// 친구 요청 확인
	/// </summary>
	public void ReqGetFriendListLobby()
	{
		// Uses the same URL as ReqGetFriendList under a different protocol number, so its reply
		// updates the lobby badge instead of rebuilding the list.
		Dictionary<string, string> fl_header = new Dictionary<string, string>();
		fl_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(USER.MyInfo.accountId);
		AddWWW((int)WebProtocol.FRIENDLIST_GET_LOBBY, new WWW(WEB_URL_FRIENDLIST_GET, jsonData, fl_header), true);
	}

	/// <summary>
	/// 친구 요청 확인 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetFriendListLobby(WWW result)
	{
		Debug.Log("ResGetFriendListLobby : " + result.text);

		//3-> 친구요청 수락, 0->친구
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			JSONNode node = JSON.Parse(result.text);

			for (int i = 0; i < node.Count; i++)
			{

				JSONNode child_node = JSON.Parse(node[i].ToString());

				int status = child_node["status"].AsInt;
				// The first entry with the ACCEPT_ASK status lights the friend badge and queues
				// one notice. The break limits each reply to a single notice.
				if (status == (int)USER.FriendStatus.ACCEPT_ASK)
				{
					UIManager.Instance.GetPanel<Panel_Lobby_Bottom>().ReceiveAskFriend(true);
					GCMMessageManager.instance.AddMessage(Lang.Instance.getValue("NewFriendMsg"));
					break;
				}

			}
		}
	}

	/// <summary>
	/// 메시지(우체통) 리스트 요청(Lobby)
	/// </summary>
	public void ReqPostListLobby()
	{
		Dictionary<string, string> fl_header = new Dictionary<string, string>();
		fl_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(USER.MyInfo.accountId);
		// Uses the same URL as ReqPostList, but the reply only drives the lobby badge.
		AddWWW((int)WebProtocol.MESSAGELIST_GET_LOBBY, new WWW(WEB_URL_MESSAGELIST_GET, jsonData, fl_header), true);
	}

	/// <summary>
	/// 메시지(우체통) 리스트 요청 응답(Lobby)
	/// </summary>
	/// <param name="result"></param>
	private void ResPostListLobby(WWW result)
	{
		Debug.Log("ResPostList : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			JSONArray node = JSON.Parse(result.text).AsArray;

			for (int i = 0; i < node.Count; i++)
			{
				JSONNode item = node[i];
				int check = item["check"].AsInt;
				// The first unread post lights the message badge and queues a single notice, and
				// the loop stops there.
				if (check == (int)USER.PostCheck.NO)
				{
					UIManager.Instance.GetPanel<Panel_Lobby_Bottom>().ReceiveMessage(true);
					GCMMessageManager.instance.AddMessage(Lang.Instance.getValue("NewMsg"));
					break;
				}

			}
		}
	}

	/// <summary>
	/// 선물 리스트 요청
	/// </summary>
	public void ReqGetGiftListLobby()
	{
		Dictionary<string, string> gi_header = new Dictionary<string, string>();
		gi_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(USER.MyInfo.accountId);
		AddWWW((int)WebProtocol.GIFTLIST_GET_LOBBY, new WWW(WEB_URL_GIFTLIST_GET, jsonData, gi_header), true);
	}

	/// <summary>
	/// 선물 리스트 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetGiftListLobby(WWW result)
	{
		Debug.Log("ResGetGiftList : " + result.text);

		/*STATUS
		 * 0 = 완료
		 * 1 = 보냄 (거절 가능)
		 * 2 = 받음 (수락 및 거절 가능)
		 * 3 = 받은 후 수락 - 처리중
		 * 4 = 거절
		*/
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			JSONArray node = JSON.Parse(result.text).AsArray;

			for (int i = 0; i < node.Count; i++)
			{
				JSONNode item = node[i];

				Gift g = new Gift(item["Index_id"].AsInt);
				g.M_From = item["M_From"];
				g.M_To = item["M_To"];

				g.name = item["Name"];
				g.picture = item["Picture"].ToString().Replace("\"", string.Empty);

				g.message = item["Message"];
				g.itemType = item["ItemType"];
				g.itemAmount = item["ItemAmount"].AsInt;
				g.messageTime = item["messagetime"];
				g.status = item["Status"].AsInt;

				// The badge lights for a gift this account sent whose status is 2, or for a gift
				// to this account whose status is 1 or 3. For example, M_To equal to my id with
				// status 3 matches, while status 0 on either side does not.
				if ((g.M_From.Equals(USER.MyInfo.accountId) && g.status == 2)
						|| (g.M_To.Equals(USER.MyInfo.accountId) && (g.status == 1 || g.status == 3)))
				{
					// Gifts use the same ReceiveMessage badge as posts.
					UIManager.Instance.GetPanel<Panel_Lobby_Bottom>().ReceiveMessage(true);
					GCMMessageManager.instance.AddMessage(Lang.Instance.getValue("NewGiftMsg"));
					break;
				}
			}
		}
	}
	#endregion

	#region Upadate FB BY Server
	/// <summary>
	/// 페이스북 업데이트 요청
	/// </summary>
	/// <param name="me"></param>
	public void ReqUpdateFB(USER.UserInfo me)
	{
		// The Facebook id and picture come from the passed UserInfo, while the account being
		// linked is always the current USER.MyInfo account.
		JSONNode node = new JSONClass();
		node["fb_id"] = me.facebookId;
		node["account_id"] = USER.MyInfo.accountId;
		node["picture"] = me.portraitURL;

		Debug.Log("ReqUpdateFB : " + node.ToString());

		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.FB_UPDATE, new WWW(WEB_URL_FB_UPDATE, jsonData, m_headers), true);
	}

	/// <summary>
	/// 페이스북 업데이트 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResUpdateFB(WWW result)
	{
		Debug.Log("ResUpdateFB : " + result.text);
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox("Facebook ID duplication");
		}
		else if (result.text == "-200")
		{
			UIManager.Instance.MessageBox("Mismatch Account ID");
		}
		else
		{
			// A successful reply replaces MyInfo with the server's copy and then moves to the
			// lobby.
			USER.MyInfo.Deserealize(result.text);
			GameManager.Instance.ToLobby();
		}
	}
	#endregion

	#region GIFT
	/// <summary>
	/// 선물 보내기
	/// </summary>
	/// <param name="to"></param>
	/// <param name="message"></param>
	/// <param name="amount"></param>
	public void ReqSendGift(string to, string message, string amount)
	{
		// An empty or null message is replaced with a default text before the body is built.
		if (string.IsNullOrEmpty(message)) // 이거 없으면 깨짐
		{
			message = "Gift for you";
		}

		JSONNode node = new JSONClass();
		node["M_From"] = USER.MyInfo.accountId;
		node["M_To"] = to;
		node["Title"] = "1";
		node["Message"] = message;
		node["ItemType"] = "Coin";
		node["ItemAmount"] = amount;

		// Removes the quotes around the amount, so "ItemAmount":"100" becomes "ItemAmount":100.
		// The log line below prints the version before this change.
		string data = node.ToString().Replace("\"" + amount + "\"", amount);
		Debug.Log("ReqSendItem : " + node.ToString());
		byte[] jsonData = Encoding.UTF8.GetBytes(data);
		AddWWW((int)WebProtocol.GIFT_SEND, new WWW(WEB_URL_GIFT_SEND, jsonData, m_headers), true);
	}

	/// <summary>
	/// 선물 보내기 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResSendGift(WWW result)
	{
		Debug.Log("ResSendGift : " + result.text);

		/**
		 * -100 : 실패
		 * -101 : 보내는 사람 코인이 30보다 작음
		 */
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Fail"));
		}
		else if (result.text == "-101")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NotEnoughCoins30"));
		}
		else
		{
			// A successful reply carries the sender's updated coin, star and ticket counts, which
			// are copied into MyInfo.
			JSONNode node = JSON.Parse(result.text);
			USER.MyInfo.ip = node["coin"].AsLong;
			USER.MyInfo.rp = node["star"].AsInt;
			USER.MyInfo.ticket = node["ticket"].AsInt;
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Success"), "Gift");
		}

	}

	/// <summary>
	/// 선물 리스트 요청
	/// </summary>
	public void ReqGetGiftList()
	{
		Dictionary<string, string> gi_header = new Dictionary<string, string>();
		gi_header.Add("Content-Type", "text/plain");

		byte[] jsonData = Encoding.UTF8.GetBytes(USER.MyInfo.accountId);
		AddWWW((int)WebProtocol.GIFTLIST_GET, new WWW(WEB_URL_GIFTLIST_GET, jsonData, gi_header), true);
	}

	/// <summary>
	/// 선물 리스트 요청 응답 
	/// </summary>
	/// <param name="result"></param>
	private void ResGetGiftList(WWW result)
	{
		Debug.Log("ResGetGiftList : " + result.text);

		/*STATUS
		 * 0 = 완료
		 * 1 = 보냄 (거절 가능)
		 * 2 = 받음 (수락 및 거절 가능)
		 * 3 = 받은 후 수락 - 처리중
		 * 4 = 거절
		*/
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			JSONArray node = JSON.Parse(result.text).AsArray;
			// Parse the retrieved JSON and do something
			List<Gift> gifts = new List<Gift>();

			for (int i = 0; i < node.Count; i++)
			{
				JSONNode item = node[i];

				Gift g = new Gift(item["Index_id"].AsInt);
				g.M_From = item["M_From"];
				g.M_To = item["M_To"];

				g.name = item["Name"];
				g.picture = item["Picture"].ToString().Replace("\"", string.Empty);

				g.message = item["Message"];
				// A missing Message field is turned into an empty string, so the post panel never
				// receives null there.
				if (g.message == null) g.message = string.Empty;
				g.itemType = item["ItemType"];
				g.itemAmount = item["ItemAmount"].AsInt;
				g.messageTime = item["messagetime"];
				g.status = item["Status"].AsInt;

				gifts.Add(g);
			}

			UIManager.Instance.GetPanel<Panel_Lobby_PostList>().BindGift(gifts);

		}
	}

	/// <summary>
	/// Single slot for ReqAcceptGift's callback. Each call replaces it, and the handler does not
	/// clear it.
	/// </summary>
	NoArgumentDelegate StatusGiftDelegate = null;

	/// <summary>
	/// 선물 상태 변경
	/// </summary>
	/// <param name="gift"></param>
	/// <param name="status">  1: 수락, 4: 거절, 0: 삭제 </param>
	public void ReqAcceptGift(Gift gift, int status, NoArgumentDelegate GiftStatus = null)
	{
		StatusGiftDelegate = GiftStatus;
		/*
		 * 1: 수락
		 * 4: 거절
		 * 0: 삭제
		 */
		JSONNode node = new JSONClass();
		// The gift's GetUUID value is sent as idx, together with both party ids.
		node["idx"].AsInt = gift.GetUUID();
		node["M_From"] = gift.M_From;
		node["M_To"] = gift.M_To;
		node["status"].AsInt = status;

		// Unquotes the status value. For example, status 4 turns "status":"4" into "status":4.
		string data = node.ToString().Replace("\"" + status + "\"", status.ToString());

		Debug.Log("ReqAcceptGift : " + node.ToString());
		byte[] jsonData = Encoding.UTF8.GetBytes(data);
		AddWWW((int)WebProtocol.GIFT_ACCEPT, new WWW(WEB_URL_GIFT_ACCEPT, jsonData, m_headers), true);
	}

	/// <summary>
	/// 선물 상태 변경 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResAcceptGift(WWW result)
	{
		Debug.Log("ResAcceptGift : " + result.text);
		/**
		 * 1 : 성공, [삭제,거절 할경우]return 0
		 * 그외 :실패
		*/
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-100")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NoMapping"));
		}
		else
		{
			// A "0" reply, given for delete or reject, skips the currency update. Any other
			// non-error reply is parsed as new coin, star and ticket counts.
			if (result.text != "0")
			{
				JSONNode node = JSON.Parse(result.text);
				USER.MyInfo.ip = node["coin"].AsLong;
				USER.MyInfo.rp = node["star"].AsInt;
				USER.MyInfo.ticket = node["ticket"].AsInt;
			}
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Success"), "Gift Accept");

			// The callback runs after the confirmation message on every successful path, including
			// "0".
			if (StatusGiftDelegate != null)
			{
				StatusGiftDelegate();
			}
		}
	}

	#endregion

	#region SHOP

	/// <summary>
	/// 상점 리스트 요청
	/// </summary>
	public void ReqGetShopList()
	{
		// This request has no timeout, so it stays queued, with the spinner on, until the server
		// answers or the transfer fails.
		AddWWW((int)WebProtocol.SHOPLIST_GET, new WWW(WEB_URL_SHOPLIST_GET), false);
	}

	/// <summary>
	/// 상점 리스트 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetShopList(WWW result)
	{
		Debug.Log("ResGetShopList : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else
		{
			JSONArray node = JSON.Parse(result.text).AsArray;
			UIManager.Instance.GetPanel<Panel_Lobby_Shop>().Bind(node);

		}
	}
	#endregion

	#region NOTICE

	/// <summary>
	/// 공지사항 요청
	/// </summary>
	public void ReqGetNotice()
	{
		Dictionary<string, string> no_header = new Dictionary<string, string>();
		no_header.Add("Content-Type", "text/plain");

		// A non-empty body makes WWW send a POST, and its content is not otherwise used. There is
		// no timeout here either.
		AddWWW((int)WebProtocol.NOTICE_GET, new WWW(WEB_URL_NOTICE_GET, new byte[1], no_header), false);
	}

	/// <summary>
	/// 공지사항 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResGetNotice(WWW result)
	{
		Debug.Log("ResGetNotice : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else
		{
			JSONArray node = JSON.Parse(result.text).AsArray;
			// The whole array goes to the notice popup, which decides what to display.
			UIManager.Instance.NoticePopup(node);
		}
	}

	#endregion

	#region Change User Info

	/// <summary>
	/// 계정 수정 요청
	/// </summary>
	/// <param name="type"></param>
	/// <param name="value"></param>
	public void ReqChangeUserInfo(string type, string value)
	{
		// Sends one field/value pair as a single-entry event list. No Replace runs, so the value
		// stays a quoted string.
		JSONNode node = new JSONClass();
		node["account_id"] = USER.MyInfo.accountId;

		JSONArray eventList = new JSONArray();
		JSONNode item = new JSONClass();
		item["field"] = type;
		item["value"] = value;
		eventList.Add(item);
		node["Event_List"] = eventList;

		Debug.Log("ReqChangeUserInfo : " + node.ToString());
		byte[] jsonData = Encoding.UTF8.GetBytes(node.ToString());
		AddWWW((int)WebProtocol.USERINFO_CHANGE, new WWW(WEB_URL_USERINFO_CHANGE, jsonData, m_headers), true, ChangeUserInfoTimeOut);
	}

	/// <summary>
	/// 계정 수정 요청 응답
	/// </summary>
	/// <param name="result"></param>
	private void ResChangeUserInfo(WWW result)
	{
		Debug.Log("ResChangeUserInfo : " + result.text);
		// The button is re-enabled before the reply is examined, so every outcome unlocks it.
		// ChangeUserInfoTimeOut covers the case where no reply comes.
		UIManager.Instance.GetPanel<Panel_Lobby_ChangeUserInfo>().SetButtonInteractable(true);
		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else if (result.text == "-102")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailDuplicate"));
		}
		else if (result.text == "-103")
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PhoneDuplicate"));
		}
		else if (result.text == "900" || result.text == "901")
		{
			UIManager.Instance.MessageBox("Server Error");
		}
		else
		{
			USER.MyInfo.Deserealize(result.text);
			UIManager.Instance.MessageBox(Lang.Instance.getValue("Success"));
		}
	}

	private void ChangeUserInfoTimeOut()
	{
		UIManager.Instance.GetPanel<Panel_Lobby_ChangeUserInfo>().SetButtonInteractable(true);
	}
	#endregion

	#region ROOM_GET_CHANNEL
	/// <summary>
	/// 채널상세정보를 가져옴.
	/// </summary>
	/// <param name="onTimeout"></param>
	public void ReqGetRoomChannelInfo(NoArgumentDelegate onTimeout)
	{
		Debug.Log("get channel info ----------------------");
		Dictionary<string, string> no_header = new Dictionary<string, string>();
		no_header.Add("Content-Type", "text/plain");

		// The caller supplies the timeout callback. On success the array goes to
		// RoomChannelInfo.instance.
		AddWWW((int)WebProtocol.ROOM_CHANNEL_INFO, new WWW(WEB_URL_ROOM_CHANNEL_INFO, new byte[1], no_header), true, onTimeout);
	}

	private void ResGetRoomChannelInfo(WWW result)
	{
		Debug.Log("ResRoomChannelInfo : " + result.text);

		if (result.error != null)
		{
			UIManager.Instance.MessageBox(Lang.Instance.getValue("NetworkError"));
			Debug.Log("Server error : " + result.error);
		}
		else
		{
			JSONArray node = JSON.Parse(result.text).AsArray;
			RoomChannelInfo.instance.setList(node);
		}
	}
	#endregion

	/// <summary>
	/// Members after USER_GET number upward from 10001. For example, USER_GET_FB is 10002 and
	/// USERCOUNT is 10029. The numbers only serve as queue and handler keys inside this class, and
	/// both sides use the enum, so a renumbering stays consistent here.
	/// </summary>
	public enum WebProtocol
	{
		USER_ACCOUNT = 10000,
		USER_GET = 10001,
		USER_GET_FB,
		USER_ACCOUNT_FB,
		USERINFO_GET,
		USER_UPDATE,
		ROULLETTE_INFO,
		FRIENDLIST_GET,
		FRIEND_FIND,
		FRIEND_SNEDASK,
		FRIEND_ACCEPTASK,
		LOBBY_GET,
		MESSAGELIST_GET,
		MESSAGE_CHECK,
		MESSAGE_SEND,
		JACKPOT_GET,
		FRIENDINFO_GET,
		FB_UPDATE,
		GIFT_SEND,
		GIFTLIST_GET,
		GIFT_ACCEPT,
		SHOPLIST_GET,
		NOTICE_GET,
		FRIENDLIST_GET_LOBBY,
		MESSAGELIST_GET_LOBBY,
		GIFTLIST_GET_LOBBY,
		USERINFO_CHANGE,
		ROOM_CHANNEL_INFO,
		USERINFO_GET2,
		USERCOUNT
	}

	/// <summary>
	/// Every failure path in this class passes false with a null node. The node is non-null only on
	/// success.
	/// </summary>
	public delegate void BoolArgumentDelegate(bool isSuccess, JSONNode node);

	public void StartScene()
	{

	}

	public void EndScene()
	{

	}

	/// <summary>
	/// Called from outside, normally once per frame. deltaTime is not read here, because timing
	/// belongs to TimeOut.
	/// </summary>
	public void Process(float deltaTime)
	{
		for (int i = 0; i < m_messageQueue.Count; ++i)
		{
			KeyValuePair<int, WWW> mq = m_messageQueue[i];

			// The scene is searched on each pass. Every pending request other than jackpot and
			// user count turns the spinner on, so it stays on while any such request is
			// outstanding.
			WaitSpinner spinner = FindObjectOfType<WaitSpinner>();

			if (mq.Key != (int)WebProtocol.JACKPOT_GET &&
				mq.Key != (int)WebProtocol.USERCOUNT)
			{
				if (spinner != null)
				{

					spinner.On();
				}
			}

			if (mq.Value.isDone)
			{
				Responser response = null;
				// The try block makes a throwing handler, for example on unparsable text, only log
				// an error. The entry is still disposed and removed below.
				try
				{
					if (m_responsers.TryGetValue(mq.Key, out response))
					{
						response(mq.Value);
					}
				}
				catch (Exception e)
				{
					Debug.LogError("MessageQueue Error : " + e.Message);
				}

				// The spinner is turned off after each finished request, even if others are still
				// pending. The next call turns it back on for them.
				if (spinner != null && mq.Key != (int)WebProtocol.JACKPOT_GET
					&& mq.Key != (int)WebProtocol.USERCOUNT)
				{
					spinner.Off();
				}

				mq.Value.Dispose();
				// Decrementing i after RemoveAt makes the loop's ++i land on the element that
				// shifted into this index.
				m_messageQueue.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Polls once per frame by adding Time.deltaTime until the request finishes, reports an error,
	/// or reaches the timeout. At 60 frames per second a 10 second timeout is about 600 frames.
	/// </summary>
	IEnumerator TimeOut(WWW www, float timeout, NoArgumentDelegate timeoutdele = null)
	{
		float timer = 0.0f;

		while (!www.isDone && string.IsNullOrEmpty(www.error) && timer < timeout)
		{
			timer += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}

		// Acts only if the request is still pending with no error. A finished or failed request is
		// left for Process to handle.
		if (!www.isDone && string.IsNullOrEmpty(www.error))
		{
			WaitSpinner spinner = FindObjectOfType<WaitSpinner>();
			if (spinner != null)
			{
				spinner.Off();
			}

			for (int i = 0; i < m_messageQueue.Count; ++i)
			{
				if (m_messageQueue[i].Value.Equals(www))
				{
					// Removing the entry here means Process never calls the handler for this
					// request, so only timeoutdele reacts to the timeout.
					m_messageQueue.RemoveAt(i);
					// Jackpot and user-count requests are matched by URL and time out without a
					// message.
					if (!www.url.Equals(WEB_URL_JACKPOT_GET) && !www.url.Equals(WEB_URL_USERCOUNT))
					{
						UIManager.Instance.MessageBox("Bad Connection");
					}
					break;
				}
			}

			www.Dispose();

			if (timeoutdele != null)
			{
				timeoutdele();
			}
		}
	}
}
