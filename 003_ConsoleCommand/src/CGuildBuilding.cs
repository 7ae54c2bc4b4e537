/// <summary>
/// Keeps one guild building's record in its own GUILDBUILDING_INFO, which SetData fills and the
/// accessors read or overwrite. Cell size, durability and build or repair duration come from
/// singleton data tables keyed by the stored unique and level, and each lookup gives 0 when no row
/// exists. Two velocity methods scale a shared constant by current BP, capped at a base constant.
/// CalCurHP combines the time elapsed since the stored build time, the table duration and that
/// velocity to estimate the HP gained.
/// </summary>
public class CGuildBuilding
{
    /// <summary>
    /// Created here so that SetData, called from the constructor, has an instance to write into;
    /// Clear replaces it with a fresh default one.
    /// </summary>
    private Protocol.Plugin.Define.GUILDBUILDING_INFO   m_GBInfo = new Protocol.Plugin.Define.GUILDBUILDING_INFO();

    public CGuildBuilding(Protocol.Plugin.Define.GUILDBUILDING_INFO GBInfo)
    {
        SetData(GBInfo);
    }

    public void Clear()
    {
        m_GBInfo = new Protocol.Plugin.Define.GUILDBUILDING_INFO();
    }

    public void SetData(Protocol.Plugin.Define.GUILDBUILDING_INFO GBInfo)
    {
        // Position and unit type are set only here, since they have getters but no setters.
        m_GBInfo.i64GBID = GBInfo.i64GBID;
        m_GBInfo.byUnitType = GBInfo.byUnitType;
        m_GBInfo.i32Pos_X = GBInfo.i32Pos_X;
        m_GBInfo.i32Pos_Y = GBInfo.i32Pos_Y;
        m_GBInfo.i64GuildID = GBInfo.i64GuildID;
        m_GBInfo.i32GBUnique = GBInfo.i32GBUnique;
        m_GBInfo.i32GBLevel = GBInfo.i32GBLevel;
        m_GBInfo.i32HP_Cur = GBInfo.i32HP_Cur;
        m_GBInfo.byGBState = GBInfo.byGBState;
        m_GBInfo.i64BuildUpdateTime = GBInfo.i64BuildUpdateTime;
        m_GBInfo.i64BP_Cur = GBInfo.i64BP_Cur;
        m_GBInfo.i32SoldierNum_Max = GBInfo.i32SoldierNum_Max;
        m_GBInfo.i64ParentGBID = GBInfo.i64ParentGBID;

        // A positive parent ID also registers this building under that parent in
        // GuildBuildingManager; zero or negative registers nothing.
        if (GBInfo.i64ParentGBID > 0)
        {
            NrTSingleton<GuildBuildingManager>.Instance.SetParentGBID(GBInfo.i64ParentGBID, GBInfo.i64GBID);
        }

    }

    public void set_gbid(long i64GBID) { m_GBInfo.i64GBID = i64GBID; }
    public void set_guildid(long i64GuildID) { m_GBInfo.i64GuildID = i64GuildID; }
    public void set_gb_unique(int i32GB_Unique) { m_GBInfo.i32GBUnique = i32GB_Unique; }
    public void set_gb_level(int i32BuildingLevel) { m_GBInfo.i32GBLevel = i32BuildingLevel; }
    public void set_hp_cur(int i32HP) { m_GBInfo.i32HP_Cur = i32HP; }
    public void set_gb_status(byte ui8Status) { m_GBInfo.byGBState = ui8Status; }
    public void set_gb_buildstarttime(long i64Time) { m_GBInfo.i64BuildUpdateTime = i64Time; }
    public void set_bp_cur(long i32BP_Cur) { m_GBInfo.i64BP_Cur = i32BP_Cur; }
    public void set_soldiernum_max(int i32Soldiernum) { m_GBInfo.i32SoldierNum_Max = i32Soldiernum; }

    public long get_gbid() { return m_GBInfo.i64GBID; }
    public long get_guildid() { return m_GBInfo.i64GuildID; }
    public int get_gb_unique() { return m_GBInfo.i32GBUnique; }
    public int get_gb_level() { return m_GBInfo.i32GBLevel; }
    public int get_hp_cur() { return m_GBInfo.i32HP_Cur; }
    public byte get_gb_state() { return m_GBInfo.byGBState; }
    public long get_gb_buildstarttime() { return m_GBInfo.i64BuildUpdateTime; }
    public long get_bp_cur() { return m_GBInfo.i64BP_Cur; }
    public int get_soldiernum_max() { return m_GBInfo.i32SoldierNum_Max; }
    public int get_pos_x() { return m_GBInfo.i32Pos_X; }
    public int get_pos_y() { return m_GBInfo.i32Pos_Y; }
    public byte get_gb_unittype() { return m_GBInfo.byUnitType; }

    /// <summary>
    /// The kind row is looked up by the basic unique the manager maps to, not the stored unique;
    /// the result is m_nBD_Cell_Size squared, e.g. size 3 gives 9, or 0 without a row.
    /// </summary>
    public int get_cellsize()
    {
        // ( 타너 하나의 가로 세로 크기 * 타일 하나의 가로 세로 크기 )
        int tranGBUnique = NrTSingleton<GuildBuildingManager>.Instance.GetBasicGBUnique(get_gb_unique());
        NrDataGuildBuildingKind pTbKindData = NrTSingleton<NrTableGuildBuildingKind>.Instance.Get(tranGBUnique);
        if (pTbKindData == null)
        {
            return 0;
        }

        return pTbKindData.m_nBD_Cell_Size * pTbKindData.m_nBD_Cell_Size;
    }

