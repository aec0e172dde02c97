/*
 * Slides a panel between two marker positions over one second with quint-out easing. show
 * activates the object and slides the panel in; hide slides it out and then deactivates the
 * object. The invite and home buttons are hidden once the panel is in and shown again once it is
 * out.
 */
using UnityEngine;
using System.Collections;

public class ExitReserver : MonoBehaviour
{
    public GameObject panel;
    public GameObject posOut;
    public GameObject posIn;
    public GameObject waitText;

    public GameObject buttonInvite;
    public GameObject buttonHome;

    public void show()
    {
        gameObject.SetActive(true);
        waitText.SetActive(true);
        StartCoroutine(showJob(true));

    }

    public void hide()
    {
        waitText.SetActive(false);
        StartCoroutine(showJob(false));
    }

    IEnumerator showJob(bool show)
    {
        // The positions are read once at the start, so moving the markers during the animation has
        // no effect.
        Vector2 startPos = show ? posOut.transform.localPosition : posIn.transform.localPosition;
        Vector2 endPos = show ? posIn.transform.localPosition : posOut.transform.localPosition;

        float timeCount = 0.0f;
        float totalTime = 1.0f;

        while (timeCount < totalTime)
        {
            timeCount += Time.deltaTime;
            Vector3 currentPos = Helper.Easer.getCurrentPosition(startPos, endPos, Helper.EASING.QUINTOUT, timeCount, totalTime);
            panel.transform.localPosition = currentPos;
            yield return new WaitForEndOfFrame();
        }

        // These change only after the slide finishes.
        buttonInvite.SetActive(!show);
        buttonHome.SetActive(!show);

        this.gameObject.SetActive(show);
    }
}
