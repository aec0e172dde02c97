/*
 * Opens and closes a popup by scaling animationTarget with the chosen easing and can show a shared
 * dark backdrop behind it. Enabling the object calls On, and the close path runs the caller's
 * delegate and then deactivates the object. Only one animation coroutine runs at a time, since
 * each new one stops the last. isReady tells callers when the opening animation has finished.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using DigitalRuby.Tween;

public class PopupEffScaleAni : PopupEffAni {

	public bool showDarkScreen;
	public GameObject darkScreen;

	public float OnAniLength;
	public Helper.EASING OnAniEasing;
	public float OnAniFrom;

	public float OffAniLength;
	public Helper.EASING OffAniEasing;
	public float OffAniTo;

	Coroutine work = null;

	/// <summary>
	/// True only when this popup turned the dark screen on, so it never turns off a backdrop
	/// another popup had already shown.
	/// </summary>
	bool ShouldCloseDarkScreen = false;

	bool _isReady = false;
	/// <summary>
	/// True only after the open animation has finished and while the object is still active in the
	/// hierarchy.
	/// </summary>
	public bool isReady{get{return _isReady && gameObject.activeInHierarchy;} private set{_isReady = value;}}

	void OnEnable(){
		On ();
	}
	public override void On(){
		isReady = false;
		GameObject seplayer = GameObject.Find ("SEPlayer");
		if (seplayer != null) {
			seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_07);
		}

		if (showDarkScreen) {
			ShouldCloseDarkScreen = !darkScreen.activeInHierarchy;
			darkScreen.SetActive (true);
		}
		// Stops a close that is still running so the two animations don't fight over the scale.
		if (work != null)
			StopCoroutine (work);
		work = StartCoroutine (popupAniJob (true, null));
	}
	public override void Off(UnityAction offDelegate){
		// Returns early because a coroutine can't be started on an inactive object.
		if (!gameObject.activeInHierarchy) // if화 아직 꺼진 상태라면..
			return;
		isReady = false;
		if (showDarkScreen && ShouldCloseDarkScreen)
			darkScreen.SetActive (false);
		if (work != null)
			StopCoroutine (work);
		work = StartCoroutine (popupAniJob (false, offDelegate));
	}

	IEnumerator popupAniJob(bool on, UnityAction onDone){
		float timer = 0;
		// Opening scales from OnAniFrom to 1 and closing scales from 1 to OffAniTo.
		float timeToGo = on? OnAniLength: OffAniLength;
		float from = on?OnAniFrom:1;
		float to = on?1:OffAniTo;
		float value = 1;
		while (timer < timeToGo) {
			timer += Time.deltaTime;
			if (timer >= timeToGo) {
				timer = timeToGo;
			}
			// The easing takes start and change, so with OnAniFrom 0.5 the change passed is 0.5.
			value = Helper.Easer.getCurrent (on?OnAniEasing:OffAniEasing, timer, from, to-from, timeToGo);
			animationTarget.transform.localScale = new Vector3 (value, value, 1);
			yield return new WaitForEndOfFrame ();
		}

		if (on) {
			isReady = true;
		}

		// The delegate runs before the object is deactivated, so it still sees the popup active.
		if(onDone != null)
			onDone.Invoke ();

		work = null;
		if (!on) {
			this.gameObject.SetActive (false);
			if (showDarkScreen && ShouldCloseDarkScreen) {
				darkScreen.SetActive (false);
			}
		}


	}



}
