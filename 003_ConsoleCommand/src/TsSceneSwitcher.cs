using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map objects of each kind of scene (field, territory, battle), kept side by side in
/// memory: only those of the current kind are active.
/// </summary>
public class TsSceneSwitcher
{
	public enum ESceneType
	{
		Field = 0,
		Territory,
		Battle,
	}

	private static TsSceneSwitcher s_Instance = null;

	public static TsSceneSwitcher Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new TsSceneSwitcher();
			return s_Instance;
		}
	}

	private Dictionary<ESceneType, List<GameObject>> m_Objects = new Dictionary<ESceneType, List<GameObject>>();

	public ESceneType CurrentSceneType { get; private set; }

	private TsSceneSwitcher()
	{
		foreach (ESceneType eType in System.Enum.GetValues(typeof(ESceneType)))
			m_Objects.Add(eType, new List<GameObject>());
	}

	public void Collect(ESceneType eType, GameObject go)
	{
		if (go == null || m_Objects[eType].Contains(go))
			return;
		m_Objects[eType].Add(go);
		go.SetActive(eType == CurrentSceneType);
	}

	/// <summary>Takes the map's root objects (those on the terrain layer) not kept yet into the current kind.</summary>
	public void CollectAllMapGameObjects()
	{
		CollectAllMapGameObjects(CurrentSceneType);
	}

	public void CollectAllMapGameObjects(ESceneType eType)
	{
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
		{
			if (go.transform.parent != null || go.layer != (int)UnityDefine.TsLayer.TERRAIN || _IsCollected(go))
				continue;
			Collect(eType, go);
		}
	}

	public void Switch(ESceneType eType)
	{
		CurrentSceneType = eType;
		foreach (KeyValuePair<ESceneType, List<GameObject>> entry in m_Objects)
		{
			entry.Value.RemoveAll(go => go == null);
			foreach (GameObject go in entry.Value)
				go.SetActive(entry.Key == eType);
		}
	}

	/// <summary>Destroys the objects of the kind.</summary>
	public void DeleteScene(ESceneType eType)
	{
		foreach (GameObject go in m_Objects[eType])
		{
			if (go != null)
				Object.Destroy(go);
		}
		m_Objects[eType].Clear();
	}

	private bool _IsCollected(GameObject go)
	{
		foreach (List<GameObject> list in m_Objects.Values)
		{
			if (list.Contains(go))
				return true;
		}
		return false;
	}
}
