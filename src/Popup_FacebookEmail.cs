/*
 * Collects an e-mail address for Facebook sign-up, requires at least 5 characters, and then calls
 * ReqUserAccountFB.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_FacebookEmail : MonoBehaviour
{

    public InputField m_email;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Popup_FacebookEmail Show");
    }


    public void OnClickOk()
    {
        if (m_email.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailShort"));
            return;
        }
        USER.MyInfo.email = m_email.text;
        ProcessManager.Instance.ReqUserAccountFB();

    }

}
