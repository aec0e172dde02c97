using UnityEngine;

/// <summary>
/// 로비 씬 : 메인 패널 위로 열리고 닫히는 패널들, 잭팟과 레벨별 접속자 수 갱신
/// </summary>
public class Framework_Lobby : MonoBehaviour
{
	public enum PanelMode
	{
		Main = 0,
		UserInfo,
		Roulette,
		Setting,
		Shop,
		FriendsList,
		PostList,
		ChangeUserInfo,
	}

	const float REFRESH_TIME = 10f;			// 잭팟, 접속자 수 요청 주기
	const float JACKPOT_ANIM_TIME = 5f;		// 보이는 잭팟이 새 값까지 가는 시간

	public UI_Panel[] m_panels;				// PanelMode 순서대로

	public long jackpot;					// 서버 잭팟
	public long animJackpot;				// 화면에 보이는 잭팟
	public int[] userCount = new int[USER.UserLevel.levelSize];	// 레벨별 접속자 수

	private PanelMode m_panelMode = PanelMode.Main;
	private PanelMode m_pastMode = PanelMode.Main;
	private double m_jackpotSpeed;			// 초당 변화량

	void Start()
	{
		for (int i = 1; i < m_panels.Length; i++)
		{
			m_panels[i].SetVisible(false);
		}
		m_panels[(int)PanelMode.Main].SetVisible(true);

		ProcessManager.Instance.ReqGetUserInfo(USER.MyInfo.accountId);		// 방에서 바뀐 코인
		InvokeRepeating("RequestLobbyInfo", 0f, REFRESH_TIME);
	}

	void Update()
	{
		if (animJackpot == jackpot)
			return;

		long step = System.Math.Max(1L, (long)(m_jackpotSpeed * Time.deltaTime));
		if (System.Math.Abs(jackpot - animJackpot) <= step)
		{
			animJackpot = jackpot;
		}
		else
		{
			animJackpot += jackpot > animJackpot ? step : -step;
		}
	}

	void RequestLobbyInfo()
	{
		ProcessManager.Instance.ReqGetJackpot();
		ProcessManager.Instance.ReqGetCountUser();
	}

	#region Panel
	public void SetPanelMode(PanelMode mode)
	{
		if (mode == m_panelMode)
			return;

		// 열려있던 패널은 내려가며 닫힘 (모드는 여기서 바꾸므로 change)
		if (m_panelMode != PanelMode.Main)
		{
			m_panels[(int)m_panelMode].GetComponent<Panel_Animation>().Close(true);
		}

		m_pastMode = m_panelMode;
		m_panelMode = mode;

		// 새 패널은 메인 위로 올라옴 (Panel_Animation.OnEnable), 메인은 닫힐 때 다시 켜짐
		if (mode != PanelMode.Main)
		{
			m_panels[(int)PanelMode.Main].gameObject.SetActive(false);
			m_panels[(int)mode].SetVisible(true);
		}
	}

	/// <summary>
	/// 패널이 자기 닫기 버튼으로 닫혔을 때 (Panel_Animation.Close(false)) 열리기 전 모드로 돌아감
	/// </summary>
	public void SetPanelPastMode()
	{
		PanelMode past = m_pastMode;

		// 닫힌 패널은 이미 내려갔고 메인이 켜져 있음
		m_pastMode = m_panelMode;
		m_panelMode = PanelMode.Main;

		SetPanelMode(past);
	}
	#endregion

	#region Jackpot / User count
	public void JackpotUpdate(long value)
	{
		jackpot = value;

		// 처음 받은 값은 바로 보여줌
		if (animJackpot == 0)
		{
			animJackpot = value;
		}
		m_jackpotSpeed = System.Math.Abs(jackpot - animJackpot) / (double)JACKPOT_ANIM_TIME;
	}

	// "12,0,3,0,0,1" : 레벨 0 부터 레벨별 접속자 수
	public void UserCountUpdate(string text)
	{
		string[] counts = text.Split(',');
		for (int i = 0; i < counts.Length; i++)
		{
			userCount[i] = int.Parse(counts[i]);
		}
	}
	#endregion
}
