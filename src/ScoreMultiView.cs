/*
 * Shows a score multiplier badge for x2, x3 or x5 with a scale-in tween and sound, and adds a
 * backlight after the tween for x3 and x5. The last multiplier and the on flag decide whether a
 * call hides the badge, does nothing, or shows a new one.
 */
using UnityEngine;
using DigitalRuby.Tween;

public class ScoreMultiView : MonoBehaviour {

	public EffectBackLight backlight;

	public GameObject score2;
	public GameObject score3;
	public GameObject score5;

	/// <summary>
	/// Last multiplier requested, starting at 1, which means no bonus.
	/// </summary>
	int current = 1;

	public bool on{get;private set;}

	public void showScore(int multi){

		int old = current;
		// While a badge is shown, a value below 2 hides it and a repeat of the same value returns
		// without animating again.
		current = multi;

		if (on) {
			if (current < 2) {
				hideScore ();
				return;
			} else if (current == old) {
				return;
			}
		}
		// Any value above 1 counts as on, but only 2, 3 and 5 show a badge, so 4 sets on without
		// showing anything.
		on = (multi > 1);


		if (multi == 2) {

			score2.SetActive (true);
			score3.SetActive (false);
			score5.SetActive (false);
			// The x2 badge hides the backlight, so stepping down from x3 or x5 removes it.
			backlight.gameObject.SetActive (false);

			GameObject seplayer = GameObject.Find ("SEPlayer");
			if (seplayer != null) {
				seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_03);
			}

			TweenFactory.Tween ("scoreMulti2", 0, 1, 0.5f, TweenScaleFunctions.CubicEaseIn, 
				(t) =>{
					score2.transform.localScale = new Vector3(t.CurrentValue,t.CurrentValue,1);
				}
			);
		} 
		if (multi == 3) {

			score2.SetActive (false);
			score3.SetActive (true);
			score5.SetActive (false);
			GameObject seplayer = GameObject.Find ("SEPlayer");
			if (seplayer != null) {
				seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_03);
			}

			TweenFactory.Tween ("scoreMulti3", 0, 1, 0.5f, TweenScaleFunctions.CubicEaseIn, 
				(t) =>{
					score3.transform.localScale = new Vector3(t.CurrentValue,t.CurrentValue,1);
				}
				,(t)=>{
					backlight.gameObject.SetActive(true);
				}
			);
		} 
		if (multi == 5) {

			score2.SetActive (false);
			score3.SetActive (false);
			score5.SetActive (true);
			GameObject seplayer = GameObject.Find ("SEPlayer");
			if (seplayer != null) {
				seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BMJ_03);
			}

			TweenFactory.Tween ("scoreMulti5", 0, 1, 0.5f, TweenScaleFunctions.CubicEaseIn, 
				(t) =>{
					score5.transform.localScale = new Vector3(t.CurrentValue,t.CurrentValue,1);
				}
				,(t)=>{
					backlight.gameObject.SetActive(true);
				}
			);
		} 

	}

	/// <summary>
	/// Does nothing when no badge is shown, and leaves current as it is.
	/// </summary>
	public void hideScore()
	{
		if (!on)
			return;

		backlight.gameObject.SetActive (false);
		score2.SetActive (false);
		score3.SetActive (false);
		score5.SetActive (false);
		on = false;
	}


}
