/*
 * Lets a winnings display remove its own GameObject through destroyMe.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinMoneyView : MonoBehaviour {

	public void destroyMe()
	{
		Destroy (this.gameObject);
	}
}
