/*
 * Builds the shop's coin and ticket product lists from a JSON array and keeps the coin and star
 * readouts current. The array is cached in a static field. Awake either binds that cached array
 * or, when it is empty, asks the server for the list. Bind routes each product by its category to
 * the matching add method, and each add method checks the product type a second time before it
 * instantiates a row. A container grows only after it holds more than five rows.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class Panel_Lobby_Shop : UI_Panel
{
    /// <summary>
    /// Values line up with the integer "category" field in the product JSON.
    /// </summary>
    public enum Category
    {
        coin = 0,
        star,
        ticket,
    };

    static JSONArray itemArray;
    private Transform m_transform;
    private Transform m_groupInfo;

    private Text m_textCoin;
    private Text m_textStar;

    public GameObject m_coinItem;
    public RectTransform m_coinContainer;

    public GameObject m_ticketItem;
    public RectTransform m_ticketContainer;

    public Panel_Lobby_Shop()
    {
    }

    void Awake()
    {
        m_transform = this.transform;
        // The readout texts are found by name, so the hierarchy must contain
        // GroupInfo/InfoCoin/TextValue and GroupInfo/InfoStar/TextValue.
        m_groupInfo = m_transform.FindChild("GroupInfo");
        m_textCoin = m_groupInfo.FindChild("InfoCoin").FindChild("TextValue").GetComponent<Text>();
        m_textStar = m_groupInfo.FindChild("InfoStar").FindChild("TextValue").GetComponent<Text>();

        m_panelType = UIManager.Panel.LOBBY_PANEL_SHOP;
        UIManager.Instance.SetPanel(m_panelType, this);

        if (itemArray == null)
        {
            ProcessManager.Instance.ReqGetShopList();
            return;
        }

        Bind(itemArray);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        m_textCoin.text = SYSALIN.Numbers.NumberOut.ToLMB(USER.MyInfo.ip);
        m_textStar.text = UTIL.GetNumberString(USER.MyInfo.rp);
    }

    public void Bind(JSONArray nodeList)
    {
        itemArray = nodeList;

        for (int i = 0; i < nodeList.Count; i++)
        {
            // Star products and categories outside the enum fall through without creating a row.
            switch ((Category)nodeList[i]["category"].AsInt)
            {
                case Category.coin:
                    AddCoinItem(nodeList[i]);
                    break;
                case Category.star:
                    break;
                case Category.ticket:
                    AddTicketItem(nodeList[i]);
                    break;
            }
        }
    }
 
    public void AddCoinItem(JSONNode node)
    {   
        string productType = node["product_type"];

        // Rows are created only when product_type is also "coin", even for items in the coin
        // category.
        if (productType.Equals("coin"))
        {
            var _entry = Instantiate(m_coinItem) as GameObject;
            _entry.transform.SetParent(m_coinContainer);
            _entry.transform.localScale = Vector2.one;

            var _coinEntry = _entry.GetComponent<UI_ListItem_ShopCoin>();
            _coinEntry.Bind(
                node["idx"],
                node["product_name"],
                node["product_amount"].AsInt,
                node["price_type"],
                node["price"].AsInt
            );


            // Up to five rows keep the container's designed height; after that the height is 118
            // per row plus 10. Example: 6 rows give 718.
            if (m_coinContainer.transform.childCount > 5)
            {
                m_coinContainer.sizeDelta = new Vector2(m_coinContainer.rect.width, (m_coinContainer.transform.childCount * 118) + 10);
            }
        }
    }

    public void AddStarItem()
    {
    }

    public void AddTicketItem(JSONNode node)
    {
        string productType = node["product_type"];

        if (productType.Equals("ticket"))
        {
            var _entry = Instantiate(m_ticketItem) as GameObject;
            _entry.transform.SetParent(m_ticketContainer);
            _entry.transform.localScale = Vector2.one;

            var _ticketEntry = _entry.GetComponent<UI_ListItem_ShopTicket>();
            _ticketEntry.Bind(
                node["idx"],
                node["product_name"],
                node["product_amount"].AsInt,
                node["price_type"],
                node["price"].AsInt
            );

            // Same sizing rule as the coin list, applied to the ticket container.
            if (m_ticketContainer.transform.childCount > 5)
            {
                m_ticketContainer.sizeDelta = new Vector2(m_ticketContainer.rect.width, (m_ticketContainer.transform.childCount * 118) + 10);
            }
        }
    }
}
