/*
 * Loads magic-kind rows into a singleton and answers lookups about them. The table parser builds
 * one MagicKindInfoTable per row and passes it to AddMagicKindInfoTalbe. That method files the row
 * in a per-kind list and also in a per-kind map grouped by the apply order from
 * GetMagicApplyOrder. The per-kind getters read the first row of a kind and return fixed defaults
 * for unknown kinds. The other methods turn enum values into effect, buff and cutscene key
 * strings, or build and cache icon lookups; the two icon caches sit beside the row data and Clear
 * does not empty them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class NrTable_MagicKindInfoTable : NrTableBase
{
    public NrTable_MagicKindInfoTable(string strFilePath) : base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
    }

    /// <summary>
    /// Called once per row, and each row gets a fresh MagicKindInfoTable. Nothing here clears the
    /// manager first, so rows are appended to whatever it already holds.
    /// </summary>
    public override void ParseRowData( ValtaNix.NDataReader.Row row )
    {
        MagicKindInfoTable KindInfoTable = new MagicKindInfoTable();
        KindInfoTable.SetData(row);

        NrTSingleton<MagicKindInfoManager>.Instance.AddMagicKindInfoTalbe(KindInfoTable);
    }
}


public class MagicKindInfoManager: NrTSingleton<MagicKindInfoManager>
{
    /// <summary>
    /// Every row of a magic kind, in the order rows were added; the per-kind getters treat element
    /// 0 as the kind's representative row.
    /// </summary>
    Dictionary<int, List<MagicKindInfoTable>> magicKindInfoList = new Dictionary<int, List<MagicKindInfoTable>>();
    /// <summary>
    /// The same rows keyed by kind and then by apply order 0 to 4 from GetMagicApplyOrder. The
    /// inner Dictionary does not keep its keys sorted, so a reader that needs apply order must go
    /// by key value.
    /// </summary>
    Dictionary<int, Dictionary<short, List<MagicKindInfoTable>>> magicKindInfoSortedList = new Dictionary<int, Dictionary<short, List<MagicKindInfoTable>>>();
    /// <summary>
    /// Icon loader cache keyed by iconIndex alone; the file name is not part of the key, so later
    /// calls for an index get back the loader built with the first file name used for it.
    /// </summary>
    Dictionary<int, UIBaseInfoLoder> magicIconList = new Dictionary<int, UIBaseInfoLoder>();

    /// <summary>
    /// Texture cache keyed by the "fileName_iconIndex" string, holding whatever AtlasMgr returned
    /// for that name.
    /// </summary>
    Dictionary<string, Texture2D> skillIconTexDic = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Private, so outside code reaches the single instance through
    /// NrTSingleton&lt;MagicKindInfoManager&gt;.Instance, as ParseRowData does.
    /// </summary>
    private MagicKindInfoManager()
    {

    }

    public void Clear()
    {
        // Empties each list before dropping it, so a list a caller got earlier from
        // GetMagicKindInfoTalbes is emptied too.
        foreach(KeyValuePair<int, List<MagicKindInfoTable>> data in magicKindInfoList)
        {
            data.Value.Clear();
        }

        // Only this dictionary is cleared and the sorted map is left as is. AddMagicKindInfoTalbe
        // replaces a kind's sorted entry the next time it sees that kind, because its existence
        // check looks only at this dictionary.
        magicKindInfoList.Clear();
    }    

    /// <summary>
    /// Both dictionaries gain a kind together, keyed off magicKindInfoList. Example: three rows of
    /// kind 100 with effects BUFF_ATTACK, DAMAGE and BUFF_DEFENSE give a list of three and a sorted
    /// map {1: [BUFF_ATTACK, BUFF_DEFENSE], 2: [DAMAGE]}.
    /// </summary>
    public void AddMagicKindInfoTalbe(MagicKindInfoTable data)
    {
        if (!magicKindInfoList.ContainsKey(data.magicKindUnique))
        {
            magicKindInfoList[data.magicKindUnique] = new List<MagicKindInfoTable>();
            magicKindInfoSortedList[data.magicKindUnique] = new Dictionary<short, List<MagicKindInfoTable>>();
        }

        magicKindInfoList[data.magicKindUnique].Add(data);

        // A row whose type columns failed to parse carries effect NONE, which falls to the default
        // order 4.
        short order = GetMagicApplyOrder(data.typeInfo.effect);

        if(!magicKindInfoSortedList[data.magicKindUnique].ContainsKey(order))
        {
            magicKindInfoSortedList[data.magicKindUnique][order] = new List<MagicKindInfoTable>();
        }

        magicKindInfoSortedList[data.magicKindUnique][order].Add(data);

    }

    /// <summary>
    /// Returns the live internal list, not a copy, or null for an unknown kind. Callers must check
    /// for null, and changing the list changes the manager's data.
    /// </summary>
    public List<MagicKindInfoTable> GetMagicKindInfoTalbes(int magicKind)
    {
        if (!magicKindInfoList.ContainsKey(magicKind))
        {
            return null;
        }

        return magicKindInfoList[magicKind];
    }

    /// <summary>
    /// Same contract as GetMagicKindInfoTalbes: the live inner map, or null when the kind was never
    /// added.
    /// </summary>
    public Dictionary<short, List<MagicKindInfoTable>> GetMagicKindInfSortedTalbes(int magicKind)
    {
        if (!magicKindInfoSortedList.ContainsKey(magicKind))
        {
            return null;
        }
        return magicKindInfoSortedList[magicKind];
    }

    /// <summary>
    /// Only the kind's first row decides. An unknown kind or an empty list gives ATTACK, the same
    /// value SetData uses for an unrecognised cutscene key.
    /// </summary>
    public MagicKindInfoTable.eMagicCutsceneType GetCutsceneType(int magicKind)
    {
        if(!magicKindInfoList.ContainsKey(magicKind) || magicKindInfoList[magicKind].Count <= 0)
        {
            return MagicKindInfoTable.eMagicCutsceneType.ATTACK;
        }

        return magicKindInfoList[magicKind][0].cutSceneType;
    }

    /// <summary>
    /// The first row decides; the ATTACK01 fallback matches what SetData assigns when the effect
    /// key is not recognised.
    /// </summary>
    public MagicKindInfoTable.eMagicEffectType GetMagicEffectType(int magicKind)
    {
        if (!magicKindInfoList.ContainsKey(magicKind) || magicKindInfoList[magicKind].Count <= 0)
        {
            return MagicKindInfoTable.eMagicEffectType.ATTACK01;
        }

        return magicKindInfoList[magicKind][0].magicEffectType;
    }

   
    /// <summary>
    /// The first row decides. NONE is both this fallback and what SetData sets for an unrecognised
    /// effect key, so the result alone cannot tell the two cases apart.
    /// </summary>
    public MagicKindInfoTable.eCameraAniType GetMagicEffectCameraType(int magicKind)
    {
        if (!magicKindInfoList.ContainsKey(magicKind) || magicKindInfoList[magicKind].Count <= 0)
        {
            return MagicKindInfoTable.eCameraAniType.NONE;
        }

        return magicKindInfoList[magicKind][0].cameraAniType;
    }

    /// <summary>
    /// Looks up the display text in TableText with the first row's langType and langIndexName; an
    /// unknown kind gives string.Empty. The local named path holds that text.
    /// </summary>
    public string GetMagicName(int magicKind)
    {
        if (!magicKindInfoList.ContainsKey(magicKind) || magicKindInfoList[magicKind].Count <= 0)
        {
            return string.Empty;
        }

        short langType = magicKindInfoList[magicKind][0].langType;

        string path = NrTSingleton<TableText>.Instance.GetText((int)langType, magicKindInfoList[magicKind][0].langIndexName);
        return path;
    }

    /// <summary>
    /// Builds a loader that selects one cell of an icon sheet 20 cells wide, cached by iconIndex;
    /// an index of 0 or less gives null.
    /// </summary>
    public UIBaseInfoLoder GetBattleMagicBuffIconTexture(string fileName, int iconIndex)
    {
        if(iconIndex <= 0)
        {
            return null;
        }

        if (magicIconList.ContainsKey(iconIndex))
        {
            return magicIconList[iconIndex];
        }

        int IconWidth = 20;

        int IconSize = 50;

        UIBaseInfoLoder temp = new UIBaseInfoLoder();
        temp.Tile = SpriteTile.SPRITE_TILE_MODE.STM_MIN;
        temp.Material = string.Format("Material/Icon/{0}", fileName);

        // Gets the cell's column and row from the index, then places it at xNum * 51 - 1 and yNum
        // * 51 - 1. Example: iconIndex 23 gives xNum 3 and yNum 1, so x = 150 + 2 = 152, y = 50 +
        // 0 = 50, and the rect is (152, 50, 50, 50).
        int xNum = iconIndex % IconWidth;
        int yNum = iconIndex / IconWidth;
        float x = xNum * IconSize + (xNum - 1);
        float y = yNum * IconSize + (yNum - 1);

        temp.UVs = new Rect(x, y, IconSize, IconSize);

        // Add cannot collide here, because the ContainsKey check above already returned for a
        // cached index.
        magicIconList.Add(iconIndex, temp);
        return temp;
    }

    /// <summary>
    /// Builds the same "fileName_iconIndex" name as GetBattleMagicBuffIconSpriteName and asks
    /// AtlasMgr for it only on the first request; later calls return the cached result. Example:
    /// ("buff", 7) looks up "buff_7".
    /// </summary>
    public Texture2D GetBattleMagicBuffIconTexture2D(string fileName, int iconIndex)
    {
        if (iconIndex <= 0)
        {
            return null;
        }

        string path = string.Format("{0}_{1}", fileName, iconIndex);

        Texture2D tex = null;
        if (!skillIconTexDic.TryGetValue(path, out tex))
        {
            tex = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(path);
            skillIconTexDic.Add(path, tex);
        }

        return tex;
    }

    /// <summary>
    /// Returns null rather than a name for an index of 0 or less, like the two icon getters above.
    /// </summary>
    public string GetBattleMagicBuffIconSpriteName(string fileName, int iconIndex)
    {
        if (iconIndex <= 0)
        {
            return null;
        }

        string spriteName = string.Format("{0}_{1}", fileName, iconIndex);

        return spriteName;
    }

    /// <summary>
    /// Groups effects into apply-order buckets 0 to 4 for the sorted map. CC_FREE alone is 0; the
    /// twelve attack, defense and attack-speed buffs and debuffs are 1; the two damage effects are
    /// 2; and the four CC effects listed are 3. Everything else takes the default 4, including
    /// NONE, BUFF_FREE, DEBUFF_FREE and every effect from DAMAGE_RISE_CONTINUED on.
    /// </summary>
    public short GetMagicApplyOrder(MagicKindInfoTable.eMagicEffect effect)
    {
        switch(effect)
        {
            case MagicKindInfoTable.eMagicEffect.CC_FREE:
                return 0;

            case MagicKindInfoTable.eMagicEffect.BUFF_ATTACK:              
            case MagicKindInfoTable.eMagicEffect.DEBUFF_ATTACK:          
            case MagicKindInfoTable.eMagicEffect.BUFF_ATTACK_RATE:       
            case MagicKindInfoTable.eMagicEffect.DEBUFF_ATTACK_RATE:      

            case MagicKindInfoTable.eMagicEffect.BUFF_DEFENSE:           
            case MagicKindInfoTable.eMagicEffect.DEBUFF_DEFENSE:          
            case MagicKindInfoTable.eMagicEffect.BUFF_DEFENSE_RATE:      
            case MagicKindInfoTable.eMagicEffect.DEBUFF_DEFENSE_RATE:      

            case MagicKindInfoTable.eMagicEffect.BUFF_ATTACK_SPEED:      
            case MagicKindInfoTable.eMagicEffect.DEBUFF_ATTACK_SPEED:    
            case MagicKindInfoTable.eMagicEffect.BUFF_ATTACK_SPEED_RATE: 
            case MagicKindInfoTable.eMagicEffect.DEBUFF_ATTACK_SPEED_RATE:
                return 1;

            case MagicKindInfoTable.eMagicEffect.DAMAGE:
            case MagicKindInfoTable.eMagicEffect.DAMAGE_RATE:
                return 2;

            case MagicKindInfoTable.eMagicEffect.CC_SILENCE:  
            case MagicKindInfoTable.eMagicEffect.CC_NON_ATTACK: 
            case MagicKindInfoTable.eMagicEffect.CC_MAGICDEBUFF:
            case MagicKindInfoTable.eMagicEffect.CC_MAGICDEBUFF_RATE:
                return 3;

            case MagicKindInfoTable.eMagicEffect.IMMOTAL: 
            case MagicKindInfoTable.eMagicEffect.HEAL: 
            case MagicKindInfoTable.eMagicEffect.HEAL_RATE:
            default:
                return 4;
        }
    }

    /// <summary>
    /// Inverse of the effect-key switch in MagicKindInfoTable.SetData: each ATTACK value returns
    /// the key string that SetData matched to it. The TYPE_n aliases share these values and so give
    /// the same keys, while TYPE_NUM gives string.Empty.
    /// </summary>
    public string GetEffectKey(MagicKindInfoTable.eMagicEffectType type)
    {
        switch (type)
        {
            case MagicKindInfoTable.eMagicEffectType.ATTACK01:
                return "fx_battle_skill_attack01";

            case MagicKindInfoTable.eMagicEffectType.ATTACK02:
                return "fx_battle_skill_attack02";

            case MagicKindInfoTable.eMagicEffectType.ATTACK03:
                return "fx_battle_skill_attack03";

            case MagicKindInfoTable.eMagicEffectType.ATTACK04:
                return "fx_battle_skill_attack04";

            case MagicKindInfoTable.eMagicEffectType.ATTACK05:
                return "fx_battle_skill_attack05";

            case MagicKindInfoTable.eMagicEffectType.ATTACK06:
                return "fx_battle_skill_attack06";

            case MagicKindInfoTable.eMagicEffectType.ATTACK07:
                return "fx_battle_skill_attack07";

            case MagicKindInfoTable.eMagicEffectType.ATTACK08_d:
                return "fx_battle_skill_attack08_d";
            case MagicKindInfoTable.eMagicEffectType.ATTACK08_r:
                return "fx_battle_skill_attack08_r";
            case MagicKindInfoTable.eMagicEffectType.ATTACK08_b:
                return "fx_battle_skill_attack08_b";

            case MagicKindInfoTable.eMagicEffectType.ATTACK09:
                return "fx_battle_skill_attack09";

            case MagicKindInfoTable.eMagicEffectType.ATTACK10:
                return "fx_battle_skill_attack10";

            case MagicKindInfoTable.eMagicEffectType.ATTACK11:
                return "fx_battle_skill_attack11";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Maps BUFF01 to BUFF08 to condition effect keys. TYPE_NUM, which GetBuffEffectType returns
    /// for effects it does not list, gives string.Empty.
    /// </summary>
    public string GetBuffEffectKey(MagicKindInfoTable.eMagicBuffEffectType type)
    {
        switch (type)
        {
            case MagicKindInfoTable.eMagicBuffEffectType.BUFF01:
                return "fx_battle_condition_01";

            case MagicKindInfoTable.eMagicBuffEffectType.BUFF02:
                return "fx_battle_condition_02";

            case MagicKindInfoTable.eMagicBuffEffectType.BUFF03:
                return "fx_battle_condition_03";

            case MagicKindInfoTable.eMagicBuffEffectType.BUFF04:
                return "fx_battle_condition_04";

            case MagicKindInfoTable.eMagicBuffEffectType.BUFF05:
                return "fx_battle_condition_05";

            case MagicKindInfoTable.eMagicBuffEffectType.BUFF06:
                return "fx_battle_condition_06";



            case MagicKindInfoTable.eMagicBuffEffectType.BUFF07:
                return "fx_battle_condition_07";

            case MagicKindInfoTable.eMagicBuffEffectType.BUFF08:
                return "fx_battle_condition_08";

            default:
                return string.Empty;
        }
    }
    /// <summary>
    /// Pairs buff and debuff effects with a condition type; each flat and _RATE pair shares one
    /// type. Attack-speed effects, DAMAGE, DAMAGE_RATE, the FREE effects and everything from
    /// DAMAGE_RISE_CONTINUED on return TYPE_NUM, so GetBuffEffectKey(GetBuffEffectType(DAMAGE))
    /// yields string.Empty.
    /// </summary>
    public MagicKindInfoTable.eMagicBuffEffectType GetBuffEffectType(MagicKindInfoTable.eMagicEffect magicType)
    {
        switch(magicType)
        {
            case MagicKindInfoTable.eMagicEffect.BUFF_ATTACK:
            case MagicKindInfoTable.eMagicEffect.BUFF_ATTACK_RATE:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF01;

            case MagicKindInfoTable.eMagicEffect.DEBUFF_ATTACK:
            case MagicKindInfoTable.eMagicEffect.DEBUFF_ATTACK_RATE:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF02;

            case MagicKindInfoTable.eMagicEffect.BUFF_DEFENSE:
            case MagicKindInfoTable.eMagicEffect.BUFF_DEFENSE_RATE:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF03;

            case MagicKindInfoTable.eMagicEffect.DEBUFF_DEFENSE:
            case MagicKindInfoTable.eMagicEffect.DEBUFF_DEFENSE_RATE:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF04;

            case MagicKindInfoTable.eMagicEffect.HEAL:
            case MagicKindInfoTable.eMagicEffect.HEAL_RATE:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF05;

            case MagicKindInfoTable.eMagicEffect.CC_NON_ATTACK:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF06;

            case MagicKindInfoTable.eMagicEffect.CC_SILENCE:
            case MagicKindInfoTable.eMagicEffect.CC_MAGICDEBUFF:
            case MagicKindInfoTable.eMagicEffect.CC_MAGICDEBUFF_RATE:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF07;

            case MagicKindInfoTable.eMagicEffect.IMMOTAL:

                return MagicKindInfoTable.eMagicBuffEffectType.BUFF08;

            default:
                return MagicKindInfoTable.eMagicBuffEffectType.TYPE_NUM;
        }
    }

    /// <summary>
    /// Inverse of the cutscene-key switch in SetData. Because SetData turns an unknown key into
    /// ATTACK, an unknown key comes back as the attack key; TYPE_NUM gives string.Empty.
    /// </summary>
    public string GetEffectCutsceneKey(MagicKindInfoTable.eMagicCutsceneType type)
    {
        switch (type)
        {
            case MagicKindInfoTable.eMagicCutsceneType.ATTACK:
                return "fx_battle_skillscene_attack";

            case MagicKindInfoTable.eMagicCutsceneType.BUFF:
                return "fx_battle_skillscene_buff";

            case MagicKindInfoTable.eMagicCutsceneType.DEBUFF:
                return "fx_battle_skillscene_debuff";

            default:
                return string.Empty;
        }
    }
}
