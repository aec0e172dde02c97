/*
 * Slides a panel vertically inside the canvas. On enable it eases the panel up from below, and
 * Close eases it back down and then hides the owning UI_Panel. Both coroutines share timeCounter,
 * and each entry point resets it to zero before starting its coroutine. Close also re-activates
 * the main lobby panel. When Close was passed false, ScrollDown calls SetPanelPastMode on the
 * lobby framework once it finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Helper;

public class Panel_Animation : MonoBehaviour {
	static float height;
	
	public float timeLength;
	public UI_Panel panel;
	public Image toggleImage;
	private bool isChage;
	
	private RectTransform rect;
	private float timeCounter;
	private float moveAmout;
	
	void OnEnable()
	{
		height = GameObject.Find("Canvas").GetComponent<RectTransform>().rect.height;
		rect = GetComponent<RectTransform>();

		// Total upward travel. For a canvas height of 1000 and a panel height of 800, this is 1000
		// + (1000 - 800) / 2 = 1100, so ScrollUp goes from y -1000 to 100.
		moveAmout = height + (height - rect.rect.height) / 2;
		
		if (rect != null)
		{
			timeCounter = 0f;

			StartCoroutine(ScrollUp());
		}
	}

	public void Close (bool change)
	{
		timeCounter = 0f;
		isChage = change;
		
		if (toggleImage != null) {
			toggleImage.gameObject.SetActive(false);
		}
		
		UIManager.Instance.GetPanel<Panel_Lobby_Main>().gameObject.SetActive(true);
		StartCoroutine(ScrollDown());
	}

	IEnumerator ScrollUp()
	{
		while(timeCounter < timeLength)
		{
			timeCounter += Time.deltaTime;
			
			// Eases from -height by moveAmout over timeLength, fast at first and slowing near the
			// end.
			float move = Easer.cubicOut(timeCounter, -height, moveAmout, timeLength);
			rect.localPosition = new Vector3(0f, move, 0f);

			yield return new WaitForEndOfFrame();
		}

		// The last frame can push timeCounter past timeLength, so the panel is snapped to the
		// exact end position.
		rect.localPosition = new Vector3 (0f, moveAmout - height, 0f);
		timeCounter = timeLength;
	}
	
	IEnumerator ScrollDown()
	{
		while(timeCounter < timeLength)
		{
			timeCounter += Time.deltaTime;
			
			// Starts from y 0 and moves down by the full moveAmout.
			float move = Easer.cubicOut(timeCounter, 0, -moveAmout, timeLength);
			rect.localPosition = new Vector3(0f, move, 0f);
			
			yield return new WaitForEndOfFrame();
		}
		
		timeCounter = timeLength;

		if (isChage == false) {
			GameManager.Instance.GetFrameworkLobby ().SetPanelPastMode ();
		}
		
		panel.SetVisible(false);
	}
}
