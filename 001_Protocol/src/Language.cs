/*
 * Chooses the game's language and maps it between an index from 1 to 4, a short code and a
 * resource folder. It uses the index stored in PlayerPrefs, falls back to the device language, and
 * then to a default. GetAPKText loads text assets from Resources, trying the language folder
 * before a shared folder. GetValidFolder checks the downloaded protocol data on disk. Getters that
 * find no language yet call LoadLanguage, and each SetLanguage overload writes the index back to
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language : NrTSingleton<Language>
{
	public enum LANGUAGE_INDEX
	{
		KOREAN = 1,
		JAPANESE = 2,
		CHINESE_TRADITIONAL = 3,
		CHINESE_SIMPLIFIED = 4,
	}

	/// <summary>
	/// Device languages the game supports, each mapped to its short language code.
	/// </summary>
	Dictionary<SystemLanguage, string> m_supportedSystemLanguage;
	Dictionary<string, string> m_languageFolders;
	/// <summary>
	/// Maps a short language code to a fixed key string that GetInitializeKey returns.
	/// </summary>
	Dictionary<string, string> m_languageInitialize;

	public static string PLAYERPREFS_KEY_NAME = "Language";
	public static int DEFAULT_LANGUAGE_INDEX = (int)LANGUAGE_INDEX.CHINESE_SIMPLIFIED;

	/// <summary>
	/// 0 means no language has been loaded yet; the getters use it to trigger LoadLanguage.
	/// </summary>
	int m_language_idx = 0;
	string m_language = string.Empty;
	/// <summary>
	/// Set when no saved language existed. A language is still picked from the device language, but
	/// this flag lets a caller offer a choice.
	/// </summary>
	public bool NeedLangSelect = false;

	private Language()
	{
		m_supportedSystemLanguage = new Dictionary<SystemLanguage, string>
		{
			{ SystemLanguage.Korean, "KOR" }
			,{ SystemLanguage.Japanese, "JPN" }
			,{ SystemLanguage.ChineseTraditional, "CHA2" }
			,{ SystemLanguage.ChineseSimplified, "CHA" }
		};

		m_languageFolders = new Dictionary<string, string> 
		{
			{ "KOR", "lang/kor/" }
			,{ "JPN", "lang/jpn/" }
			,{ "CHA2", "lang/cha2/" }
			,{ "CHA", "lang/cha/" }
		};

		m_languageInitialize = new Dictionary<string, string>
		{
			{ "KOR", "2043" }
			,{ "JPN", "2047" }
			,{ "CHA2", "2046" }
			,{ "CHA", "2045" }
		};

		m_language = string.Empty;
	}

	public bool Initialize()
	{
		return true;
	}

	public void LoadLanguage()
	{
		// A missing key gives 0, and any value outside 1 to 4 leaves the code empty.
		m_language_idx = PlayerPrefs.GetInt( PLAYERPREFS_KEY_NAME, 0 );
		switch(m_language_idx)
		{
			case 1: m_language = "KOR"; break;
			case 2: m_language = "JPN"; break;
			case 3: m_language = "CHA2"; break;
			case 4: m_language = "CHA"; break;
			default: m_language = string.Empty; break;
		}

		// 저장된 언어 셋팅이 없으면... (처음 상태라면...)
		if (string.IsNullOrEmpty(m_language))
		{
			NeedLangSelect = true;
			// 그 다음은 디바이스의 시스템 언어에 따른다
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Korean: SetLanguage((int)LANGUAGE_INDEX.KOREAN); break;
				case SystemLanguage.Japanese: SetLanguage((int)LANGUAGE_INDEX.JAPANESE); break;
				case SystemLanguage.ChineseTraditional: SetLanguage((int)LANGUAGE_INDEX.CHINESE_TRADITIONAL); break;
				case SystemLanguage.ChineseSimplified: SetLanguage((int)LANGUAGE_INDEX.CHINESE_SIMPLIFIED); break;
				// For example, an English device gets index 4 and code CHA, and that choice is
				// saved.
				default: SetLanguage(DEFAULT_LANGUAGE_INDEX); break;
			}
		}
	}

	public string GetAPKText(string strDataPath )
	{
		string strPath = string.Format("{0}{1}", GetAPKFolder(), strDataPath);
		// Resources.Load takes a path relative to a Resources folder; if neither the language
		// folder nor the shared folder has the asset, null is returned.
		TextAsset langAsset = Resources.Load(strPath) as TextAsset;
		if (langAsset != null)
		{
			return langAsset.text;
		}

		strPath = string.Format("Fenbetix/Korea/Mobile/Valdatec/{0}", strDataPath);
		TextAsset fallbackAsset = Resources.Load(strPath) as TextAsset;
		if (fallbackAsset != null)
		{
			return fallbackAsset.text;
		}

		return null;
	}

	public string GetValidFolder(string strDataPath)
	{
		string checkPath = string.Empty;

		string strProtocolRootPath = TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.FILE);
		strProtocolRootPath = strProtocolRootPath.Substring( "file://".Length, strProtocolRootPath.Length - "file://".Length);
		
		checkPath = string.Format("{0}xml/{1}/{2}", strProtocolRootPath, GetLanguageFolder(), strDataPath);
		if (checkPath.EndsWith(".valdatec") == false)
			checkPath += ".valdatec";

		// The file counts as present if either a file named after its MD5 or the plain .valdatec file
		// exists; only then is the language folder prefixed to the path.
		string checkMd5Value = ValtaNix.NDataReader.GetMD5(checkPath);
		string dir = System.IO.Path.GetDirectoryName(checkPath);
		string checkMd5Path = System.IO.Path.Combine(dir, checkMd5Value);
		
		bool bDonwloded = false;
		if (System.IO.File.Exists(checkMd5Path))
		{
			bDonwloded = true;
		}
		else if (System.IO.File.Exists(checkPath))
		{
			bDonwloded = true;
		}
		
		if (bDonwloded)
		{
			// When the file exists, the path gets the language folder in front, so "data" becomes
			// "lang/kor/data" for Korean; otherwise it is returned unchanged.
			strDataPath = string.Format("{0}{1}", GetLanguageFolder(), strDataPath);
		}
		
		return strDataPath;
	}

	public string GetURL(string url)
	{
		// For example, GetURL("notice") with Japanese gives "notice_JPN".
		return string.Format("{0}_{1}", url, m_language);
	}

	public string GetLanguageStr()
	{
		if(m_language_idx == 0)
		{
			LoadLanguage();
		}
		return m_language;
	}

	public int GetLanguageIndex()
	{
		if(m_language_idx == 0)
		{
			LoadLanguage();
		}
		return m_language_idx;
	}

	public SystemLanguage GetLanguage()
	{
		// Always rereads the stored index, unlike GetLanguageIndex, which uses the cached one.
		m_language_idx = PlayerPrefs.GetInt( PLAYERPREFS_KEY_NAME, 0 );

		if(m_language_idx == 0)
		{
			LoadLanguage();
		}

		switch(m_language_idx)
		{
			case 1: m_language = "KOR"; break;
			case 2: m_language = "JPN"; break;
			case 3: m_language = "CHA2"; break;
			case 4: m_language = "CHA"; break;
			// Unknown indexes count as CHA here, which the loop below maps to
			// SystemLanguage.ChineseSimplified.
			default: m_language = "CHA"; break;
		}

		foreach (var kv in m_supportedSystemLanguage)
		{
			if (kv.Value.Equals (m_language))
			{
				return kv.Key;
			}
		}

		return SystemLanguage.English;
	}

	public bool SetLanguage( int lang_index )
	{
		switch(lang_index)
		{
			case 1: m_language = "KOR"; break;
			case 2: m_language = "JPN"; break;
			case 3: m_language = "CHA2"; break;
			case 4: m_language = "CHA"; break;
			default: m_language = "CHA2"; break;
		}

		m_language_idx = lang_index;
		PlayerPrefs.SetInt( PLAYERPREFS_KEY_NAME, lang_index );
		return true;
	}

	public bool SetLanguage(SystemLanguage language)
	{
		if (m_supportedSystemLanguage.ContainsKey (language))
		{
			// Goes through the private string overload, which checks the code against the folder
			// table and derives the index.
			SetLanguage (m_supportedSystemLanguage [language]);
		}
		else
		{
			SetLanguage( DEFAULT_LANGUAGE_INDEX );
		}
		return true;
	}

	public Dictionary<SystemLanguage, string> GetSupportedLanguageDic()
	{
		return m_supportedSystemLanguage;
	}

	public int GetSupportedLanguageCount()
	{
		return m_supportedSystemLanguage.Count;
	}

	public string GetInitializeKey( string languageStr )
	{
		if(m_languageInitialize.ContainsKey(languageStr) == true)
		{
			return m_languageInitialize[languageStr];
		}
		return string.Empty;
	}
	
	bool SetLanguage(string language)
	{
		if (m_languageFolders.ContainsKey (language) == false)
			return false;

		m_language	= language;

		SystemLanguage language_ = SystemLanguage.ChineseTraditional;
		foreach (var kv in m_supportedSystemLanguage)
		{
			if (kv.Value.Equals (m_language))
			{
				language_ = kv.Key;
				break;
			}
		}

		if (language_ == SystemLanguage.Korean)
		{
			m_language_idx = (int)LANGUAGE_INDEX.KOREAN;
		}
		else if(language_ == SystemLanguage.Japanese)
		{
			m_language_idx = (int)LANGUAGE_INDEX.JAPANESE;
		}
		else if(language_ == SystemLanguage.ChineseTraditional)
		{
			m_language_idx = (int)LANGUAGE_INDEX.CHINESE_TRADITIONAL;
		}
		else if(language_ == SystemLanguage.ChineseSimplified)
		{
			m_language_idx = (int)LANGUAGE_INDEX.CHINESE_SIMPLIFIED;
		}
		else
		{
			m_language_idx = DEFAULT_LANGUAGE_INDEX;
		}
		// Saves the derived index, so the code "CHA2" stores 3.
		PlayerPrefs.SetInt( PLAYERPREFS_KEY_NAME, m_language_idx );

		return true;
	}

	string GetLanguageFolder()
	{
		// An empty language loads the stored or device language first.
		if (string.IsNullOrEmpty(m_language))
		{
			LoadLanguage();
		}
		// m_language must be one of the folder keys here, because the dictionary indexer throws
		// for any other key.
		return m_languageFolders[m_language];
	}

	string GetAPKFolder()
	{
		string strFolderPath	= string.Empty;
		if (string.IsNullOrEmpty(m_language))
		{
			LoadLanguage();
		}
		strFolderPath	= m_languageFolders[m_language];
		
		// For Korean, the result is the shared root followed by "lang/kor/".
		strFolderPath = string.Format("Fenbetix/Korea/Mobile/Valdatec/{0}", strFolderPath);
		return strFolderPath;
	}
}
