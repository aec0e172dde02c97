/*
 * Collects a display name for Facebook sign-up, enforces the same 5 to 30 character range as
 * registration, and then calls ReqUserAccountFB.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_FacebookName : MonoBehaviour
{
   
    public InputField m_name;

  

    public void OnClickOk()
    {

        // For example, "Anna" (4 characters) is rejected here, and a 31-character name is rejected
        // by the next check.
        if (m_name.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NameShort"));
            return;
        }
        if (m_name.text.Length > 30)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NameLong"));
            return;
        }

        USER.MyInfo.name = m_name.text;

        ProcessManager.Instance.ReqUserAccountFB();

     

    }
}
