/*
 * Shows a dialog that lists the items obtained from opening a box, four items to a scroll-list
 * row. One of the two Set*ResultData methods is called first: it records the mode, clears the
 * list, sets the title and starts a fading "touch" label, loads the box's item table, and adds
 * enough rows to hold it. The list then calls SetGetBonxItem for each row through its OnChange
 * event, which fills that row's four slots from the shared fields boxItem, boxitemInfo, boxCount
 * and isAllBoxMode. HasMoreBox reports whether the player still holds any of a given box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;



public class Result_BoxItem_Dlg : Form
{
#region Result_BoxItem_Dlg_Local_Variable
	/// <summary>
	/// Slots per list row; a slot's flat item index is row index times this plus slot number.
	/// </summary>
	private const int MAX_LIST_COUNT = 4;

	enum eListBox
	{
		DT_itemiconBG,
		DT_itemiconSlot,
		DT_Itemicon,

		La_Itemname,
		La_ItemNum,
		DT_ItemOpBG,
		La_ItemOp,
		DT_ItemGrade0,
		DT_ItemGrade1,
		DT_ItemGrade2,
		DT_ItemGrade3,
		DT_ItemGrade4,
		DT_ItemPieceIcn,
		MAX
	}

	private UILabel			m_LB_title		= null;

	private UILabel			m_La_Touch		= null;

	private BindScrollView	m_nlb_Getboxitem	= null;

	private UITextButton	m_BT_Close		= null;

	/// <summary>
	/// Box contents from the box table; in single-box mode it is replaced by only the entries that
	/// were obtained.
	/// </summary>
	private BoxItem[] boxItem;

	/// <summary>
	/// Per-item obtained counts, parallel to boxItem by index; used only in single-box mode.
	/// </summary>
	private int[] boxitemInfo;

	/// <summary>
	/// Multiplier for each table itemNum in all-box mode.
	/// </summary>
	private int boxCount;

	private bool isAllBoxMode = false;
#endregion

#region Function_Extern
	public Result_BoxItem_Dlg()
	{

	}

	public override void OnInitComponent()
	{
		m_LB_title		= GetControl<UILabel>("LB_title");

		m_La_Touch		= GetControl<UILabel>("La_Touch");


		m_nlb_Getboxitem	= GetControl<BindScrollView>("nlb_Getboxitem");
		// The list is placed at the dialog's depth and on the GUI layer; OnShow re-applies the
		// depth.
		m_nlb_Getboxitem.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// Every row the list needs drawn is filled by SetGetBonxItem, so all content comes from
		// the fields set before rows are added.
		m_nlb_Getboxitem.OnChange += SetGetBonxItem;
		
		m_BT_Close		= GetControl<UITextButton>("BT_Close");

		SetCloseButton (m_BT_Close);
	}

	public override void OnInitData()
	{

	}

	public override void OnShow()
	{
		m_nlb_Getboxitem.depth = base.container.depth;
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

#endregion


#region Function_Local_Unique
	void SetResultLayer(long boxUnique)
	{

		// Rows from an earlier result are removed before new ones are added.
		m_nlb_Getboxitem.Clear();

		m_LB_title.text			= Item_Total_Manager.Get_Instance().GetItemNameByItemID(boxUnique);

		float duration = 1.0f;

		float value = 1f;
		float endValue = 0.2f;

		// Tweens a value from 1 to 0.2 over one second and back, repeating without end, on the
		// touch label's object.
		iTween.ValueTo(m_La_Touch.gameObject,iTween.Hash(
			"from",value,
			"to",endValue,
			"time",duration,
			"onupdate","ITweenCompleteCallback",
			"easetype",iTween.EaseType.linear,
			"looptype",iTween.LoopType.pingPong
		));
	}
	void SetTextColorChange(float new_value)
	{
		// Sets the touch label's opacity to the given value.
		m_La_Touch.alpha  = new_value;
	}

	public void SetAllBoxResultData(long boxUnique, int _boxCount)
	{
		isAllBoxMode = true;

		SetResultLayer(boxUnique);

		boxItem = NrTSingleton<NrTable_BoxItem_Manager>.Instance.GetBoxDetail(boxUnique);

		boxCount = _boxCount;

		// Integer division plus one row: for example, 6 items gives 6/4+1 = 2 rows, and 8 items
		// gives 3 rows, whose slots all fall past the end and are hidden.
		int loopMax = (boxItem.Length/MAX_LIST_COUNT) + 1; // // 소모품(박스아이템) 리스트 카운트
				
		for(short i = 0; i < loopMax; i++)
		{
			m_nlb_Getboxitem.AddItem(i);
		}
		
		m_nlb_Getboxitem.Repostiion ();		
	}

	public void SetBoxResultData(long boxUnique, int[] _boxitemInfo)
	{
		isAllBoxMode = false;
		List<BoxItem> newBoxItemArray = new List<BoxItem>();

		List<int> newBoxItenInfo = new List<int>();

		SetResultLayer(boxUnique);
		boxitemInfo = _boxitemInfo;

		boxItem = NrTSingleton<NrTable_BoxItem_Manager>.Instance.GetBoxDetail(boxUnique);

		for(int i = 0; i < boxItem.Length; i++)
		{	
			// Keeps only entries with a non-zero count; boxitemInfo is indexed by boxItem's
			// positions, so it must be at least as long as boxItem. For example, counts {0,3,0,5}
			// keep items 1 and 3 with counts {3,5}.
			if(boxitemInfo[i] != 0)
			{
				newBoxItemArray.Add(boxItem[i]);
				newBoxItenInfo.Add(boxitemInfo[i]);
			}
		}

		// Row count comes from the filtered count: two kept items give 2/4+1 = 1 row.
		int loopMax = (newBoxItenInfo.Count/MAX_LIST_COUNT) + 1; // // 소모품(박스아이템) 리스트 카운트
		
		for(short i = 0; i < loopMax; i++)
		{
			m_nlb_Getboxitem.AddItem(i);
		}

		// The compacted arrays replace the originals so slot indexes map straight onto obtained
		// items only.
		this.boxItem = newBoxItemArray.ToArray();
		this.boxitemInfo = newBoxItenInfo.ToArray ();
	
		m_nlb_Getboxitem.Repostiion ();
	}

	void SetGetBonxItem(LoopBaseItem _item, System.Object _data)
	{
		// In single-box mode nothing is drawn until counts have been set.
		if (isAllBoxMode == false &&
			boxitemInfo == null) {
			return;
		}

		int itemIndex = _item.index;
		int innerMax = 4;
		int itemInfoLength = isAllBoxMode ? boxItem.Length : boxitemInfo.Length;

		for(int i = 0; i < innerMax; i++)
		{
			// Row 2, slot 1 maps to item 2*4+1 = 9.
			int itemInfoIndex = itemIndex * (MAX_LIST_COUNT) + i;

			// 예외 처리 : 대표 아이템 유니크 없을 때
			if(itemInfoLength <= itemInfoIndex || (isAllBoxMode == false && boxitemInfo[itemInfoIndex] == 0))
			{
				// Slots past the end of the data, or with a zero count in single-box mode, are
				// hidden rather than left showing old content.
				_item.SetShowLayer(i, false);
				continue;
			}// end if

			_item.SetShowLayer(i, true);

			UITexture DT_Itemicon	= _item.Get<UITexture>("DT_Itemicon", i);

			// 숙련 헤사이 일 경우
			if (Item_Total_Manager.Get_Instance ().Get_Function(boxItem[itemInfoIndex].itemUnique) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT) {
				DT_Itemicon.mainTexture	= Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(boxItem[itemInfoIndex].itemUnique);
			} 
			// 부장 해사이 일 경우
			else if(Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.TROOP_PART)
			{
				long Key	= Item_Total_Manager.Get_Instance().Get_Complete_Unique(boxItem[itemInfoIndex].itemUnique);

				DT_Itemicon.mainTexture	= NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)Key, eCHAR_IMG_TYPE.eCHAR_IMG_SMALL);
			}
			else
			{
				DT_Itemicon.mainTexture	= Item_Total_Manager.Get_Instance().Get_Item_Texture2D(boxItem[itemInfoIndex].itemUnique);
			}

			_item.Get<UILabel>("La_Itemname", i).text	= Item_Total_Manager.Get_Instance().GetItemNameByItemID(boxItem[itemInfoIndex].itemUnique);

			// Interface text 1088 is a template whose "num" parameter is replaced with the
			// formatted count.
			string strGet = NrTSingleton<TableText>.Instance.GetTextByInterface("1088");

			string conStr = string.Empty;
			if(isAllBoxMode == false)
			{
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref conStr, strGet, "num", Plugin_Common.Number_Format((long)boxitemInfo[itemInfoIndex]));
			}
			else
			{
				// In all-box mode the count is the table amount times boxCount, e.g. itemNum 2
				// with boxCount 10 shows 20.
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref conStr, strGet, "num", Plugin_Common.Number_Format((long)(boxItem[itemInfoIndex].itemNum * boxCount)));
			}
			
			_item.Get<UILabel>("La_ItemNum", i).text	= conStr;




			UISprite DT_ItemOpBG	=  _item.Get<UISprite>("DT_ItemOpBG", i);
			UILabel La_ItemOp		=  _item.Get<UILabel>("La_ItemOp", i);

			Plugin_Item.E_ITEM_AREA area = Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique);
			// The option label shows only for SUER_BUFF items whose content language index parses
			// above zero; int.Parse throws if that index is not numeric.
			if(area == Plugin_Item.E_ITEM_AREA.SUER_BUFF )
			{
				if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(boxItem[itemInfoIndex].itemUnique)) > 0)
				{
					string constStr = NrTSingleton<TableText>.Instance.GetText(
						Item_Total_Manager.Get_Instance().GetItemContantLangType(boxItem[itemInfoIndex].itemUnique),
						Item_Total_Manager.Get_Instance().GetItemContantLangIdx(boxItem[itemInfoIndex].itemUnique));
					
					
					// Prefixes the text with color code 1107 so the label draws in that color.
					constStr = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), constStr);

					DT_ItemOpBG.gameObject.SetActive(true);
					La_ItemOp.gameObject.SetActive(true);				
					
					La_ItemOp.text = constStr;
				}
				else
				{
					DT_ItemOpBG.gameObject.SetActive(false);
					La_ItemOp.gameObject.SetActive(false);					
				}

			}
			else
			{
				DT_ItemOpBG.gameObject.SetActive(false);
				La_ItemOp.gameObject.SetActive(false);
			}

			// 승급         이        별
			if (Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.GRADE)
			{
				// Five star sprites per slot; for GRADE items, star j is active when j is below
				// the rank of the item's complete unique, so rank 3 lights stars 0 to 2.
				for(int j = 0; j < 5; j ++)
				{
					string starName = string.Empty;

					if(j < Item_Total_Manager.Get_Instance().Get_Rank( Item_Total_Manager.Get_Instance().Get_Complete_Unique(boxItem[itemInfoIndex].itemUnique) ) )
					{
						starName	= Common_Item.Get_Str_UISpriteName(Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE.STAR_ACTIVE);
					}
					else
					{
						starName	= Common_Item.Get_Str_UISpriteName(Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE.STAR_DEACTIVE);
					}

					// Star sprites are named by star then slot, so star 2 of slot 1 is
					// "DT_ItemGrade21".
					string SpriteName	= String.Format("DT_ItemGrade{0}{1}", j, i); 

					UISprite _DT_ItemGrade	= _item.Get<UISprite>(SpriteName);

					_DT_ItemGrade.gameObject.SetActive(true);

					_DT_ItemGrade.spriteName = starName;
				}
			}
			else if ( Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.TROOP_PART) 
			{
				for(int j = 0; j < 5; j ++)
				{
					string SpriteName	= String.Format("DT_ItemGrade{0}{1}", j, i); 

					UISprite _DT_ItemGrade	= _item.Get<UISprite>(SpriteName);
					
					_DT_ItemGrade.gameObject.SetActive(true);

					// Troop parts take each star's sprite name from the complete grade instead of
					// a rank count.
					_DT_ItemGrade.spriteName = Common_General.GetGeneralStarSpriteName(j, Item_Total_Manager.Get_Instance().GetItemCompleteGrade(boxItem[itemInfoIndex].itemUnique));
				}
			}
			else
				if (Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.INFANTRY ||
				    Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.CHARIOT ||
				    Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.ENGINE ||
				    Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.HIGH_RANKFIGHTER_EQUIP ||
				    Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.LOW_RANKFIGHTER_EQUIP ||
				    Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.COMMANDER_EQUIP 
				    ) 
			{
				for(int j = 0; j < 5; j ++)
				{
					string starName = string.Empty;

					// Equipment and troop-type areas use the rank of the item itself, not of its
					// complete unique.
					if(j < Item_Total_Manager.Get_Instance().Get_Rank( boxItem[itemInfoIndex].itemUnique ) )
					{
						starName	= Common_Item.Get_Str_UISpriteName(Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE.STAR_ACTIVE);
					}
					else
					{
						starName	= Common_Item.Get_Str_UISpriteName(Item_UI_IconState.ICON_ITEM_UIESPRITE_STATE.STAR_DEACTIVE);
					}

					string SpriteName	= String.Format("DT_ItemGrade{0}{1}", j, i); 

					UISprite _DT_ItemGrade	= _item.Get<UISprite>(SpriteName);
					
					_DT_ItemGrade.gameObject.SetActive(true);

					_DT_ItemGrade.spriteName = starName;

				}
			}
			else
			{
				// Any other item area hides all five stars so a reused row shows none from a
				// previous item.
				for(int j = 0; j < 5; j ++)
				{					
					string SpriteName	= String.Format("DT_ItemGrade{0}{1}", j, i); 
											
					UISprite _DT_ItemGrade	= _item.Get<UISprite>(SpriteName);
					
					_DT_ItemGrade.gameObject.SetActive(false);				
				}
			}


			UISprite DT_ItemPieceIcn	= _item.Get<UISprite>("DT_ItemPieceIcn", i);
			// The piece marker shows only for TROOP_PART and GRADE items, the same areas that use
			// the complete unique above.
			if(Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.TROOP_PART ||
			   Plugin_Item.Get_Item_Area(boxItem[itemInfoIndex].itemUnique) == Plugin_Item.E_ITEM_AREA.GRADE
			   )
			{
				DT_ItemPieceIcn.gameObject.SetActive(true);
			}
			else
			{
				DT_ItemPieceIcn.gameObject.SetActive(false);
			}
		}// end for
	}// end function
#endregion

	public bool HasMoreBox(long boxUnique)
	{
		// True only when the player's held count of this box is above zero.
		if( 0 < Common_Item.GetItemNum(boxUnique) )
			return true;
		return false;
	}
}
