/*
 * Keeps per-character alarm settings in PlayerPrefs, with every key prefixed by the current
 * character's CID. One key holds a dot-separated list of war IDs, and two inverted flag keys plus
 * a troop-count threshold decide which incoming wars the update methods add to or remove from that
 * list. UpdateMonsterAlarm and UpdateCastleAlarm walk the other-war list, edit the stored IDs,
 * then show or hide the caution effect on the top HUD dialog. All keys and list strings are built
 * in the shared m_sbTemp buffer.
 */
using UnityEngine;
using System.Text;

public class WarAlarmManager : NrTSingleton<WarAlarmManager>
{
    /// <summary>
    /// Scratch buffer for keys and list strings; each use starts with Length = 0, so a built value
    /// must be copied out with ToString before the buffer is reused.
    /// </summary>
    private StringBuilder m_sbTemp = new StringBuilder();

    private const string KEY_FORMAT = "{0}_War_Alarm";
    private const string KEY_FORMAT_MONSTER = "{0}_Monster_Alarm";
    private const string KEY_FORMAT_CASTLE = "{0}_Castle_Alarm";
    private const string KEY_FORMAT_CASTLE_SOL_NUM = "{0}_Castle_Alarm_Sol_Num";

    private WarAlarmManager() { }

    public bool Initialize()
    {
        return true;
    }

    public void Clear()
    {
        
    }

    public void Add(long i64WarID)
    {
        // Skipping IDs already present keeps each war ID at most once in the stored list.
        if (IsExists(i64WarID))
            return;

        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT, cid);
        string key = m_sbTemp.ToString();

        string str = PlayerPrefs.GetString(key, string.Empty);

        m_sbTemp.Length = 0;
        // Example: a stored "12.34" plus ID 56 becomes "12.34.56"; a missing or empty value
        // becomes just "56".
        if (string.IsNullOrEmpty(str))
            m_sbTemp.AppendFormat("{0}", i64WarID);
        else
            m_sbTemp.AppendFormat("{0}.{1}", str, i64WarID);

