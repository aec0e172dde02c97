/*
 * Shows the player's profile screen: name, coin, star and ticket balances, a rank icon, a progress
 * bar toward the next level, and Facebook linking. The balances and the level bar are recalculated
 * every frame from the current user data. Levels come from the coin balance, and the bar covers
 * that level's coin range. OnEnable refreshes the rank icon and requests the portrait, which comes
 * back through ReceiveProfile. The Facebook button signs out of any current session, logs in again
 * and sends the result to the server.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Lobby_UserInfo : UI_Panel 
{
    public Text m_btnClose;

    public Text m_textName;
    public Text m_textCoin;
    public Text m_textStar;
    public Text m_textTicket;

    public Image m_expBar;
    public Text m_textMin;
    public Text m_textMax;
    public Image m_LevelIcon;
    public Image m_MyProfile;

    public Button m_facebook;

    public Panel_Lobby_UserInfo()
    {
    }
    

    void Awake()
    {
        m_panelType = UIManager.Panel.LOBBY_PANEL_USERINFO;
        UIManager.Instance.SetPanel(m_panelType, this);
    }

    void OnEnable()
    {
        // The rank is recalculated from the coin balance on every enable, so the icon follows coin
        // changes.
        int lv = USER.UserLevel.getLevel(USER.MyInfo.ip);
        m_LevelIcon.sprite = ImageManager.Instance.GetRankImage((DEF.Rank)lv);
        m_LevelIcon.SetNativeSize();

        ImageManager.Instance.GetImageOfURL(
            USER.MyInfo.portraitURL, 
            new ImageManager.SendSprite(ReceiveProfile)
        );
    }

    void ReceiveProfile(Sprite sp)
    {
        if (m_MyProfile == null)
            return;
        if (sp != null)
            m_MyProfile.sprite = sp;
    }

    void Start () 
    {
        m_btnClose.text = Lang.Instance.getValue("Close");
    }

    // Update is called once per frame
    void Update () 
    {
        Bind();

        float expRate = 0;
        long levelMin = 0;
        // Defaults used when the level falls outside all three cases below: the labels show 0 and
        // 1,000 and the bar is empty.
        long levelMax = 1000;

        int myLevel = USER.UserLevel.getLevel(USER.MyInfo.ip);

        if ((myLevel > 0) && (myLevel < USER.UserLevel.levelSize - 1))
        {
            levelMin = USER.UserLevel.getLevelMoneyMin(myLevel);
            levelMax = USER.UserLevel.getLevelMoneyMax(myLevel);

            // Progress inside the level's coin range. Example: min 1,000, max 5,000 and 3,000
            // coins give 2,000 / 4,000 = 0.5.
            long nowValue = USER.MyInfo.ip - levelMin;
            long maxValue = levelMax - levelMin;

            expRate = (float)nowValue / (float)maxValue;
        }
        else if(myLevel == USER.UserLevel.levelSize - 1)
        {
            levelMin = USER.UserLevel.getLevelMoneyMin(myLevel);
            levelMax = USER.UserLevel.getLevelMoneyMax(myLevel);

            // At the top level the bar is full, and both labels show the level's minimum.
            levelMax = levelMin;
            expRate = 1.0f;
            
        }
        else if(myLevel == 0)
        {
            //1레벨 구간
            levelMin = 0;
            levelMax = USER.UserLevel.getLevelMoneyMax(myLevel);

            // The first level starts at zero coins, so the bar is the balance divided by that
            // level's maximum.
            expRate = (float)USER.MyInfo.ip / (float)levelMax;
        }

        m_textMin.text = string.Format("{0:N0}", levelMin);
        m_textMax.text = string.Format("{0:N0}", levelMax);
        m_expBar.fillAmount = expRate;

    }

    void Bind()
    {
        // Double-quote characters are removed from the name before it is shown.
        m_textName.text = USER.MyInfo.name.Replace("\"", string.Empty);
        m_textCoin.text = UTIL.GetNumberString(USER.MyInfo.ip);
        m_textStar.text = UTIL.GetNumberString(USER.MyInfo.rp);
        m_textTicket.text = UTIL.GetNumberString(USER.MyInfo.ticket);
    }

    public override void SetVisible(bool isVisible)
    {
        base.SetVisible(isVisible);

        // Binding on show avoids one frame of stale values before Update runs.
        if (isVisible)
            Bind();
    }

    public void OnClickClose()
    {
        GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.Main);
    }

    public void OnClickFBLogin()
    {
        GameObject SEPlayer = GameObject.Find("SEPlayer");
        if (SEPlayer != null)
        {
            SEPlayer.GetComponent<SEPlayer>().play(1);
        }

        // Any existing session is closed first, so the login below starts a new one; the server is
        // updated only when that login succeeds.
        if (Facebook.Unity.FB.IsLoggedIn)
            Facebook.Unity.FB.LogOut();

        FacebookManager.Login((isLoggedIn, me) =>
        {
            if (isLoggedIn)
            {
                ProcessManager.Instance.ReqUpdateFB(me);
            }
        });
    }

    public void SetFaceBookButtonEnable()
    {
        // The link button is shown only when no Facebook id is stored, whether the id is null or
        // empty.
        if(USER.MyInfo.facebookId == null || USER.MyInfo.facebookId.Equals(string.Empty))
        {
            m_facebook.gameObject.SetActive(true);
        }
        else
        {
            m_facebook.gameObject.SetActive(false);
        }
    }

    public void OnClickChange()
    {
        GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.ChangeUserInfo);
    }
}
