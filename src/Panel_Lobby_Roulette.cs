/*
 * Runs the ticket-based prize wheel. The wheel has eight 45-degree segments, and each segment's
 * prize comes from a statically cached JackpotItem table. A spin first checks for a ticket, then
 * picks a weighted-random segment and works out the total rotation. It sends the ticket cost and
 * the prize to the server, and only after the server succeeds does it animate the wheel. When the
 * animation ends, it shows the result and overwrites the local coin, star and ticket values with
 * the server's reply. The spin button, close button and a global click blocker stay locked from
 * the click until the server fails or the animation finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;
using System;

public class JackpotItem
{
    // idx TABLE scheme
    public int idx;

    // 방식
    public Jackpot item;

    public enum Jackpot
    {
        Coin,
        Star,
        ticket,
        jackpot
    }

    // 당첨수치
    public float num;
    // 그에따른 레이블
    public string label;
    // 실제 확률
    public float chance;

    public JackpotItem(int idx, Jackpot item, float num, float chance)
    {
        this.idx = idx;
        this.item = item;
        this.num = num;

        // Example: num 5 gives the label "5", or "5%" for a jackpot item, where num is a
        // percentage of the jackpot.
        label = "" + num;
        if (item == Jackpot.jackpot)
            label += "%";

        this.chance = chance;
    }
}

public class Panel_Lobby_Roulette : UI_Panel 
{
    public Text m_txtClose;

    const float PieAngle = 45;
    /// <summary>
    /// Static, so the table survives panel re-creation; Awake binds from it, or requests it from
    /// the server when it is empty.
    /// </summary>
    private static JackpotItem[] jackpotitems;

    public Sprite[] icons;

    public Text m_textCoin;
    public Text m_textStar;
    public Text m_textTicket;
    public Text m_textJackpot;

    public Image m_roulette;
    public Button m_spin;
    public Button m_close;
    public UI_RouletteResult m_result;
    public UI_RouletteItem[] m_items;

    public Text m_txtTest;
    /// <summary>
    /// Set in Awake, before Start, so a cached table is bound as soon as the panel exists.
    /// </summary>
    public Text m_txtRandom;
    public Text m_BtnTest;

    public bool RouletteSpinning = false;


    int where;
    float sum;

    JSONNode result;
    public Panel_Lobby_Roulette()
    {
    }

    void Awake()
    {
        m_panelType = UIManager.Panel.LOBBY_PANEL_ROULETTE;
        UIManager.Instance.SetPanel(m_panelType, this);

        RouletteSpinning = false;

        if (jackpotitems == null)
        {
            ProcessManager.Instance.ReqOpenRoulette();
            return;
        }
        Bind(jackpotitems);
    }

    void Start()
    {
        m_txtClose.text = Lang.Instance.getValue("Close");
    }

    // Update is called once per frame
    void Update () 
    {
        m_textCoin.text = SYSALIN.Numbers.NumberOut.ToLMB(USER.MyInfo.ip);
        m_textStar.text = UTIL.GetNumberString(USER.MyInfo.rp);
        m_textTicket.text = UTIL.GetNumberString(USER.MyInfo.ticket);
        m_textJackpot.text = string.Format("{0:N0}", GameManager.Instance.GetFrameworkLobby().animJackpot);
    }

    public void Bind(JackpotItem[] items)
    {
        jackpotitems = items;

        for (int i = 0; i < m_items.Length; i++)
        {
            // The icon order must follow the Jackpot enum (Coin, Star, ticket, jackpot), and the
            // table needs at least as many entries as there are wheel items.
            m_items[i].Bind(icons[(int)jackpotitems[i].item], jackpotitems[i].label);
        }
    }

    public void OnClickClose()
    {
        GameManager.Instance.GetFrameworkLobby().SetPanelMode(Framework_Lobby.PanelMode.Main);
    }

    public void OnClickSpin()
    {  
        if (USER.MyInfo.ticket <= 0)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NeedTicket"));
            return;
        }

        RouletteRotate();
    }

    int Choose(JackpotItem[] items)
    {
        float total = 0;
        for (int i = 0; i < items.Length; i++)
        {
            total += items[i].chance;
        }

        float randomPoint = UnityEngine.Random.value * total;

        for (int i = 0; i < items.Length; i++)
        {
            if (randomPoint < items[i].chance)
            {
                return i;
            }
            else
            {
                randomPoint -= items[i].chance;
            }
        }
        return items.Length - 1;
    }

    void RouletteRotate()
    {
        // The integer overload of Range excludes its upper bound, so the wheel turns 7 to 9 full
        // revolutions.
        int count = UnityEngine.Random.Range(7, 10);

        where = Choose(jackpotitems);
        float jitter = UnityEngine.Random.Range(-20f, 20f);

        // Example: 8 turns, segment 3 and jitter 10 give 2880 + 135 + 10 = 3025 degrees. The
        // jitter stays under half a segment (22.5 degrees), so the wheel still stops on the chosen
        // segment.
        sum = count * 360 + (where * PieAngle) + jitter;
        UnityEngine.Debug.Log(sum);

        m_txtTest.text = where.ToString();


        m_spin.interactable = false;
        UIManager.Instance.nonClick.SetActive(true);
        // The server request is sent before any animation, and the spin continues only from its
        // callback.
        RouletteResultUpdate(where);
    }

    IEnumerator StartRotate(float rotate, int selectItem)
    {
        RouletteSpinning = true;
        m_close.interactable = false;
        // Only a display value until the end of the coroutine, which overwrites it with the
        // server's ticket count.
        USER.MyInfo.ticket--;

        float rotated = 0;
        float speed = rotate;
        float SoundTime = Time.time;
        bool reservSound = false;

        int passPie = 0;

        m_roulette.transform.rotation = Quaternion.Euler(0, 0, 0);
        m_items[0].OnSelected(true);
        while (rotated < rotate)
        {
            float delta = speed * Time.deltaTime;

            m_roulette.transform.Rotate(0, 0, delta);
            rotated += delta;

            // Adding half a segment centres each segment on its angle. Example: 100 degrees gives
            // (100 + 22.5) / 45 = 2.7, which is segment 2. Angles from 337.5 upward compute to 8,
            // which wraps to segment 0.
            int currentPie = (int)((rotated % 360 + (PieAngle / 2)) / PieAngle);
            if (currentPie > 7 || currentPie < 0)
                currentPie = 0;

            if (passPie != currentPie)
            {
                reservSound = true;
                m_items[passPie].OnSelected(false);
                m_items[currentPie].OnSelected(true);
                passPie = currentPie;
            }

            // Sound is rate-limited to one tick per 0.07 seconds; segments crossed in between only
            // reserve a single pending tick.
            if (Time.time - SoundTime >= 0.07f && reservSound)
            {
                SoundTime = Time.time;
                GameObject SEPlayer = GameObject.Find("SEPlayer");
                if (SEPlayer != null)
                    SEPlayer.GetComponent<SEPlayer>().play(1);
                reservSound = false;
            }

            yield return new WaitForEndOfFrame();
            // Ease-out: the next frame's speed is half of the remaining angle in degrees per
            // second, with a floor of 1, so the loop still ends when very little angle is left.
            speed = rotate - rotated;

            if (speed < 2)
            {
                speed = 2;
            }

            speed /= 2f;
        }

        yield return new WaitForSeconds(0.1f);
        RouletteSpinning = false;
        m_spin.interactable = true;
        m_close.interactable = true;
        UIManager.Instance.nonClick.SetActive(false);
        m_result.Bind(jackpotitems[selectItem]);
        m_result.gameObject.SetActive(true);

        GameObject SEPlayer2 = GameObject.Find("SEPlayer");
        if (SEPlayer2 != null)
            SEPlayer2.GetComponent<SEPlayer>().play(11);


        // Applies the totals the server returned for this spin; result was stored by
        // UserUpdateResult before the coroutine started.
        USER.MyInfo.ip = result["coin"].AsLong;
        USER.MyInfo.rp = result["star"].AsInt;
        USER.MyInfo.ticket = result["ticket"].AsInt;
    }

    public void UserUpdateResult(bool isSuccess, JSONNode node)
    {
        result = node;

        if (isSuccess)
        {
            StartCoroutine(StartRotate(sum, where));
        }
        else
        {
            // On failure the wheel never turns and no ticket is spent locally; the controls and
            // the click blocker are simply released.
            m_spin.interactable = true;
            m_close.interactable = true;
            UIManager.Instance.nonClick.SetActive(false);
        }
    }

    public void RouletteResultUpdate(int selectItem)
    {     
        // Coin, star and ticket prizes are paid as their face value cut to an integer.
        int price = (int)jackpotitems[selectItem].num;

        USER.CurrencyType _type = USER.CurrencyType.coin;
        switch (jackpotitems[selectItem].item)
        {
            case JackpotItem.Jackpot.Coin:
                _type = USER.CurrencyType.coin;
                break;
            case JackpotItem.Jackpot.Star:
                _type = USER.CurrencyType.star;
                break;
            case JackpotItem.Jackpot.ticket:
                _type = USER.CurrencyType.ticket;
                break;
            case JackpotItem.Jackpot.jackpot:
                _type = USER.CurrencyType.coin;
                // 잭팟의 경우 실제 상금으로 대치 시켜야 합니다.
                price = (int)(GameManager.Instance.GetFrameworkLobby().jackpot * jackpotitems[selectItem].num / 100.0f);
                Debug.Log("Jackpot Result : " + price);
                break;
        }

        EventList[] eventArr = new EventList[2];
        // Both changes go in a single request: one ticket is spent and the prize is credited
        // together.
        eventArr[0] = new EventList(USER.CurrencyType.ticket, -1);
        eventArr[1] = new EventList(_type, price);

        ProcessManager.Instance.ReqSetUserInfo(eventArr, "Roulette", UserUpdateResult);
    }

    public void TestJackpot(int num)
    {
        GameManager.Instance.GetFrameworkLobby().JackpotUpdate(num);
    }
}
