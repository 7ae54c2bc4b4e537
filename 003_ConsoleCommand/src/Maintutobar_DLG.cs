/*
 * Shows how far the player has got through the tutorial quests, as a progress bar and a percentage
 * label docked at the top right of the screen. InitializeComponent loads the mobile layout,
 * InitData places the window, and SetComponent looks up both controls before calling UpdateInfo,
 * which needs them. UpdateInfo closes the dialog once the quest system reports
 * IsClearChapterPageALL(200) as true; otherwise it counts ended quests across the tutorial page
 * groups.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityForms;


public class Maintutobar_DLG : EzForm
{
    Label m_Label_progressPercent;
    ProgressBar m_ProgressBar_progressPercent;

   

    public Maintutobar_DLG() { }

    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Mobile, ref form, "QuestList/dlg_maintutobar_mobile", G_ID.MAINTUTOBAR_DLG, true);
        
        TopMost = true;            
        Draggable = false;
    }

    public override void InitData()
    {
        // Puts the window's right edge at the screen edge, shifted one unit right: a 1280-wide
        // screen and a 300-wide form give x = 981.
        float fX = GUICamera.width - GetSize().x;
        SetLocation(fX+1f, 36, (G_UI_LAYER)(100));
    }

    public override void SetComponent()
    {
        m_ProgressBar_progressPercent = GetControl("ProgressBar_progressPercent") as ProgressBar;
        m_Label_progressPercent = GetControl("Label_progressPercent") as Label;

        UpdateInfo();
    }

    public  void UpdateInfo()
    {
        if (NrTSingleton<NrQuestSystem>.Instance.IsClearChapterPageALL(200) == true)
        {
            Close();
        }
        else
        {
            Dictionary<int, CQuestGroup> dic = NrTSingleton<CQuestManager>.Instance.GetTutorialPageDic();
            // With no dictionary the method returns before touching the bar or label, so they keep
            // their earlier values.
            if (dic == null) return;

            float fAllCount = 0;
            float fClearCount = 0;
            foreach (CQuestGroup sQuestGroup in dic.Values)
            {
                foreach (QUEST_SORTID questsortid in sQuestGroup.m_QuestList)
                {
                    CQuest Quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique(questsortid.m_strQuestUnique);
                    // Quests the manager cannot find are skipped entirely, counting toward neither
                    // total.
                    if (Quest == null)
                    { }
                    else
                    {
                        if (NrTSingleton<NrQuestSystem>.Instance.GetQuestState(questsortid.m_strQuestUnique) == QUEST_CONST.eQUESTSTATE.QUESTSTATE_END)
                        {
                            fClearCount++;
                        }
                        fAllCount++;
                    }
                }
            }

            // Keeps the division defined when nothing was counted; the bar then shows 0.
            if (fAllCount == 0)
                fAllCount++;
            m_ProgressBar_progressPercent.Value = fClearCount / fAllCount;
            // The cast truncates, so 2 of 3 quests gives 66, not 67.
            int iPercent = (int)((fClearCount / fAllCount) * 100);
            string text = NrTSingleton<TableText>.Instance.GetText("Interface", "3348");
            string textBuf = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textBuf, text, "count", iPercent);
            m_Label_progressPercent.Text = textBuf;
            m_Label_progressPercent.Visible = true;
        }
    }
}
