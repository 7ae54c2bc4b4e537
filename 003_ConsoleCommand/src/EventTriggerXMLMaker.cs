using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using TsBundle;
using UnityEngine;

/// <summary>
/// Builds trigger objects from a trigger file. Each EventTrigger element becomes an object named
/// by its Name attribute, holding a trigger of the type asked for; its other attributes set the
/// trigger's fields. Its StateCondition, EventCondition and Behavior elements become child objects
/// in the trigger's three lists, in file order; any other element becomes a plain child object
/// (a camera or a marker the steps point at). Each Item element under them adds the script or
/// component its Type attribute names, its other attributes setting the fields of the same name:
///   &lt;EventTrigger Name="ET_1"&gt;
///     &lt;EventCondition Name="Event_0"&gt;&lt;Item Type="EventCondition_AreaMove" Left="0" Top="0" Right="10" Bottom="10"/&gt;&lt;/EventCondition&gt;
///     &lt;Behavior Name="Behavior_0"&gt;&lt;Item Type="Behavior_ObjectActive_TimeAfterActive" m_WaitTime_Second="1" m_ObjectName="Door"/&gt;&lt;/Behavior&gt;
///   &lt;/EventTrigger&gt;
/// A field holding an object takes a name: an object of the trigger (or, failing that, of the
/// scene) for objects and components, an asset of the bundle or of Resources for the rest. Vectors
/// and colours take their parts separated by commas. The objects are built inactive and made active
/// once whole.
/// </summary>
public static class EventTriggerXMLMaker
{
	private const string TRIGGER_ELEMENT = "EventTrigger";
	private const string ITEM_ELEMENT = "Item";

	public static GameObject[] ReadXML(string strXML, Type TriggerType)
	{
		List<GameObject> triggers = new List<GameObject>();
		foreach (XmlElement element in GetTriggerElements(strXML))
		{
			GameObject go = MakeTrigger(element, TriggerType, null);
			if (go != null)
				triggers.Add(go);
		}
		return triggers.ToArray();
	}

	/// <summary>
	/// Reads the file from a downloaded bundle: the named text asset, or the bundle's main asset
	/// when no name is given. The bundle also serves the assets the items name.
	/// </summary>
	public static GameObject[] ReadXML(IDownloadedItem wItem, string AssetName, Type TriggerType)
	{
		List<GameObject> triggers = new List<GameObject>();
		AssetBundle bundle = wItem.safeBundle;
		foreach (XmlElement element in GetTriggerElements(GetBundleText(wItem, AssetName)))
		{
			GameObject go = MakeTrigger(element, TriggerType, bundle);
			if (go != null)
				triggers.Add(go);
		}
		return triggers.ToArray();
	}

	/// <summary>
	/// Builds the triggers one a frame and hands them to LoadComplete once all are built.
	/// </summary>
	public static void ReadXML_ASync(string strXML, Type TriggerType, EventTriggerLoader.LoadComplete LoadComplete)
	{
		StartAsync(GetTriggerElements(strXML), TriggerType, null, LoadComplete);
	}

	public static void ReadXML_ASync(IDownloadedItem wItem, string AssetName, Type TriggerType, EventTriggerLoader.LoadComplete LoadComplete)
	{
		StartAsync(GetTriggerElements(GetBundleText(wItem, AssetName)), TriggerType, wItem.safeBundle, LoadComplete);
	}

	static void StartAsync(List<XmlElement> elements, Type TriggerType, AssetBundle bundle, EventTriggerLoader.LoadComplete LoadComplete)
	{
		GameObject go = new GameObject("@EventTriggerXMLMaker");
		UnityEngine.Object.DontDestroyOnLoad(go);
		AsyncReader reader = go.AddComponent<AsyncReader>();
		reader.StartCoroutine(reader.Read(elements, TriggerType, bundle, LoadComplete));
	}

	class AsyncReader : MonoBehaviour
	{
		public IEnumerator Read(List<XmlElement> elements, Type TriggerType, AssetBundle bundle, EventTriggerLoader.LoadComplete LoadComplete)
		{
			List<GameObject> triggers = new List<GameObject>();
			foreach (XmlElement element in elements)
			{
				// Each is kept off until all are handed over, so that none runs before its owner
				// says (a section's triggers go live with the section).
				GameObject go = MakeTrigger(element, TriggerType, bundle);
				if (go != null)
				{
					go.SetActive(false);
					triggers.Add(go);
				}

				yield return null;
			}

			if (LoadComplete != null)
				LoadComplete(triggers.ToArray());

			UnityEngine.Object.Destroy(gameObject);
		}
	}

	static string GetBundleText(IDownloadedItem wItem, string AssetName)
	{
		TextAsset textAsset = null;
		if (!string.IsNullOrEmpty(AssetName) && wItem.safeBundle != null)
			textAsset = wItem.safeBundle.LoadAsset(AssetName, typeof(TextAsset)) as TextAsset;

		if (textAsset == null)
			textAsset = wItem.mainAsset as TextAsset;

		return (textAsset != null) ? textAsset.text : null;
	}

