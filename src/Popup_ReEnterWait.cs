/*
 * Shows a reconnection countdown read from ReconnectionTimeCounter every frame. Once the counter
 * reports reconnectOk, it runs the action passed to Show. Nothing happens until Show is called.
 * After the action runs the countdown stops, but the popup does not close itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Popup_ReEnterWait : MonoBehaviour
{
    public Text textTime;

    private NoArgumentDelegate reserved;
    private bool isWaiting;
    void Update()
    {
        if (!isWaiting) return;

        int leftTime = 0;

        if (0 < ReconnectionTimeCounter.timeLeft && ReconnectionTimeCounter.timeLeft < 1)
        {
            leftTime = 1;
        }
        else
        {
            // Rounds up for display: 2.3 seconds left shows 3, 0.4 shows 1, and exactly 3.0 shows
            // 4.
            leftTime = (int)(ReconnectionTimeCounter.timeLeft) + 1;
        }

        textTime.text = String.Format("Please wait <size=40>{0}</size> seconds...", leftTime);

        if (ReconnectionTimeCounter.reconnectOk)
        {
            isWaiting = false;

            if(reserved != null)
            {
                reserved();
            }
        }
    }

    public void Show(NoArgumentDelegate reservedAction)
    {
        isWaiting = true;
        reserved = reservedAction;
    }

    // 닫기.
    public void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    public void OnClickClose()
    {
        GameObject se = GameObject.Find("SEPlayer");
        if (se != null)
        {
            se.GetComponent<SEPlayer>().play(1);
        }

        Close();
        UIManager.Instance.GetPanel<Panel_Lobby_Main>().AllRoomInteractable(true);
    }
}
