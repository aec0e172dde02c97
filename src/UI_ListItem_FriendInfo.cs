/*
 * One friend row. Bind shows the name and profile picture. It dims the row and shows accept/refuse
 * buttons for ACCEPT_ASK, and dims it and shows the waiting label for status 4. Accept sends the
 * request and marks the row as waiting. The row changes only when the list's AcceptFriend calls
 * CheckAndAccept, which restores full opacity, hides the buttons and turns ACCEPT_ASK into status
 * 0. Refuse sends its request and removes the row at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ListItem_FriendInfo : UI_Panel
{
	public Text txt_accept;
	public Text txt_refusal;

	public Image m_profile;
	public Text m_name;
	public Button btn_accept;
	public Button btn_refusal;
	public Text m_waiting;

	public USER.FriendInfo m_friendInfo;

	/// <summary>
	/// Local copy of the bound status; ShowFriendInfo requests details only when it is 0.
	/// </summary>
	int friendStatus;
	bool isWaitingServer;

	void Start()
	{
		txt_accept.text = Lang.Instance.getValue("Accept");
		txt_refusal.text = Lang.Instance.getValue("Refuse");
	}
	
	public void Bind(USER.FriendInfo info)
	{
		m_friendInfo = info;
		m_name.text = m_friendInfo.name;

		ImageManager.Instance.GetImageOfURL(m_friendInfo.profile_url, ReceiveProfile);

		if (info.status == (int)USER.FriendStatus.ACCEPT_ASK)
		{
			// Keeps the colour and halves only alpha to dim the row.
			m_profile.color = new Color(m_profile.color.r, m_profile.color.g, m_profile.color.b, 0.5f);
			m_name.color = new Color(m_name.color.r, m_name.color.g, m_name.color.b, 0.5f);
			
			btn_accept.gameObject.SetActive(true);
			btn_refusal.gameObject.SetActive(true);
		}
		
		if (info.status == 4) {
			m_profile.color = new Color(m_profile.color.r, m_profile.color.g, m_profile.color.b, 0.5f);
			m_name.color = new Color(m_name.color.r, m_name.color.g, m_name.color.b, 0.5f);
			
			m_waiting.gameObject.SetActive(true);
		}

		friendStatus = info.status;
		// Every Bind clears the waiting flag.
		isWaitingServer = false;
	}
	
	void ReceiveProfile(Sprite sp)
	{
		if (m_profile == null)
		{
			return;
		}

		if (sp != null)
		{
			m_profile.sprite = sp;
		}
	}

	public void ShowFriendInfo()
	{
		if (friendStatus != 0) {
			return;
		}
		
		ProcessManager.Instance.ReqGetFriendInfo (m_friendInfo.account_id);
	}

	public void OnClickAccept()
	{
		ProcessManager.Instance.ReqAcceptAsk (m_friendInfo.account_id, true);
		isWaitingServer = true;
	}

	public void OnClickRefusal()
	{
		ProcessManager.Instance.ReqAcceptAsk (m_friendInfo.account_id, false);
		UIManager.Instance.GetPanel<Panel_Lobby_FriendsList> ().RemoveFriend (this);
	}

	public void CheckAndAccept()
	{
		// Rows where Accept was not clicked return here, so AcceptFriend over the whole list
		// touches only those rows.
		if (isWaitingServer == false) {
			return;
		}

		if (friendStatus == (int)USER.FriendStatus.ACCEPT_ASK) {
			friendStatus = 0;
		}

		m_profile.color = new Color(m_profile.color.r, m_profile.color.g, m_profile.color.b, 1.0f);
		m_name.color = new Color(m_name.color.r, m_name.color.g, m_name.color.b, 1.0f);
		
		btn_accept.gameObject.SetActive(false);
		btn_refusal.gameObject.SetActive(false);
	}
}
