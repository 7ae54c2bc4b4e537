/*
 * Shows one side of a replayed battle: each distinct soldier kind's attack, defense and HP, with a
 * breakdown by buff source. SetGeneralInfo stores the general's stats, season, defender flag and
 * enemy character info. SetInfo then filters the soldiers, folds the replay buffs into per-source
 * WarSol buckets through SetBuffInfo, SetBuff and both GetBuffValue overloads, copies the guild
 * values and fills a two-column list box. Row labels come from GetAttackBuff, GetDefenseBuff and
 * GetHpBuff. SetGeneralInfo has to run before SetInfo, because SetBuff reads the enemy info,
 * GeneralId and IsDefender that it sets.
 */
using System;
using System.Collections.Generic;
using ReplayParser;
using Protocol.Plugin.Define;
using UnityEngine;

public class Soldier_BuffInfo_Dlg : UnityForms.EzForm
{
    /// <summary>
    /// Buckets that the buff sources are summed into, used as WarBuffs keys. Several BuffType
    /// sources can share one bucket, and the numbering starts at 1, so key 0 is never created.
    /// </summary>
    private enum BuffOrder
    {
        GoonzuSkill = 1,
        StaffOffice = 2,
        ItemUse = 3,
        MGMG = 4,
        GeneralPassive = 5,
        Vip = 6,
        Season = 7,
        Enthrone = 8,
        Tower = 9,
    }

    /// <summary>
    /// Slot index for the per-type arrays in WarSol and for GuildBuffs. A soldier's weapon type
    /// minus one selects the slot, so weapon type 1 maps to SwordMan and weapon type 4 maps to
    /// SiegeWeapon.
    /// </summary>
    private enum SoldierOrder
    {
        SwordMan,
        BowMan,
        HorseMan,
        SiegeWeapon,
        /// <summary>
        /// Max is 4 and sizes every per-type array in WarSol, so valid slots run from 0 to 3.
        /// </summary>
        Max,
    }

    /// <summary>
    /// Each list box row shows two soldiers: row r holds soldiers 2r and 2r+1 of ReplaySoldierList.
    /// </summary>
    private const int LIST_BOX_COLUMN_COUNT = 2;
    /// <summary>
    /// SetSoldierList drops soldiers of this weapon type. Their slot would be 5 - 1 = 4, which
    /// equals SoldierOrder.Max and lies past the end of every per-type array.
    /// </summary>
    private const int EXCLUDED_WEAPON_TYPE = 5;
    /// <summary>
    /// Key passed to BATTLE_CONSTANT_Manager.GetValue. The value returned divides the general's
    /// Str, Int and Cmd stats when the stat bonus for attack, defense and HP is worked out.
    /// </summary>
    private const int STAT_RATE_BATTLE_CONSTANT = 58;

    /// <summary>
    /// Data keys of the controls in one row: the names ending in 1 fill the left soldier and those
    /// ending in 2 fill the right one.
    /// </summary>
    private const string SOLDIER1_FACE_IMAGE = "DT_SolIMG1";
    private const string SOLDIER2_FACE_IMAGE = "DT_SolIMG2";
    private const string SOLDIER1_NAME_LABEL = "La_SolName1";
    private const string SOLDIER2_NAME_LABEL = "La_SolName2";
    private const string SOLDIER1_TIER_LABEL = "La_Tier1";
    private const string SOLDIER2_TIER_LABEL = "La_Tier2";
    private const string SOLDIER1_ATTACK_LABEL = "La_attnum1";
    private const string SOLDIER2_ATTACK_LABEL = "La_attnum2";
    private const string SOLDIER1_DEFENSE_LABEL = "La_defnum1";
    private const string SOLDIER2_DEFENSE_LABEL = "La_defnum2";
    private const string SOLDIER1_HP_LABEL = "La_hpnum1";
    private const string SOLDIER2_HP_LABEL = "La_hpnum2";

    /// <summary>
    /// The list box is looked up in SetComponent and reused, so rows can be filled later by
    /// OnChangedValueSoldierInfo instead of when they are added.
    /// </summary>
    private UnityForms.NewListBox SoldierInfoListBox;
    /// <summary>
    /// Unique soldier kinds in the order they were first seen. Grows in SetSoldierList and is read
    /// by list index when rows are built.
    /// </summary>
    private List<ReplayParser.Soldier> ReplaySoldierList = new List<ReplayParser.Soldier>();

    /// <summary>
    /// Kept by SetInfo for GetBuffValue. While this is null, every lookup returns 0.
    /// </summary>
    private List<ReplayParser.Buff> ReplayBuffs;
    private List<ReplayParser.GuildBuff> ReplayGuildBuffs;

    /// <summary>
    /// One WarSol per BuffOrder bucket, created on first use in SetBuff. The Tower entry is added
    /// only when SetBuffInfo runs with IsDefender set, and the label methods read it only under the
    /// same flag.
    /// </summary>
    private Dictionary<int, WarSol> WarBuffs = new Dictionary<int, WarSol>();
    /// <summary>
    /// Guild buff factor per soldier slot, copied from the replay guild buffs in SetInfo.
    /// GetAttackBuff multiplies the base attack by it, so 0.1 at a soldier's slot adds 10% of base
    /// attack.
    /// </summary>
    private float[] GuildBuffs = new float[4];

    /// <summary>
    /// A value above zero makes GetBuffValue also add the buffs bound to this general ID on top of
    /// the unbound (ID 0) buffs.
    /// </summary>
    private long GeneralId;
    private int CharKind;
    private int GeneralPassiveLevel;
    private int StrStat;
    private int IntStat;
    private int CmdStat;
    private int Season;
    /// <summary>
    /// Defender mode adds the start-of-battle buffs and the Tower bucket, and picks the defender
    /// label templates.
    /// </summary>
    private bool IsDefender = true;

    /// <summary>
    /// Character info for the enemy general. SetBuff reads its Country, so it must be set by
    /// SetGeneralInfo before any buff is computed.
    /// </summary>
    private CHARKIND_INFO m_EnemeyCharinfo_Info;

    public Soldier_BuffInfo_Dlg()
    {
    }

    /// <summary>
    /// Loads the mobile layout for this form, fixes it in place, centers it on screen and shows the
    /// dark background behind it.
    /// </summary>
    public override void InitializeComponent()
    {
        UnityForms.EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Replay/dlg_Soldier_BuffInfo_mobile", (G_ID)this.WindowID, true);
        this.Draggable = false;

        this.SetScreenCenter();
        this.ShowBlackBG();
    }

