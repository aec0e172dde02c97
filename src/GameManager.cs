using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 게임 전체 관리자. 씬 전환, 타이틀/로비 프레임워크, 매 프레임 ProcessManager/UIManager 처리.
/// 첫 씬(Title)에 있고 씬이 바뀌어도 남는다.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;

	private Framework_Title m_frameworkTitle;
	private Framework_Lobby m_frameworkLobby;

	void Awake()
	{
		// 이미 인스턴스가 생성되어있는지 확인후 자신을 담당함
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		// 설정과 언어 테이블은 패널들이 글자를 쓰기 전에 읽어둠
		PREF.Init();
		Lang.Instance.ReadTable();
	}

	void Start()
	{
		ProcessManager.Instance.Init();
		UIManager.Instance.Init();
	}

	void Update()
	{
		ProcessManager.Instance.Process(Time.deltaTime);
		UIManager.Instance.Process(Time.deltaTime);
	}

	#region Scene
	public void ToTitle()
	{
		SceneManager.LoadScene("Title");
	}

	public void ToLobby()
	{
		SceneManager.LoadScene("Lobby");
	}

	public void ToRoom()
	{
		SceneManager.LoadScene("Room");
	}

	public string GetCurrentSceneName()
	{
		return SceneManager.GetActiveScene().name;
	}
	#endregion

	#region Framework
	// 프레임워크는 각 씬에 있으므로 씬이 바뀌면 다시 찾음
	public Framework_Title GetFrameworkTitle()
	{
		if (m_frameworkTitle == null)
		{
			m_frameworkTitle = FindObjectOfType<Framework_Title>();
		}
		return m_frameworkTitle;
	}

	public Framework_Lobby GetFrameworkLobby()
	{
		if (m_frameworkLobby == null)
		{
			m_frameworkLobby = FindObjectOfType<Framework_Lobby>();
		}
		return m_frameworkLobby;
	}
	#endregion

	/// <summary>
	/// 전면 광고를 보여주고 끝나면(실패해도) 게임 종료
	/// </summary>
	public void QuitGameAfterAd()
	{
		AdManager.instance.showInterstitialAd(QuitGame, QuitGame);
	}

	void QuitGame()
	{
		Application.Quit();
	}
}
