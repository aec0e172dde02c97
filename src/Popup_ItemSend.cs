/*
 * Sends coins with a message to a friend. The amount is capped at 20% of USER.MyInfo.ip, and the
 * allowed range is shown on Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_ItemSend : MonoBehaviour
{
    /// <summary>
    /// With ip at 1000, the label reads "1~200", and any amount above 200 is rejected in OnClickOK.
    /// </summary>
    private const float LIMIT = 0.2f;

    public Text m_submit;
    public Text m_cancel;
    public Text m_reserveCoin;

    public InputField m_message;
    public InputField m_amount;

    private string friend_id;

    // Use this for initialization
    void Start()
    {
        m_submit.text = Lang.Instance.getValue("Send");
        m_cancel.text = Lang.Instance.getValue("Cancel");
        // The int cast drops the fraction: with ip at 1234, 1234 * 0.2 = 246.8, which shows as
        // 246.
        m_reserveCoin.text = "1~" + (int)(USER.MyInfo.ip * LIMIT);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Bind(string accountId)
    {
        friend_id = accountId;
    }

    private void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    public void OnClickOK()
    {
        if (m_message.text.Length > 200)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("MessageLong"));
            return;
        }
        if (m_amount.text == null || m_amount.text.Equals(""))
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("InputCoin"));
            return;
        }
        // long.Parse throws on text that is not a whole number or that exceeds the long range.
        long amount = long.Parse(m_amount.text);

        // Zero or negative amounts return silently without a message.
        if (amount <= 0) { return; }

        if (amount > USER.MyInfo.ip * LIMIT)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NotEnoughCoins30"));
            return;
        }

        // The original text is sent, not the parsed value.
        ProcessManager.Instance.ReqSendGift(friend_id, m_message.text, m_amount.text);

        Close();
    }

    public void OnClickCancel()
    {
        Close();
    }
}
