/*
 * Bottom lobby bar that registers itself with UIManager in Awake and turns button clicks into
 * lobby framework panel-mode switches. The friends and message buttons also hide their
 * notification badge and request the matching list from ProcessManager before switching.
 * ReceiveAskFriend and ReceiveMessage show the badges when passed true and hide them when passed
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Lobby_Bottom : UI_Panel {

	public Image m_ImgAskFriend;
	public Image m_ImgMessage;
	
	void Awake()
	{
		m_panelType = UIManager.Panel.LOBBY_PANEL_BOTTOM;
		UIManager.Instance.SetPanel(m_panelType, this);
	}

	public void OnClickSetting()
	{
		GameManager.Instance.GetFrameworkLobby ().SetPanelMode (Framework_Lobby.PanelMode.Setting);
	}

	public void OnClickShop()
	{
		GameManager.Instance.GetFrameworkLobby ().SetPanelMode (Framework_Lobby.PanelMode.Shop);
	}

	public void OnClickFriends()
	{
		ReceiveAskFriend (false);
		ProcessManager.Instance.ReqGetFriendList ();
		GameManager.Instance.GetFrameworkLobby ().SetPanelMode (Framework_Lobby.PanelMode.FriendsList);
	}
	
	public void OnClickMessage()
	{
		ReceiveMessage (false);
		ProcessManager.Instance.ReqGetGiftList ();
		GameManager.Instance.GetFrameworkLobby ().SetPanelMode (Framework_Lobby.PanelMode.PostList);
	}

	public void ReceiveAskFriend(bool gcm)
	{
		m_ImgAskFriend.gameObject.SetActive (gcm);
	}

	public void ReceiveMessage(bool gcm)
	{
		m_ImgMessage.gameObject.SetActive (gcm);
	}
}
