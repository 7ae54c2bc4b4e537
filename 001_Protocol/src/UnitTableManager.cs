/*
 * Loads named event constants into a fixed array of twelve integers indexed by an enum. The
 * manager is a lazily created singleton whose constructor fills a name-to-enum map; each table
 * row's name is mapped to its enum, and its value is stored in that enum's slot. GetValue then
 * reads the slot, with 0 for indexes outside the array.
 */
using UnityForms;
using Protocol;

#region EVENT_CONSTANT

public class EVENT_CONSTANT : NrTableData
{
    public int m_nConstant;
    public GAME.eEVENT_CONSTANT m_eConstant = GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_MAX;
    public string strConstant = string.Empty;

    public EVENT_CONSTANT()
    {

    }
    public void Init()
    {
        // strConstant is not reset here, but SetData overwrites it from column 0 right after.
        m_eConstant = GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_MAX;
        m_nConstant = 0;
    }
    public override void SetData(ValtaNix.NDataReader.Row row)
    {
        Init();
        int columncount = 0;
        // Column 0 is the constant's name text, column 1 its integer value.
        row.GetColumn(columncount++, out strConstant);
        row.GetColumn(columncount++, out m_nConstant);
    }
};

public class EVENT_CONSTANT_Manager : NrTableBase
{
    NkValueParse<GAME.eEVENT_CONSTANT> m_kConstantCode;
      
    /// <summary>
    /// One slot per enum value from 0 to 11; slots no row fills stay 0.
    /// </summary>
    int[] m_CommonConstant = new int[12]; 
    
    private EVENT_CONSTANT_Manager(string strFilePath)
        : base(strFilePath, false, false) {
        // Tag path under which the table's rows are read.
        XMLTagName = "event/event_constant";

        m_kConstantCode = new NkValueParse<GAME.eEVENT_CONSTANT>();
        // The name map must be filled before any row is parsed, since ParseRowData converts each
        // row name through it.
        SetConstantCode(); 
	}		
    private static EVENT_CONSTANT_Manager Instance = null;          
    public static EVENT_CONSTANT_Manager GetInstance() 
    {
		if (Instance == null) {
            Instance = new EVENT_CONSTANT_Manager(CDefinePath.EVENT_CONSTANT_URL);
		}
		return Instance;
	}

    public void SetConstantCode()
    {
        m_kConstantCode.InsertCodeValue("OPEN_EVENT_REWARD_TIME", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_OPEN_EVENT_REWARD_TIME);
        m_kConstantCode.InsertCodeValue("GROWTH_PLAN_SHOP_UNIQUE", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_GROWTH_PLAN_SHOP_UNIQUE);
        m_kConstantCode.InsertCodeValue("player_kill_ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_player_kill_ratio);
        m_kConstantCode.InsertCodeValue("monster_kill_ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_monster_kill_ratio);
        m_kConstantCode.InsertCodeValue("resource_get_ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_resource_get_ratio);
        m_kConstantCode.InsertCodeValue("soldier_training_ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_soldier_training_ratio);
        m_kConstantCode.InsertCodeValue("rice_Ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_rice_Ratio);
        m_kConstantCode.InsertCodeValue("wood_Ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_wood_Ratio);
        m_kConstantCode.InsertCodeValue("cooper_Ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_cooper_Ratio);
        m_kConstantCode.InsertCodeValue("iron_Ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_iron_Ratio);
        m_kConstantCode.InsertCodeValue("gold_Ratio", GAME.eEVENT_CONSTANT.eEVENT_CONSTANT_gold_Ratio);
    }

    public GAME.eEVENT_CONSTANT GetConstantCode(string strConstantConde)
    {
        return m_kConstantCode.GetValue(strConstantConde);
    }

    public void SetData(GAME.eEVENT_CONSTANT eConst, int value)
    {
        // Enum values outside 0 to 11 are ignored without storing anything.
        if( (int)eConst < 0 || (int)eConst >= 12 )
            return;
        
        m_CommonConstant[(int)eConst] = value;
    }

    public int GetValue(GAME.eEVENT_CONSTANT Const)
    {
        // Out-of-range enum values read as 0, the same as a slot no row set.
        if ((int)Const < 0 || (int)Const >= 12)
            return 0;
        
        return m_CommonConstant[(int)Const];
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row row)
    {
        EVENT_CONSTANT Data = new EVENT_CONSTANT();
        Data.SetData(row);
        // The row's name text picks the slot; a later row with the same name overwrites the
        // earlier value.
        Data.m_eConstant = GetConstantCode(Data.strConstant);
        SetData(Data.m_eConstant, Data.m_nConstant);
    }
};
#endregion
