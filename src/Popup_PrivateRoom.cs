/*
 * Asks for the bank money of a new private room and creates the room through RoomChannelInfo. The
 * amount must parse, lie between min and max, and not exceed USER.MyInfo.ip. ControlBankMoney
 * applies this rule to the OK button, and OnClickEnter checks it again before creating the room.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_PrivateRoom : MonoBehaviour
{
    public Button okButton;
    public InputField m_bankMoney;
    long min = 100;
    long max = 1000000;

    void OnEnable()
    {
        // ControlBankMoney runs straight after this request is issued and uses USER.MyInfo.ip as
        // it stands then.
        ProcessManager.Instance.ReqGetUserInfo(USER.MyInfo.accountId);

        ControlBankMoney();
    }

    void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    // X버튼 클릭.
    public void OnClickClose()
    {
        GameObject se = GameObject.Find("SEPlayer");
        if (se != null)
        {
            se.GetComponent<SEPlayer>().play(1);
        }

        Close();
    }

    public void OnClickEnter()
    {
        GameObject se = GameObject.Find("SEPlayer");
        if (se != null)
        {
            se.GetComponent<SEPlayer>().play(1);
        }

        int req_ip;
        if (!int.TryParse(m_bankMoney.text, out req_ip))
        {
            return;
        }

        if (req_ip < min || req_ip > max || req_ip > USER.MyInfo.ip)
        {
            return;
        }
        Debug.Log("Private Bank Money : " + req_ip);
        RoomChannelInfo.instance.tryCreatePrivateRoom(req_ip);
    }

    public void ControlBankMoney()
    {
        long req_ip;

        // With ip 3000, "500" enables the button, while "5000", "50" or non-numeric text disables
        // it.
        okButton.interactable = long.TryParse(m_bankMoney.text, out req_ip) && req_ip >= min && req_ip <= max && req_ip <= USER.MyInfo.ip;
    }
}
