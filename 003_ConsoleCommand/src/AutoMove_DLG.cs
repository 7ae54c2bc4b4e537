/*
 * Docks a small top-most form at the top-right edge of the GUI camera and wires its quest-list
 * button. That button toggles the right-side quest menu and shows or repositions the time-attack
 * dialog when a time quest exists. It then plays the quest-open sound. The list and auto-path
 * handlers both stop first on a union world server and show a centered notice instead. BtnAutoPath
 * starts automatic pathing for the quest condition currently selected in the right menu.
 */
using Global;
using System;
using UnityForms;

public class AutoMove_DLG : EzForm
{
	private Button m_Button_Quest_Questlist;

	public AutoMove_DLG()
	{
	}

	/// <summary>
	/// The form is placed at camera width minus form width plus one, so it is flush with the right
	/// edge. For example, a 1280-wide camera and a 200-wide form give x = 1081, y = 0.
	/// </summary>
	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		base.TopMost = true;
		instance.LoadFileAll(eUIOsType.ADNDROID, ref form, "Main/DLG_Automove_mobile", G_ID.AUTOMOVEDLA, false);
		float x = GUICamera.width - base.GetSize().x;
		base.SetLocation(x + 1f, 0f, G_UI_LAYER.NONE);
	}

	public override void SetComponent()
	{
		this.m_Button_Quest_Questlist = (base.GetControl("Button_Quest_Questlist") as Button);
		Button questListButton = this.m_Button_Quest_Questlist;
		// Delegate.Combine appends BtnQuestList to any handlers already on Click rather than
		// replacing them.
		questListButton.Click = (EZValueChangedDelegate)Delegate.Combine(questListButton.Click, new EZValueChangedDelegate(this.BtnQuestList));
		this.m_Button_Quest_Questlist.ToolTip = NrTSingleton<TableText>.Instance.GetText("ToolTip", "31");
	}

	public override void InitData()
	{
		// Reapplies the right-edge placement on reinit so a changed camera width is picked up.
		float x = GUICamera.width - base.GetSize().x;
		base.SetLocation(x + 1f, 0f, G_UI_LAYER.NONE);
	}

	private void BtnQuestDlg(IUIObject obj)
	{
		// The quest dialog is closed only when it is shown, but the sound request runs either way.
		if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.QUEST_DLG))
		{
			QuestList_DLG form = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUEST_DLG) as QuestList_DLG;
			if (form != null)
			{
				form.Close();
			}
		}
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	private void BtnQuestList(IUIObject obj)
	{
		if (Client.GetInstance().IsUnionWorldServer((int)Client.m_MyWS))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2210"), SYSTEM_MESSAGE_TYPE.CENTER_MESSAGE);
			return;
		}
		RightMenuQuestUI rightMenuQuestUI = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.RIGHTMENU_QUEST_DLG) as RightMenuQuestUI;
		// GetForm may return null if the menu was never created, hence the null checks. A visible
		// menu is hidden, a hidden one is refreshed with QuestUpdate before Show so it opens with
		// current data.
		if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.RIGHTMENU_QUEST_DLG))
		{
			if (rightMenuQuestUI != null)
			{
				rightMenuQuestUI.Hide();
			}
		}
		else if (rightMenuQuestUI != null)
		{
			rightMenuQuestUI.QuestUpdate();
			rightMenuQuestUI.Show();
		}
		if (NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo != null && !Client.GetInstance().IsUnionWorldServer((int)Client.m_MyWS))
		{
			// If the dialog is already up, it is only repositioned. Otherwise it is loaded,
			// positioned and then shown.
			if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.QUEST_TIMEATTACK_DLG))
			{
				QuestTimeAttack_DLG questTimeAttack_DLG = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.QUEST_TIMEATTACK_DLG) as QuestTimeAttack_DLG;
				if (questTimeAttack_DLG != null)
				{
					questTimeAttack_DLG.SetLocationDlg();
				}
			}
			else
			{
				QuestTimeAttack_DLG questTimeAttack_DLG = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.QUEST_TIMEATTACK_DLG) as QuestTimeAttack_DLG;
				if (questTimeAttack_DLG != null)
				{
					questTimeAttack_DLG.SetLocationDlg();
					questTimeAttack_DLG.Show();
				}
			}
		}
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "QUEST", "OPEN", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));
	}

	private void BtnAutoPath(IUIObject obj)
	{
		if (Client.GetInstance().IsUnionWorldServer((int)Client.m_MyWS))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("2210"), SYSTEM_MESSAGE_TYPE.CENTER_MESSAGE);
			return;
		}
		CSelQuestInfo cSelQuestInfo = null;
		// Returns silently when the menu can't be loaded, nothing is selected, or CheckLimitQuest
		// reports the selected quest as limited.
		RightMenuQuestUI rightMenuQuestUI = NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.RIGHTMENU_QUEST_DLG) as RightMenuQuestUI;
		if (rightMenuQuestUI == null)
		{
			return;
		}
		if (rightMenuQuestUI.m_SelectedCondition == null)
		{
			return;
		}
		cSelQuestInfo = rightMenuQuestUI.m_SelectedCondition;
		if (NrTSingleton<CQuestManager>.Instance.CheckLimitQuest(cSelQuestInfo.m_SelQuest.GetQuestUnique()))
		{
			return;
		}
		NrTSingleton<NrQuestSystem>.Instance.QuestAutoPath(cSelQuestInfo);
	}

	public void UpdateNewQuest()
	{
		// Adds the new-quest marker to the info button when a quest is acceptable at the current
		// level. Nothing here removes it.
		if (NrTSingleton<NrQuestSystem>.Instance.CheckAcceptableQuestByLevel())
		{
			base.CreateNewImage("Button_Quest_Questinfo");
		}
	}
}
