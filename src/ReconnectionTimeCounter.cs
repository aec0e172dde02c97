/*
 * Counts a shared static cooldown down in real, unscaled time each frame; reconnectOk stays false
 * while time remains and becomes true once it reaches zero.
 */
using UnityEngine;

public class ReconnectionTimeCounter:MonoBehaviour
{
	private static float _timeLeft = 0f;
	public static bool reconnectOk { get; private set; }
	public static float timeLeft
	{
		get
		{
			return _timeLeft;
		}
		set
		{
			_timeLeft = value;
		}
	}
	
	private void Awake()
	{
		reconnectOk = true;
	}

	private void Update()
	{
		if(timeLeft > 0f)
		{
			reconnectOk = false;
			timeLeft -= Time.unscaledDeltaTime;
		}

		if(timeLeft <= 0f)
		{
			timeLeft = 0f;
			reconnectOk = true;
		}
	}
}
