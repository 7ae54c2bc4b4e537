/*
 * Shows one hideout battle report from the mailbox. SetComponent binds the labels and list boxes
 * by control name, and SetHideout then fills them from the report, so SetComponent must run before
 * SetHideout. SetHideout deserializes the report from the packet's binary data and stores the
 * hideout coordinates in the shared BookMarkManager. The GPS button's handler then moves to the
 * world map through that same manager. Closing the dialog refreshes the mailbox page, while moving
 * to the hideout closes the mailbox as well.
 */
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using System;
using UnityEngine;
using UnityForms;

public class MailBox_Hideout_Dlg : EzForm
{
	/// <summary>
	/// The implicit values are Default 0, Win 1 and Lose 2, the same numbers SetHideout passes to
	/// SetShowLayer.
	/// </summary>
	private enum LayerType
	{
		Default,
		Win,
		Lose
	}

	private Label WarHistoryIDLabel;

	private Label HideoutNameLabel;

	private Label HideoutLotationLabel;

	private Label AttackDateLabel;

	private Label AttackTimeLabel;

	private Label TotalSoldierLabel;

	private Label DeadSoldierLabel;

	private Label InjurySolderLabel;

	private Label AliveSoldierLabel;

	private Label MyContributionLabel;

	private NewListBox SuppressEnemyListBox;

	private NewListBox AliveEnemyListBox;

	public MailBox_Hideout_Dlg()
	{
	}

