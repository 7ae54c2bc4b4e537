/*
 * Tracks the player's restrictions, one entry per Kind, and answers chat-block and warning
 * questions. It does this by looking up each entry's kind in NrRestriction_Manager. An info whose
 * function is 2 marks a chat block. Function 1 marks a warning that is still unseen while the
 * entry's IsShow is 0.
 */
using PROTOCOL;
using GameStructType;
using Shared;
using Protocol.Plugin.Define;
using System.Collections.Generic;
using System.Security.Cryptography;


public class UserRestriction
{
    List<USER_RESTRICTION> restrictionList = new List<USER_RESTRICTION>();

    public UserRestriction()
    {

    }

    public void Clear()
    {
        restrictionList.Clear();
    }

    /// <summary>
    /// Replaces the entry with the same Kind or appends a new one, so the list holds at most one
    /// entry per kind.
    /// </summary>
    public void SetRestriction(USER_RESTRICTION info)
    {
        for (int i = 0; i < this.restrictionList.Count; i++)
        {
            if (restrictionList[i].Kind == info.Kind)
            {
                restrictionList[i] = info;
                return;
            }
        }

        restrictionList.Add(info);
    }

    /// <summary>
    /// Returns the first chat-block entry still in force, meaning its UnBlockDate is after now, or
    /// null.
    /// </summary>
    public Protocol.Plugin.Define.USER_RESTRICTION IsChatBlock()
    {
        long curTime = Plugin_Common.GetCurTime();

        for (int i = 0; i < this.restrictionList.Count; i++)
        {
            if (curTime < this.restrictionList[i].UnBlockDate) // 현재 제재 중인 상태
            {
                BASE_RESTRICTION_INFO info = NrTSingleton<NrRestriction_Manager>.Instance.GetRestrictionInfo(restrictionList[i].Kind);
                if (info != null && info.function == 2)
                {
                    return this.restrictionList[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the Kind of the first unseen warning, or 0 when there is none.
    /// </summary>
    public int GetWarning()
    {
        for (int i = 0; i < this.restrictionList.Count; i++)
        {
            BASE_RESTRICTION_INFO info = NrTSingleton<NrRestriction_Manager>.Instance.GetRestrictionInfo(restrictionList[i].Kind);
            if (info != null && info.function == 1 && restrictionList[i].IsShow == 0)
            {
                return this.restrictionList[i].Kind;
            }
        }

        return 0;
    }

    /// <summary>
    /// Only entries still at IsShow 0 are searched. Once an entry is marked shown, GetWarning and
    /// later calls here no longer match it.
    /// </summary>
    public void SetShowWarning(int kind, bool show)
    {
        for (int i = 0; i < this.restrictionList.Count; i++)
        {
            BASE_RESTRICTION_INFO info = NrTSingleton<NrRestriction_Manager>.Instance.GetRestrictionInfo(restrictionList[i].Kind);
            if (info != null && info.function == 1 && restrictionList[i].IsShow == 0)
            {
                if (restrictionList[i].Kind == kind)
                {
                    restrictionList[i].IsShow = (byte)(show ? 1 : 0);
                    return;
                }
            }
        }
    }
}
