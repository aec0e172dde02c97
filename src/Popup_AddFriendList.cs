/*
 * Builds the search-result list: it instantiates one row for each found user who is not already a
 * friend, then resizes the scroll container to fit.
 */
using FreeNet;
using UnityEngine;
using UnityEngine.UI;

public class Popup_AddFriendList : MonoBehaviour
{
    public GameObject m_listItem_findFriend;
    public RectTransform m_container;

    private USER.FriendInfo[] findFriendList;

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

    public void Bind(USER.FriendInfo[] list)
    {
        // Rows are added to the container's existing children.
        findFriendList = list;

        int shown = 0;
        for (int i = 0; i < findFriendList.Length; i++)
        {
            // Users already found by GetFriendWithAccountId are skipped, so shown can be lower
            // than list.Length.
            if (USER.MyInfo.GetFriendWithAccountId(list[i].account_id) == null)
            {
                shown++;
                GameObject gameObj = GameObject.Instantiate(m_listItem_findFriend) as GameObject;
                // Setting transform.parent keeps the world transform, so scale and position are
                // reset to local values right after.
                gameObj.transform.parent = m_container;
                gameObj.transform.localScale = Vector3.one;
                gameObj.transform.localPosition = Vector3.one;

                UI_ListItem_FindFriend item = gameObj.GetComponent<UI_ListItem_FindFriend>();
                item.Bind(findFriendList[i]);
            }
        }
        // Each row is given 121 units of height plus 10 of padding; 3 shown rows make the
        // container 3 * 121 + 10 = 373 tall.
        m_container.sizeDelta = new Vector2(m_container.rect.width, shown * 121 + 10);
    }
}
