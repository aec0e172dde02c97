/*
 * Shows a chat bubble for a short time and then fades its background and text out together before
 * hiding the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerChatView : MonoBehaviour {

	public Image back;
	public Text chatText;

	public void ShowChat(string text)
	{
		this.gameObject.SetActive (true);
		chatText.text = text;
		setAlpha (1);

		// Stopping the running fade lets a new message restart the full timing at full opacity.
		StopAllCoroutines ();
		StartCoroutine (chattingViewShowJob ());
	}

	IEnumerator chattingViewShowJob()
	{
		yield return new WaitForSeconds (1);

		setAlpha (1);

		yield return new WaitForSeconds (1);

		// After two one-second waits, the fade runs from 1 with a change of -1 over 2 seconds,
		// clamped to the end so alpha reaches its final value.
		float timer = 0;
		float timerToGo = 2;

		bool go = true;
		while (go) {
			timer += Time.deltaTime;
			if (timer >= timerToGo) {
				timer = timerToGo;
				go = false;
			}
			float alpha = Helper.Easer.linear (timer, 1, -1, timerToGo);
			setAlpha (alpha);

			yield return new WaitForEndOfFrame ();
		}

		this.gameObject.SetActive (false);
	}

	void setAlpha(float a)
	{
		Color backColor = back.color;
		Color chatTextColor = chatText.color;

		back.color = new Color (backColor.r, backColor.g, backColor.b, a);
		chatText.color = new Color (chatTextColor.r, chatTextColor.g, chatTextColor.b, a);
	}


}
