using UnityEngine;

/// <summary>
/// The patcher's settings the game keeps between runs: the language whose LANG pack is patched
/// (saved when the player changes the language, read by the next patch).
/// </summary>
public static class NPatchLauncherBehaviour
{
	public const string PREFS_LANGCODE = "NPatch_LangCode";

	public static void SaveLangCode(string langCode)
	{
		PlayerPrefs.SetString(PREFS_LANGCODE, langCode);
		PlayerPrefs.Save();
	}

	public static string LoadLangCode()
	{
		return PlayerPrefs.GetString(PREFS_LANGCODE, NrTSingleton<Language>.Instance.GetLanguageStr());
	}
}
