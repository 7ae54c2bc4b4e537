/*
 * Shows the result screen at the end of a replay. InitializeComponent loads a mobile layout,
 * centers it and darkens the background. SetComponent binds the named controls and wires both
 * buttons. SetInfo fills the heading and history labels for a win or a loss, so it needs
 * SetComponent to have run first. Both buttons close this dialog and the buff info dialog; OK also
 * closes battle chat and the replay battle dialog, while the log button asks the replay battle
 * dialog to open its battle chat.
 */
using UnityEngine;
using UnityForms;

public class Replay_Result_Dlg : UnityForms.EzForm 
{
	private UnityForms.DrawTexture m_DT_Frame;
	private UnityForms.Label m_La_BattleEnd;
	private UnityForms.Label m_La_History;
	private UnityForms.Button m_Button_OK;
	private UnityForms.Button m_Button_ViewLog;

	#region  Methods of the EzForm

	// InitializeComponent
	public override void InitializeComponent() 
	{
		UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm form = this;
		uiBaseFileManager.LoadFileAll( eUIOsType.MOBILE, ref form, "Replay/DLG_Replay_result_mobile", G_ID.REPLAY_RESULT_DLG, true );

		base.Draggable = false;
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	// SetComponent
	public override void SetComponent()
	{
		m_DT_Frame = GetControl("DT_Frame") as UnityForms.DrawTexture;
		m_La_BattleEnd = GetControl("La_BattleEnd") as UnityForms.Label;
		m_La_History = GetControl("La_History") as UnityForms.Label;
		m_Button_OK = GetControl("Button_OK") as UnityForms.Button;
		// The layout must hold each name as the matching control type; otherwise the cast gives
		// null and setting Click throws.
		m_Button_OK.Click = OnClickButton_Ok;
		m_Button_ViewLog = GetControl("Button_ViewLog") as UnityForms.Button;
		m_Button_ViewLog.Click = OnClickViewLog;
	}

	public void SetInfo(bool bWin,string userName)
	{
		string strResult = string.Empty;
		string strHistory = string.Empty;

		if( bWin )
		{
			strResult = "bundle/ui_image/replaybattle_win" ;
			strResult = string.Format("{0}{1}{2}", strResult,
				TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset );
			 
			m_La_BattleEnd.SetText( NrTSingleton<TableText>.Instance.GetTextByInterface("2744") );
			// ReplaceParam puts userName in place of the "username" placeholder in the looked-up
			// text and writes the result into strHistory.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strHistory,NrTSingleton<TableText>.Instance.GetTextByInterface("2746"),"username",userName);
			m_La_History.SetText(strHistory);
		}
		else
		{
			strResult = "bundle/ui_image/replaybattle_lose";
			strResult = string.Format("{0}{1}{2}", strResult,
				TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset );
			 
			// Mirrors the win branch but reads different text table entries.
			m_La_BattleEnd.SetText( NrTSingleton<TableText>.Instance.GetTextByInterface("2745") );
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strHistory,NrTSingleton<TableText>.Instance.GetTextByInterface("2747"),"username",userName);
			m_La_History.SetText(strHistory);
		}
	}

	void OnClickButton_Ok(IUIObject obj)
	{
		Close();

		// GetForm can return null when that dialog is not open, so each close is guarded.
		Soldier_BuffInfo_Dlg buffInfoDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
		if( null != buffInfoDlg )
		{
			buffInfoDlg.Close();
		}
		BattleChat_Dlg battleChatDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG) as BattleChat_Dlg;
		if( null != battleChatDlg )
		{
			battleChatDlg.Close();
		}
		RePlaymode_Battle_Dlg replayBattleDlg =  NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;
		if( null != replayBattleDlg )
		{
			replayBattleDlg.Close();
		}
	}

	void OnClickViewLog(IUIObject obj)
	{
		Close();

		Soldier_BuffInfo_Dlg buffInfoDlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
		if( null != buffInfoDlg )
		{
			buffInfoDlg.Close();
		}
		RePlaymode_Battle_Dlg replayBattleDlg =  NrTSingleton<FormsManager>.Instance.GetForm(G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;
		if( null != replayBattleDlg )
		{
			// The replay battle dialog stays open here, so its chat shows in place of this result
			// screen.
			replayBattleDlg.OnClickBattleChat(null);
		}
	}
	#endregion
}
