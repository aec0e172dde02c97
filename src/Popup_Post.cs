/*
 * Shows one received message with the sender's name, time, text and profile picture, and offers
 * reply and delete. Start raises UIManager's nonClick blocker and Close lowers it again, so every
 * exit goes through Close. On delete, a confirmation box appears first. Its OK sends the removal
 * request with RemoveListItem as the callback and closes at once, and the callback later drops the
 * same post from the lobby list.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_Post : MonoBehaviour
{
    // UI
    public Text m_close;
    public Text m_reply;
    public Text m_delete;
    public Image m_profile;
    public Text m_name;
    public Text m_time;
    public Text m_message;

    // Data
    Post m_post;

    void Start()
    {
        UIManager.Instance.nonClick.SetActive(true);

        // Language
        m_close.text = Lang.Instance.getValue("Close");
        m_reply.text = Lang.Instance.getValue("Reply");
        m_delete.text = Lang.Instance.getValue("Delete");

    }

    void Update()
    {

    }

    // 데이터 설정
    public void Bind(Post post)
    {
        m_post = post;
        m_name.text = m_post.name;
        // Removes every ".0" substring, so a time such as 10:30:00.0 shows as 10:30:00.
        m_time.text = m_post.messageTime.Replace(".0", string.Empty);
        m_message.text = m_post.message;

        // Profile
        ImageManager.Instance.GetImageOfURL(m_post.picture, ReceiveProfile);
    }

    #region Receive
    void ReceiveProfile(Sprite sp)
    {
        // Guards against a download that completes after the Image is destroyed; a null sprite
        // keeps the current picture.
        if (m_profile == null) return;
        if (sp != null)
        {
            m_profile.sprite = sp;
        }
    }
    #endregion

    void Close()
    {
        UIManager.Instance.nonClick.SetActive(false);
        UIManager.Instance.OffPopup(gameObject);
    }

    // 확인 버튼.
    public void OnClickOK()
    {
        Close();
    }

    // 삭제 버튼.
    public void OnDelete()
    {
        UIManager.Instance.MessageBox(Lang.Instance.getValue("DelMessage"), null, Lang.Instance.getValue("OK"), OnMessageRemove, Lang.Instance.getValue("Cancel"), null);
    }

    // 답장 버튼.
    public void OnReply()
    {
        UIManager.Instance.PostSend(m_post.account_id);
    }

    // 메세지 삭제.
    public void OnMessageRemove()
    {
        ProcessManager.Instance.ReqCheckPost(m_post.GetUUID(), 1, RemoveListItem);    // 메세지 삭제처리.
        Close();
    }

    // 리스트 아이템 삭제.
    public void RemoveListItem()
    {
        UIManager.Instance.GetPanel<Panel_Lobby_PostList>().RemovePost(m_post);
    }

}
