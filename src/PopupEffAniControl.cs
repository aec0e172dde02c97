/*
 * Starts the open animation of the attached PopupEffAni each time this object is enabled and
 * passes close requests on to it.
 */
using UnityEngine;
using UnityEngine.Events;
using DigitalRuby.Tween;

public class PopupEffAniControl : MonoBehaviour {

	public PopupEffAni popupEffani;

	void OnEnable(){
		popupEffani.On ();
	}

	public void Off(UnityAction offDelegate){
		popupEffani.Off (offDelegate);
	}
}
