/*
 * Lists what an automatic piece merge would yield and lets the player confirm it. SetItemList
 * reads the piece entries in container 14 through GetpiecesByOrder. These are grouped under an
 * order key built from the completed item's area and rank, then added as rows in key order.
 * Non-package merges are capped by free equipment slots. Each row is drawn by SetQuestListItem
 * through the scroll view's OnChange event. OK sends one use-all request, tapping the background
 * closes the dialog, and OnEnter closes it when no row was added.
 */
using Docker;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using System;
using System.Collections.Generic;
using UnityDefine;
using UnityEngine;

public class DLG_AutoPieceMerge_Result : Form
{
	/// <summary>
	/// Holds a piece's unique id and a count. Once stored in the list, num is the number of pieces
	/// a merge would consume, not the number owned.
	/// </summary>
	private struct pieceItemInfo
	{
		public long unique;

		public int num;

		public pieceItemInfo(long _unique, int _num)
		{
			this.unique = _unique;
			this.num = _num;
		}
	}

	private enum eNLB_ITEM
	{
		DT_PieceIcn,
		La_PieceName,
		La_PieceNum,
		DT_ItemIcn,
		La_ItemName,
		La_ItemNum,
		DT_PieceGrade_,
		DT_ItemGrade_
	}

	private UITextButton BT_OK;

	private BindScrollView NLB_Item;

	/// <summary>
	/// Free equipment slots, read in SetItemList. SetQuestListItem reads it again to cap each
	/// non-package row.
	/// </summary>
	private int equippedRemainSlot;

	private int normalRemainSlot;

	public DLG_AutoPieceMerge_Result()
	{
	}

	public override void OnInitComponent()
	{
		UISprite control = base.GetControl<UISprite>("DT_LvUPBG");
		// The background sprite gets a collider so it can take clicks, and any click on it closes
		// the dialog.
		NGUITools.AddWidgetCollider(control.gameObject);
		UIButton backgroundButton = control.gameObject.AddComponent<UIButton>();
		backgroundButton.tweenTarget = control.gameObject;
		backgroundButton.onClick.Add(new EventDelegate(() => {
			this.Close();
			return;
		}));
		this.NLB_Item = base.GetControl<BindScrollView>("NLB_MergeResult");
		this.NLB_Item.Init(base.container.depth, (int)TsLayer.GUI);
		// The scroll view calls SetQuestListItem for each row, passing the pieceItemInfo that
		// AddItem stored as the row's data.
		this.NLB_Item.OnChange += new Action<LoopBaseItem, object>(this.SetQuestListItem);
		this.BT_OK = base.GetControl<UITextButton>("BT_OK");
		if (this.BT_OK != null)
		{
			this.BT_OK.Click = new Action<UITextButton>(this.OnClickOK);
		}
	}

	public override void OnInitData()
	{
		this.SetItemList();
	}

