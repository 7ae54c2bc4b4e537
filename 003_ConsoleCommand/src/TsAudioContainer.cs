using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The game's sounds by domain, category and key, from the audio container XML:
/// &lt;Audio domain="UI_SFX" category="ETC" key="COMMON_CLICK" type="UI" volume="1" loop="false"
/// bundle="bundle/audio/ui_sfx/common_click.assetbundle"/&gt; (several bundles separated by ';').
/// A request loads the entry's bundle and hands it with a TsAudio.RequestData to the callback.
/// </summary>
public class TsAudioContainer
{
	private Dictionary<string, TsAudio.BaseData> m_Entries = new Dictionary<string, TsAudio.BaseData>(StringComparer.OrdinalIgnoreCase);

	private static string _Key(string domain, string category, string key)
	{
		return domain + "/" + category + "/" + key;
	}

	public int Count
	{
		get { return m_Entries.Count; }
	}

	public void LoadXML(string xml)
	{
		m_Entries.Clear();

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xml);
		foreach (XmlElement element in doc.GetElementsByTagName("Audio"))
		{
			TsAudio.BaseData data = new TsAudio.BaseData();
			data.Domain = element.GetAttribute("domain");
			data.Category = element.GetAttribute("category");
			data.Key = element.GetAttribute("key");
			data.AudioType = (EAudioType)Enum.Parse(typeof(EAudioType), element.GetAttribute("type"), true);
			if (element.HasAttribute("volume"))
				data.Volume = float.Parse(element.GetAttribute("volume"), System.Globalization.CultureInfo.InvariantCulture);
			if (element.HasAttribute("loop"))
				data.Loop = bool.Parse(element.GetAttribute("loop"));
			foreach (string bundle in element.GetAttribute("bundle").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				data.BundlePaths.Add(bundle.Trim());

			m_Entries[_Key(data.Domain, data.Category, data.Key)] = data;
		}
	}

	public TsAudio.BaseData GetBaseData(string domain, string category, string key)
	{
		TsAudio.BaseData data;
		return m_Entries.TryGetValue(_Key(domain, category, key), out data) ? data : null;
	}

	public bool RequestAudioClip(string domain, string category, string key, TsBundle.PostProcPerItem callback)
	{
		return RequestAudioClip(domain, category, key, false, callback);
	}

	/// <summary>
	/// Loads the sound's bundle (one of them at random when it has several) unless its kind's
	/// downloads are off; false when the sound is unknown or not loaded.
	/// </summary>
	public bool RequestAudioClip(string domain, string category, string key, bool isProgressive, TsBundle.PostProcPerItem callback)
	{
		TsAudio.BaseData data = GetBaseData(domain, category, key);
		if (data == null || data.BundlePaths.Count == 0)
		{
			TsLog.Log("TsAudioContainer: no sound {0}", _Key(domain, category, key));
			return false;
		}
		if (TsAudio.IsDisableDownloadAudio(data.AudioType))
			return false;

		string bundlePath = data.BundlePaths[UnityEngine.Random.Range(0, data.BundlePaths.Count)];
		TsBundle.WWWItem item = TsBundle.Holder.TryGetOrCreateBundle(bundlePath, TsAudio.AssetBundleStackName);
		item.SetItemType(TsBundle.ItemType.ASSETBUNDLE);
		item.SetCallback(callback, new TsAudio.RequestData(data));
		TsImmortal.bundleService.RequestDownloadCoroutine(item, TsBundle.DownGroup.RUNTIME, isProgressive);
		return true;
	}
}
