/*
 * Runs the title screen's ID and password sign-in form. Start registers the panel with UIManager,
 * and each time the panel becomes visible the form is refilled. The sign-in button copies both
 * fields into USER.MyInfo, checks that neither is empty, and asks ProcessManager to log in. The
 * server and web-server address fields are shown only in debug mode or on Windows, and while shown
 * their text overrides the connection targets just before a request. The sign-in button stays
 * disabled after a request until OnLoginFail turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using FreeNet;

public class Panel_Title_Main : UI_Panel
{
    public Text m_btnSignIn;
    public Text m_btnRegister;
    public Button m_ButtonSignIn;

    public InputField m_inputID;
    public InputField m_inputPassword;
    public InputField m_inputServer;
    public InputField m_inputWebServer;

    public GameObject p_FacebookLogin;
    public GameObject subTitle;
    public bool debugMode = false;

    void Awake()
    {
        Application.targetFrameRate = 30;
        // Overwrites any debugMode value set in the Inspector, so in practice only the Windows
        // platform check in Start can reveal the address fields.
        debugMode = false;
    }
    // Use this for initialization
    void Start()
    {
        m_panelType = UIManager.Panel.TITLE_PANEL_MAIN;
        UIManager.Instance.SetPanel(m_panelType, this);

        // Whether these two fields are active is exactly what setDebugingModeData checks later.
        if (debugMode || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            m_inputServer.gameObject.SetActive(true);
            m_inputWebServer.gameObject.SetActive(true);
        }

        m_btnSignIn.text = Lang.Instance.getValue("SignIn");
        m_btnRegister.text = Lang.Instance.getValue("Register");

        m_ButtonSignIn.interactable = true;

        // temp for thai text
        if (Application.systemLanguage == SystemLanguage.Thai || CFG.WhereLanguage == CountryLanguage.Thai)
        {
            // The subtitle is shown when either the device language or the configured CFG language
            // is Thai.
            subTitle.SetActive(true);
        }else
        {
            subTitle.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #region UI_Panel Override Method
    void Bind()
    {
        // Prefills the ID stored under PREF.LastLoginId, or an empty string when none is stored,
        // and always clears the password.
        m_inputID.text = PlayerPrefs.GetString(PREF.LastLoginId, string.Empty);
        m_inputPassword.text = string.Empty;
    }

    public override void SetVisible(bool isVisible)
    {
        base.SetVisible(isVisible);
        if (isVisible)
        {
            // Bind runs on every show, so a returning user sees the remembered ID but must retype
            // the password.
            Bind();
        }
    }
    #endregion

    private bool IsValidForm()
    {
        if (USER.MyInfo.loginId == string.Empty || USER.MyInfo.loginPw == string.Empty)
        {
            return false;
        }
        return true;
    }

    #region button event
    public void OnClickLogin()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if(soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }

        // IsValidForm reads USER.MyInfo rather than the input fields, so both values must be
        // copied in first.
        OnSubmitID(m_inputID.text);
        OnSubmitPassword(m_inputPassword.text);
        if (!IsValidForm())
        {
            UIManager.Instance.MessageBox(Lang.Instance.getValue("CheckIDPassword"));
            return;
        }
        // Applies the address overrides before the login request is issued.
        setDebugingModeData();
        ProcessManager.Instance.ReqGetLogin();
        // Blocks duplicate requests; only OnLoginFail turns the button back on, and OnLoginSuccess
        // leaves it disabled.
        m_ButtonSignIn.interactable = false;
    }

    void setDebugingModeData()
    {
        // activeInHierarchy is false unless Start revealed the field, so normal builds keep their
        // default addresses.
        if (m_inputServer.gameObject.activeInHierarchy)
        {
            CommOptions.ServerDefine.AddressDefault = m_inputServer.text;
        }
        if (m_inputWebServer.gameObject.activeInHierarchy)
        {
            ProcessManager.WEB_URL = "http://" + m_inputWebServer.text + "/";
        }
    }

    public void OnLoginSuccess()
    {
        // Saves the typed ID through PREF so that a later Bind can prefill it.
        PREF.SetLastLoginId(m_inputID.text);
    }

    public void OnLoginFail()
    {
        m_ButtonSignIn.interactable = true;
    }

    public void OnClickLoginFacebook()
    {
        // Runs before the Facebook popup opens, so that route also uses any address overrides.
        setDebugingModeData();

        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }

        p_FacebookLogin.SetActive(true);
    }
    public void OnClickRegister()
    {
        GameObject soundSource = GameObject.Find("SEPlayer");
        if (soundSource != null)
        {
            SEPlayer SE = soundSource.GetComponent<SEPlayer>();
            SE.play(1);
        }

        // 패널 전활류
        GameManager.Instance.GetFrameworkTitle().SetPanelMode(Framework_Title.PanelMode.Register);
    }

    #endregion
    #region handle input text
    void OnSubmitID(string text)
    {
        
        if(text != string.Empty || text!=null)
        {
            USER.MyInfo.loginId = text;
            
        }
    }
    void OnSubmitPassword(string text)
    {

        if (text != string.Empty || text != null)
        {
            USER.MyInfo.loginPw = text;
        }
    }
    #endregion
}