	public override void OnShow()
	{
		this.NLB_Item.depth = base.container.depth;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
		// Fires when SetItemList added no rows, including when it returned early because slots
		// were full.
		if (this.NLB_Item.loopManager.itemDatas.Count <= 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("254"));
			this.Close();
		}
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	private void SetItemList()
	{
		// NLB_Item is bound in OnInitComponent; until then this method does nothing.
		if (this.NLB_Item == null)
		{
			return;
		}
		this.equippedRemainSlot = Common_Item.GetItemSlotMargine(2);
		this.normalRemainSlot = Common_Item.GetItemSlotMargine(1);
		// With both slot kinds full the dialog closes at once. With only one kind full, a message
		// is shown and no rows are added, so OnEnter closes the dialog later.
		if (this.equippedRemainSlot <= 0 && this.normalRemainSlot <= 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("256"));
			this.Close();
			return;
		}
		if (this.equippedRemainSlot <= 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("253"));
			return;
		}
		if (this.normalRemainSlot <= 0)
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("255"));
			return;
		}
		Dictionary<int, List<DLG_AutoPieceMerge_Result.pieceItemInfo>> piecesByOrder = this.GetpiecesByOrder();
		this.NLB_Item.Clear();
		// One slot budget is shared by every non-package row and used up in key order. For
		// example, with 3 slots, 10 pieces and needNum 3, mergeCount is 3, remainSlot drops to 0
		// and num becomes 9.
		int remainSlot = this.equippedRemainSlot;
		// Only order keys 0 to 24 are listed, so any group keyed outside that range never shows.
		for (int i = 0; i < 25; i++)
		{
			if (piecesByOrder.ContainsKey(i))
			{
				int pieceIdx = 0;
				while (pieceIdx < piecesByOrder[i].Count)
				{
					DLG_AutoPieceMerge_Result.pieceItemInfo pieceItemInfo = piecesByOrder[i][pieceIdx];
					int needNum = Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(pieceItemInfo.unique);
					// Integer division, so leftover pieces below needNum do not count.
					int mergeCount = pieceItemInfo.num / needNum;
					if (mergeCount > 0)
					{
						if (!Item_Total_Manager.Get_Instance().IsPackage(pieceItemInfo.unique))
						{
							if (mergeCount > remainSlot)
							{
								mergeCount = remainSlot;
							}
							remainSlot -= mergeCount;
							// Package rows keep their full owned count; the cap applies to them
							// later in SetQuestListItem.
							pieceItemInfo.num = mergeCount * needNum;
						}
						this.NLB_Item.AddItem(pieceItemInfo);
					}
					pieceIdx++;
				}
			}
		}
		this.NLB_Item.Repostiion();
	}

	private void SetQuestListItem(LoopBaseItem _item, object _data)
	{
		DLG_AutoPieceMerge_Result.pieceItemInfo pieceItemInfo = (DLG_AutoPieceMerge_Result.pieceItemInfo)_data;
		Texture2D texture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(pieceItemInfo.unique);
		string pieceName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(pieceItemInfo.unique);
		int pieceNum = pieceItemInfo.num;
		long unique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(pieceItemInfo.unique);
		bool isPackage = Item_Total_Manager.Get_Instance().IsPackage(pieceItemInfo.unique);
		int needNum = Item_Total_Manager.Get_Instance().Get_Complete_NeedNum(pieceItemInfo.unique);
		// Rebuilds the merge count from the stored num. A package result is capped so the owned
		// count plus merges stays at or below 9999999. For example, owning 9999990 and merging 20
		// gives maxAddNum 9, so 9 is shown.
		int mergeCount = pieceItemInfo.num / needNum;
		if (isPackage)
		{
			int itemNum = Common_Item.GetItemNum(unique);
			int maxAddNum = 9999999 - itemNum;
			if (mergeCount > maxAddNum)
			{
				mergeCount = maxAddNum;
			}
		}
		else
		{
			if (mergeCount > this.equippedRemainSlot)
			{
				mergeCount = this.equippedRemainSlot;
			}
			// Each non-package row uses up equipment slots, so rows later in the list see fewer
			// slots. That share is set once in list order when the list is filled.
		}
		string itemName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(unique);
		// The piece column shows pieces consumed, not pieces owned.
		int usedPieceNum = mergeCount * needNum;
		_item.Get<UITexture>("DT_PieceIcn").mainTexture = texture;
		_item.Get<UILabel>("La_PieceName").text = pieceName;
		_item.Get<UILabel>("La_PieceNum").text = usedPieceNum.ToString("n0");
		_item.Get<UITexture>("DT_ItemIcn").mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(unique);
		_item.Get<UILabel>("La_ItemName").text = itemName;
		_item.Get<UILabel>("La_ItemNum").text = mergeCount.ToString("n0");
		// Piece types 0 and 2 take each star sprite from GetGeneralStarKey. Other types fill the
		// first grade slots with a star and the rest with a background. Their grade comes from the
		// completed item's rank only for event pieces; otherwise it stays 0, so all slots show the
		// background.
		if (Item_Total_Manager.Get_Instance().IsShowStar(pieceItemInfo.unique))
		{
			int pieceItemType = Item_Total_Manager.Get_Instance().GetPieceItemType(pieceItemInfo.unique);
			int grade = 0;
			if (pieceItemType == 0 || pieceItemType == 2)
			{
				grade = Item_Total_Manager.Get_Instance().GetItemCompleteGrade(pieceItemInfo.unique);
			}
			else if (Plugin_Item.Get_Item_Area(pieceItemInfo.unique) == Plugin_Item.E_ITEM_AREA.E_EVENT_PIECE)
			{
				grade = Item_Total_Manager.Get_Instance().Get_Rank(unique);
			}
			string generalStarKey = string.Empty;
			for (int i = 0; i < 5; i++)
			{
				if (pieceItemType == 0 || pieceItemType == 2)
				{
					generalStarKey = Plugin_Item.GetGeneralStarKey(i, grade);
				}
				else if (i < grade)
				{
					generalStarKey = "Win_I_Star";
				}
				else
				{
					generalStarKey = "Win_I_StarBG";
				}
				_item.Get<UISprite>("DT_PieceGrade_", i).gameObject.SetActive(true);
				_item.Get<UISprite>("DT_ItemGrade_", i).gameObject.SetActive(true);
				_item.Get<UISprite>("DT_PieceGrade_", i).spriteName = generalStarKey;
				_item.Get<UISprite>("DT_ItemGrade_", i).spriteName = generalStarKey;
			}
		}
		else
		{
			// Rows without stars hide all five grade sprites on both sides, since reused rows may
			// still show them.
			for (int j = 0; j < 5; j++)
			{
				_item.Get<UISprite>("DT_PieceGrade_", j).gameObject.SetActive(false);
				_item.Get<UISprite>("DT_ItemGrade_", j).gameObject.SetActive(false);
			}
		}
	}

	private Dictionary<int, List<DLG_AutoPieceMerge_Result.pieceItemInfo>> GetpiecesByOrder()
	{
		Dictionary<int, List<DLG_AutoPieceMerge_Result.pieceItemInfo>> dictionary = new Dictionary<int, List<DLG_AutoPieceMerge_Result.pieceItemInfo>>();
		// Scans positions 0 to 699 and skips the ones that return no item.
		for (short itemPos = 0; itemPos < 700; itemPos += 1)
		{
			Plugin_Item.GameItem item = Common_Item.GetItem(14, itemPos);
			if (item != null)
			{
				long m_lUnique = item.m_lUnique;
				int m_nNum = item.m_nNum;
				long unique = Item_Total_Manager.Get_Instance().Get_Complete_Unique(m_lUnique);
				int rank = Item_Total_Manager.Get_Instance().Get_Rank(unique);
				int order = 0;
				Plugin_Item.E_ITEM_AREA itemArea = Plugin_Item.Get_Item_Area(unique);
				// The key is the rank plus an offset per area of the completed item: character 0,
				// soul 4, pet 9, artifact 14, event 19. For example, a pet piece of rank 2 gets
				// key 11. Other areas are logged and get key 0.
				switch (itemArea)
				{
				case Plugin_Item.E_ITEM_AREA.E_CHAR_PIECE:
					order = rank;
					break;
				default:
					if (itemArea != Plugin_Item.E_ITEM_AREA.E_SOUL_PIECE)
					{
						if (itemArea != Plugin_Item.E_ITEM_AREA.E_PET_PIECE)
						{
							if (itemArea != Plugin_Item.E_ITEM_AREA.E_ARTIFACT_PIECE)
							{
								if (itemArea != Plugin_Item.E_ITEM_AREA.E_EVENT)
								{
									Debug.LogError("unexpected arear: " + itemArea);
								}
								else
								{
									order = rank + 19;
								}
							}
							else
							{
								order = rank + 14;
							}
						}
						else
						{
							order = rank + 9;
						}
					}
					else
					{
						order = rank + 4;
					}
					break;
				}
				if (!dictionary.ContainsKey(order))
				{
					dictionary[order] = new List<DLG_AutoPieceMerge_Result.pieceItemInfo>();
				}
				// Stores the piece's own unique and its full owned count; SetItemList caps the
				// count afterwards.
				dictionary[order].Add(new DLG_AutoPieceMerge_Result.pieceItemInfo(m_lUnique, m_nNum));
			}
		}
		return dictionary;
	}

	private void OnClickOK(UITextButton obj)
	{
		// The request is sent without setting any field, and the dialog stays open after sending.
		GS_ITEM_PIECE_USE_ALL_REQ request = new GS_ITEM_PIECE_USE_ALL_REQ();
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_PIECE_USE_ALL_REQ, request);
	}

	private void CloseDialog()
	{
		this.Close();
	}
}
