/*
 * Shows the report of a monster-invasion battle from a mail. SetMonsterInvadeData refreshes the
 * mailbox list and decodes a MONSTER_INVADE_MAIL from the mail's binary payload. It fills the
 * player's column (the Num1 labels) and the monster's column (Num2), and on a win loads the
 * attached items into the reward strip. It also keeps the war history ID, receive time, monster
 * name, portrait and win flag, which the replay button passes to the replay dialog. The receive
 * and delete buttons carry the mail given to SetMonsterInvadeData, so that method must run before
 * either button is clicked.
 */
using System;
using System.Collections.Generic;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public class MonsterInvade_DLG : Form
{
	/// <summary>
	/// One reward row: the item, plus whether it has already been received, which decides whether
	/// the row is tinted gray or white.
	/// </summary>
	public class NLB_BattleReward_Info
	{
		public SIMPLE_ITEM info;

		public bool receive;
	}

	private BindScrollView NLB_BattleReward;

	private UITextButton BT_Delete;

	private UITextButton BT_Receive;

	private UILabel La_BRInfo;

	private UILabel La_Day;

	private UILabel La_Time;

	private UITextButton BT_Close;

	private UILabel La_UserName;

	private UILabel La_EnemyName;

	private UILabel La_BP_Num1;

	private UILabel La_BP_Num2;

	private UILabel La_Kill_Num1;

	private UILabel La_Injury_Num1;

	private UILabel La_Live_Num1;

	private UILabel La_Trap_Num1;

	private UILabel La_Kill_Num2;

	private UILabel La_Injury_Num2;

	private UILabel La_Live_Num2;

	private UILabel La_Trap_Num2;

	private UITextButton BT_GPSGo;

	private UILabel La_UserPosition;

	private UILabel La_EnemyPosition;

	private UITextButton BT_Detail;

	private UILabel La_Dead_Num1;

	private UILabel La_Dead_Num2;

	private UILabel Label_TITLE;

	private UISprite DrawTexture_Win;

	private UISprite DrawTexture_Lose;

	private UILabel Label_Comment01;

	private UILabel La_UserGuildName;

	private UILabel La_EnemyGuildName;

	private UITexture DT_User;

	private UITexture DT_Enemy;

	/// <summary>
	/// Child control names looked up inside each reward row.
	/// </summary>
	private string DT_MailBG = "DT_MailBG";

	private string DT_ItemIcon = "DT_ItemIcon";

	private string La_ItemName = "La_ItemName";

	private string La_ItemNum = "La_ItemNum";

	private UITextButton m_BT_Replay;

	private long m_WarHistoryID;

	private long m_WarTime;

	private string m_MonsterName = string.Empty;

	private Texture2D m_MonsterImage;

	private bool m_bWin = true;

	/// <summary>
	/// Attached items from the last win mail; SetRecvItemNlb rebuilds the strip from this list.
	/// </summary>
	private List<SIMPLE_ITEM> recvItemList = new List<SIMPLE_ITEM>();

	public override void OnInitComponent()
	{
		base.container.isBlackBg = true;
		NLB_BattleReward = GetControl<BindScrollView>("NLB_BattleReward");
		NLB_BattleReward.scrollDirection = UIScrollView.Movement.Horizontal;
		NLB_BattleReward.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		NLB_BattleReward.OnChange += new Action<LoopBaseItem, object>(SetNLB_BattleReward_Item);
		BT_Delete = GetControl<UITextButton>("BT_Delete");
		// Each button's Click is cleared here and assigned again below, which drops any handler
		// already present.
		BT_Delete.Click = null;
		BT_Receive = GetControl<UITextButton>("BT_Receive");
		BT_Receive.Click = null;
		La_BRInfo = GetControl<UILabel>("La_BRInfo");
		La_Day = GetControl<UILabel>("La_Day");
		La_Time = GetControl<UILabel>("La_Time");
		BT_Close = GetControl<UITextButton>("BT_Close");
		BT_Close.Click = OnClickClose;
		La_UserName = GetControl<UILabel>("La_UserName");
		La_EnemyName = GetControl<UILabel>("La_EnemyName");
		La_BP_Num1 = GetControl<UILabel>("La_BP_Num1");
		La_BP_Num2 = GetControl<UILabel>("La_BP_Num2");
		La_Kill_Num1 = GetControl<UILabel>("La_Kill_Num1");
		La_Injury_Num1 = GetControl<UILabel>("La_Injury_Num1");
		La_Live_Num1 = GetControl<UILabel>("La_Live_Num1");
		La_Trap_Num1 = GetControl<UILabel>("La_Trap_Num1");
		La_Kill_Num2 = GetControl<UILabel>("La_Kill_Num2");
		La_Injury_Num2 = GetControl<UILabel>("La_Injury_Num2");
		La_Live_Num2 = GetControl<UILabel>("La_Live_Num2");
		La_Trap_Num2 = GetControl<UILabel>("La_Trap_Num2");
		BT_GPSGo = GetControl<UITextButton>("BT_GPSGo");
		BT_GPSGo.Click = null;
		La_UserPosition = GetControl<UILabel>("La_UserPosition");
		La_EnemyPosition = GetControl<UILabel>("La_EnemyPosition");
		BT_Detail = GetControl<UITextButton>("BT_Detail");
		BT_Detail.Click = null;
		La_Dead_Num1 = GetControl<UILabel>("La_Dead_Num1");
		La_Dead_Num2 = GetControl<UILabel>("La_Dead_Num2");
		Label_TITLE = GetControl<UILabel>("Label_TITLE");
		DrawTexture_Win = GetControl<UISprite>("DrawTexture_Win");
		DrawTexture_Lose = GetControl<UISprite>("DrawTexture_Lose");
		Label_Comment01 = GetControl<UILabel>("Label_Comment01");
		La_UserGuildName = GetControl<UILabel>("La_UserGuildName");
		La_EnemyGuildName = GetControl<UILabel>("La_EnemyGuildName");
		DT_User = GetControl<UITexture>("DT_User");
		DT_Enemy = GetControl<UITexture>("DT_Enemy");
		// The GPS, enemy-position and detail controls are hidden, and nothing in this class shows
		// them again. Receive and delete stay hidden until SetRecvItemNlb picks one of them.
		BT_GPSGo.gameObject.SetActive(false);
		La_EnemyPosition.gameObject.SetActive(false);
		BT_Detail.gameObject.SetActive(false);
		BT_Receive.Click = OnClickReceive;
		BT_Receive.gameObject.SetActive(false);
		BT_Delete.Click = OnClickDelete;
		BT_Delete.gameObject.SetActive(false);
		m_BT_Replay = GetControl<UITextButton>("BT_Replay");
		// The replay button may be missing from the layout, so it is wired only when it is found;
		// it starts hidden.
		if (m_BT_Replay != null)
		{
			m_BT_Replay.Click = OnClick_BT_Replay;
			m_BT_Replay.gameObject.SetActive(false);
		}
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		// Each time the dialog is shown, the reward strip is set to the container depth and the
		// title, info and enemy guild labels get fixed texts from the text table.
		NLB_BattleReward.depth = base.container.depth;
		string labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("2267");
		Label_TITLE.text = labelText;
		labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("264");
		La_BRInfo.text = labelText;
		labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("2271");
		La_EnemyGuildName.text = labelText;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	private void OnClickClose(UITextButton obj)
	{
		Close();
	}

	private void OnClickReceive(UITextButton obj)
	{
		MAILBOX_INFO mailInfo = (MAILBOX_INFO)obj.data;
		if (mailInfo != null)
		{
			// Sends the claim request and redraws the strip as received right away, without
			// waiting for a reply: the items turn gray and delete replaces receive.
			NrTSingleton<MailBoxManager>.Instance.SEND_GS_MAILBOX_APPENDING_GET_REQ(mailInfo, true);
			SetRecvItemNlb(true);
		}
	}

	private void OnClickDelete(UITextButton obj)
	{
		MAILBOX_INFO mailInfo = (MAILBOX_INFO)obj.data;
		if (mailInfo != null)
		{
			// Deletes the mail held in the button data, then closes; null data does nothing.
			NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_DELETE_REQ(mailInfo);
			Close();
		}
	}

	private void OnClick_BT_Replay(UITextButton _obj)
	{
		RePlaymode_Battle_Dlg replayDlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.REPLAYMODE_BATTLE_DLG) as RePlaymode_Battle_Dlg;
		if (replayDlg != null)
		{
			// Turns on the loading spinner, then hands over the win flag, the monster name and
			// portrait, the player's name and ID, and the war history ID with the mail's receive
			// time as the battle time.
			LoadingSpin_Dlg.Show_LoadingSpin(true);
			replayDlg.SetResultUserInfo(m_bWin, m_MonsterName, -1L, NrTSingleton<NrCharacterManager>.Instance.Get_Name(), NrTSingleton<NrCharacterManager>.Instance.GetCharID());
			replayDlg.SetMonsterInfo(m_MonsterName, m_MonsterImage);
			replayDlg.SetBattleInfo(m_WarHistoryID, m_WarTime);
		}
	}

	private void SetRecvItemList(SIMPLE_ITEM[] itemLiset)
	{
		recvItemList.Clear();
		// The list is cleared before adding, so repeated calls show only the latest mail's items.
		recvItemList.AddRange(itemLiset);
	}

	private void SetRecvItemNlb(bool isRecv)
	{
		NLB_BattleReward.Clear();
		for (int i = 0; i < recvItemList.Count; i++)
		{
			// Only entries whose count, ID and unique are all positive are shown, so empty entries
			// in the server array are skipped.
			if (recvItemList[i].i32ItemNum > 0 && recvItemList[i].i64ItemID > 0 && recvItemList[i].i64ItemUnique > 0)
			{
				NLB_BattleReward_Info rewardInfo = new NLB_BattleReward_Info();
				rewardInfo.info = recvItemList[i];
				rewardInfo.receive = isRecv;
				NLB_BattleReward.AddItem(rewardInfo);
			}
		}
		NLB_BattleReward.Repostiion();
		// A received list offers delete and an unreceived one offers receive; the two are never
		// both visible.
		if (isRecv)
		{
			BT_Delete.gameObject.SetActive(true);
			BT_Receive.gameObject.SetActive(false);
		}
		else
		{
			BT_Delete.gameObject.SetActive(false);
			BT_Receive.gameObject.SetActive(true);
		}
	}

	private void SetNLB_BattleReward_Item(LoopBaseItem _item, object _data)
	{
		NLB_BattleReward_Info rewardInfo = (NLB_BattleReward_Info)_data;
		SIMPLE_ITEM info = rewardInfo.info;
		UITexture itemIcon = _item.Get<UITexture>(DT_ItemIcon);
		int function = Item_Total_Manager.Get_Instance().Get_Function(info.i64ItemUnique);
		// Function 27 items use the recruit texture; all other items use the item texture.
		if (function == 27)
		{
			itemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(info.i64ItemUnique);
		}
		else
		{
			itemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(info.i64ItemUnique);
		}
		_item.Get<UILabel>(La_ItemName).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(info.i64ItemUnique);
		_item.Get<UILabel>(La_ItemNum).text = "x" + Plugin_Common.Number_Format(info.i32ItemNum);
		UISprite mailBg = _item.Get<UISprite>(DT_MailBG);
		// Each branch sets both colors, so the tint always matches the row's receive flag.
		if (rewardInfo.receive)
		{
			mailBg.color = Color.gray;
			itemIcon.color = Color.gray;
		}
		else
		{
			mailBg.color = Color.white;
			itemIcon.color = Color.white;
		}
	}

	public void SetMonsterInvadeData(GS_NEW_MAILBOX_GET_ACK ack, MAILBOX_INFO mailboxInfo)
	{
		MailBox_Dlg mailBoxDlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
		if (mailBoxDlg != null)
		{
			mailBoxDlg.Refresh_Page();
		}
		string labelText = string.Empty;
		int ptr = 0;
		// The payload is decoded from offset 0. A null result is logged and returns before any
		// field or label of this dialog changes; only the mailbox refresh above has run.
		MONSTER_INVADE_MAIL invadeMail = ReceivePakcet.DeserializePacket(ack.byBinaryData, 0, ref ptr, typeof(MONSTER_INVADE_MAIL)) as MONSTER_INVADE_MAIL;
		if (invadeMail == null)
		{
			TsLog.LogError("SetMonsterInvadeData binData is Null");
			return;
		}
		m_WarHistoryID = invadeMail.WarHistoryID;
		// The mail's receive time serves as the war time for replay and also feeds the date and
		// time labels.
		m_WarTime = ack.i64ReceiveTime;
		BT_Receive.data = mailboxInfo;
		BT_Delete.data = mailboxInfo;
		labelText = Plugin_Common.GetDueDatetoString(ack.i64ReceiveTime);
		La_Day.text = labelText;
		labelText = Plugin_Common.GetDueDateString_HMS(ack.i64ReceiveTime);
		La_Time.text = labelText;
		// Battle power is negated before formatting, so a stored 1200 is passed as -1200; the
		// other counts are passed unchanged.
		La_BP_Num1.text = Plugin_Common.Number_Format(-invadeMail.warPower);
		La_Kill_Num1.text = Plugin_Common.Number_Format(invadeMail.enemyKill);
		La_Trap_Num1.text = Plugin_Common.Number_Format(invadeMail.useTrap);
		La_Dead_Num1.text = Plugin_Common.Number_Format(invadeMail.dieSol);
		La_Injury_Num1.text = Plugin_Common.Number_Format(invadeMail.woundSol);
		La_Live_Num1.text = Plugin_Common.Number_Format(invadeMail.liveSol);
		La_BP_Num2.text = Plugin_Common.Number_Format(-invadeMail.warPowerMon);
		La_Kill_Num2.text = Plugin_Common.Number_Format(invadeMail.enemyKillMon);
		La_Trap_Num2.text = Plugin_Common.Number_Format(invadeMail.useTrapMon);
		La_Dead_Num2.text = Plugin_Common.Number_Format(invadeMail.dieSolMon);
		La_Injury_Num2.text = Plugin_Common.Number_Format(invadeMail.woundSolMon);
		La_Live_Num2.text = Plugin_Common.Number_Format(invadeMail.liveSolMon);
		DT_User.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetGeneralCharKind());
		La_UserName.text = NrTSingleton<NrCharacterManager>.Instance.Get_Name();
		La_UserGuildName.text = NrTSingleton<NewGuildManager>.Instance.GetGuildName();
		// An empty guild name, or a guild ID of zero or less, falls back to text 1478.
		if (La_UserGuildName.text == string.Empty || NrTSingleton<NewGuildManager>.Instance.GetGuildID() <= 0)
		{
			La_UserGuildName.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1478");
		}
		labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("249");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, labelText, "X", invadeMail.posX, "Y", invadeMail.posY);
		La_UserPosition.text = labelText;
		// Subtype 1 is the win path: the comment is cleared, the attached items are listed with
		// the received state from byIsReceivedItem, and the win sprite is shown. Any other subtype
		// shows the loss comment and sprite, and neither receive nor delete is made visible here.
		if (ack.i32MailSubType == 1)
		{
			Label_Comment01.text = string.Empty;
			bool recv = mailboxInfo.byIsReceivedItem != 0;
			SetRecvItemList(ack.ItemInfo);
			SetRecvItemNlb(recv);
			DrawTexture_Win.gameObject.SetActive(true);
			DrawTexture_Lose.gameObject.SetActive(false);
			m_bWin = true;
		}
		else
		{
			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("2270");
			Label_Comment01.text = labelText;
			DrawTexture_Win.gameObject.SetActive(false);
			DrawTexture_Lose.gameObject.SetActive(true);
			m_bWin = false;
		}
		labelText = string.Empty;
		// A positive level puts the filled level template and a space before the monster name; a
		// level of 0 or less gives the name alone. The same string is kept in m_MonsterName for
		// replay.
		if (invadeMail.monsterLv > 0)
		{
			labelText = NrTSingleton<TableText>.Instance.GetTextByInterface("155");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, labelText, "GLV", invadeMail.monsterLv);
			labelText += " ";
		}
		labelText += NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(invadeMail.monsterKind);
		La_EnemyName.text = labelText;
		m_MonsterName = labelText;
		// The small portrait is stored for replay and also shown on the enemy side.
		m_MonsterImage = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Small(invadeMail.monsterKind);
		DT_Enemy.mainTexture = m_MonsterImage;
	}
}
