/*
 * Shows a message banner at full opacity for one second, fades it and its background out linearly
 * over two seconds, then deactivates it. Calling On again restarts the sequence with the new text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PhaseMessageView : MonoBehaviour
{
    public Image back;
    public Text messageText;

    public void On(string Message)
    {
        gameObject.SetActive(true);
        messageText.text = Message;

        // Stops an earlier fade so overlapping messages don't fight over alpha.
        StopAllCoroutines();
        StartCoroutine(fadeTime());
    }


    IEnumerator fadeTime()
    {
        setAlpha(1.0f);
        yield return new WaitForSeconds(1);

        float timer = 0;
        float timerToGo = 2;

        bool go = true;
        while (go)
        {
            timer += Time.deltaTime;
            if (timer >= timerToGo)
            {
                timer = timerToGo;
                go = false;
            }

            // Start 1 and change -1 take alpha from 1 toward 0; timer is clamped so the last frame
            // uses the full duration.
            float val = Helper.Easer.linear(timer, 1.0f, -1.0f, timerToGo);

            setAlpha(val);
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }

    void setAlpha(float a)
    {
        Color cb = back.color;
        Color cm = messageText.color;

        // Only alpha changes; each color's RGB stays as set.
        back.color = new Color(cb.r, cb.g, cb.b, a);
        messageText.color = new Color(cm.r, cm.g, cm.b, a);
    }
}
