/*
 * Drives the lobby's main screen: the coin, star and jackpot readouts, one row per room level with
 * its live user count, the player's rank icon and portrait, and the rewarded-ad free-coin button.
 * Unity lifecycle calls start things off. Awake registers the panel. OnEnable and resetLobbyPanel
 * rebuild the rank and level rows. Start kicks off the lobby requests and a half-second poll of ad
 * readiness. Level data lives in a static field, so it outlives any single panel; Renew binds from
 * it or asks the server when it is still empty. Rewards from a watched ad go to the server, and
 * its returned totals overwrite the local coin, star and ticket values.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.Events;

public class Panel_Lobby_Main : UI_Panel 
{
    /// <summary>
    /// Coins granted for one fully watched rewarded ad; the same number appears in the confirmation
    /// text and in the coin event sent to the server.
    /// </summary>
    const int AdsMoney = 100000;
    /// <summary>
    /// Minimum coin balance OnClickPrivate requires before it opens the private room dialog.
    /// </summary>
    const int PrivateRoomMinCoin = 100;

    public UI_ListItem_LevelInfo[] levelItem;

    public Text m_textCoin;
    public Text m_textStar;
    public Text m_textJackpot;
    public Text m_freeCoinOverText;

    public Image m_MyLevelIcon;

    public Image m_MyProfile;

    public Button m_FreeCoinButton;
    private bool tempForBlink;
    /// <summary>
    /// Static, so the level list received through Bind stays available when the panel object is
    /// destroyed and created again.
    /// </summary>
    private static LevelInfo[] m_levelList;

    public Panel_Lobby_Main()
    {
    }

    void Awake()
    {
        m_panelType = UIManager.Panel.LOBBY_PANEL_MAIN;
        UIManager.Instance.SetPanel(m_panelType, this);

        // Start Setting for GCM
        GCMMessageManager.instance.Init();
    }

    public void resetLobbyPanelDelayed(float delay)
    {
        // Cancelling first means repeated calls collapse into one pending reset, and each call
        // restarts the delay.
        CancelInvoke("resetLobbyPanel");
        Invoke("resetLobbyPanel", delay);
    }
    
    public void resetLobbyPanel()
    {
        // The rank is derived from the coin balance, so the icon follows coin changes after every
        // reset.
        int lv = USER.UserLevel.getLevel(USER.MyInfo.ip);
        m_MyLevelIcon.sprite = ImageManager.Instance.GetRankImage((DEF.Rank)lv);
        m_MyLevelIcon.SetNativeSize();

        // The portrait is requested again on every reset and arrives through ReceiveProfile
        // whenever the image service answers.
        Renew();
        ImageManager.Instance.GetImageOfURL(
            USER.MyInfo.portraitURL, 
            new ImageManager.SendSprite(ReceiveProfile)
        );
    }
    // Use this for initialization

    void OnEnable()
    {
        resetLobbyPanel();
    }

    void ReceiveProfile(Sprite sp)
    {
        // The callback may arrive when the image reference is gone; a null sprite leaves the
        // current picture in place.
        if (m_MyProfile == null)
            return;
        if (sp != null)
            m_MyProfile.sprite = sp;
    }

    void Start () 
    {
        Application.targetFrameRate = 30;

        AdManager.instance.loadRewardedAd();
        // Polls every 0.5 seconds after a one-second delay; the blink in CheckAdReady toggles on
        // each of these ticks.
        InvokeRepeating("CheckAdReady", 1, 0.5f);

        // ReqGetFriendList Updated
        ProcessManager.Instance.ReqGetFriendListLobby();
        // ReqGetGiftList Updated
        ProcessManager.Instance.ReqGetGiftListLobby();

        // ReqPostListLobby
        ProcessManager.Instance.ReqPostListLobby();
        // ReqGetNotice
        ProcessManager.Instance.ReqGetNotice();
    }

    void CheckAdReady()
    {
        var isLoad = AdManager.instance.isRewardedAdReady();
        var downTime = TimerCounter.getDownTimer("rewardedAdCool");
        
        // The button is usable only when an ad is loaded and the cooldown timer has reached zero.
        m_FreeCoinButton.interactable = isLoad && downTime == 0;

        if (!isLoad)
        {
            m_freeCoinOverText.text = "Loading..";
        }

        // A running cooldown overwrites the "Loading.." text set above. Example: downTime 125
        // gives min 2 and sec 5, so the label alternates between "2:05" and "2 05" on each poll.
        if (downTime > 0)
        {
            tempForBlink = !tempForBlink;
            int min = (int)(downTime / 60);
            int sec = (int)(downTime % 60);
            m_freeCoinOverText.text = tempForBlink ? string.Format("{0}:{1:00}", min, sec) : string.Format("{0} {1:00}", min, sec);
        }

        if (isLoad && downTime == 0)
        {
            m_freeCoinOverText.text = string.Empty;
        }
    }

    // Update is called once per frame
    void Update () 
    {
        m_textCoin.text = SYSALIN.Numbers.NumberOut.ToLMB(USER.MyInfo.ip);
        m_textStar.text = UTIL.GetNumberString(USER.MyInfo.rp);
        m_textJackpot.text = string.Format("{0:N0}", GameManager.Instance.GetFrameworkLobby().animJackpot);

        // levelItem is indexed by the server's user-count array, so it needs at least as many
        // entries as that array has.
        int[] userCount = GameManager.Instance.GetFrameworkLobby().userCount;
        for(int i = 0; i < userCount.Length; i++)
        {
            levelItem[i].setUserCount(userCount[i]);
        }
    }

    public void Bind(long jackpot, LevelInfo[] list)
    {

        m_levelList = list;
        // Setting both values lets the animated jackpot counter start from the real amount instead
        // of counting up to it.
        GameManager.Instance.GetFrameworkLobby().jackpot = jackpot;
        GameManager.Instance.GetFrameworkLobby().animJackpot = jackpot;
        m_textJackpot.text = string.Format("{0:N0}", jackpot);
        Renew();
        ImageManager.Instance.GetImageOfURL(
            USER.MyInfo.portraitURL, 
            new ImageManager.SendSprite(ReceiveProfile)
        );
    }

    public void Renew()
    {
        // With no cached list, the lobby is requested from the server and no rows are bound this
        // time.
        if (m_levelList == null)
        {
            ProcessManager.Instance.ReqGetLobby();
            return;
        }

        for (int i = 0; i < m_levelList.Length; i++)
        {
            levelItem[i].Bind(m_levelList[i]);
        }
    }

    public void RenewDelayed()
    {
        // No earlier invoke is cancelled, so each call schedules its own Renew five seconds later.
        Invoke("Renew", 5f);
    }

    public void OnClickRoulette()
    {
        GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.Roulette);
    }

    public void OnClickProfile()
    {
        GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.UserInfo);
    }

    public void OnClickAddCoin()
    {
        GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.Shop);
    }

    public void ConfirmShowAd()
    {
        // The message is the localized prefix, then the reward amount, then the localized suffix.
        // Cancel has no handler and only closes the box.
        var message = Lang.Instance.getValue("Ads1")
            + AdsMoney + Lang.Instance.getValue("Ads2");

        UIManager.Instance.MessageBox(message,
                                        "AD",
                                        Lang.Instance.getValue("OK"), ShowRewardedAd,
                                        Lang.Instance.getValue("Cancel"), null);
    }

    public void OnClickPrivate()
    {
        if (USER.MyInfo.ip < PrivateRoomMinCoin)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NotEnoughCoins"));
            return;
        }
        
        UIManager.Instance.PrivateRoom();
    }
            
    public void ShowRewardedAd()
    {
        AdManager.instance.showRewardedAd(
                delegate
                {
                    Debug.Log("The ad was successfully shown.");

                    EventList[] eventList = new EventList[] {
                        new EventList(USER.CurrencyType.coin, AdsMoney)
                    };

                    ProcessManager.Instance.ReqSetUserInfo(eventList, "Ads", onRewardedAdEventDone);
                    UIManager.Instance.MessageBox(AdsMoney + " coin presented !!");

                    resetLobbyPanel();


                },
            delegate
                {
                    Debug.Log("The ad was not played completely.");
                }
            );
    }

                                     
    void onRewardedAdEventDone(bool success, JSONNode node)
    {
        if(success)
        {
            // On success the server's totals replace all three local balances; on failure they
            // stay as they were. The panel resets in both cases.
            USER.MyInfo.ip = node["coin"].AsLong;
            USER.MyInfo.rp= node["star"].AsInt;
            USER.MyInfo.ticket = node["ticket"].AsInt;            
        }
        
        resetLobbyPanel();
    }

    public void AllRoomInteractable(bool isActive)
    {
        for (int i = 0; i < levelItem.Length; i++)
        {
            if (levelItem[i] != null)
            {
                // Entries that are null are skipped, and every other entry must have a Button
                // component.
                levelItem[i].GetComponent<Button>().interactable = isActive;
            }
        }
    }
}
