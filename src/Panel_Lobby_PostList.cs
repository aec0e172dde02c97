/*
 * Fills the mailbox list with gift rows and then post rows under one scrolling container. Both
 * kinds of row live in the single m_itemList. BindGift clears that list and then requests the post
 * list. BindPost only appends, so posts end up after the gifts. The container's height is
 * recalculated from the row count at 121 units per row plus 10. Rows are later removed one by one,
 * or all at once by Close and Clear.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using static DEF;

/// <summary>
/// Plain holder for one post entry; the id is set only by the constructor and read only through
/// GetUUID.
/// </summary>
public class Post
{
    private int uuid;

    public string name; // action's nickname
    public string picture; // action's portrait
    public string item; // action's item

    public string message;
    public string messageTime;

    public int check; // 0-1(read) 2(received) 
    public string account_id;

    public Post(int uuid)
    {
        this.uuid = uuid;
    }

    public int GetUUID()
    {
        return this.uuid;
    }
}

/// <summary>
/// Holder for one gift entry, with the same write-once id as Post.
/// </summary>
public class Gift
{

    private int uuid;

    public string M_From;
    public string M_To;
    public string name; // action's nickname
    public string picture; // action's portrait
    public string message;

    public string itemType; // action's item
    public int itemAmount;

    public string messageTime;
    public int status; // 0-1(read) 2(received) 

    public Gift(int uuid)
    {
        this.uuid = uuid;
    }

    public int GetUUID()
    {
        return this.uuid;
    }
}

public class Panel_Lobby_PostList : UI_Panel 
{
    public Text m_close;
    public RectTransform m_container;
    public GameObject m_postItem;
    public GameObject m_giftItem;
    /// <summary>
    /// Holds the row objects of both gifts and posts in display order.
    /// </summary>
    public List<GameObject> m_itemList;

    public Panel_Lobby_PostList()
    {
    }

    void Awake()
    {
        m_panelType = UIManager.Panel.LOBBY_PANEL_POSTLIST;
        UIManager.Instance.SetPanel(m_panelType, this);

        m_itemList = new List<GameObject>();
    }

    // Use this for initialization
    void Start()
    {
        m_close.text = Lang.Instance.getValue("Close");
    }

    public void BindGift(List<Gift> giftList)
    {
        // Clear destroys the rows and leaves the list null, so a new list has to be created before
        // any rows are added.
        Clear();

        m_itemList = new List<GameObject>();

        for (int i = 0; i < giftList.Count; i++)
        {
            var _temp = Instantiate(m_giftItem) as GameObject;
            _temp.transform.SetParent(m_container);
            _temp.transform.localPosition = Vector2.zero;
            // Each row's local position and scale are reset after parenting.
            _temp.transform.localScale = Vector2.one;

            var _entry = _temp.GetComponent<UI_ListItem_Gift>();
            _entry.Bind(giftList[i]);
            m_itemList.Add(_entry.gameObject);

        }

        // Height is 121 per row plus 10 of padding. Example: 3 gifts give 3 * 121 + 10 = 373.
        m_container.sizeDelta = new Vector2(m_container.rect.width, (m_itemList.Count * 121) + 10);
        // The post list is requested only after the gift rows exist, because BindPost appends to
        // the list built here.
        ProcessManager.Instance.ReqPostList();
    }

    public void BindPost(List<Post> postList)
    {
        // Does not clear anything, so the posts go below the rows that are already present.
        for (int i = 0; i < postList.Count; i++)
        {
            var _temp = Instantiate(m_postItem) as GameObject;
            _temp.transform.SetParent(m_container);
            _temp.transform.localPosition = Vector2.zero;
            _temp.transform.localScale = Vector2.one;

            var _entry = _temp.GetComponent<UI_ListItem_Post>();
            _entry.Bind(postList[i]);
            m_itemList.Add(_entry.gameObject);

        }

        m_container.sizeDelta = new Vector2(m_container.rect.width, (m_itemList.Count * 121) + 10);
    }

    public void Close()
    {
        // Unlike Clear, this keeps the list object and only empties it, so rows can be appended to
        // it later.
        foreach (GameObject g in m_itemList)
        {
            Destroy(g.gameObject);
        }

        m_itemList.Clear(); // 리스트 박스를 비웁니다.
    }

    public void OnClickClose()
    {
        GameObject SEPlayer = GameObject.Find("SEPlayer");
        if (SEPlayer != null)
            SEPlayer.GetComponent<SEPlayer>().play(1);
        Close();
    }

    public void Clear()
    {
        if (m_itemList != null)
        {
            // Entries whose objects are already destroyed compare equal to null in Unity and are
            // skipped.
            for (int i = 0; i < m_itemList.Count; i++)
            {
                if (m_itemList[i] != null)
                {
                    Destroy(m_itemList[i].gameObject);
                }
            }

            m_itemList.Clear();
            m_itemList = null;
        }
    }

    public void RemovePost(Post item)
    {
        // Only rows that carry a post component are checked, and the match is by reference to the
        // same Post object.
        for (int i = 0; i < m_itemList.Count; i++)
        {
            var _entry = m_itemList[i].GetComponent<UI_ListItem_Post>();
            if (_entry != null)
            {
                if (_entry.m_post == item)
                {
                    Destroy(m_itemList[i]);
                    m_itemList.RemoveAt(i);
                    m_container.sizeDelta = new Vector2(m_container.rect.width, (m_itemList.Count * 121) + 10);
                    // Breaking right after RemoveAt stops the loop from using indices that the
                    // removal has shifted; only the first match is removed.
                    break;
                }
            }
        }
    }


    public void RemoveGift(UI_ListItem_Gift item)
    {
        for (int i = 0; i < m_itemList.Count; i++)
        {
            // Gift rows are matched by their component reference instead of by the Gift data they
            // show.
            var _entry = m_itemList[i].GetComponent<UI_ListItem_Gift>();
            if (_entry != null)
            {
                if (_entry == item)
                {
                    Destroy(m_itemList[i]);
                    m_itemList.RemoveAt(i);
                    m_container.sizeDelta = new Vector2(m_container.rect.width, (m_itemList.Count * 121) + 10);
                    break;
                }
            }
        }
    }
}
