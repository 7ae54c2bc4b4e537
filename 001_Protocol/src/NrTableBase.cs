/*
 * Turns rows of three data tables (client NPC positions, quest drop items and eco groups) into
 * objects and hands each finished object to a singleton manager. Each table class passes its file
 * path to the base and names its XML tag in its constructor. Its ParseRowData override builds one
 * fresh object per row, fills it through that object's SetData, and passes it on. Column positions
 * are fixed by read order, so each SetData must match its table's column layout.
 */
using System.Collections.Generic;
using ValtaNix;
using static ValtaNix.NDataReader;

public class EvraVexNpcPosList
{
    public int i32DungeonUnique;
    public List<EvraVexNpcInfo> ClientNpcPosList = new List<EvraVexNpcInfo>();
}

public class NrNpcClientCondition
{
    public QUEST_CONST.eQUESTSTATE eQuestCase;
    public string strQuestUnique = string.Empty;
}

public class NrTableClientNpcInfo : NrTableBase
{
    /// <summary>
    /// The tag set here selects the element whose rows this loader parses.
    /// </summary>
    public NrTableClientNpcInfo(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "ClientNPC_Info";
    }
    override public void ParseRowData(Row tsRow)
    {
        EvraVexNpcInfo ClientNpcPos = new EvraVexNpcInfo();

        // The row is handed straight to CQuestManager with no filtering, so every row becomes a
        // quest NPC position.
        ClientNpcPos.SetData(tsRow);

        NrTSingleton<CQuestManager>.Instance.AddQuestNpcPos(ClientNpcPos);
    }
}

public class QUEST_DROP_ITEM
{
    public string strCharCode = string.Empty;
    public string strQuestUnique = string.Empty;
    public long i64ItemUnique;

    public QUEST_DROP_ITEM()
    {
        Init();
    }

    public void Init()
    {
        strCharCode = string.Empty;
        strQuestUnique = string.Empty;
        i64ItemUnique = 0;
    }
    public void SetData(Row tsRow)
    {
        // Resets fields before reading, so nothing from a previous use of the object survives if a
        // column read leaves a value untouched.
        Init();

        long i64TempQuestUnique = 0;
        // Column 0 is read into a local and not kept; the stored fields come from columns 1 to 3.
        tsRow.GetColumn(0, out i64TempQuestUnique);
        tsRow.GetColumn(1, out strCharCode);
        tsRow.GetColumn(2, out strQuestUnique);
        tsRow.GetColumn(3, out i64ItemUnique);
    }
}

public class QUEST_DROP_ITEM_List
{
    public string strQuestUnique = string.Empty;
    public List<QUEST_DROP_ITEM> dropItemList = new List<QUEST_DROP_ITEM>();
}


public class NrTableQuestDropItem : NrTableBase
{
    public NrTableQuestDropItem(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Quest_Drop_Items";
    }
    override public void ParseRowData(Row tsRow)
    {
        QUEST_DROP_ITEM questDropItem = new QUEST_DROP_ITEM();

        questDropItem.SetData(tsRow);

        NrTSingleton<CQuestManager>.Instance.AddQuestDropItem(questDropItem);
    }
}

public class ECO
{
    public int i32GroupUnique;
    public short i16DungeonUnique;
    public short i16SectionUnique;
    public string strObjCharCode = string.Empty;
    /// <summary>
    /// The ten fixed positions are stored as parallel arrays; entry j of X, Y, R and A together
    /// describe one position.
    /// </summary>
    public short[] i16FixPosX = new short[10];

    public short[] i16FixPosY = new short[10];

    public short[] i16FixPosR = new short[10];

    public short[] i16FixPosA = new short[10];

    public byte ui8NonObjFlag;

    public short[] i16RanPosX = new short[10];

    public short[] i16RanPosY = new short[10];

    public short[] i16RanPosR = new short[10];

    public int i32RangeChangeTime;

    /// <summary>
    /// Holds ten patrol points, but SetData fills them in two separate blocks: entries 0 to 4 early
    /// in the row and entries 5 to 9 after szATB.
    /// </summary>
    public short[] i16MovePosX = new short[10];

    public short[] i16MovePosY = new short[10];

    public byte ui8DeletePatrolCharFlag;

    public byte ui8PatrolLoopFlag;

    /// <summary>
    /// Six character codes, each paired with five levels in i16CharLevel (6 × 5 = 30 entries).
    /// </summary>
    public string[] strCharCode = new string[6];

    public short[] i16CharLevel = new short[30];

    public short i16MaxNum;

    public byte ui8GroupRegenFlag;
    public short i16GroupRegenNum;
    public int i32LifeTime;
    public int i32RegenTime;
    public short i16Ally;
    public string szExplain = string.Empty;
    public int i32ScenarioCode;
    public int ParentGroupUnique;
    public string szATB = string.Empty;
    public int[] i32MovePointTime = new int[10];

    public long i64ATB;
    public byte ui8RankNum;
    public short i16SpawnNum;
    public short i16SpawnNumMax;
    public string strCharKind = string.Empty;
    public int i32DieToObj;
    public short i16AtbPosR;
    public short i16FieldDamageUnique;
    public byte ui8EcoDummyIndex;
    public int i32FlyAniTime;
    public int i32MakeGroupUnique;
    public short nBattlePosUnique;
    public int[] nBattlePos = new int[6];

