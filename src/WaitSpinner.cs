using UnityEngine;

/// <summary>
/// 서버 응답을 기다리는 동안 도는 표시. ProcessManager 가 요청중에 켜고 응답이 오면 끔.
/// </summary>
public class WaitSpinner : MonoBehaviour
{
	public GameObject spinner;

	void Awake()
	{
		Off();
	}

	public void On()
	{
		spinner.SetActive(true);
	}

	public void Off()
	{
		spinner.SetActive(false);
	}
}
