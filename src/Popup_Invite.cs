/*
 * Shows an invitation to another player's room. If the player's USER.MyInfo.ip is at least the
 * room's coin amount, accepting points CommOptions.ServerDefine at that room and enters it through
 * GameManager.ToRoom; otherwise it shows a not-enough-coins message and closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_Invite : MonoBehaviour
{
    public Text m_message;

    private int port;
    private string roomId;
    private long coin;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    /// <summary>
    /// Stores the target room's port, id and coin requirement for OnClickOk; the name is only used
    /// in the message text.
    /// </summary>
    public void Bind(int port, string roomId, long coin, string name)
    {
        this.port = port;
        this.roomId = roomId;
        this.coin = coin;

        m_message.text = Lang.Instance.getValue("Invite1") + name + Lang.Instance.getValue("Invite2");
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
    public void OnClickOk()
    {
        // The comparison is inclusive, so holding exactly the coin amount is enough.
        if (USER.MyInfo.ip >= coin)
        {
            GameObject soundSource = GameObject.Find("SEPlayer");
            if (soundSource != null)
            {
                SEPlayer SE = soundSource.GetComponent<SEPlayer>();
                SE.play(SEPlayer.SE_LIST.INVITE);
            }
            // The mode and default address are set first, then the port, level and room id are
            // applied on top, all before ToRoom.
            CommOptions.ServerDefine.connectionMode = CommOptions.ConnectionMode.InvitePublic;
            CommOptions.ServerDefine.setAddressToDefault();
            CommOptions.ServerDefine.Port = port;
            CommOptions.ServerDefine.Level = 99;
            CommOptions.ServerDefine.targetRoomId = roomId;

            GameManager.Instance.ToRoom();
        }
        else
        {
            GameObject soundSource = GameObject.Find("SEPlayer");
            if (soundSource != null)
            {
                SEPlayer SE = soundSource.GetComponent<SEPlayer>();
                SE.play(1);
            }
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NotEnoughCoins"));
            // The popup closes only on this path; the success path leaves closing to the room
            // transition.
            Close();
        }
    }
}
