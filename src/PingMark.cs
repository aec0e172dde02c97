/*
 * Shows network quality as an icon by timing a small POST to TIME_CHECK_URL. After one second, and
 * then every five seconds, it sends the current UTC time and reads the response as an integer
 * state that picks the icon. A timeout or error counts as disconnected, which blinks the icon and
 * posts a throttled warning message. overridePingState stops polling and fixes the icon, and
 * releaseOverride resumes polling.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;

public class PingMark : MonoBehaviour
{
    const int STATE_DISCONNECTED = 0;
    const int STATE_BAD = 1;
    const int STATE_NORMAL = 2;
    const int STATE_GOOD = 3;
    const int STATE_VERYGOOD = 4;

    public Sprite[] Icon;

    float badmessagedelay = 20.0f;

    float lastPing = -1;
    public static string TIME_CHECK_URL = "http://timecheck.example/timechecker/check.php";
    float badmessagedelayend;

    public int overridedPingState;
    public bool stateOverrided;

    public UnityAction onNetworkRestored;

    Coroutine disconnectAni;

    Dictionary<string, string> _headers;

    public Dictionary<string, string> headers
    {
        get
        {
            if (_headers == null)
                _headers = new Dictionary<string, string>();

            // Content-Type is set again on every read, so the returned dictionary always carries
            // it.
            _headers["Content-Type"] = "text/plain";

            return _headers;
        }
    }

    public void setOnNetWorkRestored(UnityAction onReconnect)
    {
        onNetworkRestored = onReconnect;
    }

    void Start()
    {
        startWork();
    }

    void startWork()
    {
        badmessagedelayend = 0;
        stateOverrided = false;

        InvokeRepeating("sendPing", 1.0f, 5.0f);
    }

    void sendPing()
    {
        // Skipped while the object is inactive in the hierarchy.
        if (gameObject.activeInHierarchy)
            StartCoroutine(pingUpdate());
    }

    IEnumerator pingUpdate()
    {
        float startTime = Time.realtimeSinceStartup;

        // Hours, minutes, seconds and up to four fraction-of-second digits, with trailing zeros
        // dropped.
        string timeStr = DateTime.UtcNow.ToString("HHmmssFFFF");

        using (WWW www = new WWW(TIME_CHECK_URL, Encoding.UTF8.GetBytes(timeStr), headers))
        {
            // Gives up after three seconds of real time, which Time.timeScale does not affect.
            yield return new WaitUntil(() => { return www.isDone || Time.realtimeSinceStartup - startTime >= 3.0f; });

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Debug.Log("ping = " + www.text);

                lastPing = -1.0f;

                int state;
                // A numeric body is used as the state; anything else counts as bad.
                if (int.TryParse(www.text, out state))
                {
                    setPingState(state);
                }
                else
                {
                    setPingState(STATE_BAD);
                }


            }
            else
            {
                Debug.Log("ping not ok..");
                setPingState(STATE_DISCONNECTED);
            }
        }
    }

    IEnumerator sendResCheck(WWW www)
    {
        yield return www;
    }

    void setPingState(int state)
    {
        Image iconimg = GetComponent<Image>();
        if (iconimg != null)
        {
            if (state == STATE_DISCONNECTED)
            {
                // The warning is posted at most once every 20 seconds.
                if (Time.realtimeSinceStartup >= badmessagedelayend)
                {
                    badmessagedelayend = Time.realtimeSinceStartup + badmessagedelay;
                    GCMMessageManager.instance.AddMessage(Lang.Instance.getValue("NetNotGood"));
                }

                iconimg.sprite = Icon[1];
                if (disconnectAni != null)
                    StopCoroutine(disconnectAni);
                // A new disconnect restarts the blink instead of running a second one.
                disconnectAni = StartCoroutine(pingDisconnectAni());
            }
            else if (state < Icon.Length)
            {
                // States below Icon.Length pick the sprite at that index; larger states leave the
                // icon unchanged.
                iconimg.sprite = Icon[state];
            }
        }
    }

    public void overridePingState(int state)
    {
        // Cancels every Invoke schedule on this component, which stops polling.
        CancelInvoke();
        stateOverrided = true;
        setPingState(state);
    }

    public void releaseOverride()
    {
        // Restarts polling only when an override is active, so the schedule isn't doubled.
        if (stateOverrided)
        {
            startWork();
        }
    }

    IEnumerator pingDisconnectAni()
    {
        int i = 0;

        // Ten steps at half a second each alternate the icon between sprites 0 and 1 for five
        // seconds, ending on sprite 1.
        while (i < 10)
        {
            yield return new WaitForSeconds(0.5f);
            Image iconimg = GetComponent<Image>();
            if (iconimg != null)
            {
                iconimg.sprite = Icon[i % 2];
            }
            i++;
        }
    }
}
