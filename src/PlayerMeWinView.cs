/*
 * Shows the local player's win or lose icon with a scale-in tween and a sound effect, and
 * hideResult clears both icons and the backlight.
 */
using UnityEngine;
using DigitalRuby.Tween;

public class PlayerMeWinView : MonoBehaviour {

	public EffectBackLight backlight;
	public GameObject WinIcon;
	public GameObject LoseIcon;

	public void showResult(bool win){

		if (win) {
			

			// The sound player is looked up by name on each call, and no sound plays when it is
			// missing.
			GameObject seplayer = GameObject.Find ("SEPlayer");
			if (seplayer != null) {
				seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_10);
			}

			WinIcon.SetActive (true);
			TweenFactory.Tween ("playerMeWin", 0, 1, 0.5f, TweenScaleFunctions.CubicEaseIn, 
				(t) =>{
					WinIcon.transform.localScale = new Vector3(t.CurrentValue,t.CurrentValue,1);
				}
				, (t)=>{
					// The backlight appears only after the win icon has finished scaling from 0 to
					// 1 over 0.5 seconds.
					backlight.gameObject.SetActive(true);
				}
			);
		} else {

			// A loss plays a different sound and gets no backlight.
			GameObject seplayer = GameObject.Find ("SEPlayer");
			if (seplayer != null) {
				seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_02);
			}

			LoseIcon.SetActive (true);
			TweenFactory.Tween ("playerMeWin", 0, 1, 0.5f, TweenScaleFunctions.CubicEaseIn, 
				(t) =>{
					LoseIcon.transform.localScale = new Vector3(t.CurrentValue,t.CurrentValue,1);
				}
				,null
			);
		}
	}

	/// <summary>
	/// Hides everything either branch may have turned on.
	/// </summary>
	public void hideResult(){
		backlight.gameObject.SetActive (false);
		WinIcon.SetActive (false);
		LoseIcon.SetActive (false);
	}
}
