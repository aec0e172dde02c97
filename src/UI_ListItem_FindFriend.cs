/*
 * Shows one friend search result: Bind stores the info, sets the name and requests the profile
 * image with ReceiveProfile as callback; SendAsk sends a friend request for the stored account.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ListItem_FindFriend : MonoBehaviour
{
	public Text m_send;
	public Image m_profile;
	public Text m_name;

	private USER.FriendInfo m_friendInfo;

	private void Start () 
	{
		m_send.text = Lang.Instance.getValue ("Send");
	}

	private void Update () {
	    
	}

	public void Bind(USER.FriendInfo info)
	{
		m_friendInfo = info;
		m_name.text = m_friendInfo.name;
		ImageManager.Instance.GetImageOfURL (m_friendInfo.profile_url, ReceiveProfile);
	}

	private void ReceiveProfile(Sprite sp)
	{
		// The image may arrive after the Image is gone; a null sprite leaves the current one in
		// place.
		if (m_profile == null)
			return;

		if (sp != null)
		{
			m_profile.sprite = sp;
		}
	}

	public void SendAsk()
	{
		ProcessManager.Instance.ReqSendAskFriend (m_friendInfo.account_id);
	}
}
