/*
 * Builds a reusable dialog. The caller sets the title, message and button labels and listeners,
 * then calls Show to apply which buttons appear. Each button click runs its listener if one was
 * given, plays a sound and closes the popup through UIManager.OffPopup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_MessageBox : MonoBehaviour
{


    private NoArgumentDelegate onClickPositive;
    private NoArgumentDelegate onClickNegative;

    /// <summary>
    /// Both flags start false, so a button stays hidden in Show unless its Set method ran first.
    /// </summary>
    private bool isActivePositive = false;
    private bool isActiveNegative = false;

    public Text textTitle, textDesc;
    public Text textPositive, textNegative;
    public Button buttonPositive, buttonNegative, buttonClose;

    public void SetTitle(string msg)
    {
        if (msg == null)
        {
            // A null title falls back to the localized "Error" text.
            textTitle.text = Lang.Instance.getValue("Error");
            return;
        }
        textTitle.text = msg;
    }
    public void SetMessage(string msg)
    {
        if (msg == null)
        {
            textDesc.text = string.Empty;
            return;
        }
        textDesc.text = msg;
    }

    public void SetPositiveButton(string msg, NoArgumentDelegate listener = null)
    {

        if (msg == null)
        {
            textPositive.text = Lang.Instance.getValue("OK");
        }
        else
        {
            textPositive.text = msg;
        }

        isActivePositive = true;
        onClickPositive = listener;
    }
    public void SetNegativeButton(string msg, NoArgumentDelegate listener = null)
    {
        // A null label hides the negative button, but the listener is still stored.
        if (msg == null)
        {
            textNegative.text = string.Empty;
            isActiveNegative = false;
        }
        else
        {
            textNegative.text = msg;
            isActiveNegative = true;
        }

        onClickNegative = listener;
    }

    public void Show()
    {
        buttonPositive.gameObject.SetActive(isActivePositive);
        buttonNegative.gameObject.SetActive(isActiveNegative);

        // With only one button, it is moved to x = 0 so it sits centered.
        if(!isActiveNegative)
        {
            Vector2 tArchoredPosition = buttonPositive.gameObject.GetComponent<RectTransform>().anchoredPosition;
            tArchoredPosition.x = 0;
            buttonPositive.gameObject.GetComponent<RectTransform>().anchoredPosition = tArchoredPosition;
        }
    }

    public void Close()
    {
        UIManager.Instance.OffPopup(gameObject);
    }

    #region button click event
    public void OnClickPositive()
    {
        if (onClickPositive != null)
        {
            // The button is disabled before the listener runs so a second tap cannot call it
            // again.
            buttonPositive.interactable = false;
            onClickPositive();
        }

        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        Close();
    }

    public void OnClickNegative()
    {
        if (onClickNegative != null)
        {
            buttonNegative.interactable = false;
            onClickNegative();
        }

        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        Close();
    }

    public void OnClickClose()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }
        Close();
    }
    #endregion
}
