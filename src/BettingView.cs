/*
 * Bet-amount popup: On sets the allowed range and opens it. The slider and the min/max buttons all
 * pass through fixValue, which snaps the bet to a multiple of min. Off closes it with its
 * animation, and the countdown is started separately through startTimer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BettingView : MonoBehaviour
{
	public CountDownTimer timerView;
	public Slider betSelect;
	public Text minText;
	public Text maxText;
	public Text betText;
	public Text TitleText;
	public Button betButton;
	private int min;
	private int max;
	private int step;
	private int stepCount;

	public int currentValue { get; set; }


	void Start()
	{
		TitleText.text = Lang.Instance.getValue("Betting");
	}

	public void startTimer(int time, UnityEngine.Events.UnityAction onDone)
	{
		this.timerView.startCountDown(time, onDone, null);
	}

	public void Off()
	{
		betButton.interactable = false;

		timerView.stopCountDown();

		gameObject.GetComponent<PopupEffAni>().Off(() =>
		{
			if (gameObject.activeInHierarchy == true)
				gameObject.SetActive(false);
		});
	}
	
	public void On(int min, int max)
	{
		betButton.interactable = true;
		
		// Zero bounds fall back to 100 and min is capped at max, so On(0, 0) gives a fixed bet of
		// 100.
		if (min == 0)
			min = 100;
		if (max == 0)
			max = 100;
		
		if (min > max)
			min = max;
		
		this.min = min;
		this.max = max;
		betSelect.minValue = min;
		betSelect.maxValue = max;
		// With min equal to max the slider range would be zero wide, so its floor drops to 0 and
		// Update pins the value at max.
		if (min == max)
			betSelect.minValue = 0;
		step = min;
		gameObject.SetActive(true);
		
		minText.text = string.Format("{0:N0}", (min));
		maxText.text = string.Format("{0:N0}", (max));
		timerView.resetView();
	}

	public void setBetMin()
	{
		fixValue(min);
	}

	public void setBetMax()
	{
		fixValue(max);
	}

	void Update()
	{
		// Slider moves are snapped every frame; fixValue writes the snapped value back, so the two
		// match on the next frame.
		if ((int)betSelect.value != currentValue)
		{
			fixValue((int)betSelect.value);
		}

		if (min == max)
		{
			betSelect.value = max;
		}
	}
	
	public void fixValue(int value)
	{
		if (step == 0)
			step = max;

		int cv = Mathf.Clamp(value, min, max);

		// Rounds to the nearest step, with ties going up: with min 100, a value of 250 gives floor
		// 200, ceil 300 and result 300, while 240 gives 200.
		int floor = cv - (cv % step);
		int ceil = floor + step;
		int fixedValue = 0;

		if (cv - floor < ceil - cv)
			fixedValue = floor;
		else
			fixedValue = ceil;

		currentValue = Mathf.Clamp(fixedValue, min, max);

		betSelect.value = currentValue;
		betText.text = string.Format("{0:N0}", (currentValue));
	}
}
