using Protocol.Plugin.Define;

/// <summary>
/// Makes the NPCs the client places by itself (quest NPCs of a section, actors of a mini
/// direction) from their kind's code, where and facing as asked.
/// </summary>
public class EvraVexCharFactory : EvraVexCharUniqueFactory<EvraVexCharFactory>
{
	private EvraVexCharFactory()
	{
	}

	/// <summary>
	/// Returns the unique and ID of the character made; both 0 when the code names no kind or no
	/// unique is free.
	/// </summary>
	public IDSet GenerateClientChar(string a_strCharCode, POS3D a_kPos, POS3D a_kDir)
	{
		IDSet kIDSet = new IDSet();
		CHARKIND_INFO kInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(a_strCharCode);
		if (kInfo == null)
			return kIDSet;
		short i16Unique = AllocUnique();
		if (i16Unique == 0)
			return kIDSet;

		NEW_MAKECHAR_INFO kMakeInfo = new NEW_MAKECHAR_INFO();
		kMakeInfo.CharUnique = i16Unique;
		kMakeInfo.CharKind = kInfo.CHARKIND;
		kMakeInfo.CharName = TKString.StringChar(kInfo.CHARNAME);
		kMakeInfo.CharPos.x = a_kPos.x;
		kMakeInfo.CharPos.y = a_kPos.y;
		kMakeInfo.CharPos.z = a_kPos.z;
		kMakeInfo.Direction.x = a_kDir.x;
		kMakeInfo.Direction.y = a_kDir.y;
		kMakeInfo.Direction.z = a_kDir.z;

		kIDSet.m_si16UID = i16Unique;
		kIDSet.m_si32CID = NrTSingleton<NrCharacterManager>.Instance.SetChar(kMakeInfo, false);
		return kIDSet;
	}
}
