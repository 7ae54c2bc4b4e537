/*
 * Drives the popup for an empty world-map cell: SetMovePos stores the target cell, shows it in the
 * coordinate label and checks the cell, hiding the castle-move button if the 2x2 area is not free
 * or not in a user-set area. The form has two layers: layer 0 is the cell menu, and CastleMove
 * switches to layer 1 to preview the player's castle at the target. Confirming first checks the
 * castle-move cooldown and then a death-land penalty warning. Then OnClickOk2 sends a guild
 * teleport, spends a relocation item, or offers a gold purchase, all at the stored coordinates, so
 * SetMovePos must run first.
 */
using UnityEngine;
using System;
using GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.GAME;
using PROTOCOL;
using Protocol.Plugin.Define;

using TBundle = TsBundle;

public class DLG_World_EmptyMenu : Form
{
	private UITextButton		Button_BookMark;
	private UITextButton		BtOk			;
	private UITextButton		BtCancel;
	private UISprite 			DtWorldSlot;
	private UITextButton		BtCastleMove;
	private UILabel				LbCoordinate;
	private UITextButton		BtWorldSlotCancel;
	private UITexture			DtWorldCastle;
	private BlinkObject			blinkObj		;

	private UILabel				Label_OK;

	/// <summary>
	/// When true, confirming sends a guild teleport notification instead of moving the castle, and
	/// Cancel closes the form instead of returning to layer 0.
	/// </summary>
	public bool								IsGuildTeleport				=	false;

	/// <summary>
	/// Target cell set by SetMovePos and read by the cell check, the penalty lookup, item use and
	/// the bookmark; these stay 0 until SetMovePos runs.
	/// </summary>
	private int	movePosX;
	private int	movePosY;

	public DLG_World_EmptyMenu()
	{
	}

	/// <summary>
	/// BtCastleMove is bound before BlinkGreen runs, so the button starts active; if the order were
	/// swapped, the null check would skip it.
	/// </summary>
	public override void OnInitComponent()
	{
		uiType = UI_TYPE.UI_TYPE_00;
		BtOk				=	dataBindContext.Get<UITextButton> ("Button_OK");				BtOk.Click = OnClickOk;
		BtCancel			= 	dataBindContext.Get<UITextButton> ("Button_No");				BtCancel.GetComponentInChildren<UILabel>().text = NrTSingleton<TableText>.Instance.GetTextByInterface("91");	BtCancel.Click = OnClickCancel;
		BtCastleMove		=	dataBindContext.Get<UITextButton> ("BT_CastleMove");			
		BtCastleMove.GetComponentInChildren<UILabel> ().text = NrTSingleton<TableText>.Instance.GetTextByInterface ("1152");			
		BtCastleMove.Click 	= OnClickCastleMove;
		DtWorldSlot			= 	dataBindContext.Get<UISprite> ("DT_World_Slot");

		BlinkGreen();

		DtWorldCastle		= 	dataBindContext.Get<UITexture> ("DT_World_Castle");

		LbCoordinate		=	dataBindContext.Get<UILabel> ("Label_Coordinate");
		BtWorldSlotCancel	=   dataBindContext.Get<UITextButton> ("Button_Cancel");		BtWorldSlotCancel.Click = OnClickClose;
		Label_OK			=   dataBindContext.Get<UILabel> ("Label_OK");					Label_OK.text = NrTSingleton<TableText>.Instance.GetTextByInterface ("1154");
		Button_BookMark		=	dataBindContext.Get<UITextButton> ("Button_BookMark");			Button_BookMark.Click = OnClickBookMark;
	}

	public override void OnInitData()
	{
	}
	
