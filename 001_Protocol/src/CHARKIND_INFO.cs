/*
 * Holds one row of the character-kind table and answers queries about it. A table loader creates
 * an instance and calls SetData, which resets fields through Init, copies columns by fixed
 * position, maps the voice text into VOICE and derives the attribute bits iATB from the ATB text.
 * After that, iATB is a bit set that AddATB, DelATB, SetATB, IsATB and GetLifeType read and
 * change. The name and portrait helpers build lookups from the stored text keys and file bases.
 */
using System;
using ValtaNix;

public class CHARKIND_INFO : NrTableData
{
    public int CHARKIND;
    /// <summary>
    /// Paired with LANG_IDX as the key that CHARNAME and GetName pass to the text table.
    /// </summary>
    public int LANG_TYPE;
    public string LANG_IDX = string.Empty;
    public string PortraitFile512 = string.Empty;
    public string PortraitFile64 = string.Empty;
    public string PortraitFileSpine = string.Empty;
    public string ATB = string.Empty;
    /// <summary>
    /// Bit flags derived from ATB in SetData; bits are tested with IsATB, so one flag value may
    /// carry several bits.
    /// </summary>
    public long iATB;
    public int RECRUIT_LANG_TYPE;
    public string RECRUIT_LANG_IDX = string.Empty;
    public string SUB_NAME_IDX = string.Empty;

    public int Country;
    public short Local;

    public short MagicKind;
	public int PassiveKind;
    public int Passive_LevelIDX;
	/// <summary>
	/// Raw weapon text from column 13, read only through the WEAPON property, which maps it to the
	/// enum.
	/// </summary>
	private string Weapon = string.Empty;
    /// <summary>
    /// Raw voice text from column 18, mapped to VOICE in SetData.
    /// </summary>
    private string voice = string.Empty;
	public string tk2dBundleName = string.Empty;
    public eCHAR_VOICE_TYPE VOICE;
	
    public int Passive_Title_Lang_Key;
    public int Passive_Explain_Lang_Key;
    public int InvadeMonsterLangType;
    public string InvadeMonsterLangIdx;

    public string CHARCODE = string.Empty;
    public byte CLASS;
    public int MON_TYPE;
    public int ATTACKTYPE;
    public byte SCALE;
    public string SOUND_WEAPON_TYPE = string.Empty;

    public string MONSTER_BUNDLE_PATH = string.Empty;
    public string NPC_BUNDLE_PATH = string.Empty;
    public string GENERAL_BUNDLE_PATH = string.Empty;

    /// <summary>
    /// Eight slots filled from columns 25 to 32; this length fixes where the raid columns start.
    /// </summary>
    public int[] EvolutionSkillIds = new int[8];

    public long RAID_ID;
    public int RAID_ADD_DAMAGE;

    public string MAGIC_SOUND = string.Empty;

    public CHARKIND_INFO()
    {
        SetTypeIndex(NrTableData.eResourceType.eRT_CHARKIND_INFO);
        Init();
    }

    /// <summary>
    /// Compares the stored text to enum names with case-sensitive Equals, so "BOW" gives BOW, but
    /// "bow" or empty text falls through to SWORD.
    /// </summary>
    public eCHAR_WEAPON_TYPE WEAPON
    {
        get
        {
            if (Weapon.Equals(eCHAR_WEAPON_TYPE.SWORD.ToString()))
            {
                return eCHAR_WEAPON_TYPE.SWORD;
            }
            else if (Weapon.Equals(eCHAR_WEAPON_TYPE.SPEAR.ToString()))
            {
                return eCHAR_WEAPON_TYPE.SPEAR;
            }
            else if (Weapon.Equals(eCHAR_WEAPON_TYPE.BOW.ToString()))
            {
                return eCHAR_WEAPON_TYPE.BOW;
            }
            else if (Weapon.Equals(eCHAR_WEAPON_TYPE.FAN.ToString()))
            {
                return eCHAR_WEAPON_TYPE.FAN;
            }
            return eCHAR_WEAPON_TYPE.SWORD;
        }
    }

