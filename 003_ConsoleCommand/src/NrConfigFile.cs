using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The client's settings: the "key=value" lines of the config text that ships with the game
/// (Resources/NrConfigFile.txt under the data folder) and the web page's cookies (SetData). Each
/// setting is kept in PlayerPrefs under its key, where the game reads it (WS_ServerIP and
/// WS_ServerPort: the world server the login stage connects to).
/// </summary>
public class NrConfigFile : NrTSingleton<NrConfigFile>
{
	public const string CONFIG_RESOURCE = "NrConfigFile";

	private bool m_bLoaded = false;

	private NrConfigFile()
	{
	}

	public bool IsLoadedAll()
	{
		return m_bLoaded;
	}

	public void LoadData()
	{
		TextAsset config = Resources.Load(CONFIG_RESOURCE) as TextAsset;
		if (config == null)
		{
			TsLog.LogError("NrConfigFile: Resources/{0} not found", CONFIG_RESOURCE);
			return;
		}

		using (StringReader reader = new StringReader(config.text))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("//"))
					continue;

				int split = line.IndexOf('=');
				if (split <= 0)
				{
					TsLog.LogWarning("NrConfigFile: no key=value in \"{0}\"", line);
					continue;
				}
				SetData(line.Substring(0, split), line.Substring(split + 1));
			}
		}

		PlayerPrefs.Save();
		m_bLoaded = true;
	}

	public void SetData(string key, string value)
	{
		PlayerPrefs.SetString(key.Trim(), value.Trim());
	}
}