	/// <summary>
	/// Each time the form is shown it returns to the cell menu layer and hides the castle preview
	/// layer.
	/// </summary>
	public override void OnShow()
	{
		SetShowLayer(0, true);
		SetShowLayer(1, false);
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
	
	/// <summary>
	/// The cooldown ends a set number of hours after the last move's due date; for example, a
	/// constant of 24 and a due date of 10:00 on day 5 give an end of 10:00 on day 6.
	/// </summary>
	private void OnClickOk(UITextButton obj)
	{
		TERRITORY_INFO info = UserTerritroyManager.Get_UserTerritoryInfo();
		if(info == null)
			return;

		// A non-null entry means the target lies in a penalty zone, so a confirmation box is shown
		// whose callback is OnClickOk2.
		NrDataWorldDeathLandPenalty deathlandPenalty = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.GetData (movePosX, movePosY, 4);

		string strMesg = string.Empty;
		string strMesgFormat = string.Empty;
		string replaceString = string.Empty;
		// The constant is formatted to a string so it can be parsed for AddHours and also used as
		// the "num" text in the notice.
		replaceString = string.Format("{0}",COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.CC_CASTLE_MOVE_TIME));

		DateTime curTime			= System.DateTime.Now;
		DateTime dueTime			= Plugin_Common.GetDueDate(  NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_i64CastleMoveTime );
		DateTime endCastleMoveTime 	= dueTime.AddHours( Double.Parse(replaceString) );

		if( curTime >= endCastleMoveTime)
		{
			if(deathlandPenalty != null)
			{
				string Title		= NrTSingleton<TableText>.Instance.GetTextByMessageBox("631");
				string strContents	= NrTSingleton<TableText>.Instance.GetTextByMessageBox("99");

				MsgBox_Dlg.SetMsg(Title, strContents, OnClickOk2 );
			}
			else
			{
				OnClickOk2(obj);
			}
		}
		else
		{				
			strMesg 				= string.Empty;
			// Fills the notify template's num, day, hour and min placeholders with the cooldown
			// length and the time the cooldown ends.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMesgFormat, NrTSingleton<TableText>.Instance.GetTextByNotify("2534"),"num",replaceString, "day", endCastleMoveTime.Day, "hour", endCastleMoveTime.Hour, "min", endCastleMoveTime.Minute);
			MsgBoxUI.Create(strMesg,strMesgFormat);
		}
	}

	/// <summary>
	/// Takes object so it can also be a message-box callback. For a guild teleport, the packet is
	/// sent only if the guild teleport item is held, and the form closes either way.
	/// </summary>
	private void OnClickOk2(object obj)
	{
		if(IsGuildTeleport)
		{
			//보관창에 존재유무에 따라 처리.
			if( Common_Item.IsItem((long)SUPER_ITEM_ID.GUILD_TELEPORT, 1) == true )
			{
				GS_GUILD_TELEPORT_NFY packet = new GS_GUILD_TELEPORT_NFY();
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GUILD_TELEPORT_NFY,packet);				
			}
			Close ();
			return;
		}

		if(Common_Item.IsItem((long)SUPER_ITEM_ID.COMMERCE_RELEVANCE_SCOPE, 1) == true	)
		{
			// Uses the held relocation item through its function number at the target cell, then
			// closes.
			int FunctionNo = Item_Total_Manager.Get_Instance().Get_Function((long)SUPER_ITEM_ID.COMMERCE_RELEVANCE_SCOPE);
			Common_Item.Item_UseByFunc(FunctionNo, (long)SUPER_ITEM_ID.COMMERCE_RELEVANCE_SCOPE, 1, movePosX ,movePosY);
			Close ();
		}
		else
		{
			// Without the item, a purchase box offers the move for MOVE_CASTLE_PRICE; its OK
			// button calls OnClickOk_Gold.
			MsgBox_Buy_Dlg ConfrimBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG,string.Empty) as MsgBox_Buy_Dlg;
			
			if(ConfrimBox != null)
			{
				string Title			= NrTSingleton<TableText>.Instance.GetTextByMessageBox("631");
				string strContents		= NrTSingleton<TableText>.Instance.GetTextByMessageBox("633");
				int		Cost			= COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.MOVE_CASTLE_PRICE);
				
