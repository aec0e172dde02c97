/*
 * Fills in two of its six text labels, the checking and new-version messages, with localized
 * strings when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

using FreeNet;

public class Panel_Title_VersionCheck : MonoBehaviour
{
    public Text m_txtCheking;
    public Text m_txtUpdate;
    public Text m_btnUpdate;
    public Text m_txtError;
    public Text m_btnRetry;
    public Text m_btnExit;
   
  
    // Use this for initialization
    void Start()
    {
        m_txtCheking.text = Lang.Instance.getValue("VersionCheck");
        m_txtUpdate.text = Lang.Instance.getValue("NewVersion");
    }

  
}