    /// <summary>
    /// Resets only the fields listed here; others such as CHARCODE, Weapon and VOICE are not
    /// touched.
    /// </summary>
    public void Init()
    {

        CHARKIND = 0;
        LANG_TYPE = 0;
        LANG_IDX = string.Empty;
        PortraitFile512 = string.Empty;
        PortraitFile64 = string.Empty;
        PortraitFileSpine = string.Empty;
        ATB = string.Empty;
        iATB = 0;
        RECRUIT_LANG_TYPE = 0;
        RECRUIT_LANG_IDX = string.Empty;
        SUB_NAME_IDX = string.Empty;
        Country = 0;
        RAID_ID = 0;
        RAID_ADD_DAMAGE = 0;
    }

    /// <summary>
    /// Column numbers are fixed positions in the table. Columns 17 and 20 are never read.
    /// </summary>
    public override void SetData(NDataReader.Row tsRow)
    {
        // Runs first so iATB and the other listed fields start from zero before the columns are
        // read.
        Init();
        tsRow.GetColumn(0, out CHARKIND);
        tsRow.GetColumn(1, out LANG_TYPE);
        tsRow.GetColumn(2, out LANG_IDX);
        tsRow.GetColumn(3, out CHARCODE);
        tsRow.GetColumn(4, out PortraitFile512);
        tsRow.GetColumn(5, out PortraitFile64);
        tsRow.GetColumn(6, out PortraitFileSpine);
        tsRow.GetColumn(7, out ATB);
        tsRow.GetColumn(8, out RECRUIT_LANG_TYPE);
        tsRow.GetColumn(9, out RECRUIT_LANG_IDX);
        tsRow.GetColumn(10, out SUB_NAME_IDX);
        tsRow.GetColumn(11, out Country);
        tsRow.GetColumn(12, out Local);
        tsRow.GetColumn(13, out Weapon);
        tsRow.GetColumn(14, out MagicKind);
        tsRow.GetColumn(15, out PassiveKind);
        tsRow.GetColumn(16, out Passive_LevelIDX);
        tsRow.GetColumn(18, out voice);

		// If the text matches none of the four names, VOICE keeps its current value; an exception,
		// such as Equals called on a null string, is logged as a warning and the row still loads.
		try{
			if (voice.Equals(eCHAR_VOICE_TYPE.NORMAL.ToString()))
	        {
	            VOICE = eCHAR_VOICE_TYPE.NORMAL;
	        }
	        else if (voice.Equals(eCHAR_VOICE_TYPE.HEAVY.ToString()))
	        {
	            VOICE = eCHAR_VOICE_TYPE.HEAVY;
	        }
	        else if (voice.Equals(eCHAR_VOICE_TYPE.FAT.ToString()))
	        {
	            VOICE = eCHAR_VOICE_TYPE.FAT;
	        }
			else if (voice.Equals(eCHAR_VOICE_TYPE.WOMAN.ToString()))
	        {
	            VOICE = eCHAR_VOICE_TYPE.WOMAN;
	        }
		}catch(System.Exception e){
			TsLog.LogWarning(e);
		}

        tsRow.GetColumn(19, out tk2dBundleName);
        tsRow.GetColumn(21, out Passive_Title_Lang_Key);
        tsRow.GetColumn(22, out Passive_Explain_Lang_Key);

        tsRow.GetColumn(23, out InvadeMonsterLangType);
        tsRow.GetColumn(24, out InvadeMonsterLangIdx);

        // Must come after column 7 fills ATB; it replaces the zero Init put in iATB.
        iATB = NrTSingleton<NkATB_Manager>.Instance.ParseCharATB(ATB);

        // The column is 25 plus the slot, so slot 0 reads column 25 and slot 7 reads column 32.
        for (int i = 0; i < EvolutionSkillIds.Length; i++)
        {
            tsRow.GetColumn(25 + i, out EvolutionSkillIds[i]);
        }

        tsRow.GetColumn(33, out RAID_ID);
        tsRow.GetColumn(34, out RAID_ADD_DAMAGE);

    }

    public string GetSubNameIndex()
    {
        return SUB_NAME_IDX;
    }

    /// <summary>
    /// Looks the text up on every read, with the same key as GetName.
    /// </summary>
    public string CHARNAME
    {
		get {
        	return NrTSingleton<TableText>.Instance.GetText(LANG_TYPE, LANG_IDX);
		}
    }

    public string GetName()
    {
        return NrTSingleton<TableText>.Instance.GetText(LANG_TYPE, LANG_IDX);
    }