    /// <summary>
    /// Links the close button, then gets the soldier list box and registers the callback that fills
    /// reused rows by row index.
    /// </summary>
    public override void SetComponent()
    {
        UnityForms.Button closeButton = this.GetControl("BT_Close") as UnityForms.Button;
        this.SetCloseButton(closeButton);

        this.SoldierInfoListBox = this.GetControl("NLB_Solinfo") as UnityForms.NewListBox;
        this.SoldierInfoListBox.AddReUseScrollDelegate(OnChangedValueSoldierInfo);
        this.SoldierInfoListBox.ReUse = true;
    }

    /// <summary>
    /// Once the form is shown, sets its z to the replay battle dialog's z minus 200, so its depth
    /// stays offset from that dialog. If the battle dialog is not open, the z is left unchanged.
    /// </summary>
    public override void AfterShow()
    {
        RePlaymode_Battle_Dlg replayBattleDlg = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm((G_ID)(int)G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;

        if (replayBattleDlg != null)
        {
            this.SetLocationZ(replayBattleDlg.GetLocation().z - 200f);
        }

        base.AfterShow();
    }

    /// <summary>
    /// Reuse callback for the list box: index is a row, and the row's first soldier is index * 2.
    /// Example: with 5 soldiers, row 2 starts at soldier 4 and is filled, while row 3 starts at 6,
    /// is past the end and returns with the item untouched.
    /// </summary>
    private void OnChangedValueSoldierInfo(IUIObject obj, int index)
    {
        if (index * LIST_BOX_COLUMN_COUNT >= ReplaySoldierList.Count)
            return;

        UnityForms.NewListItem item = new UnityForms.NewListItem(this.SoldierInfoListBox);
        SetSoldierInfoListItem(ref item, index * LIST_BOX_COLUMN_COUNT);
        this.SoldierInfoListBox.UpdateContents(index, item);
    }
    
    /// <summary>
    /// Caches everything SetBuff and the label methods need from the two users. Only the enemy's
    /// GenKind is used here, to look up its character info, whose Country later selects the
    /// country-based buffs.
    /// </summary>
    public void SetGeneralInfo(ReplayParser.User user, ReplayParser.User EnemyUser, int season, bool isDefender)
    {
        this.GeneralId = user.GenID;
        this.CharKind = user.GenKind;
        this.GeneralPassiveLevel = user.PassiveLevel;
        this.CmdStat = user.Cmd;
        this.StrStat = user.Str;
        this.IntStat = user.Int;
        this.Season = season;
        this.IsDefender = isDefender;
        this.m_EnemeyCharinfo_Info = NrTSingleton<NrBaseTableManager>.Instance.GetCharKindInfo(EnemyUser.GenKind.ToString());
    }

    /// <summary>
    /// Builds the whole view. A null soldier list closes the dialog. Otherwise the order matters:
    /// the soldier list, then the buffs, then guild values, then the rows, because each row's
    /// labels read WarBuffs and GuildBuffs when it is filled.
    /// </summary>
    public void SetInfo(List<ReplayParser.Soldier> soldiers, List<ReplayParser.Buff> buffs, List<ReplayParser.GuildBuff> guildBuffs)
    {
        if (soldiers == null)
        {
            this.Close();
            return;
        }

        // Filters and deduplicates the soldiers first, because the row loop below iterates
        // ReplaySoldierList, not the parameter.
        this.SetSoldierList(soldiers);

        this.ReplayBuffs = buffs;
        this.ReplayGuildBuffs = guildBuffs;

        // Fills WarBuffs from ReplayBuffs, which must be assigned just above because SetBuff reads
        // them through GetBuffValue.
        this.SetBuffInfo();

        if (guildBuffs.Count > 0)
        {
            // Copies at most four guild values, in list order, one per soldier slot. Example: with
            // two guild buffs, slots 0 and 1 get their values and slots 2 and 3 keep whatever was
            // there before.
            for (int i = 0; i < GuildBuffs.Length && i < this.ReplayGuildBuffs.Count; ++i)
                GuildBuffs[i] = this.ReplayGuildBuffs[i].value;
        }

        // Clears existing rows, then adds one row per pair of soldiers. Example: 5 soldiers make i
        // = 0, 2, 4, so 3 rows are added.
        this.SoldierInfoListBox.Clear();

        for (int i = 0; i < ReplaySoldierList.Count; i += LIST_BOX_COLUMN_COUNT)
        {
            if (i >= ReplaySoldierList.Count)
                break;

            this.AddSoldierList(i);
        }

        // Lays the new rows out after all of them have been added.
        this.SoldierInfoListBox.RepositionItems();
    }

    /// <summary>
    /// Appends each soldier whose weapon type is not excluded and whose Kind is not in
    /// ReplaySoldierList yet, so the first occurrence wins. Example: kinds 10, 12, 10 with none
    /// excluded add 10 and 12 only.
    /// </summary>
    private void SetSoldierList(List<ReplayParser.Soldier> soldier)
    {
        for (int i = 0; i < soldier.Count; ++i)
        {
            if (Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(soldier[i].Kind) == EXCLUDED_WEAPON_TYPE)
                continue;

            // The lambda captures i from the loop but runs at once inside Exists, so it sees the
            // current soldier.
            bool exists = this.ReplaySoldierList.Exists(data =>
                {
                    if (data.Kind == soldier[i].Kind)
                        return true;

                    return false;
                });

            if (!exists)
                this.ReplaySoldierList.Add(soldier[i]);
        }
    }

    /// <summary>
    /// Adds every buff of source type `from` into the WarSol bucket `order`, by soldier slot.
    /// Values are summed with +=, so several sources mapped to the same bucket stack. First come
    /// the general rates and flat values, which go to all four slots, and the enemy-country
    /// bonuses. Then come the per-type values, the per-type bonuses against the enemy's country,
    /// the defender start buffs, and finally AdditionalBuff.
    /// </summary>
    private void SetBuff(int from, int order)
    {
        if (!this.WarBuffs.ContainsKey(order))
            this.WarBuffs.Add(order, new WarSol());

        // Rate lookups pass a second function ID (the first plus 33000) whose value GetBuffValue
        // subtracts before clamping at zero. Flat values pass NONE, so nothing is subtracted.
        float attackRate = this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_FROM_FIELD, eBUFF_FUNCTION.ATTACK_RATE_FROM_FIELD + 33000);
        float attackPlus = this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_PLUS_FROM_FIELD, eBUFF_FUNCTION.NONE);
        float defenseRate = this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_RATE_FROM_FIELD, eBUFF_FUNCTION.DEFENSE_RATE_FROM_FIELD + 33000);
        float defensePlus = this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_PLUS_FROM_FIELD, eBUFF_FUNCTION.NONE);
        float hpRate = this.GetBuffValue(from, eBUFF_FUNCTION.HP_RATE_FROM_FIELD, eBUFF_FUNCTION.HP_RATE_FROM_FIELD + 33000);
        float hpPlus = this.GetBuffValue(from, eBUFF_FUNCTION.HP_PLUS_FROM_FIELD, eBUFF_FUNCTION.NONE);

        // All four country variables start at 0 and at most one is set below, so adding all of
        // them in the loop adds just the matching country's value.
        float attackRateCountry1 = 0f;
        float attackRateCountry2 = 0f;
        float attackRateCountry3 = 0f;
        float attackRateCountry4 = 0f;
        float defenseRateCountry1 = 0f;
        float defenseRateCountry2 = 0f;
        float defenseRateCountry3 = 0f;
        float defenseRateCountry4 = 0f;

        // Country 0, or a value outside 1 to 4, reads no country buff and leaves all eight
        // variables at 0.
        if (this.m_EnemeyCharinfo_Info.Country != 0)
        {
            if (this.m_EnemeyCharinfo_Info.Country == 1)
            {
                attackRateCountry1 = this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_COUNTRY_1, eBUFF_FUNCTION.NONE);
                defenseRateCountry1 = this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_COUNTRY_1, eBUFF_FUNCTION.NONE);
            }
            else if (this.m_EnemeyCharinfo_Info.Country == 2)
            {
                attackRateCountry2 = this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_COUNTRY_2, eBUFF_FUNCTION.NONE);
                defenseRateCountry2 = this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_COUNTRY_2, eBUFF_FUNCTION.NONE);
            }
            else if (this.m_EnemeyCharinfo_Info.Country == 3)
            {
                attackRateCountry3 = this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_COUNTRY_3, eBUFF_FUNCTION.NONE);
                defenseRateCountry3 = this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_COUNTRY_3, eBUFF_FUNCTION.NONE);
            }
            else if (this.m_EnemeyCharinfo_Info.Country == 4)
            {
                attackRateCountry4 = this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_COUNTRY_4, eBUFF_FUNCTION.NONE);
                defenseRateCountry4 = this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_COUNTRY_4, eBUFF_FUNCTION.NONE);
            }
        }

        // General buffs go to every slot. Example: attackRate 300 and attackRateCountry2 200 add
        // 500 to AttackRate in slots 0 to 3.
        for (int i = 0; i < (int)SoldierOrder.Max; ++i)
        {
            this.WarBuffs[order].AttackRate[i] += attackRate;
            this.WarBuffs[order].AttackRate[i] += attackRateCountry1;
            this.WarBuffs[order].AttackRate[i] += attackRateCountry2;
            this.WarBuffs[order].AttackRate[i] += attackRateCountry3;
            this.WarBuffs[order].AttackRate[i] += attackRateCountry4;
            this.WarBuffs[order].AttackPlus[i] += attackPlus;
            this.WarBuffs[order].DefenseRate[i] += defenseRate;
            this.WarBuffs[order].DefenseRate[i] += defenseRateCountry1;
            this.WarBuffs[order].DefenseRate[i] += defenseRateCountry2;
            this.WarBuffs[order].DefenseRate[i] += defenseRateCountry3;
            this.WarBuffs[order].DefenseRate[i] += defenseRateCountry4;
            this.WarBuffs[order].DefensePlus[i] += defensePlus;
            this.WarBuffs[order].HpRate[i] += hpRate;
            this.WarBuffs[order].HpPlus[i] += hpPlus;
        }

        // Type-specific buffs are added only to their own slot, on top of the general amounts
        // added in the loop above.
        this.WarBuffs[order].AttackRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_SWORDMAN_FROM_FIELD, eBUFF_FUNCTION.ATTACK_RATE_SWORDMAN_FROM_FIELD + 33000);
        this.WarBuffs[order].AttackPlus[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_PLUS_SWORDMAN_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_RATE_SWORDMAN_FROM_FIELD, eBUFF_FUNCTION.DEFENSE_RATE_SWORDMAN_FROM_FIELD + 33000);
        this.WarBuffs[order].DefensePlus[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_PLUS_SWORDMAN_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].HpRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_RATE_SWORDMAN_FROM_FIELD, eBUFF_FUNCTION.HP_RATE_SWORDMAN_FROM_FIELD + 33000);
        this.WarBuffs[order].HpPlus[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_PLUS_SWORDMAN_FROM_FIELD, eBUFF_FUNCTION.NONE);

        this.WarBuffs[order].AttackRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_ARCHER_FROM_FIELD, eBUFF_FUNCTION.ATTACK_RATE_ARCHER_FROM_FIELD + 33000);
        this.WarBuffs[order].AttackPlus[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_PLUS_ARCHER_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].DefenseRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_RATE_ARCHER_FROM_FIELD, eBUFF_FUNCTION.DEFENSE_RATE_ARCHER_FROM_FIELD + 33000);
        this.WarBuffs[order].DefensePlus[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_PLUS_ARCHER_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].HpRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_RATE_ARCHER_FROM_FIELD, eBUFF_FUNCTION.HP_RATE_ARCHER_FROM_FIELD + 33000);
        this.WarBuffs[order].HpPlus[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_PLUS_ARCHER_FROM_FIELD, eBUFF_FUNCTION.NONE);

        this.WarBuffs[order].AttackRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_HORSEMAN_FROM_FIELD, eBUFF_FUNCTION.ATTACK_RATE_HORSEMAN_FROM_FIELD + 33000);
        this.WarBuffs[order].AttackPlus[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_PLUS_HORSEMAN_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].DefenseRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_RATE_HORSEMAN_FROM_FIELD, eBUFF_FUNCTION.DEFENSE_RATE_HORSEMAN_FROM_FIELD + 33000);
        this.WarBuffs[order].DefensePlus[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_PLUS_HORSEMAN_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].HpRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_RATE_HORSEMAN_FROM_FIELD, eBUFF_FUNCTION.HP_RATE_HORSEMAN_FROM_FIELD + 33000);
        this.WarBuffs[order].HpPlus[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_PLUS_HORSEMAN_FROM_FIELD, eBUFF_FUNCTION.NONE);

        this.WarBuffs[order].AttackRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_CATAPULT_FROM_FIELD, eBUFF_FUNCTION.ATTACK_RATE_CATAPULT_FROM_FIELD + 33000);
        this.WarBuffs[order].AttackPlus[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_PLUS_CATAPULT_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_RATE_CATAPULT_FROM_FIELD, eBUFF_FUNCTION.DEFENSE_RATE_CATAPULT_FROM_FIELD + 33000);
        this.WarBuffs[order].DefensePlus[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_PLUS_CATAPULT_FROM_FIELD, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].HpRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_RATE_CATAPULT_FROM_FIELD, eBUFF_FUNCTION.HP_RATE_CATAPULT_FROM_FIELD + 33000);
        this.WarBuffs[order].HpPlus[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.HP_PLUS_CATAPULT_FROM_FIELD, eBUFF_FUNCTION.NONE);

        // Per-type bonuses against the enemy's country. These read only the function ID itself
        // with NONE as the second ID, so unlike the rates above, nothing is subtracted.
        if (this.m_EnemeyCharinfo_Info.Country != 0)
        {
            if (this.m_EnemeyCharinfo_Info.Country == 1)
            {
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_SWORDMAN_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_HORSEMAN_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_ARCHER_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_CATAPULT_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_BOWMAN_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_SWORDMAN_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_HORSEMAN_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_CATAPULT_VS_COUNTRY_1, eBUFF_FUNCTION.NONE);
            }
            else if (this.m_EnemeyCharinfo_Info.Country == 2)
            {
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_SWORDMAN_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_HORSEMAN_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_ARCHER_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_CATAPULT_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_BOWMAN_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_SWORDMAN_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_HORSEMAN_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_CATAPULT_VS_COUNTRY_2, eBUFF_FUNCTION.NONE);
            }
            else if (this.m_EnemeyCharinfo_Info.Country == 3)
            {
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_SWORDMAN_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_HORSEMAN_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_ARCHER_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_CATAPULT_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_BOWMAN_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_SWORDMAN_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_HORSEMAN_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_CATAPULT_VS_COUNTRY_3, eBUFF_FUNCTION.NONE);
            }
            else if (this.m_EnemeyCharinfo_Info.Country == 4)
            {
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_SWORDMAN_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_HORSEMAN_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_ARCHER_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].AttackRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.ATTACK_RATE_CATAPULT_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_BOWMAN_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_SWORDMAN_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_HORSEMAN_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
                this.WarBuffs[order].DefenseRate[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSERATE_CATAPULT_VS_COUNTRY_4, eBUFF_FUNCTION.NONE);
            }
        }

        // In defender mode the start buffs are added to all slots. This reuses the rate variables,
        // whose earlier values were already added to WarBuffs.
        if (this.IsDefender == true)
        {
            attackRate = this.GetBuffValue(from, eBUFF_FUNCTION.START_BUFF_ATTACK_RATE, eBUFF_FUNCTION.NONE);
            defenseRate = this.GetBuffValue(from, eBUFF_FUNCTION.START_BUFF_DEFENCE_RATE, eBUFF_FUNCTION.NONE);
            hpRate = this.GetBuffValue(from, eBUFF_FUNCTION.START_BUFF_HP_RATE, eBUFF_FUNCTION.NONE);

            for (int i = 0; i < (int)SoldierOrder.Max; ++i)
            {
                this.WarBuffs[order].AttackRate[i] += attackRate;
                this.WarBuffs[order].DefenseRate[i] += defenseRate;
                this.WarBuffs[order].HpRate[i] += hpRate;
            }
        }

        // Each slot's AdditionalBuff sums two functions. The label methods apply this total as a
        // percentage of the already-buffed value, not of the base.
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_UP_LANCE, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.SwordMan] += this.GetBuffValue(from, eBUFF_FUNCTION.MELEE_INFANTRY_DAMAGE_UP, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_UP_CAVALRY, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.HorseMan] += this.GetBuffValue(from, eBUFF_FUNCTION.CAVALRY_DAMAGE_UP, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_UP_ARCHER, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.BowMan] += this.GetBuffValue(from, eBUFF_FUNCTION.ARCHER_DAMAGE_UP, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.DEFENSE_UP_CATAPULT, eBUFF_FUNCTION.NONE);
        this.WarBuffs[order].AdditionalBuff[(int)SoldierOrder.SiegeWeapon] += this.GetBuffValue(from, eBUFF_FUNCTION.SIEGE_WEAPON_DAMAGE_UP, eBUFF_FUNCTION.NONE);
    }

    /// <summary>
    /// Maps every buff source onto its display bucket. Calls that share a bucket add up there: for
    /// example, the Goonzu, GoonzuOwner and GoonzuMaster sources all sum into GoonzuSkill. The
    /// Tower bucket is filled only in defender mode, and the label methods read it only in that
    /// mode.
    /// </summary>
    private void SetBuffInfo()
    {
        this.SetBuff((int)BuffType.Goonzu, (int)BuffOrder.GoonzuSkill);
        this.SetBuff((int)BuffType.GoonzuOwner, (int)BuffOrder.GoonzuSkill);
        this.SetBuff((int)BuffType.GoonzuMaster, (int)BuffOrder.GoonzuSkill);
        this.SetBuff((int)BuffType.GoonzuBelow1, (int)BuffOrder.StaffOffice);
        this.SetBuff((int)BuffType.GoonzuBelow2, (int)BuffOrder.StaffOffice);
        this.SetBuff((int)BuffType.GoonzuBelow3, (int)BuffOrder.StaffOffice);
        this.SetBuff((int)BuffType.Item, (int)BuffOrder.ItemUse);
        this.SetBuff((int)BuffType.Item2, (int)BuffOrder.ItemUse);
        this.SetBuff((int)BuffType.MGMG, (int)BuffOrder.MGMG);
        this.SetBuff((int)BuffType.GeneralPassive, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType1, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType2, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType3, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType4, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType5, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType6, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType7, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType8, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType9, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType10, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType11, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.EliteType12, (int)BuffOrder.GeneralPassive);
        this.SetBuff((int)BuffType.Vip, (int)BuffOrder.Vip);
        this.SetBuff((int)BuffType.Season, (int)BuffOrder.Season);
        this.SetBuff((int)BuffType.Enthrone, (int)BuffOrder.Enthrone);

        if (this.IsDefender == true)
        {
            this.SetBuff((int)BuffType.TowerDefense, (int)BuffOrder.Tower);
            this.SetBuff((int)BuffType.TowerDefense2, (int)BuffOrder.Tower);
        }
    }

    /// <summary>
    /// Net value of one function for source `from`: unbound buffs (general ID 0), plus buffs bound
    /// to GeneralId when it is positive, minus the unbound value of function2 when given, clamped
    /// at zero. Example: 1200 + 300 - 500 gives 1000, while 1200 - 2000 gives 0.
    /// </summary>
    private float GetBuffValue(int from, eBUFF_FUNCTION function1, eBUFF_FUNCTION function2 = eBUFF_FUNCTION.NONE)
    {
        float rtn = this.GetBuffValue(function1, from, 0);

        if (this.GeneralId > 0)
            rtn += this.GetBuffValue(function1, from, this.GeneralId);

        // The subtraction uses only the unbound (ID 0) value of function2, even when GeneralId is
        // set.
        if (function2 != eBUFF_FUNCTION.NONE)
            rtn -= this.GetBuffValue(function2, from, 0);

        rtn = Mathf.Max(0f, rtn);

        return rtn;
    }

    /// <summary>
    /// Looks up one function's value for a given source and general ID. For the Season source with
    /// ID 0, the value comes from SeasonManager for the stored season, and ReplayBuffs is not read.
    /// Otherwise every replay buff whose detail exists and whose function, general ID and source
    /// all match is considered.
    /// </summary>
    private int GetBuffValue(eBUFF_FUNCTION function, int from, long generalId)
    {
        if (this.ReplayBuffs == null)
            return 0;

        int buffValue = 0;

        // The bound lookup (generalId > 0) for the Season source skips this branch and falls
        // through to the replay list instead.
        if (generalId == 0 && from == (int)BuffType.Season)
        {
            buffValue = (int)NrTSingleton<SeasonManager>.Instance.GetSeasonBuffByGunction((int)function, this.Season);
            return buffValue;
        }

        for (int i = 0; i < this.ReplayBuffs.Count; ++i)
        {
            // Replay buffs whose unique ID has no detail row in the buff table are skipped.
            BUFF_DETAIL buffdetailInfo = NrTSingleton<TableBuff_Manager>.Instance.GetDetailData(this.ReplayBuffs[i].Unique);

            if (buffdetailInfo == null)
                continue;

            if (buffdetailInfo.Functions != (int)function)
                continue;

            if (this.ReplayBuffs[i].GeneralID != generalId)
                continue;

            if (this.ReplayBuffs[i].From != from)
                continue;

            // Among matching buffs the larger PARAM1 is kept, so matches are not summed. Example:
            // matches with PARAM1 300 and 500 give 500, not 800.
            if (buffdetailInfo.PARAM1 > buffValue)
                buffValue = (int)buffdetailInfo.PARAM1;

            // For bound general-passive buffs, PARAM1 is scaled by the level rate for this
            // general's kind and passive level, and a rate of 0 or less counts as 1. This
            // assignment replaces the running maximum, so the last matching entry decides.
            if (this.ReplayBuffs[i].From == (int)BuffType.GeneralPassive && generalId > 0)
            {
                int charKindPassiveLevelID = NrTSingleton<NrCharKindInfoManager>.Instance.Get_PassiveLevelIDX(this.CharKind);
                float passLevelUpStat = NrTSingleton<MagicLevelInfoManager>.Instance.GetLevelRate(charKindPassiveLevelID, this.GeneralPassiveLevel);

                if (passLevelUpStat <= 0f)
                    passLevelUpStat = 1f;

                buffValue = (int)(buffdetailInfo.PARAM1 * passLevelUpStat);
            }

            // For sources 5 through 8, the value becomes the buff's second parameter times PARAM1
            // / 100, again replacing rather than maximizing. Example: PARAM1 150 gives a rate of
            // 1.5, and Param[1] = 400 then gives 600. A non-positive PARAM1 makes the rate 1.
            if (8 >= this.ReplayBuffs[i].From && this.ReplayBuffs[i].From >= 5)
            {
                float damageRate = buffdetailInfo.PARAM1 / 100f;

                if (damageRate <= 0)
                    damageRate = 1f;

                buffValue = (int)(this.ReplayBuffs[i].Param[1] * damageRate);
            }
        }

        return buffValue;
    }

    /// <summary>
    /// Adds one row starting at soldier `index`. While the list box's reuse limit is not yet
    /// exceeded, the row is filled at once. Rows beyond it are added empty and left to
    /// OnChangedValueSoldierInfo.
    /// </summary>
    private void AddSoldierList(int index)
    {
        UnityForms.NewListItem item = new UnityForms.NewListItem(this.SoldierInfoListBox);

        if (!this.SoldierInfoListBox.IsReUseListItemsExcced())
        {
            SetSoldierInfoListItem(ref item, index);
        }

        this.SoldierInfoListBox.Add(item);
    }

    /// <summary>
    /// Fills one row with two soldiers: index and index + 1. Each half gets the portrait, name,
    /// tier and three stat labels computed for that soldier's weapon slot.
    /// </summary>
    private void SetSoldierInfoListItem(ref UnityForms.NewListItem item, int index)
    {
        item.SetListItemData(SOLDIER1_FACE_IMAGE, Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(ReplaySoldierList[index].Kind));
        item.SetListItemData(SOLDIER1_NAME_LABEL, Base_Soldier_Manager.Get_Instance().Get_SolName(ReplaySoldierList[index].Kind));
        item.SetListItemData(SOLDIER1_TIER_LABEL, Base_Soldier_Manager.Get_Instance().Get_Tier(ReplaySoldierList[index].Kind).ToString());

        // Weapon type minus one picks the SoldierOrder slot whose buffs apply to this soldier.
        // Type 5 is filtered out earlier, which keeps the slot inside the arrays.
        int firstWeaponSlot = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(ReplaySoldierList[index].Kind) - 1;
        item.SetListItemData(SOLDIER1_ATTACK_LABEL, GetAttackBuff(ReplaySoldierList[index].Atk, firstWeaponSlot));
        item.SetListItemData(SOLDIER1_DEFENSE_LABEL, GetDefenseBuff(ReplaySoldierList[index].Def, firstWeaponSlot));
        item.SetListItemData(SOLDIER1_HP_LABEL, GetHpBuff(ReplaySoldierList[index].Hp, firstWeaponSlot));

        // With an odd number of soldiers the last row has no partner, so layer 1 is hidden and the
        // second half is not filled. Example: 5 soldiers leave row 2 with only soldier 4.
        if (index + 1 >= ReplaySoldierList.Count)
        {
            this.SoldierInfoListBox.SetVisibleLayer(ref item, 1, false);
            return;
        }

        item.SetListItemData(SOLDIER2_FACE_IMAGE, Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(ReplaySoldierList[index + 1].Kind));
        item.SetListItemData(SOLDIER2_NAME_LABEL, Base_Soldier_Manager.Get_Instance().Get_SolName(ReplaySoldierList[index + 1].Kind));
        item.SetListItemData(SOLDIER2_TIER_LABEL, Base_Soldier_Manager.Get_Instance().Get_Tier(ReplaySoldierList[index + 1].Kind).ToString());

        // The second soldier gets its own slot, so the two halves of a row can use different
        // buckets.
        int secondWeaponSlot = Base_Soldier_Manager.Get_Instance().Get_Sol_Weapon_type(ReplaySoldierList[index + 1].Kind) - 1;
        item.SetListItemData(SOLDIER2_ATTACK_LABEL, GetAttackBuff(ReplaySoldierList[index + 1].Atk, secondWeaponSlot));
        item.SetListItemData(SOLDIER2_DEFENSE_LABEL, GetDefenseBuff(ReplaySoldierList[index + 1].Def, secondWeaponSlot));
        item.SetListItemData(SOLDIER2_HP_LABEL, GetHpBuff(ReplaySoldierList[index + 1].Hp, secondWeaponSlot));
    }

    /// <summary>
    /// Builds the attack label for base `attack` in slot `index`. It also stores each bucket's
    /// share in FinalAttackBuff for the breakdown. Rates are in units of 1/10000: a total of 1500
    /// adds 15% of base. Flat values and the stat and guild bonuses are added next, then the
    /// additional percentage scales the whole sum.
    /// </summary>
    private string GetAttackBuff(int attack, int index)
    {
        float buffRate = 0f;
        float buffRateTotal = 0f;

        buffRate = this.WarBuffs[(int)BuffOrder.GoonzuSkill].AttackRate[index];
        // Per-bucket rate share, assigned with = so an earlier row's figure for the same slot is
        // overwritten before the flat value is added below. Example: attack 1000 and rate 250 give
        // 25.
        this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.StaffOffice].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.StaffOffice].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.ItemUse].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.ItemUse].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.MGMG].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.MGMG].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.GeneralPassive].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Vip].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.Vip].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Season].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.Season].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Enthrone].AttackRate[index];
        this.WarBuffs[(int)BuffOrder.Enthrone].FinalAttackBuff[index] = attack * (buffRate / 10000f);
        buffRateTotal += buffRate;

        // The Tower bucket exists only in defender mode, so it is read only under this flag.
        if (this.IsDefender == true)
        {
            buffRate = this.WarBuffs[(int)BuffOrder.Tower].AttackRate[index];
            this.WarBuffs[(int)BuffOrder.Tower].FinalAttackBuff[index] = attack * (buffRate / 10000f);
            buffRateTotal += buffRate;
        }

        float buffJelValueTotal = 0f;

        // Flat bonuses are added to both the bucket's shown share and the overall flat total.
        buffRate = this.WarBuffs[(int)BuffOrder.GoonzuSkill].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.StaffOffice].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.StaffOffice].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.ItemUse].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.ItemUse].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.MGMG].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.MGMG].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.GeneralPassive].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Vip].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.Vip].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Season].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.Season].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Enthrone].AttackPlus[index];
        this.WarBuffs[(int)BuffOrder.Enthrone].FinalAttackBuff[index] += buffRate;
        buffJelValueTotal += buffRate;

        if (this.IsDefender == true)
        {
            buffRate = this.WarBuffs[(int)BuffOrder.Tower].AttackPlus[index];
            this.WarBuffs[(int)BuffOrder.Tower].FinalAttackBuff[index] += buffRate;
            buffJelValueTotal += buffRate;
        }

        float additionalBuffTotal = 0f;

        // For attack, the additional percentage is summed for every slot except 0. GetDefenseBuff
        // does the opposite and sums it only for slot 0.
        if (index != 0)
        {
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.GoonzuSkill].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.StaffOffice].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.ItemUse].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.MGMG].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.GeneralPassive].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Vip].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Season].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Enthrone].AdditionalBuff[index];

            if (this.IsDefender == true)
                additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Tower].AdditionalBuff[index];
        }

        // Stat bonus: base attack times Str divided by the constant looked up with key 58.
        float generalStatAttack = attack * (this.StrStat / BATTLE_CONSTANT_Manager.GetInstance().GetValue(STAT_RATE_BATTLE_CONSTANT));
        // Guild bonus applies to attack only. The defense and HP labels pass 0 for the same
        // template field.
        float guildBuff = attack * GuildBuffs[index];

        // Example with no stat or guild part: attack 1000, rate total 1500 and flat 20 give 1000 +
        // 150 + 20 = 1170. An additional total of 500 then gives 1170 * 0.05 = 58.5, for a final
        // value of 1228.5.
        float finalAttack = attack + attack * (buffRateTotal / 10000f) + buffJelValueTotal + generalStatAttack + guildBuff;
        float additionalBuff = finalAttack * additionalBuffTotal * 0.0001f;
        finalAttack = finalAttack + finalAttack * additionalBuffTotal * 0.0001f;

        string labelString = string.Empty;

        // The two templates take different fields. The defender one includes the Tower share as
        // add11 and the additional part as add12. The other one puts the additional part in add11
        // and has no Tower field.
        if (this.IsDefender == true)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelString,
                NrTSingleton<TableText>.Instance.GetTextByInterface("2498"),
                "total", Plugin_Common.Number_Format(finalAttack),
                "base", attack,
                "add1", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalAttackBuff[index]),
                "add2", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.StaffOffice].FinalAttackBuff[index]),
                "add3", Plugin_Common.Number_Format(guildBuff),
                "add4", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.ItemUse].FinalAttackBuff[index]),
                "add5", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.MGMG].FinalAttackBuff[index]),
                "add6", Plugin_Common.Number_Format(generalStatAttack),
                "add7", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalAttackBuff[index]),
                "add8", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Vip].FinalAttackBuff[index]),
                "add9", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Season].FinalAttackBuff[index]),
                "add10", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Enthrone].FinalAttackBuff[index]),
                "add11", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Tower].FinalAttackBuff[index]),
                "add12", Plugin_Common.Number_Format(additionalBuff));
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelString,
                NrTSingleton<TableText>.Instance.GetTextByInterface("2597"),
                "total", Plugin_Common.Number_Format(finalAttack),
                "base", attack,
                "add1", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalAttackBuff[index]),
                "add2", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.StaffOffice].FinalAttackBuff[index]),
                "add3", Plugin_Common.Number_Format(guildBuff),
                "add4", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.ItemUse].FinalAttackBuff[index]),
                "add5", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.MGMG].FinalAttackBuff[index]),
                "add6", Plugin_Common.Number_Format(generalStatAttack),
                "add7", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalAttackBuff[index]),
                "add8", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Vip].FinalAttackBuff[index]),
                "add9", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Season].FinalAttackBuff[index]),
                "add10", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Enthrone].FinalAttackBuff[index]),
                "add11", Plugin_Common.Number_Format(additionalBuff));
        }

        return labelString;
    }

    /// <summary>
    /// Same scheme as GetAttackBuff, for defense. The rate shares, with flat values added, go into
    /// FinalDefebseBuff, and the stat bonus uses Int. There is no guild part, and the additional
    /// percentage is summed only when the slot is 0.
    /// </summary>
    private string GetDefenseBuff(int def, int index)
    {
        float buffRate = 0f;
        float buffRateTotal = 0f;

        buffRate = this.WarBuffs[(int)BuffOrder.GoonzuSkill].DefenseRate[index];
        // Assigned with =, so each call rebuilds this slot's share before the flat value is added
        // to it.
        this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.StaffOffice].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.StaffOffice].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.ItemUse].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.ItemUse].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.MGMG].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.MGMG].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.GeneralPassive].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Vip].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.Vip].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Season].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.Season].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Enthrone].DefenseRate[index];
        this.WarBuffs[(int)BuffOrder.Enthrone].FinalDefebseBuff[index] = def * (buffRate / 10000f);
        buffRateTotal += buffRate;

        if (this.IsDefender == true)
        {
            buffRate = this.WarBuffs[(int)BuffOrder.Tower].DefenseRate[index];
            this.WarBuffs[(int)BuffOrder.Tower].FinalDefebseBuff[index] = def * (buffRate / 10000f);
            buffRateTotal += buffRate;
        }

        // Flat defense bonuses from every bucket, plus Tower in defender mode.
        float buffJelValue = 0f;

        buffRate = this.WarBuffs[(int)BuffOrder.GoonzuSkill].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.StaffOffice].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.StaffOffice].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.ItemUse].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.ItemUse].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.MGMG].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.MGMG].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.GeneralPassive].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Vip].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.Vip].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Season].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.Season].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Enthrone].DefensePlus[index];
        this.WarBuffs[(int)BuffOrder.Enthrone].FinalDefebseBuff[index] += buffRate;
        buffJelValue += buffRate;

        if (this.IsDefender == true)
        {
            buffRate = this.WarBuffs[(int)BuffOrder.Tower].DefensePlus[index];
            this.WarBuffs[(int)BuffOrder.Tower].FinalDefebseBuff[index] += buffRate;
            buffJelValue += buffRate;
        }

        float additionalBuffTotal = 0f;

        // Only slot 0 picks up the additional defense percentage. For other slots
        // additionalBuffTotal stays 0, so the final value and its additional part are unchanged.
        if (index == 0)
        {
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.GoonzuSkill].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.StaffOffice].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.ItemUse].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.MGMG].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.GeneralPassive].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Vip].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Season].AdditionalBuff[index];
            additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Enthrone].AdditionalBuff[index];

            if (this.IsDefender == true)
                additionalBuffTotal += this.WarBuffs[(int)BuffOrder.Tower].AdditionalBuff[index];
        }

        // Example: def 800, rate total 1000, flat 30 and no stat part give 800 + 80 + 30 = 910. An
        // additional total of 200 in slot 0 then adds 18.2, for 928.2.
        float generalStatDefense = def * (this.IntStat / BATTLE_CONSTANT_Manager.GetInstance().GetValue(STAT_RATE_BATTLE_CONSTANT));
        float finalDeffense = def + def * (buffRateTotal / 10000f) + buffJelValue + generalStatDefense;
        float additionalBuff = finalDeffense * additionalBuffTotal * 0.0001f;
        finalDeffense = finalDeffense + finalDeffense * additionalBuffTotal * 0.0001f;

        string labelString = string.Empty;

        // Uses the same templates as attack. The guild field add3 is fixed at 0, and the
        // additional part goes in add12 for defenders or add11 otherwise.
        if (this.IsDefender == true)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelString,
                NrTSingleton<TableText>.Instance.GetTextByInterface("2498"),
                "total", Plugin_Common.Number_Format(finalDeffense),
                "base", def,
                "add1", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalDefebseBuff[index]),
                "add2", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.StaffOffice].FinalDefebseBuff[index]),
                "add3", 0,
                "add4", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.ItemUse].FinalDefebseBuff[index]),
                "add5", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.MGMG].FinalDefebseBuff[index]),
                "add6", Plugin_Common.Number_Format(generalStatDefense),
                "add7", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalDefebseBuff[index]),
                "add8", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Vip].FinalDefebseBuff[index]),
                "add9", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Season].FinalDefebseBuff[index]),
                "add10", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Enthrone].FinalDefebseBuff[index]),
                "add11", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Tower].FinalDefebseBuff[index]),
                "add12", Plugin_Common.Number_Format(additionalBuff));
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelString,
                NrTSingleton<TableText>.Instance.GetTextByInterface("2597"),
                "total", Plugin_Common.Number_Format(finalDeffense),
                "base", def,
                "add1", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalDefebseBuff[index]),
                "add2", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.StaffOffice].FinalDefebseBuff[index]),
                "add3", 0,
                "add4", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.ItemUse].FinalDefebseBuff[index]),
                "add5", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.MGMG].FinalDefebseBuff[index]),
                "add6", Plugin_Common.Number_Format(generalStatDefense),
                "add7", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalDefebseBuff[index]),
                "add8", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Vip].FinalDefebseBuff[index]),
                "add9", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Season].FinalDefebseBuff[index]),
                "add10", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Enthrone].FinalDefebseBuff[index]),
                "add11", Plugin_Common.Number_Format(additionalBuff));
        }

        return labelString;
    }

    /// <summary>
    /// HP label: base hp plus the rate share (in units of 1/10000), flat HP and the Cmd stat bonus.
    /// HP has no additional percentage and no guild part. Per-bucket shares go into FinalHpBuff for
    /// the breakdown.
    /// </summary>
    private string GetHpBuff(int hp, int index)
    {
        float buffRate = 0f;
        float buffRateTotal = 0f;

        buffRate = this.WarBuffs[(int)BuffOrder.GoonzuSkill].HpRate[index];
        // Assigned with =, so the shown share is rebuilt on each call before the flat HP is added.
        this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.StaffOffice].HpRate[index];
        this.WarBuffs[(int)BuffOrder.StaffOffice].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.ItemUse].HpRate[index];
        this.WarBuffs[(int)BuffOrder.ItemUse].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.MGMG].HpRate[index];
        this.WarBuffs[(int)BuffOrder.MGMG].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.GeneralPassive].HpRate[index];
        this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Vip].HpRate[index];
        this.WarBuffs[(int)BuffOrder.Vip].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Season].HpRate[index];
        this.WarBuffs[(int)BuffOrder.Season].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Enthrone].HpRate[index];
        this.WarBuffs[(int)BuffOrder.Enthrone].FinalHpBuff[index] = hp * (buffRate / 10000f);
        buffRateTotal += buffRate;

        if (this.IsDefender == true)
        {
            buffRate = this.WarBuffs[(int)BuffOrder.Tower].HpRate[index];
            this.WarBuffs[(int)BuffOrder.Tower].FinalHpBuff[index] = hp * (buffRate / 10000f);
            buffRateTotal += buffRate;
        }

        // Flat HP bonuses from every bucket, plus Tower in defender mode.
        float buffJelValue = 0f;

        buffRate = this.WarBuffs[(int)BuffOrder.GoonzuSkill].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.StaffOffice].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.StaffOffice].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.ItemUse].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.ItemUse].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.MGMG].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.MGMG].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.GeneralPassive].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Vip].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.Vip].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Season].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.Season].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        buffRate = this.WarBuffs[(int)BuffOrder.Enthrone].HpPlus[index];
        this.WarBuffs[(int)BuffOrder.Enthrone].FinalHpBuff[index] += buffRate;
        buffJelValue += buffRate;

        if (this.IsDefender == true)
        {
            buffRate = this.WarBuffs[(int)BuffOrder.Tower].HpPlus[index];
            this.WarBuffs[(int)BuffOrder.Tower].FinalHpBuff[index] += buffRate;
            buffJelValue += buffRate;
        }

        // Example: hp 5000, rate total 400, flat 100 and no stat part give 5000 + 200 + 100 =
        // 5300.
        float generalStatHp = hp * (this.CmdStat / BATTLE_CONSTANT_Manager.GetInstance().GetValue(STAT_RATE_BATTLE_CONSTANT));
        float finalHp = hp + hp * (buffRateTotal / 10000f) + buffJelValue + generalStatHp;

        string labelString = string.Empty;

        // The HP templates differ from the attack and defense ones. The defender template ends
        // with the Tower share as add11, while the other ends at add10.
        if (this.IsDefender == true)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelString,
                NrTSingleton<TableText>.Instance.GetTextByInterface("2781"),
                "total", Plugin_Common.Number_Format(finalHp),
                "base", hp,
                "add1", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalHpBuff[index]),
                "add2", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.StaffOffice].FinalHpBuff[index]),
                "add3", 0,
                "add4", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.ItemUse].FinalHpBuff[index]),
                "add5", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.MGMG].FinalHpBuff[index]),
                "add6", Plugin_Common.Number_Format(generalStatHp),
                "add7", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalHpBuff[index]),
                "add8", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Vip].FinalHpBuff[index]),
                "add9", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Season].FinalHpBuff[index]),
                "add10", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Enthrone].FinalHpBuff[index]),
                "add11", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Tower].FinalHpBuff[index]));
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelString,
                NrTSingleton<TableText>.Instance.GetTextByInterface("2782"),
                "total", Plugin_Common.Number_Format(finalHp),
                "base", hp,
                "add1", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GoonzuSkill].FinalHpBuff[index]),
                "add2", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.StaffOffice].FinalHpBuff[index]),
                "add3", 0,
                "add4", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.ItemUse].FinalHpBuff[index]),
                "add5", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.MGMG].FinalHpBuff[index]),
                "add6", Plugin_Common.Number_Format(generalStatHp),
                "add7", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.GeneralPassive].FinalHpBuff[index]),
                "add8", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Vip].FinalHpBuff[index]),
                "add9", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Season].FinalHpBuff[index]),
                "add10", Plugin_Common.Number_Format(this.WarBuffs[(int)BuffOrder.Enthrone].FinalHpBuff[index]));
        }

        return labelString;
    }

    /// <summary>
    /// Per-bucket totals, one array entry per SoldierOrder slot. The Rate arrays hold values in
    /// units of 1/10000 and the Plus arrays hold flat amounts, both summed by SetBuff. The Final
    /// arrays are overwritten by the label methods with each bucket's computed share.
    /// AdditionalBuff holds the percentage applied after everything else, also in units of 1/10000.
    /// </summary>
    class WarSol
    {
        public float[] AttackRate = new float[(int)SoldierOrder.Max];
        public float[] AttackPlus = new float[(int)SoldierOrder.Max];
        public float[] DefenseRate = new float[(int)SoldierOrder.Max];
        public float[] DefensePlus = new float[(int)SoldierOrder.Max];
        public float[] HpRate = new float[(int)SoldierOrder.Max];
        public float[] HpPlus = new float[(int)SoldierOrder.Max];

        /// <summary>
        /// Filled by the label methods, not by SetBuff. They hold the last computed share for a
        /// slot, so two soldiers in the same slot overwrite each other's figures.
        /// </summary>
        public float[] FinalAttackBuff = new float[(int)SoldierOrder.Max];
        public float[] FinalDefebseBuff = new float[(int)SoldierOrder.Max];
        public float[] FinalHpBuff = new float[(int)SoldierOrder.Max];

        public float[] AdditionalBuff = new float[(int)SoldierOrder.Max];
    }
}
