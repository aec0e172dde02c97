/*
 * Takes a friend-search keyword and sends it with ProcessManager.ReqFindFriend. The keyword's
 * length is checked first against the limits of 3 to 30 characters.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_AddFriend : MonoBehaviour
{
    /// <summary>
    /// Lengths from 3 to 30 inclusive are accepted: "ab" is too short and a 31-character keyword is
    /// too long.
    /// </summary>
    private const int SEARCH_LETTET_LIMIT_MIN = 3;
    private const int SEARCH_LETTET_LIMIT_MAX = 30;

    public Text m_title;
    public Text m_desc;
    public InputField m_FindName;
    public Button m_btnFind;
    public Button m_btnClose;

    // Use this for initialization
    void Start()
    {
        m_title.text = Lang.Instance.getValue("SearchUser");
        m_desc.text = Lang.Instance.getValue("Inputkeyword");
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }
    public void OnClickClose()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        Close();
    }

    public void OnClickFind()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }

        // Checks run in order: empty first, then too short, then too long. Only the last branch
        // sends a request.
        if (m_FindName.text.Equals(string.Empty))
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("Inputkeyword"));
        }
        else if (m_FindName.text.Length<SEARCH_LETTET_LIMIT_MIN)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("keyword5Letters"));
        }
        else if (m_FindName.text.Length> SEARCH_LETTET_LIMIT_MAX)
        {
            // With the limit at 30, this message reads "It will be up to 30 letters."
            UIManager.Instance.MessageBox("It will be up to "+ SEARCH_LETTET_LIMIT_MAX+" letters.");
        }
        else
        {
            // Both buttons stay disabled after the request, because nothing in this class turns
            // them back on.
            m_btnFind.interactable = false;
            m_btnClose.interactable = false;
            ProcessManager.Instance.ReqFindFriend(m_FindName.text);
        }
        
    }
}
