/*
 * Static helpers that read a general's data by id from the NrCharacterManager singleton and turn
 * it into values a screen can show: portraits, image keys, grade stars, experience percentages and
 * formatted stats. Most lookups first resolve the id to a character kind and then ask
 * NrCharKindInfoManager, so both singletons must be loaded before these are called. Battle-slot
 * helpers place generals on a 3x3 grid and rotate positions by 90 degrees, and Send_PosType builds
 * and sends a GS_GENERAL_GOTO_REQ packet using an empty slot. The territory, training and building
 * calculators combine general stats with COMMON_CONSTANT values and buff lookups into integer
 * bonuses or multiplicative time factors. No state is held between calls; each call reads the
 * managers again.
 */
using System;
using UnityEngine;

public static class Common_General
{
	/// <summary>
	/// The marks GetTextureKey_Ability draws for a general's potential: a star, or its empty place.
	/// </summary>
	public static class ePOTENTIAL_TYPE
	{
		/// <summary>
		/// Matches the default branch of GetTextureKey_Ability, so -1 yields the empty-place key
		/// rather than a star.
		/// </summary>
		public const int NONE = -1;
		/// <summary>
		/// Matches case 2 of GetTextureKey_Ability.
		/// </summary>
		public const int POWER = 2;
	}

	/// <summary>
	/// Returns the general keys for a placement type; for the battle type the keys are reordered
	/// into a 6-entry array indexed by each general's index position.
	/// </summary>
	public static long[] Get_GeneralID(Protocol.Plugin.Define.eGENERAL_POSTYPE a_ePosType)
	{
		long[] a_lMyGeneralList = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)a_ePosType);
		
		if (a_ePosType == Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED)
		{
			// Fixed at 6 entries indexed by GetGeneralIndexPos, so every battle general's index
			// position must be 0 to 5 or the write throws IndexOutOfRangeException. Slots no
			// general claims stay 0, and if two generals report the same index the later one in
			// key order overwrites the earlier.
			long[] tempList = new long[6];

			for (int i = 0; i < a_lMyGeneralList.Length; ++i)
			{
				short battlepos = NrTSingleton<NrCharacterManager>.Instance.GetGeneralIndexPos((long)a_lMyGeneralList[i]);
				tempList[battlepos] = a_lMyGeneralList[i];
			}
			a_lMyGeneralList = tempList;
		}

		return a_lMyGeneralList;
	}

	/// <summary>
	/// Builds a 9-entry array of battle generals indexed by rotated grid position, with 0 for empty
	/// cells. Battle positions must be 0 to 8, since they feed the 3x3 rotation and index the
	/// array.
	/// </summary>
	public static long[] Get_GeneralID_BattlePos()
	{
		long[] posListOrigin = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED);
		long[] posList = new long[9];

		for (int i = 0; i < posListOrigin.Length; ++i)
		{
			short battlePosOrigin = NrTSingleton<NrCharacterManager>.Instance.GetGeneralBattlePos(posListOrigin[i]);
			// Example: a general at battle position 1 (row 0, column 1) is stored at index 5 of
			// the result.
			int battlePosNew = Convert_BattlePos_90degree(battlePosOrigin);
			posList[battlePosNew] = posListOrigin[i];
		}
		posListOrigin = posList;

		return posListOrigin;
	}

	/// <summary>
	/// Scans the battle generals in key order and returns the first whose battle position equals
	/// the argument, or 0 when none does. The general returned by GetGeneral is not null-checked
	/// before GetBattlePos is called.
	/// </summary>
	public static long Get_GeneralID_From_BattlePos(long a_lBattlePos)
	{
		long[] generals = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED);
		for (int i = 0; i < generals.Length; ++i)
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generals[i]);
			if (general.GetBattlePos() != a_lBattlePos) continue;
			return generals[i];
		}
		return 0;
	}

	/// <summary>
	/// Same scan as Get_GeneralID_From_BattlePos but returns the index position. The fallback 0 is
	/// also a real index, so callers cannot tell "no general" from a general at index 0.
	/// </summary>
	public static short Get_General_Index_From_BattlePos(long a_lBattlePos)
	{
		long[] generals = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED);
		for (int i = 0; i < generals.Length; ++i)
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generals[i]);
			if (general.GetBattlePos() != a_lBattlePos) continue;
			return general.GetIndexPos();
		}
		return 0;
	}

	/// <summary>
	/// Reverse of the previous lookup: finds the battle general with the given index position and
	/// returns its battle position. As there, the 0 fallback is indistinguishable from a real
	/// position 0.
	/// </summary>
	public static short Get_General_BattlePos_From_Index(long a_lIndexPos)
	{
		long[] generals = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED);
		for (int i = 0; i < generals.Length; ++i)
		{
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generals[i]);
			if (general.GetIndexPos() != a_lIndexPos) continue;
			return general.GetBattlePos();
		}
		return 0;
	}

	/// <summary>
	/// Rotates a 3x3 grid position: row = pos / 3 and column = pos % 3, and the result is (2 - row)
	/// + column * 3. Example: pos 5 is row 1, column 2, giving 1 + 6 = 7; pos 0 gives 2.
	/// Convert_BattlePos_90degree_To_Normal undoes it.
	/// </summary>
	public static short Convert_BattlePos_90degree(short a_shBattlePos)
	{
		int shInverseBattlePos = 2;

		shInverseBattlePos -= (int)(a_shBattlePos / 3);

		int shRetBattlePos = shInverseBattlePos + ((a_shBattlePos % 3) * 3);

		return (short)shRetBattlePos;
	}

	/// <summary>
	/// Inverse rotation: 6 + pos / 3 - (pos % 3) * 3. Example: 7 gives 6 + 2 - 3 = 5, and 2 gives 6
	/// + 0 - 6 = 0, restoring the inputs of the forward rotation.
	/// </summary>
	public static short Convert_BattlePos_90degree_To_Normal(short a_shBattlePos)
	{
		int shInverseBattlePos = 6;

		shInverseBattlePos += (int)(a_shBattlePos / 3);

		int shRetBattlePos = shInverseBattlePos - ((a_shBattlePos % 3) * 3);

		return (short)shRetBattlePos;
	}

	/// <summary>
	/// Finds the lowest unrotated grid position not taken by a battle general. Unlike
	/// Get_GeneralID_BattlePos, positions are used as stored, with no rotation, and each must be 0
	/// to 8.
	/// </summary>
	public static short Get_Empty_BattlePos()
	{
		long[] posListOrigin = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED);
		long[] posList = new long[9];

		for (short i = 0; i < posListOrigin.Length; ++i)
		{
			short battlePosOrigin = NrTSingleton<NrCharacterManager>.Instance.GetGeneralBattlePos(posListOrigin[i]);
			posList[battlePosOrigin] = posListOrigin[i];
		}

		for (int i = 0; i < posList.Length; ++i)
		{
			// A cell counts as free when its stored id is 0 or negative; the loop returns the
			// first such index, and -1 follows only when all nine cells hold positive ids.
			if ((long)posList[i] <= 0)
			{
				return (short)i;
			}
		}

		// 빈칸이 없다.
		return (short)(-1);
	}

	public static bool Is_Level_Max(int a_nLevel)
	{
		// A level at or above the table constant counts as maximum. The experience helpers pass
		// level + 1, so for a constant of 50 a general at level 49 already reports full progress.
		if (a_nLevel >= COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_8)) return true;
		return false;
	}

	public static string Get_Name(long a_lGeneralID)
	{
		return NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(a_lGeneralID);
	}

	public static bool Is_Grade_Max(int a_nGrade)
	{
		// Grade 3 or higher counts as maximum; Get_Grade_Exp_Percent and
		// Get_Grade_Exp_Percent_String repeat this test with the literal 3 rather than calling
		// here.
		if (a_nGrade >= 3) return true;
		return false;
	}

	public static Texture2D Get_Portrait_Small(long a_lGeneralID)
	{
		// Each portrait and portrait-path helper converts the general id to its character kind and
		// passes that kind to the matching NrCharKindInfoManager call; only the size and return
		// type differ.
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small((int)nCharKindID);
	}

	public static Texture2D Get_Portrait_Middle(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Middle((int)nCharKindID);
	}

	public static Texture2D Get_Portrait_Large(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large((int)nCharKindID);
	}

	public static string Get_Portrait_Small_Path(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small_Path((int)nCharKindID);
	}

	public static string Get_Portrait_Middle_Path(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Middle_Path((int)nCharKindID);
	}

	public static string Get_Portrait_Large_Path(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large_Path((int)nCharKindID);
	}

	public static int Get_CharKind(long a_lGeneralID)
	{
		return NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
	}

	// 무기
	public static eCHAR_WEAPON_TYPE Get_Weapon(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Weapon(nCharKindID);
	}

	public static string Get_WeaponImgKey(long a_lGeneralID)
	{
		// Resolves the id to a weapon type through the character kind, then maps that type to an
		// image key with the overload below.
		eCHAR_WEAPON_TYPE weaponType = Get_Weapon(a_lGeneralID);
		return Get_WeaponImgKey(weaponType);
	}

	public static string Get_WeaponImgKey(eCHAR_WEAPON_TYPE weponType)
	{
		string texture = string.Empty;
		// Only the four listed weapon types produce a key; any other value returns an empty
		// string.
		switch (weponType)
		{
			case eCHAR_WEAPON_TYPE.eCHAR_WEAPON_TYPE_SWORD: texture = "Win_I_SwordBG"; break;
			case eCHAR_WEAPON_TYPE.eCHAR_WEAPON_TYPE_SPEAR: texture = "Win_I_SpearBG"; break;
			case eCHAR_WEAPON_TYPE.eCHAR_WEAPON_TYPE_ARCHER: texture = "Win_I_BowBG"; break;
			case eCHAR_WEAPON_TYPE.eCHAR_WEAPON_TYPE_FAN: texture = "Win_I_FanBG"; break;
		}
		return texture;
	}

	public static UIBaseInfoLoder GetSkillIconTexture(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetSkillIconTexture(nCharKindID);
	}

	public static string GetSkillName(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetSkillName(nCharKindID);
	}

	public static string GetSkillTooltip(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetSkillTooltip(nCharKindID);
	}

	public static string GetSkillRangeIcon(long a_lGeneralID)
	{
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		return NrTSingleton<NrCharKindInfoManager>.Instance.GetSkillRangeIcon(nCharKindID);
	}


	// 텍스쳐 키값 얻어오기.
	// 등급 이미지
	public static string GetGradeImgKey(long a_lGeneralID)
	{
		// Grade comes from the character manager and the key mapping is delegated to
		// Plugin_Common; the _L and _XL variants differ only in which Plugin_Common mapping they
		// call.
		int _Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Plugin_Common.GetGradeImgKey_ByGrade(_Grade);
	}

	// 등급 이미지 L
	public static string GetGradeImgKey_L(long a_lGeneralID)
	{
		int _Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Plugin_Common.GetGradeImgKey_L_ByGrade(_Grade);
	}

	// 등급 이미지 XL
	public static string GetGradeImgKey_XL(long a_lGeneralID)
	{
		int _Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Plugin_Common.GetGradeImgKey_XL_ByGrade(_Grade);
	}

	// 등급 프레임.
	public static string GetGradeFrameImgKey_ByGrade(int _Grade)
	{
		string frame = string.Empty;
		// Grade C and B each have their own frame key while A and S share one; any grade outside
		// these four cases returns an empty string.
		switch ((Protocol.Plugin.Define.eGENERAL_GRADE)_Grade)
		{
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_C: frame = "js_frame_bc"; break;
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_B: frame = "js_frame_a"; break;
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_A:
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_S: frame = "js_frame_s"; break;
		}
		return frame;
	}

	public static string GetGradeFrameLineImgKey_ByGrade(int _Grade)
	{
		string frame = string.Empty;
		// Separator-line counterpart of the frame mapping, with the same grade grouping and the
		// same empty result for unknown grades.
		switch ((Protocol.Plugin.Define.eGENERAL_GRADE)_Grade)
		{
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_C: frame = "js_sep_bc"; break;
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_B: frame = "js_sep_a"; break;
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_A:
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_S: frame = "js_sep_s"; break;
		}
		return frame;
	}

	public static string GetGradeFrameImgKey(long a_lGeneralID)
	{
		int _Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return GetGradeFrameImgKey_ByGrade(_Grade);
	}

	public static string GetGradeFontColor_ByGrade(int _Grade)
	{
		string color = string.Empty;
		// Colors come from CTextParser by text-color code; A and S share a code, and unknown
		// grades return an empty string.
		switch ((Protocol.Plugin.Define.eGENERAL_GRADE)_Grade)
		{
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_C: color = NrTSingleton<CTextParser>.Instance.GetTextColor("1102"); break;
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_B: color = NrTSingleton<CTextParser>.Instance.GetTextColor("1103"); break;
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_A:
			case Protocol.Plugin.Define.eGENERAL_GRADE.eGENERAL_GRADE_S: color = NrTSingleton<CTextParser>.Instance.GetTextColor("1214"); break;
		}
		return color;
	}

	public static string GetGradeFontColor(long a_lGeneralID)
	{
		int _Grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return GetGradeFontColor_ByGrade(_Grade);
	}

	public static string Get_Exp_String(long a_lGeneralID)
	{
		// Raw experience from the character manager, formatted by Plugin_Common.Number_Format.
		return (Plugin_Common.Number_Format(NrTSingleton<NrCharacterManager>.Instance.GetExp(a_lGeneralID)));
	}

	private static long Get_Base_Exp(long a_lGeneralID, int a_nLevel)
	{
		// The character kind is fixed at 0, so the level table is read the same way for every
		// general and the id parameter does not change the result.
		int charKind = 0;
		
		return (long)NrTSingleton<NrLevelMgr>.Instance.GetExp(a_nLevel, charKind);
	}

	public static float Get_Exp_Percent(long a_lGeneralID)
	{
		// Progress within the general's current level, computed from its stored level and
		// experience.
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		long lExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(a_lGeneralID);

		return Get_Exp_Percent(a_lGeneralID, nLevel, lExp);
	}

	public static float Get_Exp_Percent(long a_lGeneralID, long a_lAddEXP)
	{
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		long lExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(a_lGeneralID);

		// GetAddLevel receives the current level, the experience after adding a_lAddEXP and the
		// grade cast to byte; the levels it returns are added so the bar previews where the extra
		// experience would land.
		int nAddLevel = NrTSingleton<NrLevelMgr>.Instance.GetAddLevel(nLevel, (lExp + a_lAddEXP), (byte)nGrade);

		return Get_Exp_Percent(a_lGeneralID, nLevel + nAddLevel, lExp + a_lAddEXP);
	}

	public static float Get_Exp_Percent(long a_lGeneralID, int a_nLevel, long a_lExp)
	{
		// Checked before any table lookup so that a general one level below the cap shows a full
		// bar instead of reading the table at the capped level.
		if (Is_Level_Max(a_nLevel + 1))
			return 1.0f;

		// Progress is measured between the experience threshold of the current level and that of
		// the next; Get_Percent turns the three numbers into a 0 to 1 fraction.
		long baseExp = Get_Base_Exp(a_lGeneralID, a_nLevel);
		long nextExp = Get_Base_Exp(a_lGeneralID, a_nLevel + 1);

		return Get_Percent(a_lExp, baseExp, nextExp);
	}

	public static string Get_Exp_Percent_String(long a_lGeneralID)
	{
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		long lExp = NrTSingleton<NrCharacterManager>.Instance.GetExp(a_lGeneralID);

		return Get_Exp_Percent_String(a_lGeneralID, nLevel, lExp);
	}

	public static string Get_Exp_Percent_String(long a_lGeneralID, int a_nLevel, long a_lExp)
	{
		if (Is_Level_Max(a_nLevel + 1))
		{
			// At the cap a table text is shown in place of a percentage.
			return NrTSingleton<TableText>.Instance.GetTextByInterface("1408");
		}
		else
		{
			// The fraction is multiplied by 100 and truncated, so 0.257 shows as "25%" and a value
			// just under 1 never shows "100%".
			int nPercent = (int)(Get_Exp_Percent(a_lGeneralID, a_nLevel, a_lExp) * 100.0f);
			return string.Format("{0}%", nPercent);
		}
	}

	public static float Get_Percent(long a_lExp, long a_lBaseExp, long a_lNextExp)
	{
		// Example: exp 150, base 100, next 300 gives a span of 200 and progress 50, so 0.25.
		long longMaxValue = a_lNextExp - a_lBaseExp;
		long longValue = a_lExp - a_lBaseExp;

		float fPercent = 0.0f;

		// Returns 0 when experience is at or below the base or when the next threshold is not
		// above the base, which also prevents dividing by zero; results above 1 are clamped.
		if (0 < longValue && 0 < longMaxValue)
		{
			fPercent = (float)longValue / (float)longMaxValue;

			if (fPercent > 1.0f)
				fPercent = 1.0f;

			if (fPercent < 0.0f)
				fPercent = 0.0f;
		}

		return fPercent;
	}

	public static string Get_Grade_Exp_String(long a_lGeneralID)
	{
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);

		// At the maximum grade a table text is returned instead of numbers.
		if (Is_Grade_Max(nGrade))
		{
			return NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
		}
		else
		{
			// Both figures are relative to the current grade's threshold. Example: thresholds 1000
			// and 3000 with grade experience 1800 give "800 / 2000" after Number_Format.
			string strCur = (Plugin_Common.Number_Format(NrTSingleton<NrCharacterManager>.Instance.GetGradeExp(a_lGeneralID) - Get_Base_Grade_Exp(a_lGeneralID, nGrade)));
			string strNext = (Plugin_Common.Number_Format(Get_Base_Grade_Exp(a_lGeneralID, nGrade + 1) - Get_Base_Grade_Exp(a_lGeneralID, nGrade)));
			return string.Format("{0} / {1}", strCur, strNext);
		}
	}

	public static long Get_Base_Grade_Exp(long a_lGeneralID, int a_nGrade)
	{
		// Grade thresholds depend on the general's character kind, unlike the level thresholds,
		// which use kind 0.
		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);

		return NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralGradeExp(nCharKindID, a_nGrade);
	}

	public static float Get_Grade_Exp_Percent(long a_lGeneralID)
	{
		// Same computation with no extra experience added.
		return Get_Grade_Exp_Percent(a_lGeneralID, 0);
	}

	public static float Get_Grade_Exp_Percent(long a_lGeneralID, long a_lAddEXP)
	{
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		long lExp = NrTSingleton<NrCharacterManager>.Instance.GetGradeExp(a_lGeneralID);

		int nCharKindID = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(a_lGeneralID);
		// The value returned by GetGeneralLearnLimit_by_after_class, given the current grade and
		// the combined experience, is passed on below as the grade itself rather than added to the
		// current grade.
		int nAddGrade = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralLearnLimit_by_after_class(nCharKindID, lExp + a_lAddEXP, nGrade);

		return Get_Grade_Exp_Percent(a_lGeneralID, nAddGrade, lExp + a_lAddEXP);
	}

	public static float Get_Grade_Exp_Percent(long a_lGeneralID, int a_nGrade, long a_lExp)
	{
		// Grade 3 or higher reports a full bar before any threshold lookup.
		if (a_nGrade >= 3)
			return 1.0f;

		long baseExp = Get_Base_Grade_Exp(a_lGeneralID, a_nGrade);
		long nextExp = Get_Base_Grade_Exp(a_lGeneralID, a_nGrade + 1);

		// Same interpolation as levels, with grade thresholds from Get_Base_Grade_Exp.
		return Get_Percent(a_lExp, baseExp, nextExp);
	}

	public static string Get_Grade_Exp_Percent_String(long a_lGeneralID)
	{
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		long lExp = NrTSingleton<NrCharacterManager>.Instance.GetGradeExp(a_lGeneralID);

		return Get_Grade_Exp_Percent_String(a_lGeneralID, nGrade, lExp);
	}

	public static string Get_Grade_Exp_Percent_String(long a_lGeneralID, int a_nGrade, long a_lExp)
	{
		if (a_nGrade >= 3)
		{
			// At the maximum grade the same table text as Get_Grade_Exp_String is returned.
			return NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
		}
		else
		{
			// Truncated like the level version, so 0.999 shows "99%".
			int nPercent = (int)(Get_Grade_Exp_Percent(a_lGeneralID, a_nGrade, a_lExp) * 100.0f);
			return string.Format("{0}%", nPercent);
		}
	}

	public static float Get_CMD(long a_lGeneralID)
	{
		// The one-argument stat getters read the general's current grade and pass Type 0; the
		// overload taking an explicit grade passes Type 1. The STR, INT and POL getters below
		// follow the same pattern.
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);

		return Get_CMD(a_lGeneralID, nGrade, 0);
	}

	public static float Get_CMD(long a_lGeneralID, int a_nGrade)
	{
		return Get_CMD(a_lGeneralID, a_nGrade, 1);
	}

	static private float Get_CMD(long a_lGeneralID, int a_nGrade, int Type)
	{
		// Converted to float here; the *_String wrappers format that float through Number_Format.
		return (float)(NrTSingleton<NrCharacterManager>.Instance.GetGeneralCMD(a_lGeneralID, a_nGrade, Type));
	}

	public static string Get_CMD_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_CMD(a_lGeneralID)));
	}

	public static float Get_STR(long a_lGeneralID)
	{
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Get_STR(a_lGeneralID, nGrade, 0);
	}

	public static float Get_STR(long a_lGeneralID, int a_nGrade)
	{
		return Get_STR(a_lGeneralID, a_nGrade, 1);
	}

	static private float Get_STR(long a_lGeneralID, int a_nGrade, int Type)
	{
		return (float)(NrTSingleton<NrCharacterManager>.Instance.GetGeneralSTR(a_lGeneralID, a_nGrade, Type));
	}

	public static string Get_STR_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_STR(a_lGeneralID)));
	}

	public static float Get_INT(long a_lGeneralID)
	{
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Get_INT(a_lGeneralID, nGrade, 0);
	}

	public static float Get_INT(long a_lGeneralID, int a_nGrade)
	{
		return Get_INT(a_lGeneralID, a_nGrade, 1);
	}

	static private float Get_INT(long a_lGeneralID, int a_nGrade, int Type)
	{
		return (float)(NrTSingleton<NrCharacterManager>.Instance.GetGeneralINT(a_lGeneralID, a_nGrade, Type));
	}

	public static string Get_INT_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_INT(a_lGeneralID)));
	}

	public static float Get_POL(long a_lGeneralID)
	{
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Get_POL(a_lGeneralID, nGrade, 0);
	}

	public static float Get_POL(long a_lGeneralID, int a_nGrade)
	{
		return Get_POL(a_lGeneralID, a_nGrade, 1);
	}

	static private float Get_POL(long a_lGeneralID, int a_nGrade, int Type)
	{
		return (float)(NrTSingleton<NrCharacterManager>.Instance.GetGeneralPOL(a_lGeneralID, a_nGrade, Type));
	}

	public static string Get_POL_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_POL(a_lGeneralID)));
	}

	public static int Get_HP(long a_lGeneralID)
	{
		// HP, defense and magic defense read both level and grade, while the damage getters read
		// only the level; the same Type 0 and Type 1 split applies.
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);

		return Get_HP(a_lGeneralID, nLevel, nGrade, 0);
	}

	public static int Get_HP(long a_lGeneralID, int a_nLevel, int a_nGrade)
	{
		return Get_HP(a_lGeneralID, a_nLevel, a_nGrade, 1);
	}

	static private int Get_HP(long a_lGeneralID, int a_nLevel, int a_nGrade, int Type)
	{
		return (NrTSingleton<NrCharacterManager>.Instance.GetGeneralHP(a_lGeneralID, a_nLevel, a_nGrade, Type));
	}

	public static string Get_HP_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_HP(a_lGeneralID)));
	}

	public static int Get_MinDamage(long a_lGeneralID)
	{
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		return Get_MinDamage(a_lGeneralID, nLevel, 0);
	}

	public static int Get_MinDamage(long a_lGeneralID, int a_nLevel)
	{
		return Get_MinDamage(a_lGeneralID, a_nLevel, 1);
	}

	static private int Get_MinDamage(long a_lGeneralID, int a_nLevel, int Type)
	{
		return (NrTSingleton<NrCharacterManager>.Instance.GetGeneralMinDamage(a_lGeneralID, a_nLevel, Type));
	}

	public static string Get_MinDamage_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_MinDamage(a_lGeneralID)));
	}

	public static int Get_MaxDamage(long a_lGeneralID)
	{
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		return Get_MaxDamage(a_lGeneralID, nLevel, 0);
	}

	public static int Get_MaxDamage(long a_lGeneralID, int a_nLevel)
	{
		return Get_MaxDamage(a_lGeneralID, a_nLevel, 1);
	}

	static private int Get_MaxDamage(long a_lGeneralID, int a_nLevel, int Type)
	{
		return (NrTSingleton<NrCharacterManager>.Instance.GetGeneralMaxDamage(a_lGeneralID, a_nLevel, Type));
	}

	public static string Get_MaxDamage_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_MaxDamage(a_lGeneralID)));
	}

	public static int Get_Defense(long a_lGeneralID)
	{
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Get_Defense(a_lGeneralID, nLevel, nGrade, 0);
	}

	public static int Get_Defense(long a_lGeneralID, int a_nLevel, int a_nGrade)
	{
		return Get_Defense(a_lGeneralID, a_nLevel, a_nGrade, 1);
	}

	static private int Get_Defense(long a_lGeneralID, int a_nLevel, int a_nGrade, int Type)
	{
		return (NrTSingleton<NrCharacterManager>.Instance.GetGeneralDefense(a_lGeneralID, a_nLevel, a_nGrade, Type));
	}

	public static string Get_Defense_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_Defense(a_lGeneralID)));
	}

	public static int Get_Magic_Defense(long a_lGeneralID)
	{
		int nLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(a_lGeneralID);
		int nGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(a_lGeneralID);
		return Get_Magic_Defense(a_lGeneralID, nLevel, nGrade, 0);
	}

	public static int Get_Magic_Defense(long a_lGeneralID, int a_nLevel, int a_nGrade)
	{
		return Get_Magic_Defense(a_lGeneralID, a_nLevel, a_nGrade, 1);
	}

	static private int Get_Magic_Defense(long a_lGeneralID, int a_nLevel, int a_nGrade, int Type)
	{
		return (NrTSingleton<NrCharacterManager>.Instance.GetGeneralMagicDefense(a_lGeneralID, a_nLevel, a_nGrade, Type));
	}

	public static string Get_Magic_Defense_String(long a_lGeneralID)
	{
		return (Plugin_Common.Number_Format(Get_Magic_Defense(a_lGeneralID)));
	}

	// 배치 장수 목록을 뛰운다.
	public static void Select_List(Protocol.Plugin.Define.eGENERAL_POSTYPE a_eType, Action<long> a_deDelegate)
	{
		// Gathers every general key for the placement type and opens the selection list with them
		// and no item.
		long[] allGeneralID = NrTSingleton<NrCharacterManager>.Instance.GetGeneralKey((int)a_eType);
		Select_List(allGeneralID, a_deDelegate);
	}

	public static void Select_List(long[] a_laGeneralID, Action<long> a_deDelegate)
	{
		// Forwards with a null item, so the dialog receives only ids and the callback.
		Select_List(a_laGeneralID, a_deDelegate, null);
	}

	public static void Select_List(long[] a_laGeneralID, Action<long> a_deDelegate, Plugin_Item.GameItem a_cItem)
	{
		// The loaded form is cast with "as", so if LoadForm returns a different form type the next
		// line throws NullReferenceException.
		Common_GeneralList_Dlg GeneralList_Dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.eWINDOW_COM_GENERAL_LIST) as Common_GeneralList_Dlg;
		GeneralList_Dlg.Set_GeneralSelect(a_laGeneralID, a_deDelegate, a_cItem);
	}

	// 배치 상태 보낸다.
	public static void Send_PosType(long a_lGeneralID, Protocol.Plugin.Define.eGENERAL_POSTYPE a_ePosType)
	{
		Send_PosType(a_lGeneralID, a_ePosType, -1);
	}

	public static void Send_PosType(long a_lGeneralID, Protocol.Plugin.Define.eGENERAL_POSTYPE a_ePosType, short a_shPosIndex)
	{
		// Stays -1 for every placement type except the battle type.
		short shBattlePos = -1;

		switch (a_ePosType)
		{
			case Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_BATTLE_USED:
				// For the battle type the first free grid cell is chosen here; when the grid is
				// full this is -1 and the request is still sent with that value.
				shBattlePos = Get_Empty_BattlePos();
				break;

			case Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_READY:
				break;

			case Protocol.Plugin.Define.eGENERAL_POSTYPE.eGPT_RESERVE_DEAD:
				break;

			// Any placement type other than the three listed returns without building or sending a
			// packet.
			default:
				return;
		}

		PROTOCOL.GS_GENERAL_GOTO_REQ reqInfo = new PROTOCOL.GS_GENERAL_GOTO_REQ();

		reqInfo.m_lGeneralID = a_lGeneralID;
		reqInfo.m_byType = (byte)a_ePosType;
		reqInfo.m_shBattlePos = shBattlePos;
		// Defaults to -1 when the caller used the two-argument overload.
		reqInfo.m_shPosIndex = a_shPosIndex;

		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_GOTO_REQ, reqInfo);

		// Logging of the sent fields happens only for users whose debug auth level matches
		// ENUM_USER_TYPE.Bug, and only after the packet has been sent.
		if (NrDebugInspector.IsAuthLevel((ushort)ENUM_USER_TYPE.Bug))
		{
			Debug.Log("--- Common_General.cs -- GS_GENERAL_GOTO_REQ -- m_lGeneralID -- " + reqInfo.m_lGeneralID + " -- " + System.Environment.TickCount);
			Debug.Log("--- Common_General.cs -- GS_GENERAL_GOTO_REQ -- m_byType -- " + reqInfo.m_byType + " -- " + System.Environment.TickCount);
			Debug.Log("--- Common_General.cs -- GS_GENERAL_GOTO_REQ -- m_shBattlePos -- " + reqInfo.m_shBattlePos + " -- " + System.Environment.TickCount);
		}
	}

	public static NrGeneral Get_HelpGeneral()
	{
		return null;
	}

	/// <summary>
	/// 기존 Common_General.GetGeneralStar로 사용되던 기능 유닛화.
	/// </summary>
	public static string GetTextureKey_Ability(int _ability)
	{
		// Ability indexes 0 to 3 pick star keys; any other value, including ePOTENTIAL_TYPE.NONE,
		// falls through to the empty-place key.
		switch (_ability)
		{
			case 0: return "Win_I_StarBronze";
			case 1: return "Win_I_StarSilver";
			case 2: return "Win_I_Star";
			case 3: return "Win_I_Star2";
		}
		return "Win_I_StarBG";
	}

	/// <summary>
	/// 베이스 배경
	/// </summary>
	public static string GetTextureBGKey_Ability(int _ability)
	{
		switch (_ability)
		{
			// Case 0 and the default share this key, so index 0 and any unknown index draw the
			// same background.
			case 0: return "img_GradeBorder4"; // 완장
			case 1: return "img_GradeBorder3"; // 동
			case 2: return "img_GradeBorder2"; // 은
			case 3: return "img_GradeBorder1"; // 금
		}

		return "img_GradeBorder4";
	}

	/// <summary>
	/// Get_GeneralStar 대체용 별 이미지 자원 로드
	/// </summary>
	public static UIBaseInfoLoder GetTexture_Ability(int _ability)
	{
		// The key from GetTextureKey_Ability is looked up in the UI image dictionary, so the index
		// rules are the same.
		string texture = GetTextureKey_Ability(_ability);

		return NrTSingleton<UnityForms.UIImageInfoManager>.Instance.FindUIImageDictionary(texture);
	}	
	/// <param name="grade">무장 등급</param>
	public static Protocol.Plugin.Define.eGeneralAbility GetGeneralAbility(int grade)
	{
		// 0 ~ 10 동
		if (grade <= 10)
		{
			return Protocol.Plugin.Define.eGeneralAbility.eGeneralAbility_Cooper;
		}
		// 11 ~ 20 은
		else if(11 <= grade && grade <= 20)
		{
			return Protocol.Plugin.Define.eGeneralAbility.eGeneralAbility_Silver;
		}
		// 21 ~ 30 금
		else if(21 <= grade && grade <= 30)
		{
			return Protocol.Plugin.Define.eGeneralAbility.eGeneralAbility_Gold;
		}
		//31 ~ 39 황
		else if (31 <= grade && grade <= 39)
		{
			return Protocol.Plugin.Define.eGeneralAbility.eGeneralAbility_Des_Gold;
		}
		
		// Grades above 39 fall through every range and get -1 cast to the enum; grades at or below
		// 10, negatives included, take the first tier.
		return (Protocol.Plugin.Define.eGeneralAbility)(-1);
	}

	/// <summary>
	/// Get_Portrait와 같은 기능으로 제작되었습니다.(무장 부대원 초상화는 각세력당 1맨팔려 정해져있습니다.)
	/// </summary>
	public static Texture2D GetNationGeneralPortrait(int country)
	{
		Protocol.Plugin.Define.eCOUNTRY nation = Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_NEUTRALITY;
		// Only the three listed country values are mapped; every other integer stays neutral and,
		// in the overload below, gets character kind 0.
		if (country == (int)Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU)
		{
            nation = Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU;
		}
		else if (country == (int)Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI)
		{
            nation = Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI;
		}
		else if (country == (int)Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WU)
		{
            nation = Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WU;
		}

		return GetNationGeneralPortrait(nation);
	}

	/// <summary>
	/// 각 진영당 1명에 패전입관이 배포 함.
	/// </summary>
    public static Texture2D GetNationGeneralPortrait(Protocol.Plugin.Define.eCOUNTRY country)
	{
		// Defaults the image size to the middle portrait.
		return GetNationGeneralPortrait(country, eCHAR_IMG_TYPE.eCHAR_IMG_TYPE_MIDDLE);
	}
	/// <summary>
	/// 각 진영당 1명에 패전입관이 배포 함.
	/// Type에 따라 이미지 크기가 결정.
	/// </summary>
	public static Texture2D GetNationGeneralPortrait(Protocol.Plugin.Define.eCOUNTRY country, eCHAR_IMG_TYPE imgType)
	{
		// Countries other than the three in the switch, neutral included, keep kind 0 and its
		// portrait.
		int charKind = 0;

		switch (country)
		{
            case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU: // (유비)
                {
                    // Each country's portrait comes from a fixed character kind set here, not from
                    // any general the player owns.
                    charKind = 138;
                }break;
            case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WU: // (손권)
                {
                    charKind = 97;
                }break;
            case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI: // (조조)
                {
                    charKind = 65;
                }break;
        }

		return NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(charKind, imgType);
    }

	/// <summary>
	/// 입력된 무장슬롯 자리수, 무장 등급으로 GeneralStar 출력 (유닛화된 부분사용)
	/// </summary>
	public static UIBaseInfoLoder GetGeneralStar(int generalGradeIndex, int generalGrade)
	{
		UIBaseInfoLoder texture = null;

		// Slot indexes below the grade's units digit get the star for the grade's ability tier and
		// the rest get the empty mark. Example: grade 23 has digit 3 and tier 21 to 30, so slots 0
		// to 2 get that tier's star and slots 3 and up are empty.
		if (generalGradeIndex < GetGeneralUnitsDigit(generalGrade))
		{
			int generalAbility = (int)GetGeneralAbility(generalGrade);

			texture = GetTexture_Ability(generalAbility);
		}
		else
		{
			texture = GetTexture_Ability(-1);
		}
		
		return texture;

	}
	/// <summary>
	/// Same choice as GetGeneralStarKey, returning the sprite key instead of a loaded image.
	/// </summary>
	public static string GetGeneralStarSpriteName(int generalGradeIndex, int generalGrade)
	{
		string texture = null;

		if (generalGradeIndex < GetGeneralUnitsDigit(generalGrade))
		{
			int generalAbility = (int)GetGeneralAbility(generalGrade);
			texture = GetTextureKey_Ability(generalAbility);
		}
		else
		{
			texture = GetTextureKey_Ability(-1);
		}
		
		return texture;
	}
	/// <summary>
	/// 별 텍스쳐 키. (UIBaseInfoLoader)
	/// </summary>
	public static string GetGeneralStarKey(int generalGradeIndex, int generalGrade)
	{
		string texture = string.Empty;

		// A grade ending in 0, such as 20, has digit 0, so every slot gets the empty key.
		if (generalGradeIndex < GetGeneralUnitsDigit(generalGrade))
		{
			int generalAbility = (int)GetGeneralAbility(generalGrade);
			texture = GetTextureKey_Ability(generalAbility);
		}
		else
		{
			texture = GetTextureKey_Ability(-1);
		}
		
		return texture;
	}

	/// <summary>
	/// 무장 등급 배경 (UIBaseInfoLoader)
	/// </summary>
	public static string GetGeneralStarBGKey(int generalGradeIndex, int generalGrade)
	{
		string texture = string.Empty;

		// Same slot rule as the star keys but mapped through the background table; empty slots use
		// the default background, which equals the index 0 background.
		if (generalGradeIndex < GetGeneralUnitsDigit(generalGrade))
		{
			int generalAbility = (int)GetGeneralAbility(generalGrade);
			texture = GetTextureBGKey_Ability(generalAbility);
		}
		else
		{
			texture = GetTextureBGKey_Ability(-1);
		}

		return texture;
	}

	/// <summary>
	/// 별 텍스쳐 키. (Texture2D)
	/// </summary>
	public static Texture2D GetGetGeneralStarTex2D(int generalGradeIndex, int generalGrade)
	{
		// The key is resolved through AtlasMgr instead of the UI image dictionary used by
		// GetGeneralStar.
		string star_key = GetGeneralStarKey(generalGradeIndex, generalGrade);

		// 신규 atlas 관리자 Get star
		return MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(star_key);
	}

	/// <summary>
	/// 무장 등급에 따른 무장 특성 레벨 자리수 반환
	/// </summary>
	/// <param name="grade">현재 무장 등급</param>
	public static int GetGeneralUnitsDigit(int grade)
	{
		// Example: grade 23 gives 3 and grade 30 gives 0. In C# the remainder of a negative grade
		// is negative or zero, so any slot index of 0 or more compares as past the digit.
		return grade % 10;
	}

	public static int GetGeneralMaxLevelByGrade(int grade)
	{
		int generalAbility = (int)GetGeneralAbility(grade);
		int retLevel = 0;
		// Ability indexes 0 to 3 map to fixed level caps; any other index, such as the -1 tier for
		// grades above 39, returns 0.
		switch (generalAbility)
		{
			case 0: retLevel = 5; break;
			case 1: retLevel = 16; break;
			case 2: retLevel = 27; break;
			case 3: retLevel = 39; break;
		}

		return retLevel;
	}

	public static bool Is_General_Expedition(NrGeneral general)
	{
		float exp = 0.0f;
		// Grade thresholds come from the evolution table; nextExp starts equal to preExp and is
		// read from the table only while the grade's units digit is below 5.
		long preExp = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionExp(general.GetGrade());
		long nextExp = preExp;
		if(GetGeneralUnitsDigit(general.GetGrade()) < 5) nextExp = NrTSingleton<NrTableEvolutionManager>.Instance.GetNeedEvolutionNextExp(general.GetGrade());

		// The ratio of evolution experience earned past the current threshold to the threshold
		// gap. Example: thresholds 100 and 200 with evolution experience 200 give 1.0, which
		// passes the test below.
		if (GetGeneralUnitsDigit(general.GetGrade()) < 5) exp = (float)(general.GetEvolutionExp() - preExp) / (float)(nextExp - preExp);

		//서브 장수 레벨업 가능.
		if (exp >= 1f && GetGeneralUnitsDigit(general.GetGrade()) < 5)
		{
			return true;
		}
		return false;
	}
	
	public static float GetSubgeneralAddStat(NrGeneral general, int grade, int slot)
	{
		// The bonus is the sub general's stat at the given grade times a tier constant read as a
		// percentage. Slot 1 reads CMD, 2 STR, 3 INT, and 4 to 6 POL; any other slot, or a tier
		// outside 0 to 3, returns 0.
		float _addStatValue = 0.0f;
		
		// 무장 특성 레벨
		int generalAbility = (int)GetGeneralAbility(grade);
		
		// 무장 슬롯 어비리티에 맞는 수치 계산
		switch (generalAbility)
		{
			// 특성 레벨 동
			case 0:
				{
					switch (slot)
					{
						case 1: // CMD
							// The constant is divided by 100f, so an integer constant of 15
							// becomes 0.15; a CMD of 80 then adds 12.
							_addStatValue = general.Get_CMD(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_248) / 100f);
							break;
						case 2: // STR
							_addStatValue = general.Get_STR(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_248) / 100f);
							break;
						case 3: // INT
							_addStatValue = general.Get_INT(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_248) / 100f);
							break;
						case 4: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_248) / 100f);
							break;
						case 5: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_248) / 100f);
							break;
						case 6: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_248) / 100f);
							break;
					}
				}
				break;
			// 특성 레벨 은
			case 1:
				{
					switch (slot)
					{
						case 1: // CMD
							// Same slot mapping as the first tier, with the second tier's
							// constant.
							_addStatValue = general.Get_CMD(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_247) / 100f);
							break;
						case 2: // STR
							_addStatValue = general.Get_STR(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_247) / 100f);
							break;
						case 3: // INT
							_addStatValue = general.Get_INT(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_247) / 100f);
							break;
						case 4: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_247) / 100f);
							break;
						case 5: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_247) / 100f);
							break;
						case 6: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_247) / 100f);
							break;
					}
				}
				break;
			// 특성 레벨 금
			case 2:
				{
					switch (slot)
					{
						case 1: // CMD
							// Same slot mapping with the third tier's constant.
							_addStatValue = general.Get_CMD(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_246) / 100f);
							break;
						case 2: // STR
							_addStatValue = general.Get_STR(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_246) / 100f);
							break;
						case 3: // INT
							_addStatValue = general.Get_INT(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_246) / 100f);
							break;
						case 4: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_246) / 100f);
							break;
						case 5: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_246) / 100f);
							break;
						case 6: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_246) / 100f);
							break;
					}
				}
				break;
			// 특성 레벨 보라
			case 3:
				{
					switch (slot)
					{
						case 1: // CMD
							// Same slot mapping with the fourth tier's constant.
							_addStatValue = general.Get_CMD(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_245) / 100f);
							break;
						case 2: // STR
							_addStatValue = general.Get_STR(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_245) / 100f);
							break;
						case 3: // INT
							_addStatValue = general.Get_INT(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_245) / 100f);
							break;
						case 4: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_245) / 100f);
							break;
						case 5: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_245) / 100f);
							break;
						case 6: // POL
							_addStatValue = general.Get_POL(grade, 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_245) / 100f);
							break;
					}
				}
				break;
		}

		return _addStatValue;
	}

	// 무장 슬롯 능력치 계산에 사용될 String 반환
	public static string GetAddStatString(int slot)
	{
		// Slots 1 to 3 have their own labels; every other slot, including 0 and out-of-range
		// values, gets the label used for slots 4 to 6.
		switch (slot)
		{
			case 1: // CMD
				return NrTSingleton<TableText>.Instance.GetTextByInterface("390");
			case 2: // STR
				return NrTSingleton<TableText>.Instance.GetTextByInterface("391");
			case 3: // INT
				return NrTSingleton<TableText>.Instance.GetTextByInterface("392");
			default: // POL
				return NrTSingleton<TableText>.Instance.GetTextByInterface("393");
		}
	}

	// 입력된 서브장수를 가지고 있는 메인장수를 찾아서 반환합니다.
	public static long GetMainGeneralID(NrGeneral subGeneral)
	{
		// 리턴값은 없으면 0을 리턴
		long retGeneralId = 0;

		// 현재 존재하는 모든 무장들.
		NrGeneral[] generals = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue(-1);

		// Checks every known general's sub slots 1 to 4 for the given sub general's id; an id of 0
		// or less in a slot never matches. Returns 0 when no general holds it.
		for (int i = 0; i < generals.Length; ++i)
		{
			for (int j = 1; j < 5; ++j)
			{
				long subGeneralId = generals[i].GetSubGeneralID(j);
								
				// 서브 장수가 0보다 크고 선택한 장수의 서브장수와 같다면.
				if (subGeneralId > 0 && subGeneralId == subGeneral.GetGeneralID())
				{
					retGeneralId = generals[i].GetGeneralID();
					// The break leaves only the slot loop, so the outer scan continues and a later
					// general holding the same id replaces the stored result.
					break;
				}
			}
		}

		return retGeneralId;
	}

	// 입력된 서브장수를 가지고 있는 메인장수를 찾아서 반환합니다.
	public static NrGeneral GetMainGeneral(NrGeneral subGeneral)
	{
		// 현재 존재하는 모든 무장들.
		NrGeneral[] generals = NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue(-1);

		// Same scan over slots 1 to 4, but it returns on the first match, or null when none is
		// found.
		for (int i = 0; i < generals.Length; ++i)
		{
			for (int j = 1; j < 5; ++j)
			{
				long subGeneralId = generals[i].GetSubGeneralID(j);

				// 서브 장수가 0보다 크고 선택한 장수의 서브장수와 같다면.
				if (subGeneralId > 0 && subGeneralId == subGeneral.GetGeneralID())
				{
					return generals[i];
				}
			}
		}

		return null;
	}

	// 국가에 들어갈 국가 로고를 찾습니다.
	// HUD상에서 가지고 있는 기본 국가 로고 이미지의 이름을 넘겨줌
	// BundleBuilder/ HUD_Frame에서 가지고 있다.
	public static string GetNationImageName(Protocol.Plugin.Define.eCOUNTRY country)
	{
		string image = string.Empty;

		// The three named countries have their own logo key; every other value, neutral included,
		// shares the default key.
		switch (country)
		{
            case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU: image = "Win_I_NationWe"; break;
            case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WU: image = "Win_I_NationChock"; break;
            case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI: image = "Win_I_NationOh"; break;
            default: image = "Win_I_NationGun"; break;
		}

		return image;
	}
	/// <summary>
	/// 국가별 문혼석 텍스쳐를 얻습니다.
	/// </summary>
	public static string GetNationMoohonStoneImageName(Protocol.Plugin.Define.eCOUNTRY country)
	{
		string image = string.Empty;

		// Same country mapping for stone icons, again with one shared default.
		switch (country)
		{
			case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_SHU: image = "icon_upstone1"; break;
			case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WU: image = "icon_upstone2"; break;
			case Protocol.Plugin.Define.eCOUNTRY.eCOUNTRY_WEI: image = "icon_upstone3"; break;
			default: image = "icon_upstone4"; break;
		}

		return image;
	}
	/// <summary>
	/// 국가 로고의 텍스쳐를 얻습니다.
	/// </summary>
	public static Texture2D GetNationImage(Protocol.Plugin.Define.eCOUNTRY country)
	{
		// Resolves the logo key through AtlasMgr.
		return MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(GetNationImageName(country));
	}

	/// <summary>
	/// 대상의 국력 능력을 얻습니다. (대상이 1-유저면 자기부대원 , 2-무장이면 무장 )
	/// NrGeneral과 Character는 둘 다 체력을 가지는 점이 중복됨.
	/// 그러므로 무장을 매개체로 하여 얻습니다.
	/// </summary>
	public static float GetStat(Protocol.Plugin.Define.eGeneralStatType statType, long targetID)
	{
		// Dispatches to the four stat getters using the general's current grade; any other stat
		// type returns 0.
		switch (statType)
		{
			case Protocol.Plugin.Define.eGeneralStatType.eGeneralStatType_CMD:
				{
					return Common_General.Get_CMD(targetID);
				}
			case Protocol.Plugin.Define.eGeneralStatType.eGeneralStatType_STR:
				{
					return Common_General.Get_STR(targetID);
				}
			case Protocol.Plugin.Define.eGeneralStatType.eGeneralStatType_INT:
				{
					return Common_General.Get_INT(targetID);
				}
			case Protocol.Plugin.Define.eGeneralStatType.eGeneralStatType_POL:
				{
					return Common_General.Get_POL(targetID);
				}
		}

        return 0.0f;
	}
	/// <summary>
	/// 타일 시설물의 Data에 기반 하여 자원량 증가치를 얻습니다.
	/// </summary>
	/// <param name="selectID">LocalUser라면 -1 Generalvalue Key값을 넣어주세요</param>
	public static int GetGeneralAddStatForResourceRate(Protocol.Plugin.Define.eGeneralAddStatType type, int cellPos, long selectID)
	{
		// With no building at the cell the bonus is 0 and no tables are read.
		Protocol.Plugin.Define.Building useBuilding = Common_Building_Manager.Get_UserBuilding(cellPos);
		if (useBuilding == null)
			return 0;

		int uniqueBuilding = Common_Building_Manager.Get_UseBuildingUnique(cellPos);

		int state1 = Territory_Total_Manager.Get_Instance().Get_NeedState1(uniqueBuilding);
		int state2 = Territory_Total_Manager.Get_Instance().Get_NeedState2(uniqueBuilding);

		// Each stat is truncated to int before the two are added, so 12.9 and 7.9 sum to 19, not
		// 20.
		int stateValue1 = (int)GetStat((Protocol.Plugin.Define.eGeneralStatType)state1, selectID);
		int stateValue2 = (int)GetStat((Protocol.Plugin.Define.eGeneralStatType)state2, selectID);

		// The summed stat value is turned into a rate by GeneralStatValueManger for the requested
		// bonus type.
		return NrTSingleton<GeneralStatValueManger>.Instance.Get_AddStatResourceRate(type, stateValue1 + stateValue2);
	}
	/// <summary>
	/// 타일 시설물의 Data에 기반 하여 무장 능력치를 시설물 Type에 따라 가져옵니다.
	/// </summary>
	/// <param name="selectID">LocalUser라면 -1 Generalvalue Key값을 넣어주세요</param>
	public static int GetGeneralStatForTerritory(int cellPos, long selectID)
	{
		Protocol.Plugin.Define.Building useBuilding = Common_Building_Manager.Get_UserBuilding(cellPos);
		if (useBuilding == null)
			return 0;

		// The function type is read from the building's own unique id, while the two required stat
		// types come from Get_UseBuildingUnique for the cell; both feed the overload below.
		int buildingType = Territory_Total_Manager.Get_Instance().Get_FunctionType(useBuilding.Building_Unique);
		int uniqueBuilding = Common_Building_Manager.Get_UseBuildingUnique(cellPos);

		int state1 = Territory_Total_Manager.Get_Instance().Get_NeedState1(uniqueBuilding);
		int state2 = Territory_Total_Manager.Get_Instance().Get_NeedState2(uniqueBuilding);
		return GetGeneralStatForTerritory((Protocol.Plugin.Define.eBUILDINGTYPE)buildingType, state1, state2, selectID);
	}
    //----------------------------------------------- 병사 훈련협력 유닛 계산기 -----------------------------------------------
    public static float GetTrainingTimeDecreaseRate(long generalId, int cellPos, int soldierkind, bool isGeneralOnly = false)
    {
        // stat accumulates buff values through successive GetBuffValueMul calls, each taking the
        // running value and returning the next, so the order of the calls sets the final number.
        float stat = 0;
        float tkValue = 0;

        // The soldier's weapon type chooses which buff ids are read; types other than 1 to 5 skip
        // both switches and keep only the final shared buff.
        short unitType = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(soldierkind);

        // When isGeneralOnly is true, the owner-0 buffs and the territory term are skipped,
        // tkValue stays 0, and the second factor of the result is 1.
        if (!isGeneralOnly)
        {
            switch (unitType)
            {
                case 5:
                    stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , 0, 19400);
                    break;
                case 1:
                    stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , 0, 19200);
                    break;
                case 2:
                    stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , 0, 19800);
                    break;
                case 3:
                    stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , 0, 20200);
                    break;
                case 4:
                    stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , 0, 20600);
                    break;
            }
            // Every type except 5 also reads this extra owner-0 buff after its type-specific one.
            if (unitType != 5)
            {
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                   , 0, 23400);
            }

            // Territory bonus for the general's building at this cell, capped by the constant and
            // then treated as a percentage. Example: a bonus of 30 under a cap of 50 becomes 0.3.
            tkValue = GetGeneralStatForTerritory(cellPos, generalId);

            float maxTkValue = (float)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);

            if (tkValue > maxTkValue)
            {
                tkValue = maxTkValue;
            }

            tkValue *= 0.01f;
        }

        // The same kind of chain repeated with the general's id; types 1 to 3 read two buff ids
        // each, types 4 and 5 one.
        switch (unitType)
        {
            case 5:
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 11000);
                break;
            case 1:
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                         , generalId, 25600);
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 9800);
                break;
            case 2:
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 25600);
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 10000);
                break;
            case 3:
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 25600);
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 10200);
                break;
            case 4:
                stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                        , generalId, 10400);
                break;
        }
        // One more buff read for the general, applied to every unit type.
        stat = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(stat
                    , generalId, 23400);

        // The two reductions multiply rather than add. Example: stat 0.2 and tkValue 0.3 give 0.8
        // * 0.7 = 0.56 of the base training time.
        return (1f - stat) * (1f - tkValue);
    }
	/// <summary>
	/// 타일 시설물 Data에 기반 하여 입력된 배열(state1, state2)값으로 월드 무장 능력치를 합산합니다.
	/// </summary>
	/// <param name="selectID">LocalUser라면 -1 Generalvalue Key값을 넣어주세요</param>
	public static int GetGeneralStatForTerritory(Protocol.Plugin.Define.eBUILDINGTYPE buildType, int stat1, int stat2, long selectID)
	{
		int retVal = 0;

		// Stat ids are cast straight to the stat enum, so an id that matches no case, such as 0,
		// gives 0 from GetStat.
		float stateValue1 = GetStat((Protocol.Plugin.Define.eGeneralStatType)stat1, selectID);
		float stateValue2 = GetStat((Protocol.Plugin.Define.eGeneralStatType)stat2, selectID);
			
		switch (buildType)
		{
			// Farm and farmhouse types, and any type not listed below, leave the result at 0.
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_FARM:	// 농장
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_FArmhouse:// 주택
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_FIELD:	// 목장
				{
					// If the first-slot threshold is above 0 and the two truncated stats together
					// reach it, the fixed value of constant 174 is returned; otherwise a weighted
					// sum with integer division is used.
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstAddStatValue(Protocol.Plugin.Define.eGeneralAddStatType.eTILE_SHEEP_ADD);

					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원(양의 생산) 획득 스탯 적용을 위한 기준치 이상이면, 자원(돈) 획득 증가 스탯 지급
					if ((int)stateValue1 + (int)stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);
					}
					else
					{
						// Integer arithmetic throughout. Example: stats 40 and 30 with weights 2
						// and 1 and divisor 10 give (80 + 30) / 10 = 11, and any remainder is
						// dropped.
						retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_73) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_74)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_77);
					}
				}
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_HARBOR:	// 항만
				{
					// Harbor reuses the same threshold type as the field case but its own weight
					// and divisor constants.
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstAddStatValue(Protocol.Plugin.Define.eGeneralAddStatType.eTILE_SHEEP_ADD);

					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원(양의 생산) 획득 스탯 적용을 위한 기준치 이상이면, 자원(돈) 획득 증가 스탯 지급
					if ((int)stateValue1 + (int)stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);
					}
					else
					{
						retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_75) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_76)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_78);
					}
				}
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_LOGGING:	// 삼림
				{
					// Logging, mine and quarry all test against the same threshold type and differ
					// only in the weight and divisor constants.
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstAddStatValue(Protocol.Plugin.Define.eGeneralAddStatType.eTILE_WOOD_ADD);	// 첫칸 옵션에 들어갈 스탯
					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원 획득 스탯 적용을 위한 기준치 이상이면, 자원(돈) 획득 증가 스탯 지급
					if ((int)stateValue1 + (int)stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);	// 자원(돈) 획득 증가 값을 정해두었음
					}
					else
					{
						retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_17) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_18)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_34);
					}
				}
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_MINE:	// 광산
				{
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstAddStatValue(Protocol.Plugin.Define.eGeneralAddStatType.eTILE_WOOD_ADD);	// 첫칸 옵션에 들어갈 스탯

					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원 획득 스탯 적용을 위한 기준치 이상이면, 자원(돈) 획득 증가 스탯 지급
					if ((int)stateValue1 + (int)stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);	// 자원(돈) 획득 증가 값을 정해두었음
					}
					else
					{
						retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_19) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_20)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_35);
					}
				}
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_QUARRYING:	// 채석장
				{
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstAddStatValue(Protocol.Plugin.Define.eGeneralAddStatType.eTILE_WOOD_ADD);	// 첫칸 옵션에 들어갈 스탯
					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원 획득 스탯 적용을 위한 기준치 이상이면, 자원(돈) 획득 증가 스탯 지급
					if ((int)stateValue1 + (int)stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);	// 자원(돈) 획득 증가 값을 정해두었음
					}
					else
					{
						retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_21) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_22)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_36);
					}
				}
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_ARSENAL:	// 병기공장
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_BARRACKS:	// 병영
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_TOURIST_RESORT:	// 관광지
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_EDUCATION_FACILITY:	// 교육시설
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_FORTRESS:	// 성채
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_ARCHITECTURE:	// 건축시설
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_MILITARY_UNIFORM_FACTORY:	// 군복공장
				// These seven types share one formula with no threshold, the same constants the
				// chip factory uses below the threshold.
				retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_140) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_141)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_142);

				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_CHIP_FACTORY:	//  사무실
				{
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstAddStatValue(Protocol.Plugin.Define.eGeneralAddStatType.eTILE_CHIP_FACTORY_ADD);	// 첫칸 옵션에 들어갈 스탯
					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원 획득 스탯 적용을 위한 기준치 이상이면, 자원(돈) 획득 증가 스탯 지급
					if ((int)stateValue1 + (int)stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_174);	// 자원(돈) 획득 증가 값을 정해두었음
					}
					else
					{
						retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_140) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_141)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_142);
					}
				}
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BUILDING_TYPE_WATCHTOWER:
				// The branch depends on which stat id is positive, not on the stat values: exactly
				// one of stat1 and stat2 must be positive, otherwise the result stays 0.
				if (0 < stat1 && stat2 <= 0)
				{
                    retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_136) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_138);
				}
				else if (stat1 <= 0 && 0 < stat2)
				{
					// Only the second-stat branch has a threshold, taken from the POL stat type,
					// and it compares the untruncated float stat.
					int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstStatValue(Protocol.Plugin.Define.eGeneralStatType.eGeneralStatType_POL);
					// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원 획득 스탯 적용을 위한 기준치 이상이면, 자원(철강) 획득 증가 스탯 지급
					if (stateValue2 >= firstStatValue && firstStatValue > 0)
					{
						retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_173); // 자원(철강) 획득 증가 값을 정해두었트지만, 기존에 철강 획득의 첫 번째 스탯 증가에 관여하는 지력(무체)와 같으므로, 173번 값으로 공유
					}
					else
					{
                        retVal = (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_137) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_139);
					}
				}
				break;
            case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_HARVEST: // 수확회관
                // Two separate ratios, each divided on its own before adding, so each loses its
                // own remainder.
                retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_119) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_120);
				retVal += (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_194) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_195);
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_MINISTRY_OF_INTERIOR:	// 내무성
				retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_23) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_24)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_33);
				break;

			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BUILDING_TYPE_RESORT:	// 휴양지
				retVal = ((int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_124) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_125)) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_126);
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_INFANTRY_CORPS:	// 보병부대
				// The corps types add the weighted stats with no divisor and then add a buff sum
				// scaled by 0.01 and truncated.
				retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_25) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_26);

				// 보병 부대는 훈련하는 병사의 수가 늘어나는 것이 아니라 훈련 시간을 감소시키기 때문에 일반적인 타일 시설물과 다르게, 여기에 CharBuff를 계산하여 합산해주어야한다.
				float fgInfantryBuff = NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(selectID, 11600);
				// Example: a buff sum of 250 becomes 2.5 and adds 2.
				fgInfantryBuff *= 0.01f;
				retVal += (int)fgInfantryBuff;
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_CAVALRY_CORPS:	// 기병부대
				retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_27) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_28);

				// 보병 부대는 훈련하는 병사의 수가 늘어나는 것이 아니라 훈련 시간을 감소시키기 때문에 일반적인 타일 시설물과 다르게, 여기에 CharBuff를 계산하여 합산해주어야한다.
				float fgCavalryBuff = NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(selectID, 11800);
				fgCavalryBuff *= 0.01f;
				retVal += (int)fgCavalryBuff;
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_ARTILLERY_CORPS:	// 포병부대
				retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_29) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_30);

				// 보병 부대는 훈련하는 병사의 수가 늘어나는 것이 아니라 훈련 시간을 감소시키기 때문에 일반적인 타일 시설물과 다르게, 여기에 CharBuff를 계산하여 합산해주어야한다.
				float fgArtilleryBuff = NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(selectID, 11400);
				fgArtilleryBuff *= 0.01f;
				retVal += (int)fgArtilleryBuff;
				break;
			case Protocol.Plugin.Define.eBUILDINGTYPE.SD_BT_TECHNOLOGY_DIVISION:	// 기술병부대
				retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_31) + (int)stateValue2 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_32);

				// 보병 부대는 훈련하는 병사의 수가 늘어나는 것이 아니라 훈련 시간을 감소시키기 때문에 일반적인 타일 시설물과 다르게, 여기에 CharBuff를 계산하여 합산해주어야한다.
				float fgTechnologyBuff = NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(selectID, 11200);
				fgTechnologyBuff *= 0.01f;
				retVal += (int)fgTechnologyBuff;
				break;
		}
		return retVal;
	}

	public static float Get_SolUpgrade_Needstate1(long a_lGeneralID, int a_NextnSolKind)
	{
		int state1 = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState1(a_NextnSolKind);
	
		// Passing 0 as the second id forces the first-stat branch of the watchtower case; if the
		// table returns an id of 0 or less, neither branch runs and the result is 0.
		return GetGeneralStatForTerritory(Protocol.Plugin.Define.eBUILDINGTYPE.SD_BUILDING_TYPE_WATCHTOWER, state1, 0, a_lGeneralID);
	}

	public static float Get_SolUpgrade_Needstate2(long a_lGeneralID, int a_nSolKind)
	{
		int state2 = NrTSingleton<NrTableSoldierUpgradeManager>.Instance.Get_SolUpgrade_NeedState2(a_nSolKind);
	
		// Passing 0 as the first id forces the second-stat branch, including its POL threshold; a
		// non-positive table id again yields 0.
		return GetGeneralStatForTerritory(Protocol.Plugin.Define.eBUILDINGTYPE.SD_BUILDING_TYPE_WATCHTOWER, 0, state2, a_lGeneralID);
	}

	/// <summary>
	/// 건물 건설 협력 유닛 비율 계산식
	/// </summary>
	public static float GetBuildingUpgradeTimeDecreaseRate(long generalId, bool isGeneralOnly = false)
	{
        float buildTimeBuff = 0;
        float guildBuildTimeStat = 0;
        float tkMonsterValue = 0.0f;
        float tkGeneralValue = 0.0f;

        // Without isGeneralOnly, the owner-0 build-time buff, a second owner-0 buff value, the
        // general's territory term and the guild skill are all read; otherwise all four stay 0
        // before the general's own buff.
        if (!isGeneralOnly)
        {
            buildTimeBuff = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(buildTimeBuff
                   , 0, 13600);

            tkMonsterValue = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(0, 0, 37000);

            // The integer result of GetGeneralStateForBuildigUpgrade is scaled to a fraction, so
            // 20 becomes 0.2.
            tkGeneralValue = GetGeneralStateForBuildigUpgrade(generalId) * 0.01f;
            guildBuildTimeStat = NrTSingleton<NewGuildManager>.Instance.GetGuildSkillStat(NEWGUILD.NewGuildDefine.eNEWGUILD_SKILL_TYPE.eNEWGUILD_SKILL_BUILDTIME_PER);
        }
        buildTimeBuff = (float)NrTSingleton<CharBuffManager>.Instance.GetBuffValueMul(buildTimeBuff, generalId, 13600);

        // Example: buff 0.1, tkMonsterValue 0, general term 0.2 and guild 0.05 give 0.9 * 0.8 *
        // 0.95 = 0.684. tkMonsterValue is added here, so it lengthens the time instead of
        // shortening it.
        return (1f - buildTimeBuff + tkMonsterValue) * (1f - tkGeneralValue)* (1f - guildBuildTimeStat);
    }

	/// <summary>
	/// 건물 건설시수당 무장 무력을 기반으로 얻습니다.
	/// </summary>
	public static int GetGeneralStateForBuildigUpgrade(long a_lGeneralID)
	{
		int retVal = 0;
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(a_lGeneralID);
		// An unknown id gives 0, which makes the general factor in the building rate equal 1.
		if (general == null)
			return 0;

		float stateValue1 = 0;
		stateValue1 = general.Get_POL(general.GetGrade());
		// The same POL threshold rule as the watchtower case: reaching a positive threshold
		// returns constant 173, otherwise the truncated POL is scaled by two constants with
		// integer division.
		int firstStatValue = NrTSingleton<GeneralStatValueManger>.Instance.Get_FirstStatValue(Protocol.Plugin.Define.eGeneralStatType.eGeneralStatType_POL);
		// 첫칸 옵션에 들어갈 스탯이 0보다 크고, 무력+무체가 자원 획득 스탯 적용을 위한 기준치 이상이면, 자원(철강) 획득 증가 스탯 지급
		if (stateValue1 >= firstStatValue && firstStatValue > 0)
		{
			retVal = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_173); // 자원(철강) 획득 증가 값을 정해두었트지만, 기존에 철강 획득의 첫 번째 스탯 증가에 관여하는 지력(무체)와 같으므로, 173번 값으로 공유
		}
		else
		{
			retVal = (int)stateValue1 * COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_122) / COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_123);
		}


		return retVal;
	}

	/// <summary>
	/// 무장 능력 stat의 표시용스트링을 얻습니다.
	/// </summary>
	public static void GetTextGeneralStat(NrGeneral general, out string strCmd, out string strStr, out string strInt, out string strPol)
	{
		// _rv is shared by all four stats and passed by ref to ReplaceParam, so each stat's text
		// starts from what the previous stat left in it.
		string _rv = string.Empty;
		string valueAdd = string.Empty;
		string valueTot = string.Empty;
		float valTotal = 0.0f;
		float valCur = 0.0f;
		float valAdd = 0.0f;

		// Stat CMD
		valTotal = general.Get_CMD(general.GetGrade());
		// The one-argument call gives the total used for display and the call with 1 gives the
		// base; their difference is shown as the added part.
		valCur = general.Get_CMD(general.GetGrade(), 1);
		valAdd = valTotal - valCur;

		// Only a positive difference uses the template; otherwise the base alone is shown through
		// float.ToString.
		if (valAdd > 0.0f)
		{
			// The "#.#" format keeps at most one decimal and drops a leading or trailing zero, so
			// 12.34 shows "12.3", 3.0 shows "3" and 0.5 shows ".5". The base value is passed
			// unformatted.
			valueTot = string.Format("{0:#.#}", valTotal);
			valueAdd = string.Format("{0:#.#}", valAdd);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _rv, NrTSingleton<TableText>.Instance.GetTextByInterface("1214")
				, "total"	, valueTot
				, "base"	, valCur
				, "add"		, valueAdd);
		}
		else 
		{
			_rv = valCur.ToString();
		}
		strCmd = _rv;

		// Stat STR
		valTotal = general.Get_STR(general.GetGrade());
		valCur = general.Get_STR(general.GetGrade(), 1);
		valAdd = valTotal - valCur;

		if (valAdd > 0.0f)
		{
			valueTot = string.Format("{0:#.#}", valTotal);
			valueAdd = string.Format("{0:#.#}", valAdd);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _rv, NrTSingleton<TableText>.Instance.GetTextByInterface("1214")
				, "total"	, valueTot
				, "base"	, valCur
				, "add"		, valueAdd);
		}
		else 
		{
			_rv = valCur.ToString();
		}
		strStr = _rv;

		// Stat INT
		valTotal = general.Get_INT(general.GetGrade());
		valCur = general.Get_INT(general.GetGrade(), 1);
		valAdd = valTotal - valCur;

		if (valAdd > 0.0f)
		{
			valueTot = string.Format("{0:#.#}", valTotal);
			valueAdd = string.Format("{0:#.#}", valAdd);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _rv, NrTSingleton<TableText>.Instance.GetTextByInterface("1214")
				, "total"	, valueTot
				, "base"	, valCur
				, "add"		, valueAdd);
		}
		else 
		{
			_rv = valCur.ToString();
		}
		strInt = _rv;

		// Stat POL
		valTotal = general.Get_POL(general.GetGrade());
		valCur = general.Get_POL(general.GetGrade(), 1);
		valAdd = valTotal - valCur;

		if (valAdd > 0)
		{
			valueTot = string.Format("{0:#.#}", valTotal);
			valueAdd = string.Format("{0:#.#}", valAdd);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref _rv, NrTSingleton<TableText>.Instance.GetTextByInterface("1214")
				, "total"	, valueTot
				, "base"	, valCur
				, "add"		, valueAdd);
		}
		else 
		{
			_rv = valCur.ToString();
		}
		strPol = _rv;
	}

	/// <summary>
	/// 특정 서브 장수의 전투력을 얻습니다.
	/// </summary>
	/// <param name="slot">서브 장수가 붙은 슬롯</param>
	/// <param name="subGeneralId">서브 장수 id</param>
	public static float GetSubGeneralCombatPower(NrGeneral l_cGeneral, int slot, long subGeneralId)
	{
		float cmdCombat = 0.0f;
		float strCombat = 0.0f;
		float intCombat = 0.0f;
		float polCombat = 0.0f;

		NrGeneral subGeneral = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(subGeneralId);

		// An unknown sub general id gives zero power before any slot is read.
		if (subGeneral == null)
			return 0.0f;

		// Each slot reads one stat as a percentage of a slot constant; slots 4 to 6 all read POL
		// with different constants, and any other slot leaves every term 0.
		switch (slot)
		{
			case 1: cmdCombat = subGeneral.Get_CMD(subGeneral.GetGrade(), 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_39) / 100f);

				// If the two character kinds have a relation in the relation table, the slot's
				// value is doubled. Example: STR 50 at 20 percent gives 10, or 20 with a relation.
				if (NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(l_cGeneral.GetCharKind(), subGeneral.GetCharKind()))
				{
					cmdCombat *= 2f;
				}
				break;
			case 2: strCombat = subGeneral.Get_STR(subGeneral.GetGrade(), 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_40) / 100f);
				if (NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(l_cGeneral.GetCharKind(), subGeneral.GetCharKind()))
				{
					strCombat *= 2f;
				}
				break;
			case 3: intCombat = subGeneral.Get_INT(subGeneral.GetGrade(), 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_41) / 100f);
				if (NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(l_cGeneral.GetCharKind(), subGeneral.GetCharKind()))
				{
					intCombat *= 2f;
				}
				break;
			case 4: polCombat = subGeneral.Get_POL(subGeneral.GetGrade(), 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_42) / 100f);
				if (NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(l_cGeneral.GetCharKind(), subGeneral.GetCharKind()))
				{
					polCombat *= 2f;
				}
				break;
			case 5: polCombat = subGeneral.Get_POL(subGeneral.GetGrade(), 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_43) / 100f);
				if (NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(l_cGeneral.GetCharKind(), subGeneral.GetCharKind()))
				{
					polCombat *= 2f;
				}
				break;
			case 6: polCombat = subGeneral.Get_POL(subGeneral.GetGrade(), 0) * (COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.eCOMMON_CONSTANT_44) / 100f);
				if (NrTSingleton<NrTableGeneralRelationInfoManager>.Instance.Is_GeneralRelationShip(l_cGeneral.GetCharKind(), subGeneral.GetCharKind()))
				{
					polCombat *= 2f;
				}
				break;
		}

		// Each term is scaled by its battle constant and truncated to a whole number before the
		// four are summed. Example: 20 times a constant of 3 adds 60.
		float cmdStat	= (long)(cmdCombat * BATTLE_CONSTANT_Manager.GetInstance().GetValue(13));
		float strStat		= (long)(strCombat * BATTLE_CONSTANT_Manager.GetInstance().GetValue(14));
		float intStat		= (long)(intCombat * BATTLE_CONSTANT_Manager.GetInstance().GetValue(15));
		float polStat	= (long)(polCombat * BATTLE_CONSTANT_Manager.GetInstance().GetValue(16));
		
		return (float)(cmdStat + strStat + intStat + polStat);
	}

	/// <summary>
	/// 무장 레벨업에 따른 선상 전투력 합산을 얻습니다.
	/// </summary>
	/// <param name="charKind">캐릭터 ID</param>
	/// <param name="level">레벨</param>
	public static float GetGeneralLevelCombatPower(int charKind, int level)
	{
		// Power from levelling is the gain over level 1 for each stat, so level 1 or below gives 0
		// for every stat.
		float cmdBase = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(charKind, 1);
		float cmd  = 0f;

		if ( level > 1)
			cmd  = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(charKind, level) - cmdBase;

		float strBase = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(charKind, 1);
		float str  = 0f;

		if ( level > 1)
			str  = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(charKind, level) - strBase;

		float intBase = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(charKind, 1);
		float _int  = 0f;

		if ( level > 1)
			_int  = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(charKind, level) - intBase;

		float polBase = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(charKind, 1);
		float pol = 0f;

		if ( level > 1)
			pol = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(charKind, level) - polBase;

		// Each gain is scaled by the same battle constants as the sub general power and truncated
		// to long before summing, so fractions are lost per stat.
		long cmdStat	= (long)(cmd  * BATTLE_CONSTANT_Manager.GetInstance().GetValue(13));
		long strStat	= (long)(str  * BATTLE_CONSTANT_Manager.GetInstance().GetValue(14));
		long intStat	= (long)(_int * BATTLE_CONSTANT_Manager.GetInstance().GetValue(15));
		long polStat	= (long)(pol  * BATTLE_CONSTANT_Manager.GetInstance().GetValue(16));

		return (float)(cmdStat + strStat + intStat + polStat);
	}
}
