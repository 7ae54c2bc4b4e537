using UnityEngine;

/// <summary>
/// A model in one piece (NPCs, monsters, generals, transformed characters), loaded from one
/// bundle.
/// </summary>
public class Nr3DCharNonePart : Nr3DCharBase
{
	/// <summary>
	/// The bundle the model is loaded from; a change reloads it.
	/// </summary>
	public void SwitchModelMesh(string a_strBundlePath)
	{
		if (m_strModelPath == a_strBundlePath)
			return;
		m_strModelPath = a_strBundlePath ?? string.Empty;
		if (IsCreated())
		{
			GameObject root = GetRootGameObject();
			m_bCreated = false;
			m_kRoot = root;
			Create();
		}
	}

	public string GetModelPath()
	{
		return m_strModelPath;
	}

	/// <summary>
	/// The model object with its Animation.
	/// </summary>
	public GameObject GetActorObject()
	{
		return GetBaseObject();
	}
}
