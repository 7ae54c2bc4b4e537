/*
 * Holds one row of the quest limit table, which says whether a quest runs on the web game and on
 * the mobile game. NrTableLimitInfo_Quest.ParseRowData builds a LIMITINFO_QUEST for each row,
 * fills it through SetData, and passes it to CQuestManager unless both flags are 1.
 */
using UnityEngine;


public class LIMITINFO_QUEST
{
    public short QuestCurtainup = 0;				// 1장에 사용
    public short QuestSubchapter = 0;			// 1-5장에 사용
    public string QuestUnique = string.Empty;					// 퀘스트 코드
    public string RefName = string.Empty;						// DB에 표시되기위함
    public byte WebClose0 = (byte)1;						// 웹게임 닫기: 1(진행) or 0(막음)
    public byte MobileClose0 = (byte)1;					// 모바일게임 닫기: 1(진행) or 0(막음)

    public LIMITINFO_QUEST()
    {
        Init();
    }

    public void Init()
    {
        QuestCurtainup = 0;
        QuestSubchapter = 0;
        QuestUnique = string.Empty;
        RefName = string.Empty;
        WebClose0 = (byte)1;
        MobileClose0 = (byte)1;
    }

    /// <summary>
    /// Resets every field to its default, then reads columns 0 to 5 in a fixed order, so the
    /// table's column layout must match this order.
    /// </summary>
    public void SetData(ValtaNix.NDataReader.Row tsRow)
    {
        Init();

        tsRow.GetColumn(0, out QuestCurtainup);
        tsRow.GetColumn(1, out QuestSubchapter);
        tsRow.GetColumn(2, out QuestUnique);
        tsRow.GetColumn(3, out RefName);
        tsRow.GetColumn(4, out WebClose0);
        tsRow.GetColumn(5, out MobileClose0);
    }

    /// <summary>
    /// This is true only when both flags are 0. A mixed row, with one flag 0 and the other 1, is
    /// neither limited on both nor active on both.
    /// </summary>
    public bool IsLimitBoth()
    {
        return (WebClose0 == 0 && MobileClose0 == 0);
    }

    public bool IsActiveBoth()
    {
        return (WebClose0 == 1 && MobileClose0 == 1);
    }
}

public class NrTableLimitInfo_Quest : NrTableBase
{
    public NrTableLimitInfo_Quest(string strFilePath)
        : base(strFilePath, false)
    {
        XMLTagName = "LimitInfo_Quest";
    }

    public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
    {
        LIMITINFO_QUEST kLimitInfo = new LIMITINFO_QUEST();
        kLimitInfo.SetData(tsRow);

        // A row with WebClose0 1 and MobileClose0 0 fails IsActiveBoth and is registered. A row
        // with both flags at 1 is dropped, so the quest manager only receives quests that are
        // closed somewhere.
        if (!kLimitInfo.IsActiveBoth())
        {
            NrTSingleton<CQuestManager>.Instance.AddLimitInfo(kLimitInfo);
        }
    }
}
