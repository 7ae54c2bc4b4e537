/*
 * Answers per-kind questions by reading rows through NrBaseTableManager, mostly via a cache of
 * NrCharKindInfo that fills the first time a kind is asked for. Most getters go through
 * GetCHARKIND_INFO and fall back to an empty string, 0, null or a fixed enum value when the kind
 * has no row. Learn limits are pushed in one row at a time by SetGeneralLearnLimit, and the grade
 * queries see only rows already pushed. Portrait calls first map the requested image type to a
 * stored size, then take lords from their body style and every other kind from its own row.
 * Set_Portrait either hands a spine path to SpineObjectImporter or sets a plain texture.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol.Plugin.Define;
using UnityForms;

/// <summary>
/// Answers what the tables say about each character kind (names, portraits, weapons, skills,
/// attack info, the monarch body styles, the hero grades) from the rows NrBaseTableManager keeps,
/// and keeps the kinds' battle state (NrCharKindInfo) and the learn limits handed to it.
/// </summary>
public class NrCharKindInfoManager : NrTSingleton<NrCharKindInfoManager>
{
	/// <summary>
	/// Cache from kind number to its NrCharKindInfo, filled only by GetNrCharKindInfo. Nothing in
	/// this class removes entries, so a kind's info is built once and then reused.
	/// </summary>
	private Dictionary<int, NrCharKindInfo> m_kCharKindInfo = new Dictionary<int, NrCharKindInfo>();
	/// <summary>
	/// Per kind, the limits keyed by grade. SortedDictionary keeps grades in ascending order, and
	/// GetGeneralLearnLimit_by_after_class relies on that order when it walks them.
	/// </summary>
	private Dictionary<int, SortedDictionary<int, GENERAL_LEARN_LIMIT>> m_kLearnLimit = new Dictionary<int, SortedDictionary<int, GENERAL_LEARN_LIMIT>>();

	private NrCharKindInfoManager()
	{
	}

	/// <summary>
	/// The learn limit table hands its rows here, one per kind and grade.
	/// </summary>
	public void SetGeneralLearnLimit(GENERAL_LEARN_LIMIT a_kLimit)
	{
		// Null rows are skipped, so a bad row never creates an empty grade map for a kind.
		if (a_kLimit == null)
			return;
		SortedDictionary<int, GENERAL_LEARN_LIMIT> grades;
		if (!m_kLearnLimit.TryGetValue(a_kLimit.charkind, out grades))
		{
			grades = new SortedDictionary<int, GENERAL_LEARN_LIMIT>();
			// The grade map for a kind is created on that kind's first row and then reused for its
			// later grades.
			m_kLearnLimit[a_kLimit.charkind] = grades;
		}
		// A second row for the same kind and grade replaces the first, so the last row pushed
		// wins.
		grades[a_kLimit.Grade] = a_kLimit;
	}

	#region Kinds
	/// <summary>
	/// The kind's info, made from its table row the first time it is asked for.
	/// </summary>
	public NrCharKindInfo GetNrCharKindInfo(int a_nCharKind)
	{
		NrCharKindInfo info;
		// A cached kind returns at once, without touching the table again.
		if (m_kCharKindInfo.TryGetValue(a_nCharKind, out info))
			return info;
		// The table is keyed by the kind's decimal text, so kind 5 is looked up as "5".
		CHARKIND_INFO row = NrTSingleton<NrBaseTableManager>.Instance.GetCharKindInfo(a_nCharKind.ToString());
		if (row == null)
			return null;
		info = new NrCharKindInfo(row);
		m_kCharKindInfo[a_nCharKind] = info;
		return info;
	}

	public CHARKIND_INFO GetCHARKIND_INFO(int a_nCharKind)
	{
		NrCharKindInfo info = GetNrCharKindInfo(a_nCharKind);
		// Unknown kinds give null rather than throwing, which lets every getter below apply its
		// own default.
		return (info != null) ? info.GetCHARKIND_INFO() : null;
	}

	public CHARKIND_INFO GetCharKindInfo(string a_strCharCode)
	{
		// A null or empty code returns null without a table lookup.
		if (string.IsNullOrEmpty(a_strCharCode))
			return null;
		// Code lookups go straight to the table and bypass the m_kCharKindInfo cache.
		return NrTSingleton<NrBaseTableManager>.Instance.GetCharKindInfoByCode(a_strCharCode);
	}

	/// <summary>
	/// 0 when no kind has the code.
	/// </summary>
	public int GetCharKindByCode(string a_strCharCode)
	{
		CHARKIND_INFO info = GetCharKindInfo(a_strCharCode);
		// GetCharKindByCode returns 0 for an unknown or empty code, and callers such as
		// Get_Portrait_Small(string) then pass kind 0 on.
		return (info != null) ? info.CHARKIND : 0;
	}

	public CHARKIND_ATTACKINFO GetCharKindAttackInfo(int a_nCharKind)
	{
		// This call is not cached here and reads the table on every call, keyed by the kind's
		// decimal text.
		return NrTSingleton<NrBaseTableManager>.Instance.GetCharKindAttackInfo(a_nCharKind.ToString());
	}

	public string Get_Char_Name(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		return (info != null) ? info.CHARNAME : string.Empty;
	}

	public string Get_Char_Sub_Name(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		// The sub name is read from the text table by the row's language type and sub name index.
		// A missing index gives an empty string and skips that lookup.
		if (info == null || string.IsNullOrEmpty(info.GetSubNameIndex()))
			return string.Empty;
		return NrTSingleton<TableText>.Instance.GetText(info.LANG_TYPE, info.GetSubNameIndex());
	}

	public int Get_Country(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		return (info != null) ? info.GetCountry() : 0;
	}

	public eCHAR_WEAPON_TYPE Get_Weapon(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		// An unknown kind reports SWORD rather than a "none" value, so callers cannot tell an
		// unknown kind from a sword user by this result alone.
		return (info != null) ? info.WEAPON : eCHAR_WEAPON_TYPE.SWORD;
	}

	public int Get_PassiveLevelIDX(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		return (info != null) ? info.GetPassiveLevelIDX() : 0;
	}

	public int Get_RAID_ADD_DAMAGE(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		return (info != null) ? info.RAID_ADD_DAMAGE : 0;
	}

	public string GetGeneralTk2dBundleName(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		return (info != null) ? info.tk2dBundleName : string.Empty;
	}

	public eCHAR_VOICE_TYPE GetGeneralVoiceType(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		// Unknown kinds fall back to NORMAL voice.
		return (info != null) ? info.VOICE : eCHAR_VOICE_TYPE.NORMAL;
	}
	#endregion

	#region Magic and passives
	public List<MagicKindInfoTable> GetGeneralMagics(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		if (info == null)
			return null;
		// Returns the manager's whole list for the kind's MagicKind. The skill helpers below use
		// only its first entry.
		return NrTSingleton<MagicKindInfoManager>.Instance.GetMagicKindInfoTalbes(info.MagicKind);
	}

	private MagicKindInfoTable GetFirstMagic(int a_nCharKind)
	{
		List<MagicKindInfoTable> magics = GetGeneralMagics(a_nCharKind);
		// The first magic of the kind. A null or empty list gives null, and each caller turns that
		// into its own default.
		return (magics != null && magics.Count > 0) ? magics[0] : null;
	}

	public PassiveKindInfoTable GetGeneralBuffInfo(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		if (info == null)
			return null;
		// Both passive lookups use the same manager call. They differ only in the type (BUFF here,
		// LOCAL below) and in the row field used as the key.
		return NrTSingleton<PassiveKindInfoManager>.Instance.GetPassiveKindInfoTable(PassiveKindInfoTable.ePassiveType.BUFF, info.PassiveKind);
	}

	public PassiveKindInfoTable GetGeneralLocalInfo(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		if (info == null)
			return null;
		return NrTSingleton<PassiveKindInfoManager>.Instance.GetPassiveKindInfoTable(PassiveKindInfoTable.ePassiveType.LOCAL, info.Local);
	}

	public string GetSkillName(int a_nCharKind)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		// The name comes from the row's MagicKind directly and not from the first magic table,
		// unlike the icon and tooltip below.
		return (info != null) ? NrTSingleton<MagicKindInfoManager>.Instance.GetMagicName(info.MagicKind) : string.Empty;
	}

	public UIBaseInfoLoder GetSkillIconTexture(int a_nCharKind)
	{
		MagicKindInfoTable magic = GetFirstMagic(a_nCharKind);
		if (magic == null)
			return null;
		// The icon comes from the first magic's path and index.
		return NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconTexture(magic.iconPath, magic.iconIndex);
	}

	public string GetSkillTooltip(int a_nCharKind)
	{
		MagicKindInfoTable magic = GetFirstMagic(a_nCharKind);
		if (magic == null)
			return string.Empty;
		// The tooltip is the first magic's explanation text in its own language type.
		return NrTSingleton<TableText>.Instance.GetText(magic.langType, magic.langIndexExplain);
	}

	/// <summary>
	/// The icon of the skill's reach: one target or a group.
	/// </summary>
	public string GetSkillRangeIcon(int a_nCharKind)
	{
		MagicKindInfoTable magic = GetFirstMagic(a_nCharKind);
		if (magic == null)
			return string.Empty;
		// The icon name is the fixed prefix followed by the multiType value's ToString(), so it
		// changes if that enum's member names change.
		return "Win_I_Range_" + magic.typeInfo.multiType.ToString();
	}
	#endregion

	#region Grades
	public GENERAL_LEARN_LIMIT GetGeneralLearnLimit(int a_nCharKind, int a_nGrade)
	{
		SortedDictionary<int, GENERAL_LEARN_LIMIT> grades;
		GENERAL_LEARN_LIMIT limit;
		// Both the kind and the grade must be present. A missing kind or a missing grade under a
		// known kind gives null.
		if (m_kLearnLimit.TryGetValue(a_nCharKind, out grades) && grades.TryGetValue(a_nGrade, out limit))
			return limit;
		return null;
	}

	/// <summary>
	/// Experience a general of the kind needs to hold the grade.
	/// </summary>
	public long GetGeneralGradeExp(int a_nCharKind, int a_nGrade)
	{
		GENERAL_LEARN_LIMIT limit = GetGeneralLearnLimit(a_nCharKind, a_nGrade);
		// Missing limits read as 0 experience.
		return (limit != null) ? limit.rank_point : 0L;
	}

	/// <summary>
	/// The grade the experience reaches, from the current grade up (never below it).
	/// </summary>
	public int GetGeneralLearnLimit_by_after_class(int a_nCharKind, long a_lExp, int a_nGrade)
	{
		// The result starts at the current grade and only ever rises, so an unknown kind returns
		// a_nGrade unchanged.
		int nGrade = a_nGrade;
		SortedDictionary<int, GENERAL_LEARN_LIMIT> grades;
		if (!m_kLearnLimit.TryGetValue(a_nCharKind, out grades))
			return nGrade;
		// Grades run in ascending key order. With thresholds 1:0, 2:100 and 3:300, experience 250
		// and current grade 1, grade 2 passes (2>1, 250>=100) and grade 3 fails (250<300), so the
		// result is 2. A higher grade whose threshold is met still wins over a lower one.
		foreach (KeyValuePair<int, GENERAL_LEARN_LIMIT> pair in grades)
		{
			if (pair.Key > nGrade && a_lExp >= pair.Value.rank_point)
				nGrade = pair.Key;
		}
		return nGrade;
	}

	/// <summary>
	/// Sub general slots a general of the grade has.
	/// </summary>
	public int GetSubGeneralSlotNum(int a_nGrade)
	{
		// The grade table is keyed by the grade's decimal text. A missing row gives 0 slots.
		General_Grade_Info_Data info = NrTSingleton<NrBaseTableManager>.Instance.GetGeneralGradeInfo(a_nGrade.ToString());
		return (info != null) ? info.SubGSlot : 0;
	}
	#endregion

	#region Body styles
	public NrCharBodyStyleInfo GetCharBodyStyleInfo(eCHAR_BODYSTYLE a_eBodyStyle)
	{
		// The body style enum is cast to its number before being turned into the key, so the key
		// is the numeric value and not the member name.
		return NrTSingleton<NrBaseTableManager>.Instance.GetCharBodyStyleInfo(((int)a_eBodyStyle).ToString());
	}

	public string GetBodyStyleName(eCHAR_BODYSTYLE a_eBodyStyle)
	{
		NrCharBodyStyleInfo info = GetCharBodyStyleInfo(a_eBodyStyle);
		return (info != null) ? info.GetName() : string.Empty;
	}
	#endregion

	#region Portraits
	/// <summary>
	/// The portrait size an image type is drawn from: the small images (icons, slots, faces) use
	/// the small portrait, the rest the large one.
	/// </summary>
	private static eCHAR_IMG_TYPE GetPortraitSize(eCHAR_IMG_TYPE a_eType)
	{
		// Maps any requested image type onto one of the four stored sizes: SMALL, MIDDLE, SPINE or
		// LARGE.
		switch (a_eType)
		{
			case eCHAR_IMG_TYPE.SMALL:
			case eCHAR_IMG_TYPE.SLOT:
			case eCHAR_IMG_TYPE.FACE:
			case eCHAR_IMG_TYPE.PORTRAIT:
			case eCHAR_IMG_TYPE.HEADPORTRAIT:
			case eCHAR_IMG_TYPE.eCHAR_PORTRAIT:
			case eCHAR_IMG_TYPE.eCharImg_71:
			case eCHAR_IMG_TYPE.IMG_85:
				return eCHAR_IMG_TYPE.SMALL;
			case eCHAR_IMG_TYPE.MIDDLE:
				return eCHAR_IMG_TYPE.MIDDLE;
			case eCHAR_IMG_TYPE.SPINE:
				return eCHAR_IMG_TYPE.SPINE;
			default:
				// Every other type, LARGE included, uses the large image.
				return eCHAR_IMG_TYPE.LARGE;
		}
	}

	public Texture2D Get_Portrait(int a_nCharKind)
	{
		// The one-argument overload always asks for the large picture.
		return Get_Portrait(a_nCharKind, eCHAR_IMG_TYPE.LARGE);
	}

	/// <summary>
	/// Lords (kinds below 20) show their body style's picture, other kinds their own portrait.
	/// </summary>
	public Texture2D Get_Portrait(int a_nCharKind, eCHAR_IMG_TYPE a_eType)
	{
		// The requested type is narrowed to a stored size before either branch runs, so both
		// branches see the same size.
		eCHAR_IMG_TYPE eSize = GetPortraitSize(a_eType);
		// Only kinds 1 to 19 take the body style route. Kind 0 and negative kinds fall through to
		// the table route.
		if (a_nCharKind > 0 && a_nCharKind < 20)
		{
			// The lord's body style comes from the character manager's base part data for that
			// kind, and is then looked up like any other body style.
			eCHAR_BODYSTYLE eBodyStyle = (eCHAR_BODYSTYLE)NrTSingleton<NrCharacterManager>.Instance.GetBasePartData(a_nCharKind, eCHAR_BASEPART.BASEPART_BODYSTYLE);
			NrCharBodyStyleInfo bodyStyle = GetCharBodyStyleInfo(eBodyStyle);
			// No body style row means no picture. The lord branch never falls back to the kind's
			// own row.
			return (bodyStyle != null) ? bodyStyle.GetImage(eSize) : null;
		}
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		return (info != null) ? info.GetCharImg(eSize) : null;
	}

	public Texture2D Get_Portrait_Small(int a_nCharKind)	{ return Get_Portrait(a_nCharKind, eCHAR_IMG_TYPE.SMALL); }
	/// <summary>
	/// An unknown or empty code turns into kind 0, which skips the lord branch and asks the table
	/// for kind 0.
	/// </summary>
	public Texture2D Get_Portrait_Small(string a_strCharCode)	{ return Get_Portrait_Small(GetCharKindByCode(a_strCharCode)); }
	public Texture2D Get_Portrait_Middle(int a_nCharKind)	{ return Get_Portrait(a_nCharKind, eCHAR_IMG_TYPE.MIDDLE); }
	public Texture2D Get_Portrait_Large(int a_nCharKind)	{ return Get_Portrait(a_nCharKind, eCHAR_IMG_TYPE.LARGE); }

	public string Get_Portrait_Path(int a_nCharKind, eCHAR_IMG_TYPE a_eType)
	{
		CHARKIND_INFO info = GetCHARKIND_INFO(a_nCharKind);
		// Paths always come from the kind's own row. Unlike Get_Portrait, this method has no body
		// style branch for kinds below 20.
		return (info != null) ? info.GetCharImg_Path(GetPortraitSize(a_eType)) : string.Empty;
	}

	public string Get_Portrait_Small_Path(int a_nCharKind)	{ return Get_Portrait_Path(a_nCharKind, eCHAR_IMG_TYPE.SMALL); }
	public string Get_Portrait_Middle_Path(int a_nCharKind)	{ return Get_Portrait_Path(a_nCharKind, eCHAR_IMG_TYPE.MIDDLE); }
	public string Get_Portrait_Large_Path(int a_nCharKind)	{ return Get_Portrait_Path(a_nCharKind, eCHAR_IMG_TYPE.LARGE); }

	/// <summary>
	/// Puts the kind's portrait on the object: its animated (spine) portrait when a_bSpine and the
	/// kind has one, else the picture.
	/// </summary>
	public void Set_Portrait(G_ID a_eFormID, int a_nCreateID, ref GameObject a_kTarget, int a_nCharKind, eCHAR_IMG_TYPE a_eType, int a_nLayer, bool a_bSpine = false, SpineObjectImporter.SpineOption a_kOption = null, string a_strShaderName = "")
	{
		// A null target is ignored, so no spine image or texture is set.
		if (a_kTarget == null)
			return;
		// Asking for the SPINE type gives the spine path, since GetPortraitSize maps SPINE to
		// itself. An empty path means the picture route is used instead.
		string strSpine = a_bSpine ? Get_Portrait_Path(a_nCharKind, eCHAR_IMG_TYPE.SPINE) : string.Empty;
		if (!string.IsNullOrEmpty(strSpine))
		{
			// The object's current local scale (x, y) is passed as the spine image's size.
			Vector3 vSize = a_kTarget.transform.localScale;
			// A null option is replaced by a default SpineOption, so the importer always receives
			// one.
			SpineObjectImporter.SetSpineImage(a_eFormID, a_nCreateID, ref a_kTarget, strSpine, a_kOption ?? new SpineObjectImporter.SpineOption(), a_strShaderName, new Vector2(vSize.x, vSize.y), a_nLayer);
			return;
		}
		Renderer renderer = a_kTarget.GetComponent<Renderer>();
		// The texture is set only when the object has a renderer with a material. The layer below
		// is set in every non-spine case.
		if (renderer != null && renderer.material != null)
			renderer.material.mainTexture = Get_Portrait(a_nCharKind, a_eType);
		a_kTarget.layer = a_nLayer;
	}

	public void Set_Portrait(G_ID a_eFormID, int a_nCreateID, ref UITexture a_kTarget, int a_nCharKind, eCHAR_IMG_TYPE a_eType, int a_nLayer, bool a_bSpine = false, SpineObjectImporter.SpineOption a_kOption = null, string a_strShaderName = "")
	{
		if (a_kTarget == null)
			return;
		string strSpine = a_bSpine ? Get_Portrait_Path(a_nCharKind, eCHAR_IMG_TYPE.SPINE) : string.Empty;
		if (!string.IsNullOrEmpty(strSpine))
		{
			// The UITexture cannot be passed by ref as a GameObject, so its GameObject is copied
			// to a local. Whatever SetSpineImage does to that local never reaches a_kTarget.
			GameObject target = a_kTarget.gameObject;
			// For a UITexture, the widget's width and height give the spine size, not its
			// transform scale.
			SpineObjectImporter.SetSpineImage(a_eFormID, a_nCreateID, ref target, strSpine, a_kOption ?? new SpineObjectImporter.SpineOption(), a_strShaderName, new Vector2(a_kTarget.width, a_kTarget.height), a_nLayer);
			return;
		}
		a_kTarget.mainTexture = Get_Portrait(a_nCharKind, a_eType);
		a_kTarget.gameObject.layer = a_nLayer;
	}

	public void Set_Portrait(ref UITexture a_kTarget, int a_nCharKind, eCHAR_IMG_TYPE a_eType, int a_nLayer, bool a_bSpine = false, SpineObjectImporter.SpineOption a_kOption = null, string a_strShaderName = "")
	{
		// Used when there is no owning form: it forwards with G_ID.NONE and create id 0.
		Set_Portrait(G_ID.NONE, 0, ref a_kTarget, a_nCharKind, a_eType, a_nLayer, a_bSpine, a_kOption, a_strShaderName);
	}

	public void Set_Portrait(ref DrawTexture a_kTarget, int a_nCharKind, eCHAR_IMG_TYPE a_eType, int a_nLayer, bool a_bSpine = false, SpineObjectImporter.SpineOption a_kOption = null, string a_strShaderName = "")
	{
		if (a_kTarget == null)
			return;
		string strSpine = a_bSpine ? Get_Portrait_Path(a_nCharKind, eCHAR_IMG_TYPE.SPINE) : string.Empty;
		if (!string.IsNullOrEmpty(strSpine))
		{
			GameObject target = a_kTarget.gameObject;
			// A DrawTexture is sized by its local scale, like the GameObject overload, and always
			// uses G_ID.NONE with create id 0.
			Vector3 vSize = target.transform.localScale;
			SpineObjectImporter.SetSpineImage(G_ID.NONE, 0, ref target, strSpine, a_kOption ?? new SpineObjectImporter.SpineOption(), a_strShaderName, new Vector2(vSize.x, vSize.y), a_nLayer);
			return;
		}
		// The non-spine route uses DrawTexture.SetTexture rather than setting a material, then
		// moves the object to the requested layer.
		a_kTarget.SetTexture(Get_Portrait(a_nCharKind, a_eType));
		a_kTarget.gameObject.layer = a_nLayer;
	}
	#endregion
}
