/*
 * Persistent singleton that keeps the scene panels in slots indexed by the Panel enum and spawns
 * popups from prefab fields under the object named "Canvas". Each popup is added to m_popupList in
 * creation order, so the last entry is the one OffLastPopup closes. Closing is two steps: OffPopup
 * records the popup in animGo and starts its scale-out animation, then CloseAnimEnd destroys it
 * and removes it from the list. The MessageBox overloads all funnel into the six-argument version,
 * which does nothing when a box with the same text is already open.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Values index m_panelList. COUNT sizes that array, so it must stay last and new panels go
	/// before it.
	/// </summary>
	public enum Panel : int
	{
		NONE = 0,

		TITLE_PANEL_MAIN,
		TITLE_PANEL_REGISTER,

		LOBBY_PANEL_MAIN,
		LOBBY_PANEL_BOTTOM,
		LOBBY_PANEL_USERINFO,
		LOBBY_PANEL_ROULETTE,
		LOBBY_PANEL_SETTING,
		LOBBY_PANEL_SHOP,
		LOBBY_PANEL_FRIENDSLIST,
		LOBBY_PANEL_POSTLIST,
		LOBBY_PANEL_CHANGEUSERINFO,

		COUNT,
	}

	//====================================================================================================
	// 팝업 추가되면 같이 추가
	public GameObject p_MessageBox;
	public GameObject p_AddFriend;
	public GameObject p_AddFriendList;
	public GameObject p_Post;
	public GameObject p_PostSend;
	public GameObject p_ItemSend;
	public GameObject p_Gift;
	public GameObject p_Invite;
	public GameObject p_PrivateRoom;
	public GameObject p_Notice;
	public GameObject p_ReEnterWait;
	public GameObject p_Chanel;

	/// <summary>
	/// Cached by the nonClick property. It is looked up by the name "Non-Click" and searched again
	/// while it is null.
	/// </summary>
	private GameObject s_nonClick;

	//====================================================================================================

	public static UIManager Instance;

	/// <summary>
	/// One slot per Panel value. Indexing with COUNT itself is out of range.
	/// </summary>
	private UI_Panel[] m_panelList = new UI_Panel[(int)Panel.COUNT];
	public List<GameObject> m_popupList = new List<GameObject>();

	/// <summary>
	/// Only the popup most recently passed to OffPopup is kept here, and it is the one CloseAnimEnd
	/// destroys.
	/// </summary>
	private GameObject animGo;

	#region property

	public GameObject nonClick
	{
		get{
			if (s_nonClick == null) {
			    s_nonClick = GameObject.Find("Non-Click");
			}
			return s_nonClick;
		}
	}

	#endregion

	#region Mono Method

	private void Awake()
	{
		if( Instance == null )
		{
			Instance = this;
			// Keeps this manager across scene loads; copies placed in later scenes destroy
			// themselves below.
			DontDestroyOnLoad( this );
		}
		else if( Instance != this )
		{
			Destroy(gameObject);
			
			return;
		}
	}
		
	#endregion

	public void Init()
	{
		
	}

	public void StartScene()
	{

	}

	public void EndScene()
	{

	}

	public void Process(float deltaTime)
	{

	}

	#region Panel Method
	
	public void SetPanel( Panel type, UI_Panel panel )
	{
		Debug.Log("SetPanel type : " + type);
		// Registering the same type again overwrites the earlier panel.
		m_panelList[(int)type] = panel;
	}

	public UI_Panel GetPanel(Panel type) 
	{
		return m_panelList[(int)type];
	}

	public int GetPanelCount() 
	{
		int count = 0;
		for (int i = 0; i < m_panelList.Length; i++) {
			if (m_panelList [i] != null) {
				count++;
			}
		}

		return count;
	}

	public T GetPanel<T>() where T : UI_Panel
	{
		T panel = null;

		// Scans the slots in enum order and returns the first registered panel whose GameObject
		// carries a T; it returns null when none does.
		var len = m_panelList.Length;
		for (int i = 0; i < len; i++)
		{
			if (m_panelList[i] != null)
			{
				panel = m_panelList[i].gameObject.GetComponent<T>();

				if (panel != null)
				{
					break;
				}
			}
		}

		return panel;
	}

	public delegate void UIManagerPanelBlock<T>(T panel);

	/// <summary>
	/// The block runs only when a matching panel was found; the found panel or null is returned
	/// either way.
	/// </summary>
	public T GetPanel<T>(UIManagerPanelBlock<T> block) where T : UI_Panel
	{
		T panel = this.GetPanel<T>();

		if (panel != null && block != null)
		{
			block(panel);
		}

		return panel;
	}

	#endregion

	//msg만 들어 있기에 다른 버튼은 없어짐
	public void MessageBox(string msg)
	{
		MessageBox (msg, null);
	}
	public void MessageBox(string msg,string title)
	{
		MessageBox (msg, title, null);
	}
	public void MessageBox(string msg, string title, string positiveMsg, NoArgumentDelegate positiveDelegate = null)
	{
		MessageBox (msg, title, positiveMsg, positiveDelegate, null, null);
	}
	public void MessageBox(string msg, string title, string positiveMsg, NoArgumentDelegate positiveDelegate, string negativeMsg, NoArgumentDelegate negativeDelegate) 
	{
		// With no prefab assigned, the call is ignored silently.
		if (p_MessageBox != null) {

			// Duplicate check compares the exact message text against every open message box, so
			// repeated errors show a single popup.
			foreach(GameObject obj in m_popupList)
			{
				if(obj != null)
				{
					Popup_MessageBox box = obj.GetComponent<Popup_MessageBox>();
					if(box!=null && box.textDesc.text.Equals(msg))
					{
						return;
					}
				}
			}
			GameObject go = AddPopup(p_MessageBox);
			Popup_MessageBox script = go.GetComponent<Popup_MessageBox> ();
			
			script.SetMessage (msg);
			script.SetTitle (title);
			script.SetPositiveButton (positiveMsg, positiveDelegate);
			script.SetNegativeButton (negativeMsg, negativeDelegate);
			
			script.Show ();
		}
	}

	public void FindFriend()
	{
		GameObject go = AddPopup (p_AddFriend);
	}

	public void FindFriendList(USER.FriendInfo[] info)
	{
		GameObject go = AddPopup (p_AddFriendList);
		Popup_AddFriendList script = go.GetComponent<Popup_AddFriendList> ();
		
		script.Bind (info);
	}

	//우편함
	public void Post(Post post)
	{
		GameObject go = AddPopup (p_Post);
		Popup_Post script = go.GetComponent<Popup_Post> ();

		script.Bind (post);
	}

	public void PostSend(string accountId)
	{
		GameObject go = AddPopup (p_PostSend);
		Popup_PostSend script = go.GetComponent<Popup_PostSend> ();
		
		script.Bind (accountId);
	}

	//초대 받기팝업
	public void Invite(int port, string roomId, int coin, string name)
	{
		// Invitations that arrive outside the Lobby scene are dropped, not queued.
		if(GameManager.Instance.GetCurrentSceneName() != "Lobby")
		{
			return;
		}

		GameObject go = AddPopup (p_Invite);
		Popup_Invite script = go.GetComponent<Popup_Invite> ();
		
		script.Bind (port, roomId, coin, name);
	}

	public void ItemSend(string accountId)
	{
		GameObject go = AddPopup (p_ItemSend);
		Popup_ItemSend script = go.GetComponent<Popup_ItemSend> ();
		
		script.Bind (accountId);
	}

	public void Gift(UI_ListItem_Gift gift)
	{
		GameObject go = AddPopup (p_Gift);
		Popup_Gift script = go.GetComponent<Popup_Gift> ();
		
		script.Bind (gift);
	}

	public void PrivateRoom()
	{
		GameObject go = AddPopup (p_PrivateRoom);
	}

	public void NoticePopup(JSONArray noticeData)
	{
		List<noticeInfo> list = new List<noticeInfo> ();
		foreach (JSONNode node in noticeData) {
			int idx = node["idx"].AsInt;
			JSONNode image = node["image"];
			JSONNode link = node["link"];

			string prefKey = "NoticeSkip" + idx;
			// The stored value is today's day number, Ticks divided by TicksPerDay. A notice is
			// skipped only when the stored day equals today; the default of -1 never matches, so
			// unseen notices show.
			bool todaySkip = PlayerPrefs.GetInt (prefKey, -1) == (int)(System.DateTime.Today.Ticks / System.TimeSpan.TicksPerDay);//하루동안 보지 않기 했는지 체크
			// Notices without an image are never shown, whatever their skip state.
			if(!string.IsNullOrEmpty(image) && !todaySkip)
			{
				noticeInfo info = new noticeInfo();
				info.index = idx;
				info.image_url = image;
				info.link_url = link;
				list.Add(info);
			}
		}
		
		// The popup opens only when at least one notice passed the filters.
		if (list.Count > 0) {
			GameObject go = AddPopup (p_Notice);
			Popup_Notice script = go.GetComponent<Popup_Notice> ();
			script.Bind (list);
		}
	}

	public void ReEnterWait(NoArgumentDelegate job)
	{
		GameObject go = AddPopup (p_ReEnterWait);
		Popup_ReEnterWait script = go.GetComponent<Popup_ReEnterWait> ();
		script.Show (job);
	}

	public void Chanel(List<RoomChannelInfo.ChannelInfo> list, int level)
	{
		GameObject go = AddPopup (p_Chanel);
		Popup_ChanelList script = go.GetComponent<Popup_ChanelList> ();
		script.Bind (list, level);
	}

	//팝업생성
	private GameObject AddPopup(GameObject popup)
	{
		GameObject clone = Instantiate (popup) as GameObject;
		
		// Needs an object named "Canvas" in the current scene; the popup is parented to it.
		Transform parent = GameObject.Find ("Canvas").transform;
		clone.transform.SetParent (parent);
		clone.transform.localScale = Vector3.one;
		clone.transform.localPosition = Vector3.one;//원래 zero이지만 팝업 화면 출력시 순간 움직이는 것을방지해 one으로 
		RectTransform rt = clone.GetComponent<RectTransform> ();
		// A zero sizeDelta makes the RectTransform span exactly its anchors.
		rt.sizeDelta = new Vector2 (0f, 0f);

		// HUD 현재 Popup 리스트에 등록
		m_popupList.Add (clone);
		return clone;
	}

	//마지막팝업끄기
	public void OffLastPopup()
	{
		if (m_popupList.Count == 0)
			return;
		GameObject lastPopup = m_popupList [m_popupList.Count - 1];
		// Destroyed popups compare equal to null in Unity; they are dropped and the next one down
		// is tried.
		if (lastPopup == null)
		{
			m_popupList.Remove(lastPopup);
			OffLastPopup();

			return;
		}

		// Post and gift popups also turn off the Non-Click blocker as they close.
		if(lastPopup.GetComponent<Popup_Post>() != null
		   || lastPopup.GetComponent<Popup_Gift>() != null)
		{
			//우편, 보상 팝업일 경우 메뉴 클릭 불가상태 해제
			UIManager.Instance.nonClick.SetActive (false);
		}

		OffPopup (lastPopup);
	}

	public void OffPopup(GameObject go)
	{
		if (go == null)
			return;

		animGo = go;

		Popup_ScaleAnimation scale = go.GetComponent<Popup_ScaleAnimation> ();
		// Only starts the closing animation; the popup stays in m_popupList until CloseAnimEnd.
		scale.Off (null);
	}

	public void RemovePopup(GameObject go) 
	{
		// Removes the popup from tracking without destroying its GameObject.
		m_popupList.Remove (go);
	}

	public void CloseAnimEnd()
	{
		// Destroy takes effect at the end of the frame, so removing the reference afterwards still
		// finds the same entry.
		Destroy (animGo);//팝업 닫기 애니메이션 끝난 후
		m_popupList.Remove (animGo);
	}
}