    public ECO()
    {
        Init();
    }

    public void Init()
    {
    }

    public void SetData(Row tsRow)
    {
        Init();

        // The running column index i advances once per read, so inserting or removing a read
        // shifts every later field. As traced here, the row spans columns 0 to 169, and nBattlePos
        // ends at 164 to 169.
        short i = 0;
        tsRow.GetColumn(i++, out i32GroupUnique);
        tsRow.GetColumn(i++, out i16DungeonUnique);
        tsRow.GetColumn(i++, out i16SectionUnique);
        tsRow.GetColumn(i++, out strObjCharCode);

        // Each fixed position uses four consecutive columns, so this loop reads columns 4 to 43.
        for (short j = 0; j < 10; j++)
        {
            tsRow.GetColumn(i++, out i16FixPosX[j]);
            tsRow.GetColumn(i++, out i16FixPosY[j]);
            tsRow.GetColumn(i++, out i16FixPosR[j]);
            tsRow.GetColumn(i++, out i16FixPosA[j]);
        }

        tsRow.GetColumn(i++, out ui8NonObjFlag);

        for (short j = 0; j < 10; j++)
        {
            tsRow.GetColumn(i++, out i16RanPosX[j]);
            tsRow.GetColumn(i++, out i16RanPosY[j]);
            tsRow.GetColumn(i++, out i16RanPosR[j]);
        }

        tsRow.GetColumn(i++, out i32RangeChangeTime);

        // Only the first five patrol points are read here (columns 76 to 85); the rest follow
        // later in the row.
        for (short j = 0; j < 5; j++)
        {
            tsRow.GetColumn(i++, out i16MovePosX[j]);
            tsRow.GetColumn(i++, out i16MovePosY[j]);
        }

        tsRow.GetColumn(i++, out ui8DeletePatrolCharFlag);
        tsRow.GetColumn(i++, out ui8PatrolLoopFlag);

        for (short j = 0; j < 6; j++)
        {
            tsRow.GetColumn(i++, out strCharCode[j]);

            for (short k = 0; k < 5; k++)
            {
                // Levels are laid out flat by character. For example, character j = 2 fills
                // i16CharLevel[10] to [14], read right after that character's code column.
                tsRow.GetColumn(i++, out i16CharLevel[j * 5 + k]);
            }
        }

        tsRow.GetColumn(i++, out i16MaxNum);
        tsRow.GetColumn(i++, out ui8GroupRegenFlag);
        tsRow.GetColumn(i++, out i16GroupRegenNum);
        tsRow.GetColumn(i++, out i32LifeTime);
        tsRow.GetColumn(i++, out i32RegenTime);
        tsRow.GetColumn(i++, out i16Ally);
        tsRow.GetColumn(i++, out szExplain);
        tsRow.GetColumn(i++, out i32ScenarioCode);
        tsRow.GetColumn(i++, out ParentGroupUnique);
        tsRow.GetColumn(i++, out szATB);

        // This loop continues the patrol points from entry 5, reading columns 134 to 143.
        for (short j = 5; j < 10; j++)
        {
            tsRow.GetColumn(i++, out i16MovePosX[j]);
            tsRow.GetColumn(i++, out i16MovePosY[j]);
        }

        for (short j = 0; j < 10; j++)
        {
            tsRow.GetColumn(i++, out i32MovePointTime[j]);
        }

        tsRow.GetColumn(i++, out ui8RankNum);
        tsRow.GetColumn(i++, out i16SpawnNum);
        tsRow.GetColumn(i++, out i16SpawnNumMax);
        tsRow.GetColumn(i++, out strCharKind);
        tsRow.GetColumn(i++, out i16AtbPosR);
        tsRow.GetColumn(i++, out i16FieldDamageUnique);
        tsRow.GetColumn(i++, out ui8EcoDummyIndex);
        tsRow.GetColumn(i++, out i32FlyAniTime);
        // i32DieToObj and i64ATB are not read by this method, so they keep their default values.
        tsRow.GetColumn(i++, out i32MakeGroupUnique);

        tsRow.GetColumn(i++, out nBattlePosUnique);
        for (short j = 0; j < 6; j++)
            tsRow.GetColumn(i++, out nBattlePos[j]);

    }
}

public class NrTableEco : NrTableBase
{
    public NrTableEco(string strFilePath) : base(strFilePath, false, DEFAULT_USE_VALDATEC_FROM_DBTABLE)
    {
        XMLTagName = "Eco";
    }
    override public void ParseRowData(Row tsRow)
    {
        ECO TempEco = new ECO();
        TempEco.SetData(tsRow);

        // The same ECO instance is passed to both managers, first the eco manager and then the
        // quest manager for auto-pathing.
        NrTSingleton<NrTableEcoMgr>.Instance.SetData(TempEco);
        NrTSingleton<CQuestManager>.Instance.AddQuestAutoPath(TempEco);
    }
}
