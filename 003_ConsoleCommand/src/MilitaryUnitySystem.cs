/*
 * Loads military-unity reward rows from a data table and tracks the player's per-castle conquest
 * progress. NrTableMilitaryUnity_Reward turns each table row into a MILITARYUNITY_REWARD and hands
 * it to the MilitaryUnitySystem singleton, which keys rewards by unity count. The same singleton
 * keeps one MYMILITARYUNITY entry per castle unique, plus rank, clear count and clear point values
 * set from outside. Its counters and totals all scan that list and compare each entry's own point
 * against its conquest point to decide complete, in-progress or untouched.
 */
using PROTOCOL.GAME;
using System.Collections.Generic;

public class MILITARYUNITY_REWARD : NrTableData
{
	public int UNITY_COUNT;
	public long ITEM_UNIQUE;
	public int ITEM_NUM;
	public long GIVE_MONEY;
    
	public MILITARYUNITY_REWARD()
	{
		Init();
	}

    public void Init()
	{
		UNITY_COUNT = 0;
		ITEM_UNIQUE = 0;
		ITEM_NUM = 0;
		GIVE_MONEY = 0;
	}

	/// <summary>
	/// Init runs first so that any field whose column is not read stays at zero; only columns 0, 2,
	/// 3 and 8 are read, and the other columns of the row are ignored.
	/// </summary>
	public override void SetData(ValtaNix.NDataReader.Row tsRow)
	{
		Init();

		//first index 0
		tsRow.GetColumn(0, out UNITY_COUNT);
		tsRow.GetColumn(2, out ITEM_UNIQUE);
		tsRow.GetColumn(3, out ITEM_NUM);
		tsRow.GetColumn(8, out GIVE_MONEY);
	}
}

// 저장된 데이터 불러오기.
public class NrTableMilitaryUnity_Reward : NrTableBase
{
	public NrTableMilitaryUnity_Reward(string strFilePath)
		: base(strFilePath, false, NrTableBase.DEFAULT_USE_VALDATEC_FROM_DBTABLE)
	{
		XMLTagName = "MilitaryUnity_Reward";
	}

	/// <summary>
	/// Called once per table row; every parsed row is pushed into the singleton, so rewards are
	/// only available after the table has been read.
	/// </summary>
	public override void ParseRowData(ValtaNix.NDataReader.Row tsRow)
	{
		MILITARYUNITY_REWARD cData = new MILITARYUNITY_REWARD();

		// Data Row 피싱
		cData.SetData(tsRow);   // 데이터 세팅

		if (NrTSingleton<MilitaryUnitySystem>.Instance == null)
		{
			TsLog.Log("MilitaryUnitySystem.Instance  is Null");
		}

		// MilitaryUnitySystem에 데이터를 추가
		NrTSingleton<MilitaryUnitySystem>.Instance.AddRewardData(cData);
	}
}
internal class MilitaryUnitySystem : NrTSingleton<MilitaryUnitySystem>
{
	/// <summary>
	/// Reward rows keyed by UNITY_COUNT; AddRewardData keeps the first row for a given count and
	/// drops later duplicates.
	/// </summary>
	Dictionary<int, MILITARYUNITY_REWARD> m_maCollection;
    private short m_i16MyRank;
    private int m_i32ClearCount;
    private long m_i64ClearPoint;
    private List<MYMILITARYUNITY> m_listMyMilitaryUnity = new List<MYMILITARYUNITY>();
	
    MilitaryUnitySystem()
    {
		m_maCollection = new Dictionary<int, MILITARYUNITY_REWARD>();
    }

    /// <summary>
    /// Empties only the castle list; rank, clear count, clear point and the reward dictionary keep
    /// their values.
    /// </summary>
    public void Clear()
    {
        m_listMyMilitaryUnity.Clear();
    }

    public short MY_RANK
    {
        get { return m_i16MyRank; }
        set { m_i16MyRank = value; }
    }
    public int MY_CLEAR_COUNT
    {
        get { return m_i32ClearCount; }
        set { m_i32ClearCount = value; }
    }
    public long MY_CLEAR_POINT
    {
        get { return m_i64ClearPoint; }
        set { m_i64ClearPoint = value; }
    }

    public void AddData(MYMILITARYUNITY data)
    {
        m_listMyMilitaryUnity.Add(data);
    }

