/*
 * Keeps every soldier kind in one lazily created instance, in a SortedDictionary keyed by kind, so
 * scans run in ascending kind order. NrSoldier_Kind adds entries through Add_value, and
 * Base_Soldier.Set_Soldier_Detail later updates the same objects in place. Most getters look up
 * one kind and return a field, or 0, an empty string or null when the kind is absent, so a missing
 * kind looks like a real zero. A few methods scan all kinds: by building, by weapon type, or to
 * find the next soldier unlocked by a building level.
 */
using System.Collections.Generic;
using TsLibs;
using UnityEngine;

public class Base_Soldier_Manager
{
    public Base_Soldier_Manager()
    {
        this.m_sdSoldierCollection = new SortedDictionary<int, Base_Soldier>();
    }

    public static Base_Soldier_Manager Get_Instance()
    {
        if (m_cInstance == null)
        {
            m_cInstance = new Base_Soldier_Manager();
        }
        return m_cInstance;
    }

    public void Add_value(Base_Soldier a_cValue)
    {
        // Kinds of 0 or below are dropped without notice. A later value with an existing kind
        // replaces the earlier one.
        if (a_cValue.m_i32Kind > 0)
        {
            if (this.m_sdSoldierCollection.ContainsKey(a_cValue.m_i32Kind))
            {
                this.m_sdSoldierCollection[a_cValue.m_i32Kind] = a_cValue;
            }
            else
            {
                this.m_sdSoldierCollection.Add(a_cValue.m_i32Kind, a_cValue);
            }
        }
    }

