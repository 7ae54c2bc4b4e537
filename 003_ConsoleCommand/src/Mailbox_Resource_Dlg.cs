/*
 * Shows the details of a resource-collection mail. SetData decodes a COLLECTION_REPORT from the
 * mail's binary payload and logs it. It then fills the level, position and return-date labels,
 * stores the coordinates in BookMarkManager and builds the reward strip. The strip has one row per
 * four rewards, and the scroll view calls Setm_NLB_ListItem for each row, which reads the report
 * kept in CollectionData. SetData has to run first, because the receive button carries the mail it
 * was given and the GPS button runs after the coordinates have been stored.
 */
using System;
using System.Text;
using Teldetec.Framework.Stage;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using UnityForms;

public class MailBox_Resource_Dlg : Form
{
	private const int MAX_REWARD_COLUMN = 4;

	private UILabel La_title;

	private UILabel m_LB_ResourceLv;

	private UILabel m_LB_ResourcePos;

	private UILabel m_LB_ResourceDay;

	private UILabel m_LB_ResourceTime;

	private BindScrollView m_NLB_ListItem;

	private UITextButton m_BT_Close;

	private UITextButton m_BT_Detail_Receive;

	private UITextButton m_BT_GPSGo;

	private UILabel Label_Comment;

	private UISprite ItemBackImage;

	private Item_Total_Info ItemInfo;

	private MAIL_TYPE_BINARY_DATA.COLLECTION_REPORT CollectionData;

	public override void OnInitComponent()
	{
		base.container.isBlackBg = true;
		La_title = GetControl<UILabel>("Label_TITLE");
		m_BT_Close = GetControl<UITextButton>("BT_Close");
		// Delegate.Combine keeps any handler already on the button and appends this one.
		m_BT_Close.Click = (Action<UITextButton>)Delegate.Combine(m_BT_Close.Click, new Action<UITextButton>(OnClick_Close));
		m_BT_Detail_Receive = GetControl<UITextButton>("BT_Receive");
		// The receive button's handler sends a delete request for the MAILBOX_INFO that SetData
		// stores in the button's data.
		m_BT_Detail_Receive.Click = (Action<UITextButton>)Delegate.Combine(m_BT_Detail_Receive.Click, new Action<UITextButton>(OnClick_Delete));
		m_LB_ResourceLv = GetControl<UILabel>("La_ResourceLv");
		m_LB_ResourcePos = GetControl<UILabel>("La_ResourcePosition");
		m_LB_ResourceDay = GetControl<UILabel>("La_Day");
		m_LB_ResourceTime = GetControl<UILabel>("La_Time");
		m_NLB_ListItem = GetControl<BindScrollView>("NLB_ItemList");
		// Rewards scroll sideways, and the scroll view fills each row through Setm_NLB_ListItem
		// whenever a row needs its content.
		m_NLB_ListItem.scrollDirection = UIScrollView.Movement.Horizontal;
		m_NLB_ListItem.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_ListItem.OnChange += new Action<LoopBaseItem, object>(Setm_NLB_ListItem);
		m_BT_GPSGo = GetControl<UITextButton>("BT_GPSGo");
		m_BT_GPSGo.Click = OnClick_Go;
		Label_Comment = GetControl<UILabel>("Label_Comment");
		ItemBackImage = GetControl<UISprite>("DT_ItemBG");
	}

	public override void OnShow()
	{
		// Puts the scroll view at the container's current depth each time the dialog is shown, so
		// it draws at the dialog's level.
		m_NLB_ListItem.depth = base.container.depth;
	}

	private void OnClick_Close(UITextButton obj)
	{
		Close();
		// After closing, the mailbox list is refreshed if that dialog is open.
		MailBox_Dlg mailBoxDlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
		if (mailBoxDlg != null)
		{
			mailBoxDlg.Refresh_Page();
		}
	}

