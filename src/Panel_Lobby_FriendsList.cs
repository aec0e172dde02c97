/*
 * Scrolling friend list. AddFriend records the friend in USER.MyInfo, instantiates the
 * ListItem_Friend prefab under m_container, binds it and grows the container. Clear destroys every
 * row and empties both the local list and USER.MyInfo's list, keeping the two in step. Rows remove
 * themselves through RemoveFriend. AcceptFriend asks every row to finish a pending accept.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleJSON;

public class Panel_Lobby_FriendsList: UI_Panel {
	
	public Text m_close;
	public GameObject ListItem_Friend;
	public RectTransform m_container;
	
	public Panel_Lobby_FriendInfo m_panel_friendInfo;
	
	List<UI_ListItem_FriendInfo> m_friendsList;
	
	void Awake()
	{
		m_panelType = UIManager.Panel.LOBBY_PANEL_FRIENDSLIST;
		UIManager.Instance.SetPanel(m_panelType, this);
		
		m_friendsList = new List<UI_ListItem_FriendInfo>();
	}
	
	public UI_ListItem_FriendInfo listTemp;

	void Start()
	{
		m_close.text = Lang.Instance.getValue ("Close");
	}

	public void Clear()
	{
		foreach (UI_ListItem_FriendInfo info in m_friendsList)
		{
			Destroy (info.gameObject);
		}
		
		m_friendsList.Clear();
		
		USER.MyInfo.ClearFriendList ();
	}
	
	// 리스트 항목 추가
	public void AddFriend(USER.FriendInfo info){
		
		USER.MyInfo.AddFriend (info);

		GameObject item = Instantiate(ListItem_Friend) as GameObject;
		item.transform.SetParent(m_container);
		item.transform.localScale = Vector2.one;
		
		UI_ListItem_FriendInfo compo = item.GetComponent<UI_ListItem_FriendInfo>();
		compo.Bind(info);
		
		m_friendsList.Add(compo);
		
		// The container is 100 units per row plus 10, so 3 rows give a height of 310.
		m_container.sizeDelta = new Vector2(m_container.rect.width, m_friendsList.Count * (100) + 10);
	}

	public void AcceptFriend()
	{
		foreach (UI_ListItem_FriendInfo info in m_friendsList)
		{
			info.CheckAndAccept();
		}
	}
	
	//리스트 항목 삭제
	public void RemoveFriend(UI_ListItem_FriendInfo toRemove){
		
		// The row leaves the list before Resize so the new height counts one row fewer.
		m_friendsList.Remove(toRemove);
		Destroy (toRemove.gameObject);
		
		Resize ();
	}
	
	public void Resize()
	{
		this.m_container.sizeDelta = new Vector2(this.m_container.rect.width, this.m_friendsList.Count * (100) + 10);
	}
	
	public void ShowFriendInfo (JSONNode node)
	{
		m_panel_friendInfo.gameObject.SetActive (true);
		m_panel_friendInfo.bind(node);
	}
	
	public void OnClickAdd()
	{
		// Plays the invite sound only if an SEPlayer object exists, then opens the find-friend UI.
		GameObject _se = GameObject.Find ("SEPlayer");
		if (_se != null) {
			_se.GetComponent<SEPlayer>().play(SEPlayer.SE_LIST.INVITE);
		}
		
		UIManager.Instance.FindFriend ();
	}
}