    //same unique에 대응.
    public void SetData(MYMILITARYUNITY data)
    {
        // Null entries and castle uniques of zero or below are dropped without change.
        if (data == null) return;
        if (data.m_i32CastleUnique <= 0) return;

        bool isExist = false;
        // On a match the fields are copied into the existing object rather than swapping the list
        // slot, so references already handed out by the getters see the new values.
        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if (temp.m_i32CastleUnique == data.m_i32CastleUnique)
            {
                temp.m_i32CastleUnique = data.m_i32CastleUnique;
                temp.m_i64ConQuestPoint = data.m_i64ConQuestPoint;
                temp.m_i64Point = data.m_i64Point;
                temp.m_i64Time = data.m_i64Time;
                isExist = true;
                break;
            }
        }
        // No entry for that castle yet, so the incoming object itself is appended.
        if (isExist == false)
        {
            AddData(data);
        }
    }

    public void Sort()
    {
        m_listMyMilitaryUnity.Sort(CompareDunID);
    }

    /// <summary>
    /// Returns 1 when x has the larger castle unique and 0 only when both arguments are the same
    /// object, so List.Sort puts smaller castle uniques first.
    /// </summary>
    private static int CompareDunID(MYMILITARYUNITY x, MYMILITARYUNITY y)
    {
        if (x.m_i32CastleUnique > y.m_i32CastleUnique)
        {
            return 1;
        }
        else if (x == y)
        {
            return 0;
        }
        return -1;
    }

    public MYMILITARYUNITY GetMyMilitaryUnityList(int idx)
    {
        // Out-of-range indexes give null instead of throwing.
        if (idx < 0 || idx >= m_listMyMilitaryUnity.Count)
            return null;

        return m_listMyMilitaryUnity[idx];
    }

    public MYMILITARYUNITY GetMyMilitaryUnity_CastleUnique(int Castleunique)
    {
        if (Castleunique <= 0) return null;

        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if (temp.m_i32CastleUnique == Castleunique)
            {
                return temp;
            }
        }

        return null;
    }

    public int GetMyMilitaryUnityCount()
    {
        return m_listMyMilitaryUnity.Count;
    }

    public int GetMyMilitaryUnity_CompleteCnt()
    {
        // Counts entries whose point has reached the conquest point; a castle with conquest point
        // 100 counts at point 100 or 150, and an entry with both values at 0 also counts.
        int result = 0;
        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if (temp.m_i64Point >= temp.m_i64ConQuestPoint)
                result++;
        }
        return result;
    }

    public int GetMyMilitaryUnity_GoingCnt()
    {
        // Only entries with some point that is still short of the goal count: conquest 100 with
        // point 40 counts, point 0 does not.
        int result = 0;
        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            //공헌도가 0이라면 점령이 지연되는이유가 있는그런상태.
            if (temp.m_i64Point < temp.m_i64ConQuestPoint && temp.m_i64Point > 0)
                result++;
        }
        return result;
    }

    public long GetConquestTotalPoint()
    {
        long result = 0;
        foreach(MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if (temp == null)
                continue;
            result += temp.m_i64ConQuestPoint;
        }
        return result;
    }

    //실제공헌
    public long GetMyTotalPoint()
    {
        // Starts from the stored clear point, so with clear point 500 and entry points 40 and 100
        // the result is 640, while GetMyCurCompletePoint gives 140.
        long result = m_i64ClearPoint;  // 점령완료된 것들의 기여도 포함
        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if (temp == null)
                continue;
            result += temp.m_i64Point;
        }
        return result;
    }

    public long GetMyCurCompletePoint()
    {
        long result = 0;
        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if (temp == null)
                continue;
            result += temp.m_i64Point;
        }
        return result;
    }

    public bool IsCastleConquered(int Castleunique)
    {
        if (Castleunique <= 0)        return false;

        foreach (MYMILITARYUNITY temp in m_listMyMilitaryUnity)
        {
            if(temp.m_i32CastleUnique == Castleunique)
            {
                // Unlike GetMyMilitaryUnity_CompleteCnt, a point of zero is never conquered; only
                // the first entry with the castle unique is checked before the loop stops.
                if (temp.m_i64Point >= temp.m_i64ConQuestPoint && temp.m_i64Point > 0)
                {
                    return true;
                }
                break;
            }
        }
        return false;
    }

    public string GetConquestStateString(int Castleunique)
    {
        string result = string.Empty;
        MYMILITARYUNITY temp = GetMyMilitaryUnity_CastleUnique(Castleunique);
        if(temp == null)
        {
            result = NrTSingleton<TableText>.Instance.GetTextByInterface("2100");  //미점령
            return result;
        }
        else
        {
            // No entry or a zero point gives text 2100, a point short of the conquest point gives
            // 2099, and a point at or above it gives 2098.
            if(temp.m_i64Point == 0)
            {
                result = NrTSingleton<TableText>.Instance.GetTextByInterface("2100"); //미점령
            }
            else if(temp.m_i64ConQuestPoint > temp.m_i64Point)
            {
                result = NrTSingleton<TableText>.Instance.GetTextByInterface("2099");   //점령진행중
            }
            else if(temp.m_i64ConQuestPoint <= temp.m_i64Point)
            {
                result = NrTSingleton<TableText>.Instance.GetTextByInterface("2098");   //점령완료
            }
        }
        return result;
    }

	//보상 데이터        
	public void AddRewardData(MILITARYUNITY_REWARD rewarddata)
	{
		if (!m_maCollection.ContainsKey(rewarddata.UNITY_COUNT))
		{
			m_maCollection.Add(rewarddata.UNITY_COUNT, rewarddata);
		}
	}

	//보상 데이터 읽기
	public MILITARYUNITY_REWARD GetRewardData(int count)
	{
		// Unknown counts give null, so callers must check before reading reward fields.
		if (m_maCollection.ContainsKey(count))
		{
			return m_maCollection[count];
		}
		return null;
	}
}