	static List<XmlElement> GetTriggerElements(string strXML)
	{
		List<XmlElement> elements = new List<XmlElement>();
		if (string.IsNullOrEmpty(strXML))
		{
			TsLog.LogWarning("[EventTrigger] empty trigger file");
			return elements;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(strXML);
		foreach (XmlNode node in doc.GetElementsByTagName(TRIGGER_ELEMENT))
		{
			XmlElement element = node as XmlElement;
			if (element != null)
				elements.Add(element);
		}
		return elements;
	}

	static GameObject MakeTrigger(XmlElement element, Type TriggerType, AssetBundle bundle)
	{
		if (TriggerType == null || !typeof(EventTrigger).IsAssignableFrom(TriggerType))
			TriggerType = typeof(EventTrigger);

		GameObject goTrigger = new GameObject(element.GetAttribute("Name"));
		goTrigger.SetActive(false);
		EventTrigger trigger = (EventTrigger)goTrigger.AddComponent(TriggerType);

		// The objects come first and the fields after, so that a field may name any object of the
		// trigger.
		List<KeyValuePair<Component, XmlElement>> fields = new List<KeyValuePair<Component, XmlElement>>();
		fields.Add(new KeyValuePair<Component, XmlElement>(trigger, element));

		int index = 0;
		foreach (XmlNode node in element.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child == null)
				continue;

			string name = child.GetAttribute("Name");
			if (string.IsNullOrEmpty(name))
				name = child.Name + "_" + index;
			index++;

			GameObject goItem = new GameObject(name);
			goItem.transform.parent = goTrigger.transform;

			foreach (XmlNode itemNode in child.ChildNodes)
			{
				XmlElement itemElement = itemNode as XmlElement;
				if (itemElement == null || itemElement.Name != ITEM_ELEMENT)
					continue;

				Type itemType = FindType(itemElement.GetAttribute("Type"));
				if (itemType == null || !typeof(Component).IsAssignableFrom(itemType))
				{
					TsLog.LogWarning("[EventTrigger] {0}: unknown item type {1}", goTrigger.name, itemElement.GetAttribute("Type"));
					continue;
				}

				Component item = (itemType == typeof(Transform)) ? goItem.transform : goItem.AddComponent(itemType);

				fields.Add(new KeyValuePair<Component, XmlElement>(item, itemElement));
			}

			switch (child.Name)
			{
				case "StateCondition": trigger.StateConditionList.Add(goItem); break;
				case "EventCondition": trigger.EventConditionList.Add(goItem); break;
				case "Behavior": trigger.BehaviorList.Add(goItem); break;
			}
		}

		foreach (KeyValuePair<Component, XmlElement> pair in fields)
		{
			SetFields(pair.Key, pair.Value, goTrigger.transform, bundle);

			EventTriggerItem item = pair.Key as EventTriggerItem;
			if (item != null)
				item.ParentTrigger = trigger;
		}

		goTrigger.SetActive(true);
		return goTrigger;
	}

	static Type FindType(string typeName)
	{
		if (string.IsNullOrEmpty(typeName))
			return null;

		Type type = typeof(EventTrigger).Assembly.GetType(typeName);
		if (type != null)
			return type;

		type = typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
		if (type != null)
			return type;

		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			type = assembly.GetType(typeName);
			if (type != null)
				return type;
		}
		return null;
	}

	static void SetFields(Component target, XmlElement element, Transform root, AssetBundle bundle)
	{
		Type type = target.GetType();
		foreach (XmlAttribute attribute in element.Attributes)
		{
			if (attribute.Name == "Name" || attribute.Name == "Type")
				continue;

			FieldInfo field = type.GetField(attribute.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			PropertyInfo property = (field == null) ? type.GetProperty(attribute.Name, BindingFlags.Instance | BindingFlags.Public) : null;
			Type valueType = (field != null) ? field.FieldType : ((property != null && property.CanWrite) ? property.PropertyType : null);
			if (valueType == null)
			{
				TsLog.LogWarning("[EventTrigger] {0}: {1} has no field {2}", root.name, type.Name, attribute.Name);
				continue;
			}

			object value = ConvertValue(attribute.Value, valueType, root, bundle);
			if (field != null)
				field.SetValue(target, value);
			else
				property.SetValue(target, value, null);
		}
	}

	static object ConvertValue(string text, Type type, Transform root, AssetBundle bundle)
	{
		if (type == typeof(string))
			return text;

		if (type.IsEnum)
			return Enum.Parse(type, text, true);

		if (type == typeof(bool))
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);

		if (type.IsPrimitive || type == typeof(decimal))
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);

		if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
		{
			string[] parts = text.Split(',');
			float[] v = new float[4] { 0f, 0f, 0f, 1f };
			for (int i = 0; i < parts.Length && i < 4; i++)
				v[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);

			if (type == typeof(Vector2))
				return new Vector2(v[0], v[1]);
			if (type == typeof(Vector3))
				return new Vector3(v[0], v[1], v[2]);
			return new Color(v[0], v[1], v[2], v[3]);
		}

		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = FindChild(root, text);
			if (go == null)
				go = GameObject.Find(text);
			if (go == null)
				return null;

			return (type == typeof(GameObject)) ? (object)go : go.GetComponent(type);
		}

		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			UnityEngine.Object asset = null;
			if (bundle != null)
				asset = bundle.LoadAsset(text, type);
			if (asset == null)
				asset = Resources.Load(text, type);
			return asset;
		}

		TsLog.LogWarning("[EventTrigger] no reading for {0} values", type.Name);
		return null;
	}

	static GameObject FindChild(Transform parent, string name)
	{
		if (parent.name == name)
			return parent.gameObject;

		for (int i = 0; i < parent.childCount; i++)
		{
			GameObject found = FindChild(parent.GetChild(i), name);
			if (found != null)
				return found;
		}
		return null;
	}
}
