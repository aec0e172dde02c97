/*
 * Shows one gift from the post list and lets the current user move it to the next step. Status 1
 * ("Call") and status 3 ("Receive") are actionable by the recipient M_To, and status 2 ("Agree")
 * by the sender M_From. Accepting sends ReqAcceptGift with the next value, and ChangeStatus is its
 * callback: it increments the local status, refreshes the list item, and removes the gift from
 * Panel_Lobby_PostList once the user's part is done. UIManager's nonClick object is turned on
 * while the popup is open and off in Close.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_Gift : MonoBehaviour
{
    public Text m_close;
    public Image m_profile;
    public Text m_name;
    public Text m_time;
    public Text m_message;

    public Text m_txtaccept;
    public Text m_amount;
    public Button m_btnaccept;
    public RectTransform m_waiting;


    private UI_ListItem_Gift m_gift_item;


    // Use this for initialization
    void Start()
    {
        UIManager.Instance.nonClick.SetActive(true);
        m_close.text = Lang.Instance.getValue("Close");
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void Bind(UI_ListItem_Gift gift)
    {
        m_gift_item = gift;
        m_name.text = m_gift_item.m_gift.name;
        m_time.text = m_gift_item.m_gift.messageTime;
        m_message.text = m_gift_item.m_gift.message;
        // N0 adds group separators and no decimals, so 1234567 shows as 1,234,567; the separator
        // character depends on the current culture.
        m_amount.text = string.Format("{0:N0}", m_gift_item.m_gift.itemAmount);

        // The button starts disabled and only a matching status and role turn it on; any status
        // other than 1 to 3 leaves it disabled and leaves the label unchanged.
        SetAcceptDisable();

        switch (m_gift_item.m_gift.status)
        {
            case 1:
                m_txtaccept.text = "Call";
                if (m_gift_item.m_gift.M_To.Equals(USER.MyInfo.accountId))
                {
                    SetAcceptEnable();
                }
                break;

            case 2:
                m_txtaccept.text = "Agree";
                if (m_gift_item.m_gift.M_From.Equals(USER.MyInfo.accountId))
                {
                    SetAcceptEnable();
                }
                break;

            case 3:
                m_txtaccept.text = "Receive";
                if (m_gift_item.m_gift.M_To.Equals(USER.MyInfo.accountId))
                {
                    SetAcceptEnable();
                }

                break;
        }

        // The profile image arrives through a callback, possibly after this popup is gone, which
        // is why ReceiveProfile checks m_profile.
        ImageManager.Instance.GetImageOfURL(m_gift_item.m_gift.picture, ReceiveProfile);
    }

    void SetAcceptEnable()
    {
        m_btnaccept.interactable = true;
        m_txtaccept.GetComponent<Shadow>().enabled = true;
        m_waiting.gameObject.SetActive(false);
    }

    void SetAcceptDisable()
    {
        m_btnaccept.interactable = false;
        m_txtaccept.GetComponent<Shadow>().enabled = false;
        m_waiting.gameObject.SetActive(true);
    }

    void ReceiveProfile(Sprite sp)
    {
        // A destroyed Unity component compares equal to null, so a late image for a closed popup
        // is simply dropped.
        if (m_profile == null)
        {
            return;
        }

        if (sp != null)
        {
            m_profile.sprite = sp;
        }
    }

    void Close()
    {
        UIManager.Instance.nonClick.SetActive(false);
        UIManager.Instance.OffPopup(gameObject);
    }

    public void OnClickOK()
    {
        Close();
    }

    public void OnClickAccept()
    {
        // The status sent is one step ahead for statuses 1 and 2 (1 sends 2, 2 sends 3), while
        // status 3 sends 0.
        switch (m_gift_item.m_gift.status)
        {
            case 1:
                if (m_gift_item.m_gift.M_To.Equals(USER.MyInfo.accountId))
                {
                    ProcessManager.Instance.ReqAcceptGift(m_gift_item.m_gift, 2, ChangeStatus);
                }

                break;

            case 2:
                if (m_gift_item.m_gift.M_From.Equals(USER.MyInfo.accountId))
                {
                    ProcessManager.Instance.ReqAcceptGift(m_gift_item.m_gift, 3, ChangeStatus);
                }

                break;

            case 3:
                if (m_gift_item.m_gift.M_To.Equals(USER.MyInfo.accountId))
                {
                    ProcessManager.Instance.ReqAcceptGift(m_gift_item.m_gift, 0, ChangeStatus);
                }

                break;
        }

        Close();
    }

    public void ChangeStatus()
    {
        // Trace: a recipient accepting at status 3 reaches 4 here and the gift is removed. A
        // sender accepting at status 2 reaches 3 and is removed by the else branch.
        m_gift_item.m_gift.status++;
        m_gift_item.setStatus();

        if (m_gift_item.m_gift.M_To.Equals(USER.MyInfo.accountId))
        {
            if (m_gift_item.m_gift.status >= 4)
            {
                UIManager.Instance.GetPanel<Panel_Lobby_PostList>().RemoveGift(m_gift_item);
            }
        }
        else
        {
            if (m_gift_item.m_gift.status == 3)
            {
                UIManager.Instance.GetPanel<Panel_Lobby_PostList>().RemoveGift(m_gift_item);
            }
        }

        Close();
    }
}
