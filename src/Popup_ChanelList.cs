/*
 * Fills the channel list with one row per channel and gives each row its connection data before it
 * renders.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Popup_ChanelList : MonoBehaviour
{
    public GameObject m_listItem_chanel;
    public RectTransform m_container;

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

    /// <summary>
    /// The level is shared by all rows, and ip, port and level are set before item.Bind. The index
    /// i+1 gives rows 1-based channel numbers, so the first channel shows as 1.
    /// </summary>
    public void Bind(List<RoomChannelInfo.ChannelInfo> list,int level)
    {
        for (int i = 0; i < list.Count; i++)
        {
            GameObject gameObj = GameObject.Instantiate(m_listItem_chanel) as GameObject;
            gameObj.transform.parent = m_container;
            gameObj.transform.localScale = Vector3.one;
            gameObj.transform.localPosition = Vector3.one;

            UI_ListItem_Chanel item = gameObj.GetComponent<UI_ListItem_Chanel>();
            item.ip = list[i].ip;
            item.port = list[i].port;
            item.level = level;            
            item.Bind(i+1, list[i].user_count);            
        }
    }
}
