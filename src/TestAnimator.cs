/*
 * Plays a card animation, then hands the card to a child DragMover; when the mover reports the
 * card back at its start, dragging stops and the clip replays.
 */
using UnityEngine;

public class TestAnimator : MonoBehaviour {

	private Animator anim;

	void Start () {
		anim = this.GetComponent<Animator>();
	}

	public void showUp()
	{
		anim.SetTrigger("start");
	}

	public void s()
	{
            anim.Stop();
            DragMover dm = this.GetComponentInChildren<DragMover>();
            dm.setCurrentPositionToStart();
            dm.on = true;
            dm.onMovedToStart = e;
	}

        public void e()
        {
            DragMover dm = this.GetComponentInChildren<DragMover>();
            dm.on = false;
            // Turning the Animator off and on resets its state before the clip is played again.
            anim.enabled = false;
            anim.enabled = true;
            anim.Play("testcardani");
        }


}
