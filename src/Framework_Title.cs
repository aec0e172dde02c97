using UnityEngine;

/// <summary>
/// 타이틀 씬 : 메인(로그인) 패널과 회원가입 패널 중 하나를 보여줌
/// </summary>
public class Framework_Title : MonoBehaviour
{
	public enum PanelMode
	{
		Main = 0,
		Register,
	}

	public Panel_Title_Main m_panelMain;
	public Panel_Title_Register m_panelRegister;

	void Start()
	{
		SetPanelMode(PanelMode.Main);
	}

	public void SetPanelMode(PanelMode mode)
	{
		m_panelRegister.SetVisible(mode == PanelMode.Register);
		m_panelMain.SetVisible(mode == PanelMode.Main);
	}
}
