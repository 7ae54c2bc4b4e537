/*
 * Runs an item enhancement dialog: up to 15 material items are picked from a scroll list of five
 * items per row, and the dialog projects the target item's experience, level and material cost
 * before sending a level-up request. SetItem or InfoReNew load m_Item and m_TotalExp, and SetInfo
 * fills the labels and, unless the item is at max level, rebuilds m_ItemList, which the row
 * callback ChangeItemInfo draws from. Manual picks in On_Click_Item and OnClickItemAutoSelect both
 * edit m_CombineItemList, and UpdateItemInfo turns that list and m_TotalExp into a cost, a
 * projected level and a gauge value. After confirmation, Request_ItemUpgrade sends the packet and
 * resets the animation state. SetProgressbar and RefreshProgressBar then animate the gauge across
 * each gained level, with m_ExItem as the before state, and open the result dialog. While
 * DummyItemUpgrade.IsActive is set, a fixed list of tutorial items replaces the inventory and no
 * level-up packet is sent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using UnityForms;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using PROTOCOL.WORLD;


public class Item_Upgrade_Dlg : Form
{
	// const Value
	private const int MAX_LIST_COUNT = 5;

	// Form 컨트롤 변수 선언
	private UITexture		m_DT_PubBG;
	/// <summary>
	/// Shows either the gauge percentage through text id 176 or the fixed text id 994 once the
	/// gauge is full or the item is at max level.
	/// </summary>
	private UILabel			m_La_ExpNum;
	private UISlider		m_PB_ExpGauge;
	private UILabel 		m_La_CostNum;
	private UISprite 		m_DT_CostIcn;
	/// <summary>
	/// Each row of this list holds MAX_LIST_COUNT slots, so list row r shows m_ItemList entries r*5
	/// to r*5+4.
	/// </summary>
	private BindScrollView m_NLB_MaterialSlot;
	private UITextButton	m_BT_AutoSelect;
	private UILabel			m_La_ItemNotify;
	private UILabel			m_La_UserSilver;
	private UILabel			m_La_ItemName;
	private UITexture		m_DT_ItemImg;
    /// <summary>
    /// The five rank stars of the target item; SetInfo lights the first m_shRank of them.
    /// </summary>
    private UISprite[]  m_DT_Grade = new UISprite[MAX_LIST_COUNT];
    private UITextButton	m_BT_Upgrade;
	private UILabel			m_La_LevelText_0;
	/// <summary>
	/// Receives the projected level from UpdateItemInfo, while m_La_LevelText_0 keeps the level
	/// before enhancement.
	/// </summary>
	private UILabel			m_La_LevelText_1;
	private UILabel			m_La_LevelText_1_C;

	// User 정의 변수 선언
	private Plugin_Item.GameItem m_Item;
	/// <summary>
	/// The target item as it was before the last enhancement; InfoReNew sets it, and SetProgressbar
	/// and the result dialog read it.
	/// </summary>
	private Plugin_Item.GameItem m_ExItem;
	private Item_Rank m_ItemRank;

	/// <summary>
	/// Candidate materials currently drawn in the scroll list, rebuilt by SetImageViewInfo or
	/// SetImageViewDummy.
	/// </summary>
	private List<Plugin_Item.GameItem>	m_ItemList = new List<Plugin_Item.GameItem>();
	/// <summary>
	/// Materials currently chosen, capped at 15 by both pick paths and by the fixed 15 slots of the
	/// request packet.
	/// </summary>
	private List<Plugin_Item.GameItem>	m_CombineItemList = new List<Plugin_Item.GameItem>();
	/// <summary>
	/// One gauge segment per level passed in the enhancement animation; m_ExpIndex points at the
	/// segment that is playing.
	/// </summary>
	private List<ItemExp> m_ExpList = new List<ItemExp>();

	/// <summary>
	/// The target's own experience plus the experience of every chosen material, as CalTotalExp
	/// computes it.
	/// </summary>
	private long m_TotalExp;
	private int m_ExpIndex;
	/// <summary>
	/// Sum of rank.m_ItemNum over the chosen materials; Request_ItemUpgrade refuses to send when
	/// this exceeds the count of item 600041.
	/// </summary>
	private int m_UseSilverNum;
	/// <summary>
	/// Total length in seconds of the gauge animation, split across all segments by SetProgressbar.
	/// </summary>
	private float barSec = 1f;
	/// <summary>
	/// Levels gained by the last enhancement; the animation has m_AddLevel + 1 segments.
	/// </summary>
	private int m_AddLevel;

	// 튜토리얼에서 사용하는 아이템 강화 리스트
	private long[] m_ItemUpgerdeUnique = new long[] { 1003, 1005, 1007, 400001 };

	private enum NLB_MaterialSlot
	{
		DT_item,
		La_num,
		DT_Grade,
		BT_Select,
		DT_Select,
	};

	/// <summary>
	/// The selection icon that Is_Select_Image last switched on; On_Click_Item reactivates it once
	/// the pick passes its limit checks.
	/// </summary>
	private UISprite m_SelectTexture;

	/// <summary>
	/// Binds controls by name; the upgrade button starts disabled and only the pick handlers enable
	/// it, once materials are chosen.
	/// </summary>
	public override void OnInitComponent()
	{
		UITextButton bt_Close = GetControl<UITextButton>("BT_Close");
		bt_Close.Click = delegate (UITextButton obj) { Close(); };

		m_DT_PubBG = GetControl<UITexture>("DT_PubBG");
		SetBackGround();

		m_La_ExpNum			= GetControl<UILabel>("La_ExpNum");
		m_PB_ExpGauge		= GetControl<UISlider>("PB_ExpGauge");
		m_La_CostNum		= GetControl<UILabel>("La_CostNum");
		m_DT_CostIcn		= GetControl<UISprite>("DT_CostIcn");

		m_NLB_MaterialSlot	= GetControl<BindScrollView>("NLB_MaterialSlot");
		// ChangeItemInfo is subscribed here, so BindScrollView calls it for each row it fills,
		// with the row number in index.
		m_NLB_MaterialSlot.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_MaterialSlot.OnChange += ChangeItemInfo;

		m_BT_AutoSelect		= GetControl<UITextButton>("BT_AutoSelect");
		m_BT_AutoSelect.Click = OnClickItemAutoSelect;

		m_La_ItemName		= GetControl<UILabel>("La_ItemName");
		m_DT_ItemImg		= GetControl<UITexture>("DT_ItemImg");
		for (int i = 0; i < MAX_LIST_COUNT; i++)
		{
			m_DT_Grade[i] = GetControl<UISprite>("DT_Grade" + i);
		}

		m_La_LevelText_0 = GetControl<UILabel>("La_LevelText_0");
		m_La_LevelText_1 = GetControl<UILabel>("La_LevelText_1");
		m_La_LevelText_1_C = GetControl<UILabel>("La_LevelText_1_C");

		m_BT_Upgrade        = GetControl<UITextButton>("BT_Upgrade");
		m_BT_Upgrade.Click  = On_Click_ItemUpgrade;
		m_BT_Upgrade.isEnabled = false;

		m_La_ItemNotify     = GetControl<UILabel>("La_ItemNotify");
		m_La_ItemNotify.gameObject.SetActive(false);
		m_La_UserSilver     = GetControl<UILabel>("La_UserSilver");
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		m_NLB_MaterialSlot.depth = container.depth;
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

	void SetBackGround()
	{
		string imageStr = "Texture/Territory/";
		Texture2D tex = Teldetec.Memory.ResourceCache.LoadFromResources(imageStr + "territory_general_bg") as Texture2D;
		if (tex != null)
		{
			m_DT_PubBG.mainTexture = tex;
		}
		else
		{
			Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
		}
	}

	/// <summary>
	/// Stops before drawing when any existing slot entry of the row is null, while slot indexes
	/// past the end of m_ItemList only end the check early, because SetItemInfo hides those slots.
	/// </summary>
	void ChangeItemInfo(LoopBaseItem _item, object _data)
	{
		int index = _item.index;

		// 셋팅할 데이터가 없는 경우 Return
		for (int i = 0; i < MAX_LIST_COUNT; i++ )
		{
			// Row and slot map to a flat list index; row 2, slot 3 gives 2*5+3 = 13.
			int itemIndex = index * MAX_LIST_COUNT + i;
			if (itemIndex >= m_ItemList.Count)
			{
				break;
			}

			Plugin_Item.GameItem item = m_ItemList[itemIndex];
			if (item == null)
			{
				return;
			}
		}

		// 데이터 세팅
		SetItemInfo(ref _item, index);
	}

	/// <summary>
	/// Shows one layer per slot that has an item and hides the rest, so a last row holding 2 items
	/// shows slots 0 and 1 only.
	/// </summary>
	void SetItemInfo(ref LoopBaseItem _Item, int index)
	{
		for (int i = 0; i < MAX_LIST_COUNT; i++)
		{
			int itemIndex = index * MAX_LIST_COUNT + i;
			if (itemIndex < m_ItemList.Count)
			{
				_Item.SetShowLayer(i, true);

				Plugin_Item.GameItem _tem = m_ItemList[itemIndex];

				// 슬롯 아이템 - 아이템 이미지
				Texture2D texture = Common_Item.GetItemBasicImage(_tem.m_lUnique);
				UITexture DT_item = _Item.Get<UITexture>("DT_item", i);
				if (texture != null)
				{
					DT_item.mainTexture = texture;
				}
				else
				{
					// Falls back to the item table texture when no basic image exists for the
					// unique.
					DT_item.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(_tem.m_lUnique);
				}

				// 슬롯 아이템 - 등급, 레벨
				if (Plugin_Item.Is_EquipItem(_tem.m_lUnique) == true && _tem.m_shRank > 0)
				{
					// Star sprites are looked up by the combined name DT_Grade{slot}_{star}, not
					// by slot index; rank 2 fills stars 0 and 1 and leaves 2 to 4 as background.
					for (int j = 0; j < MAX_LIST_COUNT; j++)
					{
						string imageStr = string.Empty;
						if (j < _tem.m_shRank)
						{
							imageStr = "Win_I_Star";
						}
						else
						{
							imageStr = "Win_I_StarBG";
						}

						string shName = string.Format("DT_Grade{0}_{1}", i, j);
						_Item.Get<UISprite>(shName).spriteName = imageStr;
					}

					// Rank stars and level text are written only for equipment items with a rank
					// above zero.
					_Item.Get<UILabel>("La_num", i).text = Plugin_Common.Get_Lv(_tem.m_nLevel);
				}

				// 슬롯 아이템 - 선택 이미지
				UISprite DT_Select = _Item.Get<UISprite>("DT_Select", i);
				// Slot highlight follows membership in m_CombineItemList, so a row redrawn after
				// scrolling keeps its picked state.
				DT_Select.gameObject.SetActive(Is_ComineItem(_tem));

				// 슬롯 아이템 - 선택 버튼
				UITextButton BT_Select = _Item.Get<UITextButton>("BT_Select", i);
				// The slot button carries its item, which On_Click_Item, Is_Select_Image and
				// SetSelectedImage read back through data.
				BT_Select.data = _tem;
				BT_Select.Click = On_Click_Item;
			}
			else
			{
				_Item.SetShowLayer(i, false);
			}
		}
	}

	// 강화 아이템으로 사용되었는지 여부 체크
	private bool Is_ComineItem(Plugin_Item.GameItem _item)
	{
		for (int i = 0; i < m_CombineItemList.Count; i++)
		{
			if (m_CombineItemList[i].m_lID == _item.m_lID)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sends a level correction request only when the stored experience is strictly above the need
	/// for the next level: with a need of 500, exp 500 sends nothing and exp 501 sends the request.
	/// </summary>
	void CheckItemExp()
	{
		long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
		long itemNeedExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualitylevel, m_Item.m_shRank, m_Item.m_nLevel + 1);

		// 레벨업 시킬 수 있는 경우 레벨업 후 진행
		if (m_TotalExp > itemNeedExp)
		{
			// Inventory refresh is locked before the request leaves.
			InvenRefreshLock.Lock();

			PROTOCOL.GS_ITEM_LEVELMODIFY_REQ sPacketData = new PROTOCOL.GS_ITEM_LEVELMODIFY_REQ();
			sPacketData.m_LevelUpItem.Set_Item(m_Item);
			PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_LEVELMODIFY_REQ, sPacketData);
		}
	}

	/// <summary>
	/// Sets the target item and starts m_TotalExp from its stored experience, with no materials
	/// added.
	/// </summary>
	public void SetItem(Plugin_Item.GameItem item)
	{
		m_Item = item;

		m_TotalExp = m_Item.m_lExp; // 현재 아이템 경험치
		CheckItemExp();
	}

	/// <summary>
	/// Keeps the previous item in m_ExItem, then reads the current one back from inventory by its
	/// position and general id; if that lookup returns null, m_Item becomes null and the method
	/// stops, leaving m_TotalExp and the chosen materials as they were.
	/// </summary>
	public void InfoReNew()
	{
		// 강화전에 Exp전 아이템정보
		m_ExItem = m_Item;

		// 강화후에 아이템 정보
		m_Item = Common_Item.GetItem(m_Item.m_byPosType, m_Item.m_shPosItem, m_Item.m_lGeneralID);
		if (m_Item == null) return;

		// Chosen materials are cleared, but nothing here redraws the slot highlights.
		m_TotalExp = m_Item.m_lExp; // 강화후 아이템 경험치
		m_CombineItemList.Clear();
	}

	/// <summary>
	/// Reads m_Item, so SetItem or InfoReNew has to run first.
	/// </summary>
	public void SetInfo()
	{
        // Shows the count of item 600041, the same count Request_ItemUpgrade checks the material
        // cost against.
        m_La_UserSilver.text = Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum(600041));

		m_La_ItemName.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Item.m_lUnique);
		m_DT_ItemImg.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_Item.m_lUnique);

		for (int i = 0; i < MAX_LIST_COUNT; i++)
		{
			if (i < m_Item.m_shRank)
			{
				m_DT_Grade[i].spriteName = "Win_I_Star";
			}
			else
			{
				m_DT_Grade[i].spriteName = "Win_I_StarBG";
			}
		}

		// At max level the material list is hidden, both buttons are disabled and the gauge is
		// pinned full, so no material can be chosen.
		if (m_Item.m_nLevel == Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique))
		{
			m_La_ItemNotify.gameObject.SetActive(true);
			m_BT_AutoSelect.isEnabled = false;
			m_BT_Upgrade.isEnabled = false;
			m_NLB_MaterialSlot.gameObject.SetActive(false);

			m_PB_ExpGauge.value = 1f;
			m_La_ExpNum.text = NrTSingleton<TableText>.Instance.GetTextByInterface("994");
		}
		else
		{
			m_PB_ExpGauge.value = Common_Item.GetItemExpProgressBarValue(m_Item);
			// Gauge value 0.456 formats as "46" before it is put into text id 176.
			string progressText = string.Format("{0:0}", m_PB_ExpGauge.value * 100f);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref progressText, new string[3]{NrTSingleton<TableText>.Instance.GetTextByInterface("176"), "winrate", progressText});
			if (m_PB_ExpGauge.value * 100 >= 0)
				m_La_ExpNum.text = progressText;

			// The tutorial flag decides whether the slot list shows the fixed tutorial items or
			// real inventory items.
			if (DummyItemUpgrade.IsActive == true)
			{
				SetImageViewDummy();
			}
			else
			{
				SetImageViewInfo();
			}
		}

		string txt = string.Empty;
		// Both level labels start at the current level; UpdateItemInfo later replaces
		// m_La_LevelText_1 with the projected level.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref txt, new string[3] { NrTSingleton<TableText>.Instance.GetTextByInterface("155"), "GLV", m_Item.m_nLevel.ToString() });
		m_La_LevelText_0.text   = txt;
		m_La_LevelText_1.text   = txt;

		string levelText = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref levelText, new string[3] { NrTSingleton<TableText>.Instance.GetTextByInterface("993"), "Level", Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique).ToString() });
		m_La_LevelText_1_C.text = levelText;

		// 비용 에 대한 정보
		long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
		m_ItemRank = Item_Rank_Manager.Get_Instance().Get_QualityLevelData(qualitylevel, m_Item.m_nLevel);

		// Without rank data for this quality and level, the cost icon keeps its earlier sprite and
		// the cost text is not reset.
		if (m_ItemRank == null)
		{
			return;
		}

		// The atlas is looked up by sprite name, so a unique with no mapping gives an empty name.
		m_DT_CostIcn.spriteName = GetCostIcnImage(m_ItemRank.m_Cost_ItemUnique);
		m_DT_CostIcn.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(m_DT_CostIcn.spriteName);
		m_La_CostNum.text = "0";
	}

	// 아이템 강화 하단 Slot에 사용될 Item의 이미지 셋팅
	void SetImageViewInfo()
	{
		m_NLB_MaterialSlot.Clear();
		m_ItemList.Clear();

        // The same position type 2 is given to the tutorial items in SetImageViewDummy.
        Plugin_Item.GameItem[] Items = Common_Item.GetItems((byte)2, true);

		// 아이템 소트
		Item_Sort(ref Items);

		for (int i = 0; i < Items.Length; i++)
		{
			// The target item itself and items that Is_UpGrade rejects never enter the list, so
			// neither pick path ever sees them.
			if (m_Item.m_lID == Items[i].m_lID)
			{
				continue;
			}

			if (Item_Total_Manager.Get_Instance().Is_UpGrade(Items[i].m_lUnique) == false)
			{
				continue;
			}

			m_ItemList.Add(Items[i]);
		}

		// Rows are Count / 5 + 1, so 7 items give 2 rows and 10 items give 3 rows, where the third
		// has no visible slots.
		int maxRow = m_ItemList.Count / MAX_LIST_COUNT + 1;
		for (int i = 0; i < maxRow; i++)
		{
			m_NLB_MaterialSlot.AddItem(i);
		}

		m_NLB_MaterialSlot.Repostiion();
	}

	// 아이템 강화 하단 Slot에 사용될 Item의 이미지 셋팅
	void SetImageViewDummy()
	{
		m_NLB_MaterialSlot.Clear();
		m_ItemList.Clear();

		// Dummy Data로 대체
		for (int i = 0; i < m_ItemUpgerdeUnique.Length; i++)
		{
			Plugin_Item.GameItem item = new Plugin_Item.GameItem();
			item.m_lUnique = m_ItemUpgerdeUnique[i];
			item.m_shRank = 1;
			item.m_nLevel = 1;
			item.m_byPosType = 2;
			item.m_shPosItem = (short)i;
			item.m_lID = i;

			m_ItemList.Add(item);
		}


		// One row is added per item, while SetItemInfo packs five items per row, so with four
		// items row 0 shows all of them and rows 1 to 3 show no slots.
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			m_NLB_MaterialSlot.AddItem(i);
		}

		m_NLB_MaterialSlot.Repostiion();
	}

	/// <summary>
	/// Maps a cost item unique to its small icon sprite; any other unique gives an empty name.
	/// </summary>
	private string GetCostIcnImage(long itemUnique)
	{
		switch(itemUnique)
		{
			case 600001:
				return "Win_I_RiceS";
			case 600011:
				return "Win_I_WoodS";
			case 600021:
				return "Win_I_CopperS";
			case 600031:
				return "Win_I_IronS";
			case 700001:
				return "Win_I_GoldS";
			case 600041:
				return "Win_I_SilverS";
		}

		return string.Empty;
	}

	/// <summary>
	/// Only rows that currently exist in the loop manager are updated; rows created later get their
	/// highlight from SetItemInfo.
	/// </summary>
	void SetSelectedImage()
	{
		List<LoopBaseItem> itemScripts = m_NLB_MaterialSlot.loopManager.itemScripts;

		for (int i = 0; i < itemScripts.Count; i++)
		{
			LoopBaseItem rowItem = itemScripts[i];
			int index = rowItem.index;

			for (int j = 0; j < MAX_LIST_COUNT; j++)
			{
				UISprite Icon = rowItem.Get<UISprite>("DT_Select", j);
				UITextButton Button = rowItem.Get<UITextButton>("BT_Select", j);

				// A slot missing either control is skipped, leaving its icon unchanged.
				if (Icon != null && Button != null)
				{
					Plugin_Item.GameItem _item = Button.data as Plugin_Item.GameItem;
					bool isSelect = false;
					
					if (_item != null)
					{
						for (int k = 0; k < m_CombineItemList.Count; k++ )
						{
							if (_item.m_lID == m_CombineItemList[k].m_lID)
							{
								isSelect = true;
								break;
							}
						}
					}

					Icon.gameObject.SetActive(isSelect);
				}
			}
		}

		// Ends by recomputing the cost and gauge for the new material list.
		UpdateItemInfo();
	}

	/// <summary>
	/// Derives the cost and the projected level and gauge from m_CombineItemList and m_TotalExp,
	/// without changing either of them.
	/// </summary>
	void UpdateItemInfo()
	{
		m_UseSilverNum = 0;

		for (int i = 0; i < m_CombineItemList.Count; i++)
		{
			// 비용 계산
			long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_CombineItemList[i].m_lUnique);
			Item_Rank rank = Item_Rank_Manager.Get_Instance().Get_QualityLevelData(qualitylevel, m_CombineItemList[i].m_nLevel);
			if (rank == null)
			{
				// Materials without rank data add nothing to the cost.
				continue;
			}

			m_UseSilverNum += rank.m_ItemNum;
		}

		m_La_CostNum.text = m_UseSilverNum.ToString();

		long qLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
		long itemMaxlvExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qLevel, m_Item.m_shRank, Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique));
		
		long itemNeedExp = 0;

		int level = 0;
		// Once the total reaches the experience needed for max level, the projection shows max
		// level.
		if (m_TotalExp >= itemMaxlvExp)
		{
			level = Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique);
			itemNeedExp = 0;
		}
		else
		{
			// Otherwise the projected level comes from the experience table, and the floor of the
			// current level band stays 0 when that level is 1.
			level = NrTSingleton<Item_Exp_Manager>.Instance.Get_ItemLevelForExp(qLevel, m_Item.m_shRank, m_TotalExp);

			if (level > 1)
			{
				itemNeedExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qLevel, m_Item.m_shRank, level);
			}
		}

		string txt = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref txt, new string[3]{NrTSingleton<TableText>.Instance.GetTextByInterface("155"), "GLV", level.ToString()});
		m_La_LevelText_1.text = txt;

		long nextAddExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qLevel, m_Item.m_shRank, level + 1);
		// The gauge shows progress inside the current level band: total 250, band start 200 and
		// next level at 300 give (250-200)/(300-200) = 0.5, and the result is capped at 1.
		m_PB_ExpGauge.value = Math.Min(1.0f, (m_TotalExp - itemNeedExp) / (float)(nextAddExp - itemNeedExp));

		if (m_PB_ExpGauge.value != 1f)
		{
            string progressText = string.Format("{0:0}", m_PB_ExpGauge.value * 100f);
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref progressText, new string[3] { NrTSingleton<TableText>.Instance.GetTextByInterface("176"), "winrate", progressText });
            if (m_PB_ExpGauge.value * 100 >= 0)
                m_La_ExpNum.text = progressText;

		}
		else
		{
			m_La_ExpNum.text = NrTSingleton<TableText>.Instance.GetTextByInterface("994");
		}
	}

	/// <summary>
	/// Rebuilds the total from scratch: the target's own experience plus each material's stored
	/// experience and its table experience for level 1.
	/// </summary>
	void CalTotalExp()
	{
		m_TotalExp = m_Item.m_lExp; // 현재 아이템 경험치
		for (int i = 0; i < m_CombineItemList.Count; i++)
		{
			long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_CombineItemList[i].m_lUnique);
			m_TotalExp += m_CombineItemList[i].m_lExp + NrTSingleton<Item_Exp_Manager>.Instance.Get_ItemExp(qualitylevel, m_CombineItemList[i].m_shRank,1);
		}
	}

	/// <summary>
	/// Needs m_ExItem and the new m_TotalExp from InfoReNew, and uses the gauge value already on
	/// screen as the end point of the last segment.
	/// </summary>
	public void SetProgressbar()
	{
		long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_ExItem.m_lUnique);

		if (Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique) == m_Item.m_nLevel)
		{
			m_AddLevel = m_Item.m_nLevel - m_ExItem.m_nLevel;
			// At max level, a gain of exactly one level is counted as zero added levels, which
			// plays a single segment.
			if (m_Item.m_nLevel - 1 == m_ExItem.m_nLevel)
			{
				m_AddLevel = 0;
			}
		}
		else
		{
			m_AddLevel = NrTSingleton<Item_Exp_Manager>.Instance.Get_ItemLevelForExp(qualitylevel, m_ExItem.m_shRank, m_TotalExp) - m_ExItem.m_nLevel;
		}

		// Splits barSec over the segments: with barSec 1, m_AddLevel 2 and a start fraction of
		// 0.4, the segments last 0.2, 0.333 and 0.467 seconds, totaling 1.
		float Insec = barSec / (m_AddLevel + 1);
		for (int i = 0; i < m_AddLevel + 1; i++)
		{
			ItemExp exp 	= new ItemExp();
			exp.expFrom 	= 0;
			exp.expto 	= 1;
			exp.speed 	= Insec;
			if (i == 0)
			{
				exp.expFrom = Common_Item.GetItemExpProgressBarValue(m_ExItem);
				// The first segment starts at the old progress and is shortened in proportion to
				// the part of the bar it still has to cover.
				exp.speed 	= Insec * (1f - exp.expFrom);
			}
			if (i == m_AddLevel)
			{
				exp.expto 	= m_PB_ExpGauge.value;
				if (m_AddLevel != 0)
				{
					// The last segment gets the time that the shortened first segment saved, so
					// the whole animation stays at barSec.
					exp.speed   = Insec + (Insec - m_ExpList[0].speed);
				}
			}
			if (m_AddLevel == 0)
			{
				// With no added levels, a single segment uses the whole barSec.
				exp.speed = barSec;
			}
			m_ExpList.Add(exp);
		}

		// The list is not cleared here; Request_ItemUpgrade empties it and resets m_ExpIndex, so
		// the tween plays entries from the current m_ExpIndex.
		LTDescr t = LeanTween.value(base.container.formUI, ExpChange, m_ExpList[m_ExpIndex].expFrom,
                m_ExpList[m_ExpIndex].expto, m_ExpList[m_ExpIndex].speed);
        t.onComplete = RefreshProgressBar;

		// Below max level with no level gained, a system message with notify text 775 and the item
		// name is shown.
		if (m_AddLevel == 0 && Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique) != m_Item.m_nLevel)
		{
			string msg = string.Empty;
			Plugin_Item.GameItem item = m_Item;
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref msg, new string[3]{NrTSingleton<TableText>.Instance.GetTextByNotify("775"), "ItemName", Item_Total_Manager.Get_Instance().GetItemNameByItemID(item.m_lUnique)});
			Main_UI_SystemMessage.ADDMessage(msg);
		}
	}

	/// <summary>
	/// Runs as each segment's completion callback; it returns while any tween on the form is still
	/// running, then starts the next segment.
	/// </summary>
	public void RefreshProgressBar()
	{
		if (LeanTween.isTweening(base.container.formUI))
		{
			return;
		}

		if (m_ExpIndex != m_AddLevel)
		{
			m_ExpIndex++;
            LTDescr t = LeanTween.value(base.container.formUI, ExpChange, m_ExpList[m_ExpIndex].expFrom,
                m_ExpList[m_ExpIndex].expto, m_ExpList[m_ExpIndex].speed);
            t.onComplete = RefreshProgressBar;
		}
		else
		{
			// The result dialog opens after the last segment only when levels were gained or the
			// item reached max level.
			if (m_AddLevel > 0)
			{
                Item_Upgrade_Result_Dlg l_up = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Item_Upgrade_Result_Dlg>(G_ID.ITEM_UPGRADE_RESULT_DLG);
				if (l_up != null)
				{
					l_up.SetInfo(m_Item, m_ExItem);
				}
			}
			else if (Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique) == m_Item.m_nLevel)
			{
				m_La_ExpNum.text = NrTSingleton<TableText>.Instance.GetTextByInterface("994");
                Item_Upgrade_Result_Dlg l_up = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Item_Upgrade_Result_Dlg>(G_ID.ITEM_UPGRADE_RESULT_DLG);
				if (l_up != null)
				{
					l_up.SetInfo(m_Item, m_ExItem);
				}
			}
		}
	}

	/// <summary>
	/// Tween step callback: writes the percentage text and moves the gauge, so 0.5 shows "50".
	/// </summary>
	void ExpChange(float now)
	{
		// 남은 경험치 
		string progressText = string.Format("{0:0}", now * 100f);
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref progressText, 
			new string[3] { NrTSingleton<TableText>.Instance.GetTextByInterface("176"), "winrate", progressText});
		if (now*100 >= 0)
			m_La_ExpNum.text = progressText;
		m_PB_ExpGauge.value = now;
	}

	#region Button

	/// <summary>
	/// Toggles the selection icon of the visible slot whose item has the same m_lID: it returns
	/// true when the icon was on, which means deselect, and false when it switched the icon on or
	/// found no visible slot.
	/// </summary>
	bool Is_Select_Image(Plugin_Item.GameItem l_item)
	{
		List<LoopBaseItem> itemScripts = m_NLB_MaterialSlot.loopManager.itemScripts;

		for (int i = 0; i < itemScripts.Count; i++)
		{
			LoopBaseItem rowItem = itemScripts[i];
			int index = rowItem.index;

			for (int j = 0; j < MAX_LIST_COUNT; j++)
			{
				UISprite icon    = rowItem.Get<UISprite>("DT_Select", j);
				UITextButton btn = rowItem.Get<UITextButton>("BT_Select", j);

				if (icon != null && btn != null)
				{
					Plugin_Item.GameItem _item = btn.data as Plugin_Item.GameItem;

					if (_item != null)
					{
						if (_item.m_lID == l_item.m_lID)
						{
							if (icon.gameObject.activeSelf == true)
							{
								icon.gameObject.SetActive(false);
								return true;
							}
							else
							{
								icon.gameObject.SetActive(true);
								m_SelectTexture = icon;
								return false;
							}
						}
					}
				}
			}
		}
		return false;
	}

	// 자동 선택 버튼
	void OnClickItemAutoSelect(UITextButton obj)
	{

		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		// 1. 강화재료 리스트 초기화
		m_CombineItemList.Clear();
		// The total is restarted from the target's own experience, so earlier picks are dropped.
		m_TotalExp = 0;

		// 2. 현재 아이템 강화수치 가져오기
		m_TotalExp = m_Item.m_lExp;

		// 강화에 필요한 경험치
		long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
		// The goal is the experience needed for max level, not for the next level.
		long itemNeedExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualitylevel, m_Item.m_shRank,
			Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique));

		// 강화아이템 리스트 개수 만큼 돈다.
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			// 강화아이템 리스트 최대 15개
			if (m_CombineItemList.Count >= 15)
			{
				break;
			}

			// 증가된 경험치 합이 강화에 필요한 경험치 합과 같으면 빠져나감
			if (m_TotalExp == itemNeedExp)
			{
				break;
			}

			// 현재 강화하고자 하는 아이템이면 넘어감
			if (m_ItemList[i].m_lID == m_Item.m_lID)
			{
				continue;
			}

			// 현재 강화하고자 하는 아이템의 등급보다 높은 아이템이면 넘어감 
			if (m_ItemList[i].m_shRank > m_Item.m_shRank)
			{
				continue;
			}

			// 강화재료로 사용할 수 있는 아이템이 아니면 넘어감
			if (Item_Total_Manager.Get_Instance().Is_UpGrade(m_ItemList[i].m_lUnique) == false)
			{
				continue;
			}

			// 총 경험치 갱신
			long materialQualityLevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_ItemList[i].m_lUnique);
			// Adds a material the same way CalTotalExp does, so this running total matches a later
			// recomputation.
			long addExp = m_ItemList[i].m_lExp + NrTSingleton<Item_Exp_Manager>.Instance.Get_ItemExp(materialQualityLevel, m_ItemList[i].m_shRank, 1);
			m_TotalExp += addExp;

			if (m_TotalExp > itemNeedExp)
			{
				// Allows overshoot up to a tenth of the goal: with a goal of 1000, a running total
				// of 950 plus 120 gives 1070 and is kept, while 950 plus 200 gives 1150, so that
				// material is dropped and notify text 800 is shown.
				if (m_TotalExp > (itemNeedExp + itemNeedExp / 10))
				{
					// 현재 아이템 강화수치에 추가하는 것 취소 + 강화 가능이라는 메시지 팝업
					m_TotalExp -= addExp;
                    DLG_Notify_Message_mobile l_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG);
					if (l_dlg != null)
					{
						l_dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, NrTSingleton<TableText>.Instance.GetTextByNotify("800"));
					}
					break;
				}
				else
				{
					m_CombineItemList.Add(m_ItemList[i]);
					break;
				}
			}
			else
			{
				m_CombineItemList.Add(m_ItemList[i]);
			}
		}

		// The upgrade button is only enabled here, never disabled, even when no material was
		// picked.
		if (m_CombineItemList.Count > 0)
		{
			m_BT_Upgrade.isEnabled = true;
		}

		// 3. 전체 아이템 리스트 중 아이템 선택 이미지 추가
		SetSelectedImage();

		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_UPGRADE_DLG, "BT_AutoSelect", null);
	}

	/// <summary>
	/// Opens the tooltip for the slot's item only when the tooltip form is not already open.
	/// </summary>
	void OnLongTapEquip(UITextButton obj)
	{
		// 아이템 정보 UI 열기
		if (false == NrTSingleton<FormsManager>.Instance.IsOpenedOnceForm(G_ID.INVENTORY_TOOLTIP_DLG))
		{
            Inventory_Tooltip_Dlg l_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG);
			if (l_dlg != null)
			{
				Plugin_Item.GameItem item = obj.data as Plugin_Item.GameItem;
				l_dlg.SetItemInfo(item, false);
			}
		}
	}

	// 강화 아이템
	void On_Click_Item(UITextButton obj)
	{
		TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		Plugin_Item.GameItem l_item = obj.data as Plugin_Item.GameItem;
		if (l_item == null)
		{
			return;
		}

		if (l_item != null)
		{
			// Is_Select_Image has already toggled the icon, so this branch only updates the list
			// to match.
			if (Is_Select_Image(l_item) == true)
			{
				m_CombineItemList.Remove(l_item);
			}
			else
			{
				// 재료는 최대 15개까지 사용 가능
				if (m_CombineItemList.Count >= 15)
				{
					TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "FAIL_COMMON", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
					Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("777"), SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
					return;
				}

				// 강화재료는 더이상 추가 불가능
				long qualitylevel = Item_Total_Manager.Get_Instance().GetItemQualityLevel(m_Item.m_lUnique);
				long itemNeedExp = NrTSingleton<Item_Exp_Manager>.Instance.GetItemNeedExp(qualitylevel, m_Item.m_shRank,
					Item_Total_Manager.Get_Instance().GetItemMaxLevel(m_Item.m_lUnique));
				// A new pick is refused once the total already covers the experience needed for
				// max level.
				if (itemNeedExp <= m_TotalExp)
				{
					Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("798"), SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
					return;
				}
				if (m_SelectTexture != null)
				{
					m_SelectTexture.gameObject.SetActive(true);
				}

				m_CombineItemList.Add(l_item);
			}

			if (m_CombineItemList.Count > 0)
			{
				m_BT_Upgrade.isEnabled = true;
			}
			else
			{
				m_BT_Upgrade.isEnabled = false;
			}

			// The total and the display are recomputed after every pick or removal.
			CalTotalExp();
			UpdateItemInfo();
			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_UPGRADE_DLG, "BT_Select0", null);
		}
	}

	// 강화 버튼
	void On_Click_ItemUpgrade(UITextButton obj)
	{
		// Does nothing without materials; otherwise it asks for confirmation and sends nothing
		// until the box calls Request_ItemUpgrade.
		if(m_CombineItemList.Count == 0)
		{
			return;
		}

		MsgBoxUI l_cMessageBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG);
		if (null != l_cMessageBoxUI)
		{
			string titleStr = NrTSingleton<TableText>.Instance.GetTextByInterface("875");
			string messageStr = string.Empty;

			// 경험치가 높은 재료를 사용하셨나요?
			if (MaterialItemGradeCheck())
			{
				messageStr = NrTSingleton<TableText>.Instance.GetTextByMessageBox("629");
			}
			else
			{
				messageStr = NrTSingleton<TableText>.Instance.GetTextByMessageBox("627");
			}

			l_cMessageBoxUI.SetMsg(
				new Action<MsgBoxUI, object>(Request_ItemUpgrade), null,
				null, null,
				titleStr, messageStr, string.Empty, eMsgType.MB_OK_CANCEL);
			l_cMessageBoxUI.Open<MsgBoxUI>();

			NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.ITEM_UPGRADE_DLG, "BT_Upgrade", null);
		}
	}

	/// <summary>
	/// Runs as the confirm callback of the message box.
	/// </summary>
	void Request_ItemUpgrade(MsgBoxUI a_cthis, object a_oObject)
	{
		if (DummyItemUpgrade.IsActive == true)
		{
			TutorialItemUpgrade();

			return;
		}
		
		// 강화재료용 실버가 모자를 경우 메시지 처리
		if (m_UseSilverNum > Common_Item.GetItemNum(600041))
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("133"), SYSTEM_MESSAGE_TYPE.QUEST_MESSAGE);
			return;
		}

		// Inventory refresh is locked before the level-up request is sent.
		InvenRefreshLock.Lock();

		// 강화 요청
		PROTOCOL.GS_ITEM_LEVELUP_REQ m_sPacketData = new PROTOCOL.GS_ITEM_LEVELUP_REQ();
		m_sPacketData.m_UseItemNum = m_CombineItemList.Count;
		m_sPacketData.m_LevelUpItem.Set_Item(m_Item);
		// The packet always has 15 material slots; slots past m_UseItemNum are left as they are.
		for (int i = 0; i < 15; i++)
		{
			if (i < m_CombineItemList.Count)
			{
				m_sPacketData.m_UseItem[i].Set_Item(m_CombineItemList[i]);
			}
		}
		PROTOCOL.SendPacket.GetInstance().SendObject(ePACKET_ID.GS_ITEM_LEVELUP_REQ, m_sPacketData);

		// Resets the animation state so that SetProgressbar builds the segments for this
		// enhancement from index 0.
		m_ExpList.Clear();
		m_ExpIndex = 0;
	}

	/// <summary>
	/// Skips the server: it clears the slot list, builds a new m_ExItem and writes fixed buff
	/// uniques into option 0 of both items before passing them to the result dialog.
	/// </summary>
	void TutorialItemUpgrade()
	{
		m_NLB_MaterialSlot.Clear();

        Item_Upgrade_Result_Dlg l_up = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Item_Upgrade_Result_Dlg>(G_ID.ITEM_UPGRADE_RESULT_DLG);
		if (l_up != null)
		{
			m_ExItem = new Plugin_Item.GameItem();
			m_ExItem.m_Option[0].m_BuffUnique = 7000;
			m_Item.m_Option[0].m_BuffUnique = 7001;
			l_up.SetInfo(m_Item, m_ExItem);
		}
	}

	#endregion Button

	/// <summary>
	/// True when any chosen material has rank 3 or more; an empty list gives false.
	/// </summary>
	bool MaterialItemGradeCheck()
	{
		for (int i = 0; i < m_CombineItemList.Count; i++)
		{
			if (m_CombineItemList[i].m_shRank >= 3)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sorts the array in place; a null array is left as it is.
	/// </summary>
	void Item_Sort(ref Plugin_Item.GameItem[] itemList)
	{
		// 장착한 아이템 또는 아이템이 없는 경우
		if (itemList == null)
		{
			return;
		}

		// 강화가 가능한 아이템
		Array.Sort(itemList, (Plugin_Item.GameItem item_1, Plugin_Item.GameItem item_2) =>
		{
			return Item_SortingUpgrade(item_1, item_2);
		});
	}

	/// <summary>
	/// Orders by table rank and then by experience, both ascending; equal rank and equal experience
	/// compare as 0.
	/// </summary>
	int Item_SortingUpgrade(Plugin_Item.GameItem compareItem0, Plugin_Item.GameItem compareItem1)
	{
		int itemRank0 = Item_Total_Manager.Get_Instance().Get_Rank(compareItem0.m_lUnique);
		int itemRank1 = Item_Total_Manager.Get_Instance().Get_Rank(compareItem1.m_lUnique);

		// 등급순으로 정렬
		if (itemRank0 > itemRank1)
		{
			return 1;
		}
		else if (itemRank0 < itemRank1)
		{
			return -1;
		}
		else
		{
			if (itemRank0 == itemRank1)
			{
				// 경험치순으로 정렬
				if (compareItem0.m_lExp > compareItem1.m_lExp)
					return 1;
				else if (compareItem0.m_lExp < compareItem1.m_lExp)
					return -1;
			}
		}
		return 0;
	}
}
