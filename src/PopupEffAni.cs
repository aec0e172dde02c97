/*
 * Base type for popup open and close animations, in which Off must run the given delegate when
 * closing finishes.
 */
using UnityEngine;
using UnityEngine.Events;
using DigitalRuby.Tween;

public abstract class PopupEffAni : MonoBehaviour {
	public GameObject animationTarget;
	public abstract void On();
	public abstract void Off(UnityAction offDelegate);
}