        PlayerPrefs.SetString(key, m_sbTemp.ToString());
    }

    public void Remove(long i64WarID)
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT, cid);
        string key = m_sbTemp.ToString();

        string str = PlayerPrefs.GetString(key, string.Empty);

        // With no stored list there is nothing to remove, and the key stays absent.
        if (string.IsNullOrEmpty(str)) { return; }

        string[] arOut = str.Split('.');

        int j = 0;
        m_sbTemp.Length = 0;
        // Rebuilds the list without any entry equal to the ID; j counts the kept entries so a dot
        // goes only between them. Example: "12.34.56" minus 34 gives "12.56", and removing the
        // last ID stores an empty string rather than deleting the key.
        for (int i = 0; i < arOut.Length; ++i)
        {
            if (arOut[i] == i64WarID.ToString())
                continue;

            if (j == 0)
                m_sbTemp.AppendFormat("{0}", arOut[i]);
            else
                m_sbTemp.AppendFormat(".{0}", arOut[i]);

            ++j;
        }

        PlayerPrefs.SetString(key, m_sbTemp.ToString());
    }

    public bool IsExists(long i64WarID)
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT, cid);
        string key = m_sbTemp.ToString();

        string str = PlayerPrefs.GetString(key, string.Empty);

        if (string.IsNullOrEmpty(str)) { return false; }

        // Matching is by exact text, so the ID is compared in its ToString form against each
        // dot-separated piece.
        string[] arOut = str.Split('.');

        bool bFind = false;
        for (int i = 0; i < arOut.Length; ++i)
        {
            if (arOut[i] == i64WarID.ToString())
            {
                bFind = true;
                break;
            }
        }

        return bFind;
    }

    public void SetMonsterAlarm(bool isAlarmOn)
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;

        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_MONSTER, cid);
        string key = m_sbTemp.ToString();

        // The flag is inverted: turning the alarm on deletes the key, and turning it off stores 1.
        if (isAlarmOn)
            PlayerPrefs.DeleteKey(key);
        else
            PlayerPrefs.SetInt(key, 1);
    }

    public bool IsSetMonsterAlarm() // 그것의 반대말
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_MONSTER, cid);
        string key = m_sbTemp.ToString();

        // A missing key reads as 0, so the monster alarm counts as on until SetMonsterAlarm(false)
        // is called.
        if (0 >= PlayerPrefs.GetInt(key, 0))
            return true;

        return false;
    }

    public void UpdateMonsterAlarm()
    {
        OthersWarInfoClient[] arOut = NrTSingleton<OthersWarManager>.Instance.GetWarList();
        Protocol.Plugin.Define.WAR_OTHERS_INFO kInfo = null;

        for (int i = 0; i < arOut.Length; ++i)
        {
            if (arOut[i] == null)
                continue;

            // Only wars where is_my_enemy_come holds and that carry a positive war ID are
            // considered.
            if (false == arOut[i].is_my_enemy_come())
                continue;

            kInfo = arOut[i].battle_info;

            if (null == kInfo || 0 >= kInfo.war_id)
                continue;

            // A negative char_id marks a monster attacker. With the monster alarm on, its war ID
            // is taken out of the stored list; with the alarm off, the ID is added.
            if (0 > kInfo.char_id)
            {
                if (NrTSingleton<WarAlarmManager>.Instance.IsSetMonsterAlarm())
                    NrTSingleton<WarAlarmManager>.Instance.Remove(kInfo.war_id);
                else
                    NrTSingleton<WarAlarmManager>.Instance.Add(kInfo.war_id);
            }
        }

        // The caution effect follows CountMyEnemyAlarm rather than the list just edited, and each
        // use of GetMenu is null-checked.
        if (0 < NrTSingleton<OthersWarManager>.Instance.CountMyEnemyAlarm())
        {
            if (null != Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG))
                Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).SetCautionEffect();
        }
        
        else
        {
            if (null != Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG))
                Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).DestroyCautionEffect();
        }
    }

    public void SetCastleAlarm(bool isAlarmOn)
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;

        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_CASTLE, cid);
        string alarmKey = m_sbTemp.ToString();

        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_CASTLE_SOL_NUM, cid);
        string solNumKey = m_sbTemp.ToString();

        // Turning the castle alarm on also deletes the troop threshold, so GetCastleAlarmSolNum
        // falls back to 0 afterward; turning it off keeps the stored threshold.
        if (isAlarmOn)
        {    
            PlayerPrefs.DeleteKey(alarmKey);
            PlayerPrefs.DeleteKey(solNumKey);
        }
        else
        {   
            PlayerPrefs.SetInt(alarmKey, 1);
        }
    }

    public bool IsSetCastleAlarm()// 그것의 반대
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_CASTLE, cid);
        string key = m_sbTemp.ToString();

        // This uses the same inverted flag as the monster alarm: no key, or a value of 0 or less,
        // means on.
        if (0 >= PlayerPrefs.GetInt(key, 0))
            return true;

        return false;
    }

    public void SetCastleAlarmSolNum(int solNum)
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_CASTLE_SOL_NUM, cid);
        string key = m_sbTemp.ToString();

        PlayerPrefs.SetInt(key, solNum);
    }

    public int GetCastleAlarmSolNum()
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
        
        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT_CASTLE_SOL_NUM, cid);
        string key = m_sbTemp.ToString();

        return PlayerPrefs.GetInt(key, 0);
    }

    public void UpdateCastleAlarm()
    {
        OthersWarInfoClient[] arOut = NrTSingleton<OthersWarManager>.Instance.GetWarList();
        Protocol.Plugin.Define.WAR_OTHERS_INFO kInfo = null;

        for (int i = 0; i < arOut.Length; ++i)
        {
            if (arOut[i] == null)
                continue;

            if (false == arOut[i].is_my_enemy_come())
                continue;

            kInfo = arOut[i].battle_info;

            if (null == kInfo || 0 >= kInfo.war_id)
                continue;

            // 전투가 없고, 내가 리더가 아니면 수비병 알람 켜져서 오면 안된다.
            if (kInfo.war_type == 5 && kInfo.isLeader == 0)
                continue;

            // 몬스터가 적으로 등장하면 안된다.
            if (0 > kInfo.char_id)
                continue;

            // With the castle alarm on, the stored threshold decides. A threshold of 10 against an
            // enemy of 12 troops removes the war ID, and against 5 troops adds it; with the
            // default threshold of 0, any non-negative troop count is removed. With the alarm off,
            // every war that reaches this point is added.
            if (NrTSingleton<WarAlarmManager>.Instance.IsSetCastleAlarm())
            {
                if (NrTSingleton<WarAlarmManager>.Instance.GetCastleAlarmSolNum() <= kInfo.total_sol_num)
                    NrTSingleton<WarAlarmManager>.Instance.Remove(kInfo.war_id);
                else
                    NrTSingleton<WarAlarmManager>.Instance.Add(kInfo.war_id);
            }
            else
            {
                NrTSingleton<WarAlarmManager>.Instance.Add(kInfo.war_id);
            }
        }

        if (0 < NrTSingleton<OthersWarManager>.Instance.CountMyEnemyAlarm())
        {
            if (null != Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG))
                Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).SetCautionEffect();
        }

        else
        {
            if (null != Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG))
                Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG).DestroyCautionEffect();
        }
    }

    public void RemoveAll()
    {
        long cid = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;

        m_sbTemp.Length = 0;
        m_sbTemp.AppendFormat(KEY_FORMAT, cid);
        string key = m_sbTemp.ToString();

        // Only the war ID list is cleared; the monster, castle and threshold keys are kept.
        PlayerPrefs.DeleteKey(key);
    }
}
