/*
 * Confirmation popup that sets its texts, opens with optional OK and Cancel callbacks, and on a
 * press hands the chosen callback to the PopupEffAni on the same object, which runs it as part of
 * closing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DigitalRuby.Tween;

public class PopupActor : MonoBehaviour {

	public Text title;
	public Text content;

	public UnityAction onOk;
	public UnityAction onCancel;

	public Button OkButton;
	public Button CancelButton;


	public void setTitle(string val){
		title.text = val;
	}

	public void setContent(string val){
		content.text = val;
	}

	/// <summary>
	/// Each call replaces both stored callbacks, and null means that button runs nothing.
	/// </summary>
	public void On(UnityAction onOkAction = null, UnityAction onCancelAction = null){
		OkButton.interactable = true;
		CancelButton.interactable = true;
		this.gameObject.SetActive (true);
		onOk = onOkAction;
		onCancel = onCancelAction;
	}


	public void onOkPressed(){
		// Both buttons are disabled so neither can be pressed again while the close animation
		// runs.
		OkButton.interactable = false;
		CancelButton.interactable = false;
		GetComponent<PopupEffAni> ().Off (onOk);
	}
	public void onCancelPressed(){
		OkButton.interactable = false;
		CancelButton.interactable = false;
		GetComponent<PopupEffAni> ().Off (onCancel);
	}



}
