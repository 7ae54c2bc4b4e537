/*
 * Holds one soldier kind's data, which is filled from two tables. Set_Soldier_Kind fills a fresh
 * instance from a soldier_kind row and resolves its texts through TableText; the caller then
 * stores it in Base_Soldier_Manager under m_i32Kind. Set_Soldier_Detail does not fill its own
 * instance. It looks up the soldier already stored for the row's kind and writes combat stats into
 * that object, so kind rows must be loaded before detail rows.
 */
using TsLibs;
using UnityEngine;

public class Base_Soldier
{
    public int m_i32Kind;
    public int m_i32BDIDX;
    public long m_lMakeTime;
    public int m_nAttack;
    public int m_nBDLevel;
    public int m_nDefence;
    public int m_nExplain_LangType;
    public int m_nHP;
    public int m_nLangType;
    public int m_nLoadage;
    public int m_nSoldierTier;
    public int m_SortNum;
    public string m_strExplain_LangIndex;
    public string m_strExplain_Text;
    public string m_strLangIndex;
    public string m_strName;
    public string m_strCodeName;
    public string m_strPort128Path;
    public string m_strPort512Path;
    public short m_shWeapon_Type;
    public long[] m_lNeed_Item_Unique;
    public int[] m_lNeed_Item_Num;
    public long m_BattlePoint;
    public int Kill_Point;
    public float Movespeed;
    public float UIMoveSpeed;
    public int _nRiceCost;
    public int _nWoodCost;
    public int _nCooperCost;
    public int _nIronCost;

    public Base_Soldier()
    {
        // These are parallel four-slot arrays: slot i pairs an item unique with its count.
        // Base_Soldier_Manager's Get_NeedRice, Get_NeedWood, Get_NeedCopper and Get_NeedIron read
        // count slots 0 to 3.
        this.m_lNeed_Item_Unique = new long[4];
        this.m_lNeed_Item_Num = new int[4];
        this.m_strLangIndex = string.Empty;
        this.m_strName = string.Empty;
        this.m_strCodeName = string.Empty;
        this.m_strExplain_LangIndex = string.Empty;
        this.m_strExplain_Text = string.Empty;
        this.m_strPort512Path = string.Empty;
        this.m_strPort128Path = string.Empty;
    }

    public void Set_Soldier_Detail(ValtaNix.NDataReader.Row tsRow)
    {
        // Each bare column++ skips an unused column. Traced through the code, the kind is in
        // column 0, attack 3, defence 4, HP 5, loadage 7, battle point 8, tier 11, kill point 12,
        // move speed 13 and UI move speed 17.
        int column = 0;
        int index = 0;
        tsRow.GetColumn(column++, out index);
        // All later writes go into the stored soldier for this kind, not into this object. That
        // kind must already be stored, because Get_Value returns null for an unknown kind.
        Base_Soldier soldier = Base_Soldier_Manager.Get_Instance().Get_Value(index);
        column++;
        column++;
        tsRow.GetColumn(column++, out soldier.m_nAttack);
        tsRow.GetColumn(column++, out soldier.m_nDefence);
        tsRow.GetColumn(column++, out soldier.m_nHP);
        column++;
        tsRow.GetColumn(column++, out soldier.m_nLoadage);
        tsRow.GetColumn(column++, out soldier.m_BattlePoint);
        column++;
        column++;
        tsRow.GetColumn(column++, out soldier.m_nSoldierTier);
        tsRow.GetColumn(column++, out soldier.Kill_Point);
        tsRow.GetColumn(column++, out soldier.Movespeed);
        column++;
        column++;
        column++;
        tsRow.GetColumn(column++, out soldier.UIMoveSpeed);
        // Re-stores the same object under its own kind, so the entry keeps the identity it got
        // from the kind row.
        Base_Soldier_Manager.Get_Instance().Add_value(soldier);
    }

    public void Set_Soldier_Kind(ValtaNix.NDataReader.Row tsRow)
    {
        int column = 0;
        tsRow.GetColumn(column++, out this.m_i32Kind);
        tsRow.GetColumn(column++, out this.m_nLangType);
        tsRow.GetColumn(column++, out this.m_strLangIndex);
        // The display name is resolved at parse time from the language type and index, so it
        // reflects the text table loaded at that moment.
        this.m_strName = NrTSingleton<TableText>.Instance.GetText(this.m_nLangType, this.m_strLangIndex);
        // Column 3 is skipped. The build requirements follow: code name 4, weapon type 5, building
        // index 6, building level 7, and the four need counts in columns 8 to 11.
        column++;
        tsRow.GetColumn(column++, out this.m_strCodeName);
        tsRow.GetColumn(column++, out this.m_shWeapon_Type);
        tsRow.GetColumn(column++, out this.m_i32BDIDX);
        tsRow.GetColumn(column++, out this.m_nBDLevel);
        // Each item unique is a fixed constant; only the matching count comes from the row.
        this.m_lNeed_Item_Unique[0] = 0x927c1L;
        tsRow.GetColumn(column++, out this.m_lNeed_Item_Num[0]);
        this.m_lNeed_Item_Unique[1] = 0x927cbL;
        tsRow.GetColumn(column++, out this.m_lNeed_Item_Num[1]);
        this.m_lNeed_Item_Unique[2] = 0x927d5L;
        tsRow.GetColumn(column++, out this.m_lNeed_Item_Num[2]);
        this.m_lNeed_Item_Unique[3] = 0x927dfL;
        tsRow.GetColumn(column++, out this.m_lNeed_Item_Num[3]);
        // Make time is column 12, the explain text key is columns 13 and 14, the portraits are 15
        // and 16, the sort number is 17, and the four *Cost fields are columns 18 to 21, separate
        // from the need counts.
        tsRow.GetColumn(column++, out this.m_lMakeTime);
        tsRow.GetColumn(column++, out this.m_nExplain_LangType);
        tsRow.GetColumn(column++, out this.m_strExplain_LangIndex);
        this.m_strExplain_Text = NrTSingleton<TableText>.Instance.GetText(this.m_nExplain_LangType, this.m_strExplain_LangIndex);
        tsRow.GetColumn(column++, out this.m_strPort512Path);
        tsRow.GetColumn(column++, out this.m_strPort128Path);
        tsRow.GetColumn(column++, out this.m_SortNum);
        tsRow.GetColumn(column++, out this._nRiceCost);
        tsRow.GetColumn(column++, out this._nWoodCost);
        tsRow.GetColumn(column++, out this._nCooperCost);
        tsRow.GetColumn(column++, out this._nIronCost);
    }
}
