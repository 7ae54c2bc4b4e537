using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A model built from parts (the monarchs): body style, weapon type, the part files switched on
/// it (body, head, frame, vehicle), the items attached to bones and the weapon's rank effect. A
/// vehicle part makes it ride.
/// </summary>
public class Nr3DCharActor : Nr3DCharBase
{
	public string m_strActorBodyStyle = string.Empty;
	public string m_strMobileBodyTex = string.Empty;

	private string m_strWeaponType = string.Empty;
	private string m_strWeaponEffect = string.Empty;
	private string m_strAppliedBodyTex = string.Empty;
	private Dictionary<TsBundle.ItemType, string> m_kParts = new Dictionary<TsBundle.ItemType, string>();
	private Dictionary<string, GameObject> m_kAttached = new Dictionary<string, GameObject>();

	public string GetWeaponType()
	{
		return m_strWeaponType;
	}

	public void SetWeaponType(string a_strWeaponType)
	{
		m_strWeaponType = a_strWeaponType ?? string.Empty;
	}

	/// <summary>
	/// Body style and weapon type decide the animation set.
	/// </summary>
	public void SetAttribute(string a_strBodyStyle, string a_strWeaponType)
	{
		m_strActorBodyStyle = a_strBodyStyle ?? string.Empty;
		SetWeaponType(a_strWeaponType);
	}

	/// <summary>
	/// Whole-model change (a transformed actor): style, weapon and the model bundle.
	/// </summary>
	public void ChangeActorModel(string a_strBodyStyle, string a_strWeaponType, string a_strFileName)
	{
		SetAttribute(a_strBodyStyle, a_strWeaponType);
		m_strModelPath = string.IsNullOrEmpty(a_strFileName) ? string.Empty : "BUNDLE/" + a_strFileName + TsBundle.Option.extAsset;
	}

	/// <summary>
	/// Animations are stored per body style and weapon: style_weapon_name.
	/// </summary>
	public override string MakeAnimationFileName(string a_strAniName)
	{
		if (string.IsNullOrEmpty(m_strActorBodyStyle))
			return a_strAniName;
		return m_strActorBodyStyle + "_" + m_strWeaponType + "_" + a_strAniName;
	}

	public void SwitchPart(TsBundle.ItemType a_eType, string a_strFileName)
	{
		if (string.IsNullOrEmpty(a_strFileName))
			m_kParts.Remove(a_eType);
		else
			m_kParts[a_eType] = a_strFileName;
	}

	public string GetPart(TsBundle.ItemType a_eType)
	{
		string strFile;
		return m_kParts.TryGetValue(a_eType, out strFile) ? strFile : string.Empty;
	}

	public bool IsRideState()
	{
		return m_kParts.ContainsKey(TsBundle.ItemType.VEHICLE);
	}

	/// <summary>
	/// Applies the mobile body texture last set, once per texture.
	/// </summary>
	public void MobileTexChange()
	{
		if (m_strAppliedBodyTex == m_strMobileBodyTex)
			return;
		m_strAppliedBodyTex = m_strMobileBodyTex;
		SwitchPart(TsBundle.ItemType.TEXTURE2D, m_strMobileBodyTex);
	}

	/// <summary>
	/// Hangs the item object on the bone (the root when the bone is missing).
	/// </summary>
	public void AttachItem(string a_strBone, string a_strFileName, Vector3 a_vScale)
	{
		if (string.IsNullOrEmpty(a_strFileName) || GetRootGameObject() == null)
			return;
		DetachItem(a_strFileName);
		Transform bone = string.IsNullOrEmpty(a_strBone) ? null : NrUtil.GetChild(GetRootGameObject().transform, a_strBone);
		GameObject item = new GameObject(a_strFileName);
		item.transform.parent = (bone != null) ? bone : GetRootGameObject().transform;
		item.transform.localPosition = Vector3.zero;
		item.transform.localRotation = Quaternion.identity;
		item.transform.localScale = a_vScale;
		m_kAttached[a_strFileName] = item;
	}

	public void DetachItem(string a_strFileName)
	{
		GameObject item;
		if (m_kAttached.TryGetValue(a_strFileName, out item))
		{
			if (item != null)
				Object.Destroy(item);
			m_kAttached.Remove(a_strFileName);
		}
	}

	public void DetachItemAll()
	{
		foreach (GameObject item in m_kAttached.Values)
		{
			if (item != null)
				Object.Destroy(item);
		}
		m_kAttached.Clear();
	}

	public bool IsAttached(string a_strFileName)
	{
		return m_kAttached.ContainsKey(a_strFileName);
	}

	/// <summary>
	/// The glow of the weapon's rank; empty removes it.
	/// </summary>
	public void SetWeaponEffect(string a_strEffectName)
	{
		m_strWeaponEffect = a_strEffectName ?? string.Empty;
	}

	public string GetWeaponEffect()
	{
		return m_strWeaponEffect;
	}

	public override void Release()
	{
		DetachItemAll();
		base.Release();
	}
}
