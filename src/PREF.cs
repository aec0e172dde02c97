/*
 * Loads and saves player settings in PlayerPrefs and keeps them in step with CFG. Init copies the
 * stored values into CFG, and the setters write both places and save right away.
 */
using UnityEngine;

public static class PREF {

	public static readonly string IsFirstRun = "isFirstRun";
    public static readonly string IsEnableSFX = "isEnableSFX";
	public static readonly string IsEnableBGM = "isEnableBGM";
    public static readonly string WhereContury = "WhereContury";
	public static readonly string LastLoginId = "LastLoginId";
    
	public static void Init() {

		// With no stored key the read gives 0, so the game counts as a first run until something
		// stores a nonzero value.
		CFG.isFirstRun = PlayerPrefs.GetInt(IsFirstRun, 0) == 0 ? true : false;
        CFG.isEnableSFX = PlayerPrefs.GetInt(IsEnableSFX, 1) == 1 ? true : false;
		CFG.isEnableBGM = PlayerPrefs.GetInt(IsEnableBGM, 1) == 1 ? true : false;
        if (PlayerPrefs.HasKey(WhereContury))
        {
            // The stored integer is cast straight to the enum, so it must match CountryLanguage's
            // numbering.
            CFG.WhereLanguage = (CountryLanguage)PlayerPrefs.GetInt(WhereContury, 1);
        }
        else
        {
            // With no stored choice, Thai maps to Thai, English and Korean map to English, and any
            // other language maps to Burmese.
            switch (Application.systemLanguage)
            {
			case SystemLanguage.Thai:
                CFG.WhereLanguage = CountryLanguage.Thai;
                break;
			case SystemLanguage.English:
			case SystemLanguage.Korean:
                CFG.WhereLanguage = CountryLanguage.English;
                break;
            default:
                CFG.WhereLanguage = CountryLanguage.Burmese;
                break;
            }
        }
    }

	static public void SetBGM(bool isEnable){
		CFG.isEnableBGM = isEnable;
		PlayerPrefs.SetInt (PREF.IsEnableBGM, isEnable ? 1 : 0);
		PlayerPrefs.Save ();
	}
	static public void SetSFX(bool isEnable){
		CFG.isEnableSFX = isEnable;
		PlayerPrefs.SetInt (PREF.IsEnableSFX, isEnable ? 1 : 0);
		PlayerPrefs.Save ();
	}

    /// <summary>
    /// Only the stored value changes, and CFG.WhereLanguage keeps its old value until Init runs
    /// again.
    /// </summary>
    static public void SetLanguage(CountryLanguage lang)
    {
        PlayerPrefs.SetInt(PREF.WhereContury, (int)lang);
        PlayerPrefs.Save();

    }

	static public void SetLastLoginId(string id)
	{
		PlayerPrefs.SetString(PREF.LastLoginId, id);
		PlayerPrefs.Save();

	}
}
