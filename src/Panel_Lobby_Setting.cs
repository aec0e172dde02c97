/*
 * Drives the settings screen: the sound toggle, the language toggles, the sign-out button and the
 * version label. Each time the panel is enabled it copies the stored configuration into the
 * toggles and reloads the localized labels. Every language handler saves the choice, reloads the
 * text table and rebuilds the lobby so every panel shows the new language.
 */
using UnityEngine;
using UnityEngine.UI;


public class Panel_Lobby_Setting : UI_Panel 
{
    public Text m_signOut;
    public Text m_sound;
    public Text m_push;
    public Toggle m_soundButton;
    public Toggle[] m_languageList;
    public Text m_version;

    public Panel_Lobby_Setting()
    {
    }

    void Awake()
    {
        m_panelType = UIManager.Panel.LOBBY_PANEL_SETTING;
        UIManager.Instance.SetPanel(m_panelType, this);
    }

    // Use this for initialization

    void OnEnable()
    {
        m_soundButton.isOn = CFG.isEnableSFX;
        for(int i = 0; i < m_languageList.Length; i++)
        {
            // The toggle at index i is treated as the language whose enum value is i, so the
            // toggle order has to match the CountryLanguage enum.
            if (i == (int)CFG.WhereLanguage)
            {
                m_languageList[i].isOn = true;
            }
            else
            {
                m_languageList[i].isOn = false;
            }
        }

        m_signOut.text = Lang.Instance.getValue("SignOut");
        m_sound.text = Lang.Instance.getValue("Sound");
        m_push.text = Lang.Instance.getValue("Push");
    }

    void Start()
    {
        m_version.text = "V. " + UpdateManager.currentVersion.ToString();
    }

    // Update is called once per frame
    void Update () 
    {

    }

    public void OnClickSound()
    {
        bool enable = m_soundButton.isOn;

        // The preference is saved first; background music then starts or stops only if a BGMPlayer
        // object exists in the scene.
        PREF.SetSFX(enable);

        GameObject _bgmPlayer = GameObject.Find("BGMPlayer");
        if(_bgmPlayer != null)
        {
            if(enable)
            {
                _bgmPlayer.GetComponent<BGMPlayer>().startMusic();
            }
            else
            {
                _bgmPlayer.GetComponent<BGMPlayer>().stopMusic();
            }
        }
    }

    public void OnClickLogout()
    {
        GameManager.Instance.ToTitle();
    }

    public void OnCheckEnglish()
    {
        PREF.SetLanguage(CountryLanguage.English);
        CFG.WhereLanguage = CountryLanguage.English;
        // The text table is reloaded only after the new language is both saved and made current,
        // and the lobby is then rebuilt to pick up the new texts.
        Lang.Instance.ReadTable();
        GameManager.Instance.ToLobby();
    }

    public void OnCheckBurmese()
    {
        PREF.SetLanguage(CountryLanguage.Burmese);
        CFG.WhereLanguage = CountryLanguage.Burmese;
        Lang.Instance.ReadTable();
        GameManager.Instance.ToLobby();
    }

    public void OnCheckThai()
    {
        PREF.SetLanguage(CountryLanguage.Thai);
        CFG.WhereLanguage = CountryLanguage.Thai;
        Lang.Instance.ReadTable();
        GameManager.Instance.ToLobby();
    }
}
