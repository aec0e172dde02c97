/*
 * Shows a jackpot amount that is polled from DBComm every updateTime seconds. realValue holds the
 * last fetched amount and viewValue the displayed one, which is written to the text every frame
 * with digit grouping. Periodic fetches animate viewValue toward realValue, while
 * updateJackpotValueNow snaps to it and restarts polling.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class JackpotValueUpdater : MonoBehaviour {

    public Text jackpotText;

    public long viewValue;
    public long realValue;

    public float updateTime = 10.0f;

    void Start () {
        updateJackpotValueNow();
    }
	
	void Update () {
        jackpotText.text = string.Format("{0:N0}", viewValue);
    }

    public void startJackpotGet(float startTime)
    {
        // Calls updateJackpotValue every updateTime seconds, the first call coming after startTime
        // seconds.
        InvokeRepeating("updateJackpotValue", startTime, updateTime);
    }

    public void stopJackpotGet()
    {
        CancelInvoke("updateJackpotValue");
    }

    public void updateJackpotValueNow()
    {
        stopJackpotGet();
        // Snaps the display to the current value before the fetch, and again when the fetch
        // answers.
        setJackpotValueNow();

        DBComm db = GameObject.Find("DBCommunicator").GetComponent<DBComm>();
        db.getJackpot((long newValue) =>
        {
            realValue = newValue;
            setJackpotValueNow();
        });

        startJackpotGet(updateTime);
    }

    public void updateJackpotValue()
    {
        DBComm db = GameObject.Find("DBCommunicator").GetComponent<DBComm>();
        db.getJackpot((long newValue) =>
        {
            realValue = newValue;
            setJackpotValueSlow();
        });
    }

    public void setJackpotValueSlow()
    {
        // Started by name so that setJackpotValueNow can stop it by name.
        StartCoroutine("jackpotValueUpJob");
    }

    public void setJackpotValueNow()
    {
        StopCoroutine("jackpotValueUpJob");

        viewValue = realValue;
    }

    IEnumerator jackpotValueUpJob()
    {
        long viewValueSampled = viewValue;

        // A negative difference counts the display down.
        long upToGo = realValue - viewValue;

        // Counts linearly over half the poll interval. Going from 1,000 to 2,000 with updateTime
        // 10, it shows 1,500 after 2.5 seconds and 2,000 at 5 seconds.
        float endTime = updateTime/2;

        float now = 0;

        while(now < endTime)
        {
            now += Time.deltaTime;
            float soFar = now / endTime;

            // Clamped so the last frame lands exactly on realValue.
            if (soFar > 1) soFar = 1;

            viewValue = (long)(upToGo * soFar) + viewValueSampled;

            yield return new WaitForEndOfFrame();
        }
    }
}
