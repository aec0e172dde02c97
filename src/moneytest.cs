/*
 * Test panel that parses a typed amount into a long and shows it through two NumberOut formats,
 * and flips the slider's direction whenever its range is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class moneytest : MonoBehaviour {

	public long number;
	public Text num;
	public Text numL;
	public Text numM;
	public Text numB;
	public Slider slider;
	

	public void setNumber(string numtext)
	{
		long.TryParse(numtext, out number);
		refresh();
	}

	
	
	public void refresh()
	{
		num.text = SYSALIN.Numbers.NumberOut.ToNormal(number);
		numL.text = SYSALIN.Numbers.NumberOut.ToLMB(number);
	}

	void Update()
	{
		if(slider.maxValue == slider.minValue)
		{
			slider.SetDirection(Slider.Direction.RightToLeft, false);
		}
	}
	
}
