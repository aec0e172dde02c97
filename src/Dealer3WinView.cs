/*
 * Popup showing the dealer's name and winnings; each time it is enabled it waits about three
 * seconds, then closes itself through m_view.Off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Dealer3WinView : MonoBehaviour 
{
	public Text m_delaerName;
	public Text m_GetMoney;

	public PopupEffScaleAni m_view;

	void OnEnable()
	{
		startShow();
	}
	
	public void setValue(string dealer, int money)
	{
		m_delaerName.text = dealer;
		m_GetMoney.text = string.Format("{0:N0}", money);
	}

	public void startShow () 
	{
		StartCoroutine(startShowJob());
	}

	IEnumerator startShowJob()
	{
		float timer = 0;
		float timeToGo = 3f;

		while (timeToGo >= timer)
		{
			timer += Time.deltaTime;

			yield return new WaitForEndOfFrame();
		}

		m_view.Off(null);
	}
}
