/*
 * Gift row. Bind cuts the name to 10 characters and the message to 12, adding "..." (a
 * 14-character name shows its first 10 plus "..."), and shows elapsed time. ShowGift hands the row
 * to UIManager.Gift.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ListItem_Gift : MonoBehaviour {

	public Image m_icon;
	public Text m_name;
	public Text m_title;
	public Text m_time;
	public Image m_new;

	public Gift m_gift;

	public void Bind(Gift gift)
	{
		m_gift = gift;

		m_name.text = gift.name.Length > 10 ? gift.name.Substring(0, 10) + "..." : gift.name;
		m_title.text = gift.message.Length > 12 ? gift.message.Substring(0, 12) + "..." : gift.message;
		m_time.text = UTIL.GetPassTime(gift.messageTime);
		
		setStatus ();
	}

	public void setStatus()
	{
		// The new badge is hidden first. It is shown for status 1 or 3 when the user is M_To, for
		// status 2 when the user is M_From, and stays hidden otherwise.
		m_new.gameObject.SetActive (false); 
		switch (m_gift.status) {
		case 1:
			if(m_gift.M_To.Equals(USER.MyInfo.accountId))
			{
				m_new.gameObject.SetActive (true);
			}
			break;
		case 2:
			if(m_gift.M_From.Equals(USER.MyInfo.accountId))
			{
				m_new.gameObject.SetActive (true);
			}
			break;
		case 3:
			if(m_gift.M_To.Equals(USER.MyInfo.accountId))
			{
				m_new.gameObject.SetActive (true);
			}
			break;
		}
	}
	
	public void ShowGift()
	{
		UIManager.Instance.Gift (this);
	}
}
