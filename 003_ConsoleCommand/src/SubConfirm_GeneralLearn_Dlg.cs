/*
 * Confirms a learning before it is sent: it shows one representative general from the consumed
 * list, how many others go with it, and the cost. Init stores the base general, the consumed list
 * and the cost. InitData then picks the representative and fills the controls, so Init must run
 * first. Start checks the player's money and either posts a notice or sends
 * GS_LEARNGENERAL_SET_REQ with the base and consumed IDs, then closes.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

public class SubConfirm_GeneralLearn_Dlg : EzForm
{
    DrawTexture m_dtPortrait;
    DrawTexture m_dtGrade;
    Label       m_lbName;
    Label       m_lbLevel;    
    Label       m_lbCount;
    Label       m_lbCost;
    Button      m_btStart;

    long        m_lBaseGeneralID;
    long        m_lBestGeneralID;
    long        m_lCost = 0;

    /// <summary>
    /// Replaced by the caller's list in Init rather than copied, so later changes by the caller
    /// show up here.
    /// </summary>
    List<long>  m_liConsumList = new List<long>();  

    //------------------------------------------------------------------------------
    public SubConfirm_GeneralLearn_Dlg() { }
    //------------------------------------------------------------------------------
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UIOS_MOBILE, ref form, "GeneralLearn/DLG_SubConfirm_GeneralLearn_mobile", G_ID.SUBCONFIRM_GENERAL_LEANRN_DLG, false);
        SetScreenCenter();
        ShowBlackBG();
    }
    //------------------------------------------------------------------------------
    public override void SetComponent()
    {
        m_dtPortrait =  base.GetControl("DrawTexture_GeneralSlot")  as DrawTexture;
        m_dtGrade =     base.GetControl("DrawTexture_GeneralGrade") as DrawTexture;
        m_lbName =      base.GetControl("Label_GeneralName")        as Label;
        m_lbLevel =     base.GetControl("Label_GeneralLevel")       as Label;
        m_lbCount =     base.GetControl("Label_GeneralCount")       as Label;
        m_lbCost =      base.GetControl("Label_Cost")               as Label;

        m_btStart =     base.GetControl("Button_OK") as Button;
        m_btStart.Click = new EZValueChangedDelegate(this.OnStartButton);
    }
    //------------------------------------------------------------------------------
    public override void InitData()
    {
        base.InitData();        

        SetBestGeneral();
        SetControl();
    }

    //------------------------------------------------------------------------------
    public void Init(long a_lBaseGID, List<long> a_liConsumList, long a_lCost)
    {
        m_liConsumList = a_liConsumList;
        m_lCost = a_lCost;

        m_lBaseGeneralID =  a_lBaseGID;
    }
   
    //------------------------------------------------------------------------------
    private void SetBestGeneral()
    {
        // A GID of 0 means "nothing picked yet", so a general whose GID is 0 cannot be chosen
        // through these loops.
        long lGeneralGID = 0;
        int iGeneralGrade = 0;        
        
        long lGeneralGID_Level = 0;
        int iGeneralLevel = 1;

        for(int iList = 0; iList < m_liConsumList.Count; ++iList)
        {
            int iGrade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(m_liConsumList[iList]);
            int iLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(m_liConsumList[iList]);
            
            // Strict comparisons keep the first general among ties. The grade baseline is 0 and
            // the level baseline is 1, so only grades above 0 and levels above 1 are picked.
            if(iGeneralGrade < iGrade)
            {  
                lGeneralGID = m_liConsumList[iList];
                iGeneralGrade = iGrade;
            }
            
            if(iGeneralLevel < iLevel)
            {
                lGeneralGID_Level = m_liConsumList[iList];
                iGeneralLevel = iLevel;
            }
        }

        // Priority is highest grade, then highest level, then the first entry. For example, A
        // (grade 0, level 1) and B (grade 0, level 5) give no grade pick, so B wins on level. With
        // an empty list the last branch reads element 0 and throws ArgumentOutOfRangeException.
        if(lGeneralGID != 0)
        {
            m_lBestGeneralID =  lGeneralGID;
        }
        else if(lGeneralGID == 0 && lGeneralGID_Level != 0)
        {
            m_lBestGeneralID =  lGeneralGID_Level;
        }
        else if(lGeneralGID == 0 && lGeneralGID_Level == 0)
        {
            m_lBestGeneralID =  m_liConsumList[0];
        }
    }

    //------------------------------------------------------------------------------
    private void SetControl()
    {
        m_dtPortrait.SetTexture(Common_General.Get_Portrait_Small(m_lBestGeneralID));        	

        string ImgKey = Common_General.GetGradeImgKey(m_lBestGeneralID);
        m_dtGrade.SetTextureKey(ImgKey);

        string Name = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(m_lBestGeneralID);
        m_lbName.Text =  Name;

        int iLevel = NrTSingleton<NrCharacterManager>.Instance.GetLevel(m_lBestGeneralID);        
        m_lbLevel.Text =  Plugin_Common.Get_Lv(iLevel);

        // The count excludes the representative: 4 consumed generals show 3 via text 3595's
        // "ItemNum"; a single general leaves the label empty.
        if(m_liConsumList.Count - 1 > 0)
        {
            string Count = NrTSingleton<TableText>.Instance.GetTextByInterface("3595");

            string CountText = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref CountText, Count, "ItemNum", m_liConsumList.Count - 1);

            m_lbCount.Text = CountText;
        }
        else
        {
            m_lbCount.Text = string.Empty;
        }

        m_lbCost.Text = Plugin_Common.Number_Format(m_lCost);
    }

    //------------------------------------------------------------------------------
    void OnStartButton(IUIObject obj)
    {
        // Too little money posts notice 89 and returns with the dialog still open, so the player
        // can back out.
        if(m_lCost > NrTSingleton<NrCharacterManager>.Instance.Get_Money())
        {
            //돈이 없다단...
            string Text = NrTSingleton<TableText>.Instance.GetText("Notify", "89");
            Main_UI_SystemMessage.ADDMessage(Text, SYSTEM_MESSAGE_TYPE.NOTIFY_1);
            return;
        }

        PROTOCOL.GAME.GS_LEARNGENERAL_SET_REQ SendPacket = new PROTOCOL.GAME.GS_LEARNGENERAL_SET_REQ();
        SendPacket.i64BaseGID = m_lBaseGeneralID;

        // Consumed IDs are copied by index into the packet's targetGID array, in list order.
        for(int iList = 0; iList < m_liConsumList.Count; ++iList)
        {
            SendPacket.targetGID[iList] = m_liConsumList[iList];
        }

        PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_LEARNGENERAL_SET_REQ, SendPacket);
        Close();
    } //: OnStartButton
} //: public class SubConfirm_GeneralLearn_Dlg : EzForm
