/*
 * Fills the Text on this object with the localized value for stringKey each time the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalizer : MonoBehaviour
{
	public string stringKey;

	private void OnEnable()
	{
		this.GetComponent<Text>().text = Lang.Instance.getValue(stringKey);
	}

}
