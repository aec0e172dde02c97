/*
 * Form for changing the account password, email or phone. Labels are localized in Start, and each
 * SetVisible(true) clears both password fields and preloads email and phone from USER.MyInfo. Each
 * click handler validates locally and shows a localized message box on failure. On success it
 * disables all three buttons and sends ReqChangeUserInfo with a field key. This panel only ever
 * passes false to SetButtonInteractable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Lobby_ChangeUserInfo : UI_Panel {
	public Text m_txtPassword;
	public Text m_txtPasswordConfirm;
	public Text m_txtEmail;
	public Text m_txtPhone;
	
	public InputField m_inputPassword;
	public InputField m_inputPasswordConfirm;
	public InputField m_inputMail;
	public InputField m_inputPhone;
		
	public Button m_btnPassword;
	public Button m_btnEmail;
	public Button m_btnPhone;

	void Awake()
	{
		m_panelType = UIManager.Panel.LOBBY_PANEL_CHANGEUSERINFO;
		UIManager.Instance.SetPanel(m_panelType, this);
	}

	void Start()
	{
		m_txtPassword.text = Lang.Instance.getValue ("Password");
		m_txtPasswordConfirm.text = Lang.Instance.getValue ("ConfirmPassword");
		m_txtEmail.text = Lang.Instance.getValue ("E-Mail");
		m_txtPhone.text = Lang.Instance.getValue ("Phone");
	}

	public override void SetVisible(bool isVisible)
	{
		// Runs the base visibility change first, then resets the fields on every show so earlier
		// input is not left behind.
		base.SetVisible (isVisible);
		
		if (isVisible) {
			m_inputPassword.text = string.Empty;
			m_inputPasswordConfirm.text = string.Empty;
			m_inputMail.text = USER.MyInfo.email;
			m_inputPhone.text = USER.MyInfo.phone;
		}
	}

	/// <summary>
	/// Checks run in order: the two entries must match, the password must be at least 5 characters,
	/// and it must differ from the current login password. A matching pair "abcd" fails the length
	/// check.
	/// </summary>
	public void OnClickPassword(){
		if(m_inputPassword.text != m_inputPasswordConfirm.text){
			UIManager.Instance.MessageBox(Lang.Instance.getValue("CheckPassword"), null, Lang.Instance.getValue("OK"), null);
			return;
		}
		
		if(m_inputPassword.text.Length < 5) {
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PasswordShort"), null, Lang.Instance.getValue("OK"), null);
			return;
		}
		
		if(m_inputPassword.text.Equals(USER.MyInfo.loginPw)){
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PasswordDuplicate"), null, Lang.Instance.getValue("OK"), null);
			return;
		}

		// Disables every button so no second request can be sent while this one is pending.
		SetButtonInteractable(false);
		ProcessManager.Instance.ReqChangeUserInfo("login_pw",m_inputPassword.text);
	}
	
	public void OnClickEmail() {
		// An entry shorter than 5 characters is rejected, and so is one equal to the stored email;
		// there is no format check.
		if(m_inputMail.text.Length < 5) {
			UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailShort"), null, Lang.Instance.getValue("OK"), null);
			return;
		}

		if(m_inputMail.text.Equals(USER.MyInfo.email)) {
			UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailDuplicate"), null, Lang.Instance.getValue("OK"), null);
			return;
		}
		
		SetButtonInteractable (false);
		ProcessManager.Instance.ReqChangeUserInfo("email", m_inputMail.text);
	}
	
	public void OnClickPhone() {
		// Same rules as email: at least 5 characters and different from the stored phone.
		if(m_inputPhone.text.Length < 5) {
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PhoneShort"), null, Lang.Instance.getValue("OK"), null);
			return;
		}
		
		if(m_inputPhone.text.Equals(USER.MyInfo.phone)) {
			UIManager.Instance.MessageBox(Lang.Instance.getValue("PhoneDuplicate"), null, Lang.Instance.getValue("OK"), null);
			return;
		}
		
		SetButtonInteractable (false);
		ProcessManager.Instance.ReqChangeUserInfo("phone", m_inputPhone.text);
	}
	
	public void OnClickClose()
	{
		GameManager.Instance.GetFrameworkLobby ().SetPanelMode (Framework_Lobby.PanelMode.UserInfo);
	}

	public void SetButtonInteractable(bool isEnable)
	{
		Debug.Log ("setbutton called !!!!!!!!!!! " + isEnable);
		m_btnPassword.interactable = isEnable;
		m_btnEmail.interactable = isEnable;
		m_btnPhone.interactable = isEnable;
	}
}
