/*
 * Three-card variant of the hand reveal. openHand stores open and close callbacks, plays ShowUp2
 * and schedules openHandPass six seconds later. openHandPass ends an active drag, otherwise it
 * plays OpenHand2Ani directly. onOpenEnd fires the open callback and then triggers close, and
 * onCloseEnd fires the close callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class HandCheckView2 : MonoBehaviour
{
    public UnityAction callbackOnOpenDone;
    public UnityAction callbackOnCloseDone;
    public Card card0;
    public Card card1;
    public Card card2;
    public Animator ani;
    public DragMover dragMover;
    public GameObject cardHolder1, cardHolder2, cardHolder3;

    public void setCards(Card card0, Card card1, Card card2)
    {
        this.card0.set(card0);
        this.card1.set(card1);
        this.card2.set(card2);
        this.card0.ShowingUp = true;
        this.card1.ShowingUp = true;
        this.card2.ShowingUp = true;
    }

    /// <summary>
    /// Shows the first holder and zeroes the rotation of the other two before the drag is armed.
    /// </summary>
    public void openDragMoveStart()
    {
        cardHolder1.SetActive(true);
        cardHolder2.transform.localEulerAngles = Vector3.zero;
        cardHolder3.transform.localEulerAngles = Vector3.zero;
        ani.Stop();
        dragMover.setCurrentPositionToStart();
        dragMover.on = true;
        dragMover.onMovedToStart = openDragMoveEnd;
    }

    public void openDragMoveEnd()
    {
        // Cancels the six-second fallback so it cannot replay the open after the drag finishes.
        this.CancelInvoke("openHandPass");
        dragMover.on = false;
        this.ani.enabled = false;
        this.ani.enabled = true;
        this.ani.Play("OpenHand2Ani");
    }

    private void openHand()
    {
        this.ani.SetTrigger("open");
    }

    public void openHand(UnityAction onOpenDone, UnityAction onCloseDone)
    {
        this.callbackOnOpenDone = onOpenDone;
        this.callbackOnCloseDone = onCloseDone;
        // This is a fallback in case the player has not finished dragging within six seconds.
        this.Invoke("openHandPass", 6.0f);
        this.ani.Play("ShowUp2");
    }

    private void openHandPass()
    {
        // While dragging, this ends the drag and returns without playing the open animation
        // itself.
        if (dragMover.on)
        {
            dragMover.CallDragEnd();
            dragMover.on = false;
            return;
        }

        this.openDragMoveEnd();
    }

    public void onOpenHandStart()
    {
        dragMover.on = false;
    }

    private void onOpenEnd()
    {
        // The open callback runs before the close trigger, and both callbacks are cleared after
        // firing.
        if (callbackOnOpenDone != null)
        {
            this.callbackOnOpenDone();
            this.callbackOnOpenDone = null;
        }
        this.ani.SetTrigger("close");
    }

    private void onCloseEnd()
    {
        if (callbackOnCloseDone != null)
        {
            this.callbackOnCloseDone();
            this.callbackOnCloseDone = null;
        }
    }
}
