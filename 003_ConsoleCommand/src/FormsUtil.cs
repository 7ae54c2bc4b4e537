/*
 * Keeps two lists of form IDs: managed forms, which are hidden while a show condition holds, and
 * reserved forms, which are shown again once it stops holding. Update_ConditionCheck is throttled
 * by a CTimeAnimate. It moves each open managed form into the reserve list as it hides it, and
 * later ShowReserveGID reopens and empties that list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Teldetec.Memory;
using UnityForms;
using USER;

public class FormsUtil : NrTSingleton<FormsUtil>
{
    /// <summary>
    /// Forms waiting to be reopened. InsertReserveGID keeps this list free of duplicates, and
    /// ShowReserveGID empties it after showing each form.
    /// </summary>
    public List<G_ID> m_listReservedGID;

    private FormsUtil()
    {
        m_listReservedGID = new List<G_ID>();
        m_listManageGID = new List<G_ID>();
        if (CTA_ConditionCheck == null)
        {
            CTA_ConditionCheck = new CTimeAnimate(0.3f);
            CTA_ConditionCheck.SetAnimateStart(true);
        }
    }

    public void Clear()
    {

    }

    #region _Condition_
    private CTimeAnimate CTA_ConditionCheck;
    public List<G_ID> m_listManageGID;

    public bool UIShowCondition()
    {
        return false;
    }
    #endregion

    #region _ReserveGID_
    public void InsertReserveGID(G_ID _gid)
    {
        if(!m_listReservedGID.Contains(_gid)) 
            m_listReservedGID.Add(_gid);
    }

    public void ShowReserveGID()
    {
        foreach(G_ID g in m_listReservedGID)
        {
            NrTSingleton<FormsManager>.Instance.ShowForm(g);
        }
        m_listReservedGID.Clear();
    }
    #endregion

    #region _ManageGID_
    public void InsertManageGID(G_ID _gid)
    {
        if(!m_listManageGID.Contains(_gid))
            m_listManageGID.Add(_gid);
    }

    public void Update_ConditionCheck()
    {
        // Skips the check unless the timer reports a tick, so the form scan does not run on every
        // call.
        if (CTA_ConditionCheck.AnimateUpdate() == false)
            return;

        // As written, UIShowCondition returns false, so only the reshow branch runs.
        if (UIShowCondition() == true)// 숨기기
        {
            foreach (G_ID g in m_listManageGID)
            {
                if (NrTSingleton<FormsManager>.Instance.IsShow(g))
                {
                    EzForm ez = NrTSingleton<FormsManager>.Instance.GetForm(g);
                    if (ez != null)
                    {
                        NrTSingleton<FormsUtil>.Instance.InsertReserveGID((G_ID)ez.WindowID);
                        ez.Hide();
                    }
                }
            }
        }
        else
        {
            // 보여주기
            if (0 < m_listReservedGID.Count)
                ShowReserveGID();
        }

    }
    #endregion

}
