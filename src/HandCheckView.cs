/*
 * Drives a two-card hand reveal through an Animator and a DragMover, with optional completion
 * callbacks for show-up, open and close. showUp fires a trigger; onShowupEnd then runs the show-up
 * callback and arms the drag. openHand, called directly or after a delay, ends an active drag or
 * removes the arrow. The open2 animation leads to onOpenEnd, which sets openDone and fires the
 * open callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HandCheckView : MonoBehaviour
{
    public UnityAction callbackOnOpenDone;
    private UnityAction callbackOnCloseDone;
    private UnityAction callbackOnShowupDone;
    public Card card0;
    public Card card1;
    public Animator ani;
    public DragMover dragMover;
    public GestureDetector gd;
    public float swipeSpeedRatio;
    public Text t;

    /// <summary>
    /// Cleared by showUp and set by onOpenEnd.
    /// </summary>
    public bool openDone
    {
        get; set;
    }

    public void setCards(Card card0, Card card1)
    {
        this.card0.set(card0);
        this.card1.set(card1);
        this.card0.ShowingUp = true;
        this.card1.ShowingUp = true;
    }

    /// <summary>
    /// Does nothing while the object is inactive in the hierarchy, so the callback is not stored.
    /// </summary>
    public void showUp(UnityAction onDone)
    {
        if (this.gameObject.activeInHierarchy == false)
            return;
        this.openDone = false;
        callbackOnShowupDone = onDone;
        this.ani.SetTrigger("showup");
    }

    /// <summary>
    /// When a drag is active, this ends it and returns without firing removeArrow. Otherwise it
    /// cancels any pending delayed call, so a direct open also drops a scheduled one.
    /// </summary>
    private void openHand()
    {
        if (dragMover.on)
        {
            dragMover.CallDragEnd();
            dragMover.on = false;
            return;
        }

        CancelInvoke("openHand");
        this.ani.SetTrigger("removeArrow");
    }

    public void openHand(UnityAction onDone)
    {
        if (this.gameObject.activeInHierarchy == false)
            return;
        // A null callback keeps any previously registered open callback.
        if (onDone != null)
            this.callbackOnOpenDone = onDone;
        openHand();
    }

    public void openHandDelayed(float delay, UnityAction onDone)
    {
        if (this.gameObject.activeInHierarchy == false)
            return;
        if (onDone != null)
            this.callbackOnOpenDone = onDone;
        // Schedules the parameterless overload by name.
        this.Invoke("openHand", delay);
    }

    public void closeHand(UnityAction onDone)
    {
        if (this.gameObject.activeInHierarchy == false)
            return;
        this.callbackOnCloseDone = onDone;
        this.ani.SetTrigger("close");
    }

    /// <summary>
    /// Stops the Animator, makes the current position the drag start, and has the drag's return to
    /// start play the open animation.
    /// </summary>
    public void openDragMoveStart()
    {
        ani.Stop();
        dragMover.setCurrentPositionToStart();
        dragMover.on = true;
        dragMover.onMovedToStart = openDragMoveEnd;
    }

    public void openDragMoveEnd()
    {
        dragMover.on = false;
        // Toggling the Animator off and on before Play resets it, so open2 starts fresh after the
        // drag.
        this.ani.enabled = false;
        this.ani.enabled = true;
        this.ani.Play("open2");
    }

    public void onOpenHandStart()
    {

    }

    private void onShowupEnd()
    {
        // Each callback is cleared after firing, so it runs at most once per registration.
        if (callbackOnShowupDone != null)
        {
            callbackOnShowupDone();
            callbackOnShowupDone = null;
        }

        openDragMoveStart();

    }


    private void onOpenEnd()
    {
        openDone = true;
        removeDrag();

        if (callbackOnOpenDone != null)
        {
            callbackOnOpenDone();
            callbackOnOpenDone = null;
        }
    }

    private void onCloseEnd()
    {
        if (callbackOnCloseDone != null)
        {
            callbackOnCloseDone();
            callbackOnCloseDone = null;
        }
    }

    private void removeDrag()
    {

    }

    private void onDragZero()
    {

    }

    private void onDrag(float x)
    {

    }

    private void onDragEnd(float x)
    {

    }

    /// <summary>
    /// Shows the new ratio on the label and stores it.
    /// </summary>
    public void changeSwipeRatioValue(float val)
    {
        t.text = val + string.Empty;
        swipeSpeedRatio = val;
    }

}