	private void OnClick_Delete(UITextButton obj)
	{
		MAILBOX_INFO mailInfo = (MAILBOX_INFO)obj.data;
		// If SetData has not run, the button data is null and the click does nothing.
		if (mailInfo != null)
		{
			NrTSingleton<MailBoxManager>.Instance.Send_GS_NEW_MAILBOX_DELETE_REQ(mailInfo);
			Close();
		}
	}

	private void OnClick_Go(UITextButton obj)
	{
		// In the field scene the HUD's left menu moves to the world and WORLDCHECK is set; in any
		// other scene BookMarkManager's own WorldMapMove is called. Either path runs after SetData
		// has stored POS_X and POS_Y in the same manager.
		if (Scene.IsCurScene(Scene.Type.FIELD))
		{
			Hud_Dlg hudDlg = UIMgr.Instance.Get<Hud_Dlg>(G_ID.HUD);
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
		// Both this dialog and the mailbox list close, whichever scene branch ran.
		Close();
		MailBox_Dlg mailBoxDlg = UIMgr.Instance.Get<MailBox_Dlg>(G_ID.MAILBOX_DLG);
		if (mailBoxDlg != null)
		{
			mailBoxDlg.Close();
		}
	}

	public void SetData(GS_NEW_MAILBOX_GET_ACK ACK, MAILBOX_INFO a_MailboxInfo)
	{
		m_BT_Detail_Receive.data = a_MailboxInfo;
		int ptr = 0;
		// The report is read from offset 0 of the payload, and ptr is advanced past the bytes
		// consumed.
		MAIL_TYPE_BINARY_DATA.COLLECTION_REPORT collectionReport = ReceivePakcet.DeserializePacket(ACK.byBinaryData, 0, ref ptr, typeof(MAIL_TYPE_BINARY_DATA.COLLECTION_REPORT)) as MAIL_TYPE_BINARY_DATA.COLLECTION_REPORT;
		// Writes every decoded field and reward to the log before any label is filled.
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendLine("[메일상세]");
		stringBuilder.AppendLine("Type : " + collectionReport.resource_type);
		stringBuilder.AppendLine("Level : " + collectionReport.resource_level);
		stringBuilder.AppendLine("posX : " + collectionReport.pos_x);
		stringBuilder.AppendLine("posY : " + collectionReport.pos_y);
		stringBuilder.AppendLine("RewardCount : " + collectionReport.reward_count);
		for (int i = 0; i < collectionReport.reward_count; i++)
		{
			stringBuilder.AppendLine("RewardItem[" + i + "] unique : " + collectionReport.reward_item[i].item_unique + " num : " + collectionReport.reward_item[i].item_num);
		}
		TsLog.Log(stringBuilder.ToString());
		string labelText = string.Empty;
		string dueDateText = string.Empty;
		string dueTimeText = string.Empty;
		string levelFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("613");
		string resourceName = string.Empty;
		// For mail type 204 the name comes from a guild building, looked up from the first
		// reward's unique and the level, so this branch reads reward_item[0]. Other types name the
		// resource by resource_type.
		if (a_MailboxInfo.i32MailType == 204)
		{
			int uniqueFromResource = NrTSingleton<NrTableGuildBuildingDetail>.Instance.GetUniqueFromResource(collectionReport.reward_item[0].item_unique, collectionReport.resource_level);
			resourceName = NrTSingleton<NrTableGuildBuildingBuildInfo>.Instance.GetBuildingName(uniqueFromResource, collectionReport.resource_level);
		}
		else
		{
			resourceName = Plugin_Common.get_resource_name(collectionReport.resource_type);
		}
		// labelText holds the output of both templates in turn, and each template is filled with
		// two named parameters.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, levelFormat, "ResourceLv", collectionReport.resource_level, "ResourceName", resourceName);
		m_LB_ResourceLv.text = labelText;
		string posFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("614");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref labelText, posFormat, "ResourceX", collectionReport.pos_x, "ResourceY", collectionReport.pos_y);
		m_LB_ResourcePos.text = labelText;
		// The casts to ushort keep only the low 16 bits of each coordinate.
		NrTSingleton<BookMarkManager>.Instance.POS_X = (ushort)collectionReport.pos_x;
		NrTSingleton<BookMarkManager>.Instance.POS_Y = (ushort)collectionReport.pos_y;
		dueDateText = Plugin_Common.GetDueDatetoString(collectionReport.return_time);
		m_LB_ResourceDay.text = dueDateText;
		dueTimeText = Plugin_Common.GetDueDateString_HMS(collectionReport.return_time);
		m_LB_ResourceTime.text = dueTimeText;
		// Resource type 0 replaces the title, the level label set above and the comment with
		// castle text looked up by resource_level.
		if (collectionReport.resource_type == 0)
		{
			NrDataEnthroneCastleInfo data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(collectionReport.resource_level);
			string castleTitle = NrTSingleton<TableText>.Instance.GetTextByInterface("2492");
			string castleName = NrTSingleton<TableText>.Instance.GetText(data.langType, data.langIdx);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref castleTitle, castleTitle, "Castlename", castleName);
			La_title.text = castleTitle;
			m_LB_ResourceLv.text = castleName + NrTSingleton<TableText>.Instance.GetTextByInterface("2684");
			Label_Comment.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2494");
		}
		Set_NewListBox_ListItem(collectionReport);
	}

	private void Set_NewListBox_ListItem(MAIL_TYPE_BINARY_DATA.COLLECTION_REPORT a_CollectionData)
	{
		m_NLB_ListItem.Clear();
		CollectionData = a_CollectionData;
		int reward_count = a_CollectionData.reward_count;
		// Row count is the ceiling of reward_count / 4. For example, 6 rewards give 6/4 = 1, plus
		// 1 for the remainder 2, so 2 rows; 0 rewards give no rows.
		int lineCount = reward_count / 4 + ((reward_count % 4 != 0) ? 1 : 0);
		SetImageBackImageHeight(lineCount);
		for (int i = 0; i < lineCount; i++)
		{
			m_NLB_ListItem.AddItem(i);
		}
		m_NLB_ListItem.Repostiion();
	}

	private void Setm_NLB_ListItem(LoopBaseItem _item, object _data)
	{
		int index = _item.index;
		int reward_count = CollectionData.reward_count;
		// Slot i of a row holds reward index*4+i, and slots at or past reward_count are hidden.
		// With 6 rewards, row 1 shows rewards 4 and 5 and hides slots 2 and 3.
		for (int i = 0; i < 4; i++)
		{
			int rewardIdx = index * 4 + i;
			if (rewardIdx < reward_count)
			{
				_item.SetShowLayer(i, true);
				long item_unique = CollectionData.reward_item[rewardIdx].item_unique;
				int item_num = CollectionData.reward_item[rewardIdx].item_num;
				ItemInfo = Item_Total_Manager.Get_Instance().Get_Value(item_unique);
				UITexture itemIcon = _item.Get<UITexture>("DT_ItemIcon_" + i);
				// Items whose function is 27 take a soldier portrait from their first param
				// instead of the item texture.
				if (ItemInfo.m_byFunctions != 27)
				{
					itemIcon.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(item_unique);
				}
				else
				{
					itemIcon.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture((int)ItemInfo.m_laParam[0]);
				}
				_item.Get<UILabel>("La_ItemName_" + i).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(item_unique);
				// "n0" formats with the current culture's group separators and no decimals.
				_item.Get<UILabel>("La_ItemNum_" + i).text = "x" + item_num.ToString("n0");
			}
			else
			{
				_item.SetShowLayer(i, false);
			}
		}
	}

	private void SetImageBackImageHeight(int lineCount)
	{
		// Only a single row sets the background height to 210; other row counts leave the height
		// unchanged.
		if (lineCount == 1)
		{
			ItemBackImage.height = 210;
		}
	}
}
