/*
 * Global runtime settings and session flags shared across the game, most of them loaded or changed
 * through PREF.
 */
using UnityEngine;

public static class CFG
{
	public static bool isFacebookInitialized = false;

	public static bool isFacebookLogin = false;

    public static bool isEnableSFX = true;
	public static bool isEnableBGM = true;
    public static bool isEnableVibrate = true;

    public static bool isEnableVRMode = true;

	public static bool isFirstRun = true;

	/// <summary>
	/// Burmese until PREF.Init replaces it with a stored choice or with the device language.
	/// </summary>
	public static CountryLanguage WhereLanguage = CountryLanguage.Burmese;

    public static bool useSample = false;
    public static bool isDebugMode = false;
	public static bool isInvincible = false;

    public static bool isEnableGyroSensor = false;
    public static bool isEnableAccelSensor = false;

}