    /// <summary>
    /// This and the next three getters read the build-info row for the current unique and level, so
    /// set_gb_level changes what they return.
    /// </summary>
    public int get_hp_buildbase()
    {
        // 기본 내구도 수치
        NrDataGuildBuildingBuildInfo pTbBuilderData = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(get_gb_unique(), get_gb_level());
        if (pTbBuilderData == null) { return 0; }

        return pTbBuilderData.m_nBD_HPBase;
    }

    public int get_hp_max()
    {
        // 최대 내구도 수치
        NrDataGuildBuildingBuildInfo pTbBuilderData = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(get_gb_unique(), get_gb_level());
        if (pTbBuilderData == null)
        {
            return 0;
        }

        return pTbBuilderData.m_nBD_HPMax;
    }

    public long get_gb_progress_sec()
    {
        // 건물이 완성되는 시간 초
        NrDataGuildBuildingBuildInfo pTbBuilderData = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(get_gb_unique(), get_gb_level());
        if (pTbBuilderData == null)
        {
            return 0;
        }

        return pTbBuilderData.m_nBD_Time_ProgressSec;
    }

    public long get_gb_repair_progress_sec()
    {
        // 건물이 수리되는 시간 초
        NrDataGuildBuildingBuildInfo pTbBuilderData = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.Get(get_gb_unique(), get_gb_level());
        if (pTbBuilderData == null)
        {
            return 0;
        }

        return pTbBuilderData.m_nBD_RepairTime_ProgressSec;
    }

    /// <summary>
    /// BP is capped at the base constant, divided by it, and multiplied by the default velocity,
    /// then cut to three decimals. Example: speed 1, base 3, BP 1 gives 0.3333, times 1000 cast to
    /// int is 333, divided by 1000 gives 0.333; BP 6 is capped to 3 and gives 1.
    /// </summary>
    public double get_repair_velocity()
    {
        int DefaultSpeed = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GBUILD_REPAIR_DEFAULTVELOCITY);
        int DefaultBPBase = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GBUILD_BPBASE);

        long Base = m_GBInfo.i64BP_Cur;

        if (Base >= DefaultBPBase) Base = DefaultBPBase;

        double Multiple = (double)Base / DefaultBPBase;
        double DefaultBP = (Multiple * DefaultSpeed);
        double result = (int)(DefaultBP * 1000) / 1000f;
        return result;
    }

    /// <summary>
    /// Same scaling and same velocity constant as get_repair_velocity, without the three-decimal
    /// cut.
    /// </summary>
    public double get_build_velocity()
    {
        int DefaultSpeed = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GBUILD_REPAIR_DEFAULTVELOCITY);
        int DefaultBPBase = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.GBUILD_BPBASE);

        long Base = m_GBInfo.i64BP_Cur;

        if (Base >= DefaultBPBase) Base = DefaultBPBase;

        double Multiple = (double)Base / DefaultBPBase;
        double DefaultBP = (Multiple * DefaultSpeed);
        return DefaultBP;
    }

    /// <summary>
    /// Returns the stored HP unchanged when BP or build time is not positive. State 0 uses repair
    /// duration and velocity; build and upgrade states use build duration and velocity. Example:
    /// 100 elapsed, duration 20, velocity 1.5 gives 100 / 18.5 = 5.4, truncated to 5 and added; 0
    /// or less adds nothing.
    /// </summary>
    public int CalCurHP()
    {
        int CurHP = get_hp_cur();
        long curTime = Plugin_Common.GetCurTime();
        long realgap = 0;
        long progresssec = 0;
        double repairvelocity = 0;

        if (get_bp_cur() <= 0) return CurHP;

        long buildstarttime = get_gb_buildstarttime();
        if (buildstarttime <= 0) return CurHP;


        realgap = (curTime - buildstarttime);

        

        //수리 가능할때
        if ( 0 == get_gb_state())
        {
            progresssec = get_gb_repair_progress_sec();
            repairvelocity = get_repair_velocity();
        }
        else if (get_gb_state() == (byte)Protocol.Plugin.Define.eGuildBuildingState.BUILDING_ONUPGRADE 
            || get_gb_state() == (byte)Protocol.Plugin.Define.eGuildBuildingState.BUILDING_ONBUILD )
        {
            progresssec = get_gb_progress_sec();
            repairvelocity = get_build_velocity();
        }

        int value = (int)(realgap / (progresssec - repairvelocity));

        if (value > 0)
        {
            CurHP += value;
        }

        return CurHP;
    }

    /// <summary>
    /// Returns -1 only for negative BP, so BP 0 counts as 1.
    /// </summary>
    public int is_enemy_value()
    {
        if (m_GBInfo.i64BP_Cur < 0)
            return -1; // 악성유저 표식
        else
            return 1; // 멀티미니맵에 사용됨(1:이군, -1:적군)
    }

    public string GetBuildingName()
    {
        return NrTSingleton <NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(m_GBInfo.i32GBUnique, m_GBInfo.i32GBLevel); 
    }

    public Protocol.Plugin.Define.GUILDBUILDING_INFO GetGuildBuildingInfo() 
    { 
        return m_GBInfo; 
    }
}