	public override void InitializeComponent()
	{
		EzForm item = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._iPHONE, ref item, "Mail/dlg_Hideout_mail_mobile", G_ID.MAILBOX, false);
		base.SetScreenCenter();
		base.ShowBlackBG();
	}

	public override void SetComponent()
	{
		// Fields are looked up by layout control name, and several names differ from the field
		// names, so renaming a control in the layout file breaks the cast or returns the wrong
		// control.
		Button control = (Button)base.GetControl("BT_Close");
		control.Click = new EZValueChangedDelegate(OnClickClose);
		this.WarHistoryIDLabel = (Label)base.GetControl("La_WarHistoryID");
		this.HideoutNameLabel = (Label)base.GetControl("La_MonsterLv");
		this.HideoutLotationLabel = (Label)base.GetControl("La_MonsterPosition");
		Button button = (Button)base.GetControl("BT_GPSGo");
		button.Click = new EZValueChangedDelegate(OnClickMoveToHideout);
		this.AttackDateLabel = (Label)base.GetControl("La_Day");
		this.AttackTimeLabel = (Label)base.GetControl("La_Time");
		this.TotalSoldierLabel = (Label)base.GetControl("La_SolNum");
		this.InjurySolderLabel = (Label)base.GetControl("La_InjuryNum");
		this.AliveSoldierLabel = (Label)base.GetControl("La_TotalNum");
		this.DeadSoldierLabel = (Label)base.GetControl("La_DeadNum");
		this.MyContributionLabel = (Label)base.GetControl("LB_Rank1_Name");
		this.SuppressEnemyListBox = (NewListBox)base.GetControl("NLB_MonList");
		this.AliveEnemyListBox = (NewListBox)base.GetControl("NLB_MonList2");
	}

	private void OnClickClose(IUIObject obj)
	{
		base.Close();
		// The mailbox page is refreshed after this dialog closes, if the mailbox is still open.
		MailBox_Dlg mailBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
		if (mailBoxDlg != null)
		{
			mailBoxDlg.Refresh_Page();
		}
	}

	private void OnClickMoveToHideout(IUIObject obj)
	{
		// Inside the world scene the HUD's left menu performs the move and WORLDCHECK is set;
		// elsewhere BookMarkManager handles the move itself.
		if (Scene.IsCurScene(Scene.Type.WORLD))
		{
			Hud_Dlg hudDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Hud_Dlg>(G_ID.HUD, string.Empty);
			if (hudDlg != null && hudDlg.leftMenu != null)
			{
				hudDlg.leftMenu.MoveWorld();
				NrTSingleton<BookMarkManager>.Instance.WORLDCHECK = true;
			}
		}
		else
		{
			NrTSingleton<BookMarkManager>.Instance.WorldMapMove();
		}
		// Unlike the close button, this path closes the mailbox too instead of refreshing it.
		base.Close();
		MailBox_Dlg mailBoxDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG, string.Empty);
		if (mailBoxDlg != null)
		{
			mailBoxDlg.Close();
		}
	}

	public void SetHideout(GS_NEW_MAILBOX_GET_ACK ack, bool isWin)
	{
		// The layer to hide depends on the battle outcome. A win hides layer 2 (Lose) and a loss
		// hides layer 1 (Win).
		if (isWin)
		{
			base.SetShowLayer(2, false);
		}
		else
		{
			base.SetShowLayer(1, false);
		}
		// The seek offset starts at 0, and DeserializePacket advances it by reference.
		int iSeekBegin = 0;
		MAIL_TYPE_BINARY_DATA.HIDEOUT_BATTLE_REPORT battleReport = ReceivePakcet.DeserializePacket(ack.byBinaryData, 0, ref iSeekBegin, typeof(MAIL_TYPE_BINARY_DATA.HIDEOUT_BATTLE_REPORT)) as MAIL_TYPE_BINARY_DATA.HIDEOUT_BATTLE_REPORT;
		// Both ReplaceParam calls below share this buffer.
		string labelText = string.Empty;
		DataWorldHideout worldHideout = NrTSingleton<TableWorldHideout>.Instance.GetWorldHideout(battleReport.HideoutUnique);
		// If the table has no entry for this hideout, the name label keeps whatever text it had
		// before.
		if (worldHideout != null)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
			{
				NrTSingleton<TableText>.Instance.GetTextByInterface("613"),
				"ResourceLv",
				worldHideout.DisplayLevel,
				"ResourceName",
				worldHideout.GetName()
			});
			this.HideoutNameLabel.Text = labelText;
		}
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("614"),
			"ResourceX",
			battleReport.PosX,
			"ResourceY",
			battleReport.PosY
		});
		this.HideoutLotationLabel.Text = labelText;
		// These coordinates are what the GPS button's handler relies on through BookMarkManager,
		// so they must be set before that button is used.
		NrTSingleton<BookMarkManager>.Instance.POS_X = battleReport.PosX;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = battleReport.PosY;
		this.AttackDateLabel.Text = Plugin_Common.GetDueDatetoString(battleReport.ReturnTime);
		this.AttackTimeLabel.Text = Plugin_Common.GetDueDateString_HMS(battleReport.ReturnTime);
		this.MyContributionLabel.Text = Plugin_Common.Number_Format(battleReport.MyContribution);
		// Each count goes through ulong and then long so that Number_Format receives a signed
		// 64-bit value.
		this.TotalSoldierLabel.Text = Plugin_Common.Number_Format((long)((ulong)battleReport.MySoldiersTotalCount));
		this.DeadSoldierLabel.Text = Plugin_Common.Number_Format((long)((ulong)battleReport.MySoldiersDeadCount));
		this.InjurySolderLabel.Text = Plugin_Common.Number_Format((long)((ulong)battleReport.MySoldiersInjuryCount));
		this.AliveSoldierLabel.Text = Plugin_Common.Number_Format((long)((ulong)battleReport.MySoldiersAliveCount));
		// Clearing first keeps a reused dialog from showing the previous report's entries.
		this.SuppressEnemyListBox.Clear();
		this.AliveEnemyListBox.Clear();
		for (int i = 0; i < battleReport.SoldiersList.Length; i++)
		{
			MAIL_TYPE_BINARY_DATA.BATTLE_SOL battleSol = battleReport.SoldiersList[i];
			// Entries whose sol_kind is 0 or less are skipped and appear in neither list.
			if (battleSol.sol_kind > 0)
			{
				NewListItem suppressedItem = new NewListItem(this.SuppressEnemyListBox.ColumnNum, true);
				suppressedItem.SetListItemData(1, Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(battleSol.sol_kind));
				suppressedItem.SetListItemData(2, Base_Soldier_Manager.Get_Instance().Get_SolName(battleSol.sol_kind));
				suppressedItem.SetListItemData(3, Plugin_Common.Number_Format((long)((ulong)battleSol.wound_num)));
				this.SuppressEnemyListBox.Add(suppressedItem);
				// The alive-enemy list is filled only on a loss, so after a win it stays empty.
				if (!isWin)
				{
					NewListItem aliveItem = new NewListItem(this.AliveEnemyListBox.ColumnNum, true);
					aliveItem.SetListItemData(1, Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(battleSol.sol_kind));
					aliveItem.SetListItemData(2, Base_Soldier_Manager.Get_Instance().Get_SolName(battleSol.sol_kind));
					// Survivors are total minus wounded; for example, total_num 10 and wound_num 7
					// show 3.
					aliveItem.SetListItemData(3, Plugin_Common.Number_Format((long)((ulong)(battleSol.total_num - battleSol.wound_num))));
					this.AliveEnemyListBox.Add(aliveItem);
				}
			}
		}
		// Repositioning runs once after all items are added, which lays out both lists in one
		// pass.
		this.SuppressEnemyListBox.RepositionItems();
		this.AliveEnemyListBox.RepositionItems();
	}
}
