using UnityEngine;

/// <summary>
/// A general (hero or soldier unit) shown in battle: the side it fights for, the battle unit it
/// belongs to and the battle effects on its model.
/// </summary>
public class NrCharGeneral : NrCharBase
{
	/// <summary>
	/// The bone the name mark hangs from.
	/// </summary>
	public const string NAME_DUMMY = "dm_name";

	private E_BF_ALLY_TEAM_TYPE m_eTeamType = E_BF_ALLY_TEAM_TYPE.OPPONENT;
	private CharInfo m_kBFInfo;
	private string m_strWeaponEffect = string.Empty;

	public NrCharGeneral()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		m_eCharKindType = NrCharDefine.eCharKindType.PC;
	}

	public void SetTeamType(E_BF_ALLY_TEAM_TYPE a_eTeamType)
	{
		m_eTeamType = a_eTeamType;
	}

	public E_BF_ALLY_TEAM_TYPE GetTeamType()
	{
		return m_eTeamType;
	}

	public void SetBFInfo(CharInfo a_kBFInfo)
	{
		m_kBFInfo = a_kBFInfo;
	}

	public CharInfo GetBFInfo()
	{
		return m_kBFInfo;
	}

	/// <summary>
	/// True once the model has loaded.
	/// </summary>
	public bool IsDone()
	{
		return IsCreated();
	}

	public GameObject GetGeneralRoot()
	{
		return GetCharObject();
	}

	public Transform Get_Name_Dummy()
	{
		GameObject root = GetCharObject();
		if (root == null)
			return null;
		return NrUtil.GetChild(root.transform, NAME_DUMMY);
	}

	/// <summary>
	/// The weapon glow of a unit from its level and the weapon's rank.
	/// </summary>
	public void SetWeaponRankEffect(int a_nLevel, byte a_byRank)
	{
		if (a_byRank <= 0)
		{
			m_strWeaponEffect = string.Empty;
			return;
		}
		string strEffect = Weapon_EffectManager.Get_Instance().GetWeaponEffect(a_byRank, GetWeaponType());
		if (strEffect != null)
			m_strWeaponEffect = strEffect;
	}

	public string GetWeaponEffect()
	{
		return m_strWeaponEffect;
	}

	/// <summary>
	/// The unit's name takes the battle unit's engine name when it has no person name.
	/// </summary>
	public void ChangeName()
	{
		if (m_kPersonInfo == null || m_kBFInfo == null)
			return;
		if (string.IsNullOrEmpty(m_kPersonInfo.GetCharName()))
			m_kPersonInfo.SetCharName(m_kBFInfo.mEngName);
	}

	/// <summary>
	/// A hit lights the rim up and lets it fade quickly.
	/// </summary>
	public void OnHitRimColor()
	{
		if (RenderChar == null)
			return;
		RenderChar.SetIlluminationCurrentValue(6f);
		RenderChar.SetHitFade(true);
		RenderChar.FadeOutIllumination();
	}
}
