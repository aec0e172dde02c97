/*
 * Shows a countdown as a circular gauge that empties over the given time, scaling the view in when
 * it starts and out when it stops. Update counts only while the counting flag is set, and when
 * time runs out it runs the done callback and then stops the countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DigitalRuby.Tween;

// 대기시간 시각화 클래스
public class Waitingtimer : MonoBehaviour {
    public Image countGauge;        // 원형 대기 시간 이미지
    /// <summary>
    /// Scale the view tweens to when a countdown starts, and back from when it stops.
    /// </summary>
    public float initialScale;

    private float countToGo = 0.0f;
    private float timeCounter = 0.0f;   // 대기 시간 타이머
    private bool counting = false;      // 대기중인지 여부

    private UnityAction onDoneDelegate;

    // 기본값으로 리셋
    public void resetView()
    {
        countGauge.fillAmount = 0.0f;
        stopCountDown();  
    }

    /// <summary>
    /// Does nothing unless a countdown is running, so a repeated call can't run the stop a second
    /// time.
    /// </summary>
    public void stopCountDown()
    {
        if (this.counting) {
            counting = false;

			this.gameObject.SetActive(false);

			TweenFactory.Tween(null, 1 * initialScale, 0, 0.3f, TweenScaleFunctions.QuadraticEaseOut,
				(t) =>{
					this.gameObject.transform.localScale = new Vector3(t.CurrentValue, t.CurrentValue, 1);
				}
				,(t)=>{
					this.gameObject.SetActive(false);
				}
			);
        }
    }

    void Update()
    {
        if (this.counting) {
            timeCounter += Time.deltaTime;
            // Elapsed time is clamped, and the callback runs before stopCountDown clears the
            // counting flag.
            if (timeCounter >= countToGo) {
                timeCounter = countToGo;
                if(onDoneDelegate != null)
                    onDoneDelegate.Invoke();

                stopCountDown();
            }
			// The gauge shows the time left, so with countToGo 10 and 2.5 seconds elapsed it shows
			// 0.75.
			countGauge.fillAmount = 1.0f - (timeCounter / countToGo);

            
        }
    }

	public void startCountDown(float counttime, UnityAction onDone = null)
    {
		this.countToGo = counttime;
        timeCounter = 0.0f;
        this.counting = true;
		this.onDoneDelegate = onDone;
		// Scales in from 0 to initialScale over 0.3 seconds while the count already runs.
		TweenFactory.Tween(null, 0, 1 * initialScale, 0.3f, TweenScaleFunctions.QuadraticEaseOut,
			(t) =>{
				this.gameObject.transform.localScale = new Vector3(t.CurrentValue, t.CurrentValue, 1);
			}
			,null
		);            
	}

    public void resetCountTo(float counttime)
    {
        // Sets elapsed time, not time left, so with countToGo 10, resetCountTo(3) leaves the gauge
        // at 0.7.
        this.timeCounter = counttime;
    }
}
