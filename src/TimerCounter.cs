using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 이름 붙인 카운트다운 (무료 코인 광고 쿨타임 등). 씬이 바뀌어도 유지됨.
/// </summary>
public static class TimerCounter
{
	static Dictionary<string, float> s_endTimes = new Dictionary<string, float>();

	public static void startDownTimer(string key, float seconds)
	{
		s_endTimes[key] = Time.time + seconds;
	}

	// 남은 초, 없거나 끝났으면 0
	public static float getDownTimer(string key)
	{
		float endTime;
		if (!s_endTimes.TryGetValue(key, out endTime))
			return 0f;

		return Mathf.Max(0f, endTime - Time.time);
	}
}
