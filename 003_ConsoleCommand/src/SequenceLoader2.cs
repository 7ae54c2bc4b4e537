using System;
using System.Collections.Generic;
using System.Xml;
using TsBundle;
using UnityEngine;

/// <summary>
/// Loads and plays one game drama sequence. The sequence's file (bundle/gamedrama/NAME/NAME, text
/// or bundle as the XML-bundle setting says) lists its bundles; each is read in turn (m_LoadPercent
/// counts them, the failures go to m_ErrorBundleList). A bundle of type Trigger holds the drama's
/// triggers, which are made and started; the others are objects of the scene, put under the
/// sequence's root. Complete (also named Completed) is called once all are read, Fail when some
/// failed, and Close when every trigger has run its course; then the sequence is cleared.
/// </summary>
public class SequenceLoader2 : MonoBehaviour
{
	public const string TRIGGER_TYPE = "Trigger";

	public string m_SequenceName = string.Empty;
	public float m_LoadPercent = 0f;
	public List<GameDramaErrorBundle2> m_ErrorBundleList = null;

	public Action Complete = null;
	public Action Fail = null;
	public Action Close = null;

	private GameObject _SequenceRoot = null;
	private List<EventTrigger> _Triggers = new List<EventTrigger>();
	private SequenceBundleLoad2[] _Bundles = null;
	private int _LoadedCount = 0;
	private bool _Playing = false;

	public Action Completed
	{
		get { return Complete; }
		set { Complete = value; }
	}

	/// <summary>
	/// The bundles a sequence file lists: Bundle elements with a Name, a Path and, for the
	/// triggers' file, the Type Trigger.
	/// </summary>
	public static SequenceBundleLoad2[] ParseBundleInfo(string strXML)
	{
		List<SequenceBundleLoad2> bundles = new List<SequenceBundleLoad2>();
		if (string.IsNullOrEmpty(strXML))
			return bundles.ToArray();

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(strXML);
		foreach (XmlNode node in doc.GetElementsByTagName("Bundle"))
		{
			XmlElement element = node as XmlElement;
			if (element == null)
				continue;

			bundles.Add(new SequenceBundleLoad2(element.GetAttribute("Name"), element.GetAttribute("Path"), element.GetAttribute("Type")));
		}
		return bundles.ToArray();
	}

	void Start()
	{
		if (string.IsNullOrEmpty(m_SequenceName))
		{
			AddError(m_SequenceName, string.Empty);
			Finish();
			return;
		}

		bool bXML = CDefinePath.ms_bXMLBUNDLE;
		string path = string.Format("bundle/gamedrama/{0}/{0}.{1}", m_SequenceName, bXML ? "xml" : "assetbundle");
		WWWItem item = Holder.TryGetOrCreateBundle(path, null);
		item.SetItemType(bXML ? ItemType.TEXT : ItemType.ASSETBUNDLE);
		item.SetCallback(OnBundleInfo, path);
		TsImmortal.bundleService.RequestDownloadCoroutine(item, DownGroup.NORMAL, true);
	}

	void OnBundleInfo(IDownloadedItem wItem, object obj)
	{
		string text = null;
		if (wItem != null && wItem.isSuccess)
		{
			if (wItem.canAccessString)
				text = wItem.safeString;
			else if (wItem.mainAsset is TextAsset)
				text = ((TextAsset)wItem.mainAsset).text;
		}

		if (text == null)
		{
			AddError(m_SequenceName, (string)obj);
			Finish();
			return;
		}

		_Bundles = ParseBundleInfo(text);
		_LoadedCount = 0;
		_SequenceRoot = new GameObject("GameDrama_" + m_SequenceName);
		LoadNextBundle();
	}

	void LoadNextBundle()
	{
		if (_LoadedCount >= _Bundles.Length)
		{
			Finish();
			return;
		}

		SequenceBundleLoad2 bundle = _Bundles[_LoadedCount];
		WWWItem item = Holder.TryGetOrCreateBundle(bundle.GetURL(), null);
		item.SetItemType(bundle.IsTrigger ? ItemType.TEXT : ItemType.ASSETBUNDLE);
		item.SetCallback(OnBundle, bundle);
		TsImmortal.bundleService.RequestDownloadCoroutine(item, DownGroup.NORMAL, true);
	}

	void OnBundle(IDownloadedItem wItem, object obj)
	{
		SequenceBundleLoad2 bundle = (SequenceBundleLoad2)obj;
		if (_SequenceRoot == null)
			return;

		if (wItem == null || !wItem.isSuccess)
		{
			AddError(bundle.m_BundleName, bundle.GetURL());
		}
		else if (bundle.IsTrigger)
		{
			GameObject[] triggers = wItem.canAccessString ? EventTriggerXMLMaker.ReadXML(wItem.safeString, typeof(EventTrigger_GameDrama)) : EventTriggerXMLMaker.ReadXML(wItem, null, typeof(EventTrigger_GameDrama));
			foreach (GameObject go in triggers)
			{
				go.SetActive(false);
				go.transform.parent = _SequenceRoot.transform;
				EventTrigger trigger = go.GetComponent<EventTrigger>();
				if (trigger != null)
					_Triggers.Add(trigger);
			}
		}
		else if (wItem.mainAsset is GameObject)
		{
			GameObject go = (GameObject)Instantiate(wItem.mainAsset);
			go.name = bundle.m_BundleName;
			go.transform.parent = _SequenceRoot.transform;
		}

		_LoadedCount++;
		m_LoadPercent = (_Bundles.Length > 0) ? (_LoadedCount * 100f / _Bundles.Length) : 100f;
		LoadNextBundle();
	}

	void AddError(string BundleName, string AssetPath)
	{
		if (m_ErrorBundleList == null)
			m_ErrorBundleList = new List<GameDramaErrorBundle2>();

		GameDramaErrorBundle2 error = new GameDramaErrorBundle2();
		error.m_BundleName = BundleName;
		error.m_AssetPath = AssetPath;
		m_ErrorBundleList.Add(error);
	}

	/// <summary>
	/// Every bundle has been read: the failures are reported, or the triggers start.
	/// </summary>
	void Finish()
	{
		m_LoadPercent = 100f;
		if (m_ErrorBundleList != null && m_ErrorBundleList.Count > 0)
		{
			if (Fail != null)
				Fail();
			ClearSequence();
			return;
		}

		foreach (EventTrigger trigger in _Triggers)
			trigger.gameObject.SetActive(true);
		_Playing = true;

		if (Complete != null)
			Complete();
	}

	void Update()
	{
		if (!_Playing)
			return;

		foreach (EventTrigger trigger in _Triggers)
		{
			if (trigger != null && (trigger.enabled || trigger.TriggerOn))
				return;
		}

		_Playing = false;
		if (Close != null)
			Close();
		ClearSequence();
	}

	/// <summary>
	/// Takes the sequence away: its objects, its triggers and this loader.
	/// </summary>
	public void ClearSequence()
	{
		_Playing = false;
		_Triggers.Clear();
		if (_SequenceRoot != null)
			Destroy(_SequenceRoot);
		_SequenceRoot = null;
		Destroy(this);
	}
}
