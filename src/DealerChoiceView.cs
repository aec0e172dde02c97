/*
 * Dealer's decision panel with check, draw and catch buttons plus a countdown whose expiry calls
 * the given callback. Off disables everything, stops the timer and deactivates the panel after the
 * close animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class DealerChoiceView : MonoBehaviour
{
	public CountDownTimer timerView;
	public Button ButtonCheck;
	public Button ButtonDraw;
	public GameObject[] catchButtons;

	public void On(int countTime, UnityEngine.Events.UnityAction onCountDown)
	{
		ButtonCheck.interactable = true;
		ButtonDraw.interactable = true;
		
		foreach (GameObject g in catchButtons)
			g.GetComponent<Button>().interactable = true;
		
		gameObject.SetActive(true);
		timerView.startCountDown(countTime, onCountDown, null);
	}

	public void OnWithForcedAction(int countTime, UnityEngine.Events.UnityAction onCountDown)
	{
		// Same as On but with every button locked, so only the countdown's callback can act.
		ButtonCheck.interactable = false;
		ButtonDraw.interactable = false;
		
		foreach (GameObject g in catchButtons)
			g.GetComponent<Button>().interactable = false;

		gameObject.SetActive(true);
		timerView.startCountDown(countTime, onCountDown, null);
	}

	public void Off()
	{
		ButtonCheck.interactable = false;
		ButtonDraw.interactable = false;
		
		foreach (GameObject g in catchButtons)
			g.GetComponent<Button>().interactable = false;
		timerView.stopCountDown();
		GetComponent<PopupEffAni>().Off(() => { gameObject.SetActive(false);});
	}
	
	public void setCatchButtonEnabled (int buttonIndex, bool on)
	{
		// Shows or hides a catch button rather than changing whether it can be pressed; only
		// indices 0 to 6 are accepted.
		if (buttonIndex < 0 || buttonIndex > 6)
			return;
		
		catchButtons[buttonIndex].SetActive(on);
	}
}
