using System.Collections.Generic;

/// <summary>
/// The jobs players buy from the sellers (MGMG_InfoTable), the friendship grades
/// (MGMG_FriendShipInfoTable) and the jobs' buffs (MGMG_BuffTable), as the loaders hand them
/// over, and the answers the job, ranking and chat windows ask of them.
/// </summary>
public class MGMGManager : NrTSingleton<MGMGManager>
{
    public const string JOB_COLOR = "1102";

    private SortedDictionary<short, MGMG_InfoTable> m_kJob = new SortedDictionary<short, MGMG_InfoTable>();
    private SortedDictionary<short, MGMG_FriendShipInfoTable> m_kGrade = new SortedDictionary<short, MGMG_FriendShipInfoTable>();
    private Dictionary<int, MGMG_BuffTable> m_kBuff = new Dictionary<int, MGMG_BuffTable>();

    private MGMGManager()
    {
    }

    public void AddMGMGInfoTable(MGMG_InfoTable table)
    {
        m_kJob[table.unique] = table;
    }

    public void AddMGMGFriendShipInfoTable(MGMG_FriendShipInfoTable table)
    {
        m_kGrade[table.grade] = table;
    }

    public void AddMGMGBuffTable(MGMG_BuffTable table)
    {
        m_kBuff[table.unique] = table;
    }

    #region jobs

    public MGMG_InfoTable GetMGMGInfoTable(int jobID)
    {
        MGMG_InfoTable table;
        m_kJob.TryGetValue((short)jobID, out table);
        return table;
    }

    /// <summary>
    /// The jobs a seller offers; every job on the common tab (seller 0).
    /// </summary>
    public List<MGMG_InfoTable> GetMGMGInfoTables(short seller)
    {
        List<MGMG_InfoTable> jobTables = new List<MGMG_InfoTable>();
        foreach (MGMG_InfoTable table in m_kJob.Values)
        {
            if (seller == MGMG_InfoTable.SELLER_COMMON_INDEX || System.Array.IndexOf(table.sellers, seller) >= 0)
            {
                jobTables.Add(table);
            }
        }
        return jobTables;
    }

    public short[] GetJobSellers(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        return table == null ? new short[0] : table.sellers;
    }

    public int GetJobCost(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        return table == null ? 0 : table.cost;
    }

    public int GetJobCostFirendship(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        return table == null ? 0 : table.costFriendShip;
    }

    public string GetJobCostFirendshipText(int jobID)
    {
        return Plugin_Common.Number_Format((long)GetJobCostFirendship(jobID));
    }

    /// <summary>
    /// How many players may hold the job at once.
    /// </summary>
    public int GetJobNum(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        return table == null ? 0 : table.jobNum;
    }

    public string GetBuffText(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        MGMG_BuffTable buff;
        if (table == null || !m_kBuff.TryGetValue(table.buffUnique, out buff))
        {
            return string.Empty;
        }
        return NrTSingleton<TableText>.Instance.GetTextByInterface(buff.buffTextKey);
    }

    /// <summary>
    /// True when a character shows a job: the job id names a job of the table.
    /// </summary>
    public bool HasJob(short jobID, long charID)
    {
        return jobID > 0 && GetMGMGInfoTable(jobID) != null;
    }

    public string GetJobName(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        return table == null ? string.Empty : NrTSingleton<TableText>.Instance.GetTextByInterface(table.jobNameKey);
    }

    public string GetJobName(short jobID, bool bColor, long charID)
    {
        if (!HasJob(jobID, charID))
        {
            return string.Empty;
        }
        string jobName = GetJobName(jobID);
        return bColor ? NrTSingleton<CTextParser>.Instance.GetTextColor(JOB_COLOR) + jobName : jobName;
    }

    public string GetJobGradeTextureNameByUnique(int jobID)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        return table == null ? string.Empty : table.jobGradeTexture;
    }

    public string GetJobGradeTextureNameByUnique(short jobID, long charID)
    {
        return HasJob(jobID, charID) ? GetJobGradeTextureNameByUnique(jobID) : string.Empty;
    }

    /// <summary>
    /// "[job] name" for a character holding a job, the name alone otherwise (bBracket false:
    /// "job name").
    /// </summary>
    public string GetJobAndCharName(long charID, string charName, short jobID, bool bBracket)
    {
        if (!HasJob(jobID, charID))
        {
            return charName;
        }
        string format = bBracket ? "[{0}] {1}" : "{0} {1}";
        return string.Format(format, GetJobName(jobID), charName);
    }

    /// <summary>
    /// As GetJobAndCharName, the job in the job colour.
    /// </summary>
    public string GetJobAndCharNameWithColor(long charID, string charName, short jobID, bool bBracket = true)
    {
        if (!HasJob(jobID, charID))
        {
            return charName;
        }
        string format = bBracket ? "{0}[{1}] {2}" : "{0}{1} {2}";
        return string.Format(format, NrTSingleton<CTextParser>.Instance.GetTextColor(JOB_COLOR), GetJobName(jobID), charName);
    }

    public short GetMyJob()
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myCharInfo == null || myCharInfo.GetUserMGMGInfo() == null)
        {
            return 0;
        }
        return myCharInfo.GetUserMGMGInfo().MyJobID;
    }

    public string GetMyJobAndCharName(bool bBracket)
    {
        NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        long charID = myCharInfo == null ? 0 : myCharInfo.m_CID;
        return GetJobAndCharName(charID, NrTSingleton<NrCharacterManager>.Instance.Get_Name(), GetMyJob(), bBracket);
    }

    /// <summary>
    /// True when the player's standing with the seller reaches what the job asks: the friendship
    /// grade (and within that grade the friendship it asks), and the rank when it asks one.
    /// </summary>
    public bool CanBuyJob(short jobID, short jobGrade, int currGradeFriendShip, int myRank)
    {
        MGMG_InfoTable table = GetMGMGInfoTable(jobID);
        if (table == null)
        {
            return false;
        }
        if (jobGrade < table.needFriendShipGrade)
        {
            return false;
        }
        if (jobGrade == table.needFriendShipGrade && currGradeFriendShip < table.needFriendShip)
        {
            return false;
        }
        if (table.needRanking > 0 && (myRank <= 0 || myRank > table.needRanking))
        {
            return false;
        }
        return true;
    }

    #endregion

    #region friendship grades

    /// <summary>
    /// The highest grade whose start the friendship reaches; 0 below every grade.
    /// </summary>
    public short GetGrade(long totalFriendship)
    {
        short grade = 0;
        foreach (MGMG_FriendShipInfoTable table in m_kGrade.Values)
        {
            if (totalFriendship >= table.needFriendShip)
            {
                grade = table.grade;
            }
        }
        return grade;
    }

    /// <summary>
    /// The friendship gathered since the current grade started.
    /// </summary>
    public int GetCurrentGradeFriendship(long totalFriendship)
    {
        MGMG_FriendShipInfoTable table;
        if (!m_kGrade.TryGetValue(GetGrade(totalFriendship), out table))
        {
            return (int)totalFriendship;
        }
        return (int)(totalFriendship - table.needFriendShip);
    }

    public string GetFriendShipGradeName(short grade)
    {
        MGMG_FriendShipInfoTable table;
        if (!m_kGrade.TryGetValue(grade, out table))
        {
            return string.Empty;
        }
        return NrTSingleton<TableText>.Instance.GetTextByInterface(table.gradeNameKey);
    }

    #endregion
}