				ConfrimBox.Set_TextMessage(Title, strContents, Cost);						// 메세지 확인 창
				// The cost is handed to the box here, which passes it back to OnClickOk_Gold as
				// the object argument.
				ConfrimBox.Set_BtnOkEvent(new MsgBox_Buy_Dlg.FUNC_ACT(OnClickOk_Gold),Cost);
			}
		}
	}

	private void OnClickCancel(UITextButton obj)
	{
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");

		if(IsGuildTeleport)
		{
			Close();
			return;
		}
		else
		{
			SetShowLayer(0, true);
			SetShowLayer(1, false);
		}
	}

	private void OnClickCastleMove(UITextButton obj)
	{
		CastleMove();
	}

	/// <summary>
	/// Public so other code can open the castle preview directly; the image matches the current
	/// castle building level.
	/// </summary>
	public void CastleMove()
	{
		SetShowLayer(0, false);
		SetShowLayer(1, true);
		
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");

		int Level = Common_Building_Manager.Get_Building_Level_byKind(BUILDING_KIND.CASTLE);
		SetCastleImg(Level,DtWorldCastle); 
	}

	/// <summary>
	/// Unboxes the cost passed by the purchase box; this cast throws if anything other than a boxed
	/// int arrives. The relocation item's function is then run with gold as the item spent.
	/// </summary>
	private void OnClickOk_Gold(object obj)
	{
		int Cost				= (int)obj;
		int FunctionNo			= Item_Total_Manager.Get_Instance().Get_Function((long)SUPER_ITEM_ID.COMMERCE_RELEVANCE_SCOPE);
		Common_Item.Item_UseByFunc(FunctionNo, (long)SUPER_ITEM_ID.GOLD, Cost, movePosX, movePosY);
		
		Close ();
	}

	/// <summary>
	/// For example, x=120, y=45 fills the x and y placeholders of interface text 1149, and the
	/// result becomes the label text.
	/// </summary>
	public void SetMovePos(int x, int y)
	{
		movePosX	=	x;
		movePosY	=	y;
		
		string strConvert	=	NrTSingleton<TableText>.Instance.GetTextByInterface("1149");
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strConvert, strConvert , "x", x, "y", y);
		LbCoordinate.text	=	strConvert;
		
		CheckCell();
	}
	
	/// <summary>
	/// The 2x2 block at the target must be empty and in a user-set area; if either check fails, the
	/// castle-move button is hidden.
	/// </summary>
	private void CheckCell()
	{
		if ( NrTSingleton<WorldCellManager>.Instance.IsCellEmpty(movePosX, movePosY, 2, 2) == true &&
		     NrTSingleton<NrTableWorldUserSet_Manager>.Instance.IsUserSetArea(movePosX, movePosY) == true)
		{
			BlinkGreen();
		}
		else
		{
			BlinkRed();
		}
	}
	
	private void BlinkGreen()
	{
		if(BtCastleMove != null) BtCastleMove.gameObject.SetActive(true);
		if(blinkObj != null)
		{			
		}
	}
	
	private void BlinkRed()
	{
		if(BtCastleMove != null) BtCastleMove.gameObject.SetActive(false);
		if(blinkObj != null)
		{
		}
	}

	/// <summary>
	/// After closing, the world main dialog, if open, is asked to hide its other dialogs too.
	/// </summary>
	private void OnClickClose(UITextButton obj)
	{
		Close();

		World_Main_Dlg	clsWorldMain	= MonoBehaviour_Singleton<UIMgr>.Instance.Get<World_Main_Dlg>(G_ID.WORLD_MAIN_DLG) as World_Main_Dlg;
		if(clsWorldMain != null)
		{
			clsWorldMain.SetAllHideOtherDlg();
		}
	}
	
	private void OnClickDeploy(UITextButton obj)
	{
		TsLog.Log ("OnClickDeploy");
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}
	
	private void OnClickInvite(UITextButton obj)
	{
		TsLog.Log ("OnClickInvite");
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}
	
	private void OnClickOccupation(UITextButton obj)
	{
		TsLog.Log ("OnClickOccupation");
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}
	
	private void OnClickBookMark(UITextButton obj)
	{
		TsLog.Log ("OnClickBookMark");
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		
		// The bookmark dialog receives the current target cell.
		World_BookMark_Dlg BookMark = MonoBehaviour_Singleton<UIMgr>.Instance.Open<World_BookMark_Dlg>(G_ID.WORLD_BOOKMARK_DLG,string.Empty) as World_BookMark_Dlg;
		if(BookMark != null)
		{
			BookMark.SetData (movePosX,movePosY);
		}
	}
	
	/// <summary>
	/// The bundle path combines the castle table path for this level and the current season, the
	/// platform postfix and the asset extension; the load is tied to this form.
	/// </summary>
	public void SetCastleImg(int level, UITexture target)
	{
		string ImagePathName = string.Format("{0}{1}{2}", NrTSingleton<NrTableWorldUserCastle_Manager>.Instance.GetBundlePath(level, NrTSingleton<SeasonManager>.Instance.GetSeason()),
		                                     TsPlatform.GetPlatformPostfix(), TBundle.Option.extAsset);
		BundleLoadManager.Load(target, ImagePathName, this);
	}

	private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
	{

	}
}
