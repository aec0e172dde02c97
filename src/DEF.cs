/*
 * Shared constants: an ordered rank enum and two-letter language codes.
 */
using UnityEngine;

public static class DEF {

    public enum Rank
    {
		/// <summary>
		/// Ranks count up from 0 in the order declared, so a higher value means a higher rank.
		/// </summary>
		Stone=0,
		Bronze,
		Silver,
		Gold,
		Platinum,
		Dia
    }

	public static readonly string LANGUAGE_CODE_ENGLISH = "en";
	public static readonly string LANGUAGE_CODE_FRENCH = "fr";
	public static readonly string LANGUAGE_CODE_JAPANESE = "ja";
	public static readonly string LANGUAGE_CODE_KOREAN = "ko";
	public static readonly string LANGUAGE_CODE_CHINESE = "zh";

}
