/*
 * Opens a popup and, after an optional delay, scales an "auto" sign in, plays a sound, and then
 * runs a callback after a further delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DigitalRuby.Tween;

public class PopupBigAuto : MonoBehaviour {

	public GameObject autoSign;


	public void On(UnityAction onDone = null, float onDoneDelay = 0){
		// Shows the sign with no delay.
		On (0, onDone, onDoneDelay);
	}

	public void On(float ShowDelay, UnityAction onDone = null, float onDoneDelay = 0){
		this.gameObject.SetActive (true);
		// The sign starts hidden so it only appears once the coroutine's delay has passed.
		autoSign.gameObject.SetActive (false);
		StartCoroutine (showAutoSignWork (ShowDelay, onDone, onDoneDelay));
	}

	IEnumerator showAutoSignWork(float showDelay, UnityAction onDone, float onDoneDelay)
	{
		yield return new WaitForSeconds (showDelay);

		autoSign.gameObject.SetActive (true);

		float aniTimer = 0;
		float aniGoal = 0.5f;

		bool go = true;
		while(go)
		{
			aniTimer += Time.deltaTime;
			if (aniTimer >= aniGoal) {
				aniTimer = aniGoal;
				go = false;
			}
			// The scale goes from 0 to 1 over 0.5 seconds with cubicIn and is clamped at the goal
			// so it ends at exactly 1.
			float scale = Helper.Easer.cubicIn (aniTimer, 0, 1, aniGoal);
			autoSign.transform.localScale = new Vector3 (scale, scale, 1);

			yield return new WaitForEndOfFrame ();
		}

		// The sound plays only after the scale animation has finished.
		GameObject seplayer = GameObject.Find ("SEPlayer");
		if (seplayer != null) {
			seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_03);
		};

		// onDone runs onDoneDelay seconds after the sound, or is skipped when null.
		yield return new WaitForSeconds (onDoneDelay);
		if (onDone != null)
			onDone.Invoke ();

	}



}
