/*
 * Lets the player write a message to the account given to Bind. OK checks the length and sends the
 * message through ProcessManager, and cancel closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_PostSend : MonoBehaviour
{
    public Text m_ok;
    public Text m_cancel;
    public InputField m_message;

    // Data
    string friend_id;

    void Start()
    {
        // Language
        m_ok.text = Lang.Instance.getValue("Send");
        m_cancel.text = Lang.Instance.getValue("Cancel");
    }

    void Update()
    {

    }

    // 데이터 설정
    public void Bind(string accountId)
    {
        friend_id = accountId;
    }

    void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    // 확인 버튼.
    public void OnClickOK()
    {
        // The text must be 1 to 200 characters long: an empty or 201-character text shows a
        // message box and sends nothing. A successful send leaves the popup open.
        if (m_message.text.Length == 0)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("InputMessage"));
            return;
        }
        if (m_message.text.Length > 200)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("MessageLong"));
            return;
        }
        ProcessManager.Instance.ReqSendPost(friend_id, m_message.text, string.Empty);
    }

    // 취소 버튼.
    public void OnClickCancel()
    {
        Close();
    }

}
