/*
 * Runs the account-creation form. Each time the panel is shown, Bind clears all fields, the inline
 * error text and the server-response overlay. On sign-up, IsValidForm checks the fields in a fixed
 * order. Blank fields and a password mismatch go to a short-lived inline error, and every length
 * or character rule raises a UIManager message box instead. A valid form is copied into
 * USER.MyInfo, ProcessManager.ReqUserAccount is called, and the response overlay is shown;
 * Response is the callback that hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

using FreeNet;

public class Panel_Title_Register : UI_Panel
{
    public Text m_txtTitle;
    public Text m_txtUserID;
    public Text m_txtPassword;
    public Text m_txtPasswordConfirm;
    public Text m_txtName;
    public Text m_txtEmail;
    public Text m_txtPhone;

    public Text m_btnSignUp;
    public Text m_btnClose;

    public InputField m_inputID;
    public InputField m_inputPassword;
    public InputField m_inputPasswordConfirm;
    public InputField m_inputName;
    public InputField m_inputMail;
    public InputField m_inputPhone;

    public GameObject PanelServerResponse;
    public Text m_textError;

    void Awake()
    {
        // Registers in Awake, so UIManager knows this panel even before Start sets its labels.
        m_panelType = UIManager.Panel.TITLE_PANEL_REGISTER;
        UIManager.Instance.SetPanel(m_panelType, this);
    }
    // Use this for initialization
    void Start()
    {
        m_txtTitle.text = Lang.Instance.getValue("CreateID");
        m_txtUserID.text = Lang.Instance.getValue("UserID");
        m_txtPassword.text = Lang.Instance.getValue("Password");
        m_txtPasswordConfirm.text = Lang.Instance.getValue("ConfirmPassword");
        m_txtName.text = Lang.Instance.getValue("Name");
        m_txtEmail.text = Lang.Instance.getValue("E-Mail");
        m_txtPhone.text = Lang.Instance.getValue("Phone");

        m_btnSignUp.text = Lang.Instance.getValue("SignUp");
        m_btnClose.text = Lang.Instance.getValue("Close");
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region UI_Panel Override Method
    void Bind()
    {
        m_inputID.text = string.Empty;
        m_inputMail.text = string.Empty;
        m_inputName.text = string.Empty;
        m_inputPassword.text = string.Empty;
        m_inputPasswordConfirm.text = string.Empty;
        m_inputPhone.text = string.Empty;
        // This also schedules the five-second removal timer, which is harmless on empty text.
        SetErrorMessage(string.Empty);

        PanelServerResponse.SetActive(false);
    }

    public override void SetVisible(bool isVisible)
    {
        base.SetVisible(isVisible);
        if (isVisible)
        {
            Bind();
        }
    }
    #endregion

    #region error message
    /// <summary>
    /// CancelInvoke first means a new error restarts the full five seconds instead of being wiped
    /// by an older timer still pending.
    /// </summary>
    public void SetErrorMessage(string text)
    {
        CancelInvoke("RemoveErrorMessage");
        m_textError.text = text;
        Invoke("RemoveErrorMessage", 5);
    }

    public void RemoveErrorMessage()
    {
        m_textError.text = string.Empty;
    }
    #endregion
    #region Register
    /// <summary>
    /// Checks stop at the first failure, so the user sees one problem at a time. Blank fields are
    /// caught first, then a password mismatch, then the ID (5 to 20 ASCII letters or digits), the
    /// password (at least 5), the name (5 to 30), the e-mail and the phone (each at least 5).
    /// </summary>
    private bool IsValidForm()
    {
        // The name field is not part of this blank check, but an empty name still fails the
        // NameShort check further down because a length of 0 is under 5.
        if (m_inputID.text == string.Empty
            || m_inputPassword.text == string.Empty
            || m_inputPasswordConfirm.text == string.Empty
            || m_inputMail.text == string.Empty
            || m_inputPhone.text == string.Empty
            )
        {
            SetErrorMessage(Lang.Instance.getValue("FillBlank"));
            return false;
        }
        if (m_inputPassword.text != m_inputPasswordConfirm.text)
        {
            SetErrorMessage(Lang.Instance.getValue("CheckPassword"));
            return false;
        }

        // For example, "abcd" (4 characters) stops here and a 21-character ID stops at the next
        // check.
        if (m_inputID.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("IDShort"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (m_inputID.text.Length > 20)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("IDLong"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (!isLettersOrDigits(m_inputID.text))
        {
            // This message is a fixed English string, not a Lang lookup like the others.
            UIManager.Instance.MessageBox("ID input letter or digit", null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (m_inputPassword.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("PasswordShort"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (m_inputName.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NameShort"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (m_inputName.text.Length > 30)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("NameLong"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (m_inputMail.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("E-MailShort"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }

        if (m_inputPhone.text.Length < 5)
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("PhoneShort"), null, Lang.Instance.getValue("OK"), new NoArgumentDelegate(Response));
            return false;
        }    

        return true;
    }

    /// <summary>
    /// Given to every validation message box as its OK action; it hides the server-response
    /// overlay.
    /// </summary>
    public void Response()
    {
        PanelServerResponse.SetActive(false);
    }

    public void OnClickSignup()
    {
            // The USER.MyInfo fields must be set before ReqUserAccount, which is issued right
            // after.
            if (IsValidForm())
            {

                USER.MyInfo.loginId = m_inputID.text;
                USER.MyInfo.loginPw = m_inputPassword.text;
                USER.MyInfo.name = m_inputName.text;
                USER.MyInfo.email = m_inputMail.text;
                USER.MyInfo.phone = m_inputPhone.text;

            ProcessManager.Instance.ReqUserAccount();
            PanelServerResponse.SetActive(true);
        }
    }
    #endregion
    public void OnClickClose()
    {
        GameManager.Instance.GetFrameworkTitle().SetPanelMode(Framework_Title.PanelMode.Main);
    }

    /// <summary>
    /// Accepts only ASCII 0-9, a-z and A-Z, so "abc_1" fails at '_' and accented or non-Latin
    /// letters fail too. An empty string returns true, but IsValidForm has already rejected empty
    /// and short IDs before calling it.
    /// </summary>
    public bool isLettersOrDigits(string str)
    {
        for (var i = 0; i < str.Length; i++)
        {
            if ((str[i] < '0' || str[i] > '9') && (str[i] < 'a' || str[i] > 'z') && (str[i] < 'A' || str[i] > 'Z'))
            {
                return false;
            }
        }

        return true;
    }

}