    public void AddATB(long flag)
    {
        iATB |= flag;
    }

    /// <summary>
    /// When no bit of flag is set the clearing is skipped; when any one is set, all bits of flag
    /// are cleared.
    /// </summary>
    public void DelATB(long flag)
    {
        if (IsATB(flag))
        {
            iATB &= ~flag;
        }
    }

    /// <summary>
    /// Replaces the whole bit set, including bits that came from ATB.
    /// </summary>
    public void SetATB(long flag)
    {
        iATB = flag;
    }

    /// <summary>
    /// True when at least one bit of flag is set, not all: with iATB 128, IsATB(8192 | 128) is
    /// true.
    /// </summary>
    public bool IsATB(long flag)
    {
        if ((iATB & flag) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 8192 is tested before 128, so a row with both bits gives CAPTURE; with neither it returns
    /// eLIFESKILLTYPE_END.
    /// </summary>
    public eLIFESKILLTYPE GetLifeType()
    {
        eLIFESKILLTYPE lifeType = eLIFESKILLTYPE.eLIFESKILLTYPE_END;
        if (IsATB(8192L))
        {
            lifeType = eLIFESKILLTYPE.eLIFESKILLTYPE_CAPTURE;
        }
        else if (IsATB(128L))
        {
            lifeType = eLIFESKILLTYPE.eLIFESKILLTYPE_COLLECT;
        }
        return lifeType;
    }

    /// <summary>
    /// Joins the portrait base and a platform suffix: base "abc" on Android gives
    /// "abc_and.assetbundle". MIDDLE and unlisted types build no name, and that empty name is still
    /// passed to the loader.
    /// </summary>
    public UnityEngine.Texture2D GetCharImg(eCHAR_IMG_TYPE type)
    {
        string sFile = string.Empty;

        string extension = string.Empty;

        if (TsPlatform.IsAndroid)
        {
            extension = "_and.assetbundle";
        }
        else
        {
            extension = "_ios.assetbundle";
        }

        switch (type)
        {
            case eCHAR_IMG_TYPE.SMALL:
                sFile = string.Format("{0}{1}", PortraitFile64, extension);
                break;
            case eCHAR_IMG_TYPE.MIDDLE:
                break;
            case eCHAR_IMG_TYPE.LARGE:
                sFile = string.Format("{0}{1}", PortraitFile512, extension);
                break;
            default:
                break;
        }

        return TsPlatform.Operator.GetTextureAtFile(sFile);
    }
	/// <summary>
	/// Same naming rule as GetCharImg, but also covers SPINE and only returns the name without
	/// loading.
	/// </summary>
	public string GetCharImg_Path(eCHAR_IMG_TYPE type)
    {
		
        string sFile = string.Empty;

        string extension = string.Empty;

        if (TsPlatform.IsAndroid)
        {
            extension = "_and.assetbundle";
        }
        else
        {
            extension = "_ios.assetbundle";
        }

        switch (type)
        {
            case eCHAR_IMG_TYPE.SMALL:
                sFile = string.Format("{0}{1}", PortraitFile64, extension);
                break;
            case eCHAR_IMG_TYPE.MIDDLE:
                break;
            case eCHAR_IMG_TYPE.LARGE:
                sFile = string.Format("{0}{1}", PortraitFile512, extension);
                break;
			case eCHAR_IMG_TYPE.SPINE:
                sFile = string.Format("{0}{1}", PortraitFileSpine, extension);
                break;
            default:
                break;
        }

        return sFile;
    }

    /// <summary>
    /// Defaults to the small portrait.
    /// </summary>
    public UnityEngine.Texture2D GetCharImg()
    {
        return GetCharImg(eCHAR_IMG_TYPE.SMALL);
    }

    public CHARKIND_NPCINFO GetNPCInfo()
    {
        // Always returns null, so callers must handle that.
        return null;
    }

    public int GetCountry()
    {
        return Country;
    }

    public int GetPassiveLevelIDX()
    {
        return Passive_LevelIDX;
    }

    /// <summary>
    /// Returns the field's array itself, so changes a caller makes show up in this object.
    /// </summary>
    public int[] GetEvolutionSkillIds()
    {
        return EvolutionSkillIds;
    }
}
