/*
 * Shows a choice panel whose two buttons stay disabled while a countdown runs, until unblockChoice
 * enables each one separately. Off disables both buttons, stops the timer and deactivates the
 * panel once its closing animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class DrawChoiceView : MonoBehaviour
{
    public CountDownTimer timerView;
    public PopupBigAuto autoSign;
   
    public Button buttonCheck;
    public Button buttonDraw;

    public void On(int countTime, UnityAction onCountDown, CountDownTimer.CountDownTimerEvent[] triggerEvents)
    {
        gameObject.SetActive(true);
        buttonCheck.interactable = false;
        buttonDraw.interactable = false;
        timerView.startCountDown(countTime, onCountDown, triggerEvents);
    }

    public void unblockChoice(bool checkOn, bool drawOn)
    {
        buttonCheck.interactable = checkOn;
        buttonDraw.interactable = drawOn;
    }

    public void Off()
    {
        buttonCheck.interactable = false;
        buttonDraw.interactable = false;
        timerView.stopCountDown();

        // Deactivation waits for the popup effect's completion callback so the close animation can
        // play first.
        GetComponent<PopupEffAni>().Off(
            () =>
            {
                gameObject.SetActive(false);
            }
        );
    }

}