    public int Get_Attack(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_nAttack;
        }
        return 0;
    }

    public long Get_BattlePoint(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_BattlePoint;
        }
        return 0L;
    }

    public int Get_Defence(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_nDefence;
        }
        return 0;
    }

    public int Get_Hp(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_nHP;
        }
        return 0;
    }

    public long Get_MakeTime(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_lMakeTime;
        }
        return 0L;
    }

    public string Get_SolExplain(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_strExplain_Text;
        }
        return string.Empty;
    }

    public string Get_SolExplain_N_CanMakeText(int a_i32Kind, int a_nBDIndex, int a_nBDLeve)
    {
        // If the soldier is made at the given building and its required level is reached, the
        // method returns the normal explanation. Otherwise it fills text "20060" with the
        // soldier's name, the name of the passed building and the soldier's required level. For
        // example, a soldier needing level 3 at building 5, asked with (5, 2), gets the message
        // with BDLv 3.
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            if ((this.m_sdSoldierCollection[a_i32Kind].m_i32BDIDX == a_nBDIndex) && (this.m_sdSoldierCollection[a_i32Kind].m_nBDLevel <= a_nBDLeve))
            {
                return this.m_sdSoldierCollection[a_i32Kind].m_strExplain_Text;
            }
            string textByCharInfo = NrTSingleton<TableText>.Instance.GetTextByCharInfo("20060");
            string explainText = string.Empty;
            // The array holds the template text first, followed by name/value pairs. The result is
            // written into explainText through ref.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref explainText, new object[] { textByCharInfo, "SolName", this.Get_SolName(a_i32Kind), "BDName", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(a_nBDIndex), "BDLv", this.m_sdSoldierCollection[a_i32Kind].m_nBDLevel });
            return explainText;
        }
        return string.Empty;
    }

    public string Get_Sol_ImagePath_128(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_strPort128Path;
        }
        return string.Empty;
    }

    public UnityEngine.Texture2D Get_Sol_ImagePath_128_Texture(int _sol_kind)
    {
        // The path is the stored portrait path plus a platform suffix: "_and.assetbundle" on
        // Android, "_ios.assetbundle" otherwise. For example, "UI/sol01" becomes
        // "UI/sol01_and.assetbundle". An unknown kind yields only the suffix.
        string str = Get_Instance().Get_Sol_ImagePath_128(_sol_kind);
        string path = string.Empty;
        if (TsPlatform.IsAndroid)
        {
            path = string.Format("{0}_and.assetbundle", str);
        }
        else
        {
            path = string.Format("{0}_ios.assetbundle", str);
        }
        return TsPlatform.Operator.GetTextureAtFile(path);
    }

    public string Get_Sol_ImagePath_512(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_strPort512Path;
        }
        return string.Empty;
    }

    public UnityEngine.Texture2D Get_Sol_ImagePath_512_Texture(int _sol_kind)
    {
        string str = Get_Instance().Get_Sol_ImagePath_512(_sol_kind);
        string path = string.Empty;
        if (TsPlatform.IsAndroid)
        {
            path = string.Format("{0}_and.assetbundle", str);
        }
        else
        {
            path = string.Format("{0}_ios.assetbundle", str);
        }
        return TsPlatform.Operator.GetTextureAtFile(path);
    }

    public int Get_SolMake_BDIndex(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_i32BDIDX;
        }
        return 0;
    }

    public int Get_SolMake_BDIndexByWeapon(short a_i16WeaponType)
    {
        // The first match in ascending kind order wins. If no kind has this weapon type, the
        // result is 0.
        foreach (KeyValuePair<int, Base_Soldier> pair in this.m_sdSoldierCollection)
        {
            if (pair.Value.m_shWeapon_Type == a_i16WeaponType)
            {
                return pair.Value.m_i32BDIDX;
            }
        }
        return 0;
    }

    public int Get_SolMake_BDLevel(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_nBDLevel;
        }
        return 0;
    }

    public string Get_SolName(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_strName;
        }
        return string.Empty;
    }

    public int[] Get_MakeSol_byBDIndex(int a_i32BuildingIndex)
    {
        List<int> list = new List<int>();
        // The returned kinds are in ascending order because the dictionary is sorted.
        using (SortedDictionary<int, Base_Soldier>.ValueCollection.Enumerator enumerator = this.m_sdSoldierCollection.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Base_Soldier current = enumerator.Current;
                if (current.m_i32BDIDX == a_i32BuildingIndex)
                {
                    list.Add(current.m_i32Kind);
                }
            }
        }
        return list.ToArray();
    }

    public int Get_NeedCopper(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_lNeed_Item_Num[2];
        }
        return 0;
    }

    public int Get_NeedIron(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_lNeed_Item_Num[3];
        }
        return 0;
    }

    public int[] Get_NeedItem(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            // Returns the stored array itself, so a caller that changes it changes the table data.
            // The result is null for an unknown kind.
            return this.m_sdSoldierCollection[a_i32Kind].m_lNeed_Item_Num;
        }
        return null;
    }

    public int Get_NeedRice(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_lNeed_Item_Num[0];
        }
        return 0;
    }

    public int Get_NeedWood(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind].m_lNeed_Item_Num[1];
        }
        return 0;
    }

    public int Get_Next_MakeSol(int a_BduildUnique, int a_nBDLevel)
    {
        int nextKind = 0;
        // The gap starts at 100, so soldiers 100 or more levels above the current level are never
        // chosen. The strict < keeps the lowest kind on a tie. For example, at building 7 level 2,
        // kinds 10 (level 3), 11 (level 5) and 12 (level 3) give kind 10. If no soldier is found,
        // the result is 0.
        int minLevelGap = 100;
        using (SortedDictionary<int, Base_Soldier>.ValueCollection.Enumerator enumerator = this.m_sdSoldierCollection.Values.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Base_Soldier soldier = enumerator.Current;
                if (((soldier.m_i32BDIDX == a_BduildUnique) && (a_nBDLevel < soldier.m_nBDLevel)) && ((soldier.m_nBDLevel - a_nBDLevel) < minLevelGap))
                {
                    nextKind = soldier.m_i32Kind;
                    minLevelGap = soldier.m_nBDLevel - a_nBDLevel;
                }
            }
        }
        return nextKind;
    }

    public int Get_Tier(int solKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(solKind))
        {
            return this.m_sdSoldierCollection[solKind].m_nSoldierTier;
        }
        return 0;
    }

    public int Get_Loadage(int _solkind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(_solkind))
        {
            return this.m_sdSoldierCollection[_solkind].m_nLoadage;
        }
        return 0;
    }

    public bool Is_MakeSol(int a_i32Kind, int a_nBDLevel)
    {
        // This overload checks only the required level and ignores which building makes the
        // soldier; the next overload also requires the building index to match.
        if (!this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return false;
        }
        if (this.m_sdSoldierCollection[a_i32Kind].m_nBDLevel <= a_nBDLevel)
        {
            return true;
        }
        return false;
    }

    public bool Is_MakeSol(int a_i32Kind, int a_nBDIndex, int a_nBDLevel)
    {
        if (!this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return false;
        }
        if ((this.m_sdSoldierCollection[a_i32Kind].m_nBDLevel <= a_nBDLevel) && (this.m_sdSoldierCollection[a_i32Kind].m_i32BDIDX == a_nBDIndex))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The *Cost getters read the cost columns 18 to 21, not the need counts that Get_NeedRice and
    /// the similar getters return.
    /// </summary>
    public int GetCooperCost(int nKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(nKind))
        {
            return this.m_sdSoldierCollection[nKind]._nCooperCost;
        }
        return 0;
    }

    /// <summary>
    /// The 2D sprite (tk2d object name) a soldier is drawn with, by its weapon type: 1 sword
    /// (sp2_soldier), 2 bow (sp2_archer), 3 horse (sp2_knight), 4 siege weapon (sp2_catapult).
    /// Other weapon types and unknown kinds have none (empty).
    /// </summary>
    public string Get_Sol_SpriteName(int a_nSolKind)
    {
        switch (Get_Sol_Weapon_type(a_nSolKind))
        {
            case 1: return "sp2_soldier";
            case 2: return "sp2_archer";
            case 3: return "sp2_knight";
            case 4: return "sp2_catapult";
        }
        return string.Empty;
    }

    public short Get_Sol_Weapon_type(int a_nSolKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_nSolKind))
        {
            return this.m_sdSoldierCollection[a_nSolKind].m_shWeapon_Type;
        }
        return 0;
    }

    public float Get_MoveSpeed(int a_nSolKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_nSolKind))
        {
            return this.m_sdSoldierCollection[a_nSolKind].Movespeed;
        }
        return 0f;
    }

    public float Get_MoveSpeedUI(int a_nSolKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_nSolKind))
        {
            return this.m_sdSoldierCollection[a_nSolKind].UIMoveSpeed;
        }
        return 0f;
    }

    public int Get_SortNum(int a_nSolKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_nSolKind))
        {
            return this.m_sdSoldierCollection[a_nSolKind].m_SortNum;
        }
        return 0;
    }

    public int GetIronCost(int nKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(nKind))
        {
            return this.m_sdSoldierCollection[nKind]._nIronCost;
        }
        return 0;
    }

    public int GetRiceCost(int nKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(nKind))
        {
            return this.m_sdSoldierCollection[nKind]._nRiceCost;
        }
        return 0;
    }

    public int GetWoodCost(int nKind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(nKind))
        {
            return this.m_sdSoldierCollection[nKind]._nWoodCost;
        }
        return 0;
    }

    public Base_Soldier Get_Value(int a_i32Kind)
    {
        if (this.m_sdSoldierCollection.ContainsKey(a_i32Kind))
        {
            return this.m_sdSoldierCollection[a_i32Kind];
        }
        return null;
    }

    public void PrintAllCost(int nKind)
    {
        Base_Soldier item = null;
        // Logs only when the kind exists; an unknown kind prints nothing.
        if (this.m_sdSoldierCollection.TryGetValue(nKind, out item))
        {
            UnityEngine.Debug.Log(" ================================== rice = " + item._nRiceCost + " wood = " + item._nWoodCost + " cooper = " + item._nCooperCost + " iron = " + item._nIronCost);
        }
    }

    private static Base_Soldier_Manager m_cInstance = null;

    /// <summary>
    /// Kind to soldier. Entries are shared objects: the detail table mutates them after they are
    /// stored.
    /// </summary>
    private SortedDictionary<int, Base_Soldier> m_sdSoldierCollection;
}
