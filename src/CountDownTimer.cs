/*
 * Whole-second countdown shown as a number with a pop animation and a radial fill that drains from
 * full to empty. startCountDown restarts the countJob coroutine, which fires optional timed events
 * on the way down and calls onDone after the last second. Update drives the fill from timeCounter
 * while counting is set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class CountDownTimer : MonoBehaviour 
{
	public Text countText;
	public Image countCircle;

	private int count;
	private int countToGo;
	private float timeCounter;
	private bool counting;
	private Coroutine work;
	private Vector3 initialScale = new Vector3(1, 1, 1);

	public void resetView()
	{
		countCircle.fillAmount = 0;
		countText.transform.localScale = Vector3.one;
		stopCountDown();
	}

	public void stopCountDown()
	{
		if (work != null)
			StopCoroutine(work);

		work = null;
		counting = false;
	}

	void Update () 
	{
		if (counting)
		{
			timeCounter += Time.deltaTime;

			if (countToGo > 0)
				countCircle.fillAmount = 1 - timeCounter / countToGo;
		}
	}

	public void addTimerEvent()
	{
		
	}
	
	public void startCountDown(int counttime, UnityEngine.Events.UnityAction onDone, CountDownTimerEvent[] TimerEvents)
	{
		countToGo = counttime;
		timeCounter = 0;
		if (work != null)
			StopCoroutine(work);

		work = StartCoroutine(countJob(onDone, TimerEvents));
		counting = true;
	}

	IEnumerator countJob(UnityEngine.Events.UnityAction onDone, CountDownTimerEvent[] TimerEvents)
	{
		int eventTime = countToGo;
		int eventPosition = 0;
		
		if (TimerEvents == null || TimerEvents.Length == 0)
		{
			// -999 is below any count the loop reaches, so no event fires.
			eventTime = -999;
		}
		else
		{
			// CompareTo is negated, so events sort by descending triggerTime.
			System.Array.Sort(TimerEvents);
			
			for (int i = 0; i < TimerEvents.Length; i++)
			{
				int time = TimerEvents[i].triggerTime;
				// Events later than the starting count are skipped; with countToGo 10 and events
				// at 12, 7 and 3, the first live one is 7.
				if (time > countToGo)
				{
					eventPosition = i + 1;
				}
			}
			if (eventPosition < TimerEvents.Length)
			{
				eventTime = TimerEvents[eventPosition].triggerTime;
			}
			else
			{
				eventTime = -999;
			}
		}
		
		count = countToGo;
		while (count > 0)
		{
			// At most one event fires per tick; an event at 7 fires when the count shows 7.
			if (count <= eventTime)
			{
				TimerEvents[eventPosition].DoEvent();
				eventPosition++;
				if (eventPosition < TimerEvents.Length) 
				{ 
					eventTime = TimerEvents [eventPosition].triggerTime;
				} 
				else 
				{ 
					eventTime = -999; 
				}
			}
			
			countText.text = count + string.Empty;
			StartCoroutine(countChangeAniJob());
			// Each tick shows the number, waits one second, then decrements; a counttime of 0 or
			// less calls onDone at once.
			yield return new WaitForSeconds(1);
			count--;
		}
		
		if (onDone != null)
			onDone();
		
		work = null;
		counting = false;
	}

	IEnumerator countChangeAniJob()
	{
		float timer = 0;
		float timeToGo = 0.5f;
		float scaleStart = 2f;
		float scaleEnd = 1f;
		
		while (timer < timeToGo)
		{
			timer += Time.deltaTime;
			if (timer >= timeToGo)
				timer = timeToGo;
			
			float scale = Helper.Easer.ElasticOut(timer, scaleStart, scaleEnd - scaleStart, timeToGo);
			countText.transform.localScale = new Vector3(scale, scale, 1);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	public class CountDownTimerEvent : System.IComparable
	{
		public int triggerTime;
		public UnityEngine.Events.UnityAction triggerEvent;
		
		public CountDownTimerEvent(int time, UnityEngine.Events.UnityAction triggeraction)
		{
			triggerTime = time;
			triggerEvent = triggeraction;
		}
		
		public void DoEvent()
		{
			if (triggerEvent != null)
				triggerEvent.Invoke();
		}
		
		public int CompareTo(object obj)
		{
			CountDownTimerEvent other = obj as CountDownTimerEvent;
			if (other != null)
				return -triggerTime.CompareTo(other.triggerTime);
			return -triggerTime.CompareTo(obj);
		}
		
		public override string ToString()
		{
			return base.ToString () + " / Count down timer event : " + triggerTime;
		}
	}
}
