/*
 * Shows one page of up to two item entries, each with icon, name and count, description and a
 * status title, and lets the player pick a slot to receive it or ask for a refund. The page
 * buttons and refresh send a list request for the current page and clear the slots; SetData fills
 * the entry array in order, I32TotalCount holds the total, and ShowList draws slots, page label
 * and title. Receive and refund each go through an OK/Cancel box whose OK callback sends a request
 * built from the selected slot's order and product numbers. DeleteItem blanks a slot's data by
 * those same numbers.
 */
using Protocol;
using Protocol.Plugin.Define;
using PROTOCOL.GAME;
using PROTOCOL;
using UnityEngine;
using UnityForms;

public class CashItemContents
{
	public UnityForms.Label m_lbTitle = null;					///< 상품 타이틀
	public UnityForms.DrawTexture m_dtItem = null;				///< 상품 아이템 아이콘
	public UnityForms.DrawTexture m_dtItemFrame = null;			///< 아이콘 프레임
	public UnityForms.Label m_lbItemName = null;				///< 아이템 이름
	public UnityForms.Label m_lbItemExplain = null;				///< 아이템 설명
	public UnityForms.Button m_btSlot = null;					///< 슬롯 버튼
	public UnityForms.DrawTexture m_dtSelected = null;			///< 슬롯 버튼 배경이미지
	public UnityForms.DrawTexture m_SelectSlot = null;			///< 슬롯 선택 표시
}

public class Dlg_CashReceiveItem : EzForm {
/// <summary>
/// Slots per page; also the size of both slot arrays and the divisor of the page count.
/// </summary>
private const int MAX_CONTENTS = 2;


	/// 리스트 슬롯
	CashItemContents[] m_CachItemContent = null; 
	
	/// 리스트 페이지
	private UnityForms.Box box_PageView = null;
	
	/// 리스트 이전 페이지
	private UnityForms.Button m_btPre = null;
	
	/// 리스트 다음 페이지
	private UnityForms.Button m_btNext = null;
	
	private UnityForms.Button m_btRecieve = null;
	
	private UnityForms.Button m_btCancel = null;
	
	private UnityForms.Button m_Button_refresh = null;
	
	private UnityForms.Label m_Label_title_C = null;
	
	/// <summary>
	/// Write cursor for SetData; it wraps to 0 after the last slot.
	/// </summary>
	private int m_i32ItemCount = 0;
	
	/// <summary>
	/// Total item count across all pages; drives the page label and the title text.
	/// </summary>
	private int m_i32TotalCount = 0;
	
	/// <summary>
	/// Index of the selected slot, 0 until a slot button is clicked.
	/// </summary>
	private int m_i32Selslot = 0;
	
	/// <summary>
	/// 1-based page number sent with every list request.
	/// </summary>
	private int m_i32CurPage = 1;
	
	private CASH_ITEM_MATCH_INFO_CLIENT[] m_itemInfo = new CASH_ITEM_MATCH_INFO_CLIENT[MAX_CONTENTS];

	public int I32TotalCount
	{
		get {return m_i32TotalCount;}
		set {m_i32TotalCount = value;}
	}
	
	
	public override void InitializeComponent ()
	{
		UIBaseFileManager kFileManager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm kForm = this;
		kFileManager.LoadFileAll(eUIOsType.UIOS_MOBILE, ref kForm, "Item_Box/DLG_recieveItem_mobile", G_ID.DLG_OPTION_RELEASE, false);
		Draggable = false;
		SetScreenCenter();
		ShowBlackBG();	
		ChangeSceneDestory = false;
		
	}
	
	public override void SetComponent ()
	{
		m_CachItemContent = new CashItemContents[MAX_CONTENTS];
		// 아이템 컨테이너 생성 
		for(int i = 0; i < MAX_CONTENTS; ++i)
		{
			// Control names wrap the 1-based slot number around a base name, so slot index 0 looks
			// up names such as 1Label_slottitle1.
			int slot = i + 1;
			m_CachItemContent[i] = new CashItemContents();
			
			// 슬롯 타이틀
			m_CachItemContent[i].m_lbTitle = GetControl(slot.ToString() + "Label_slottitle" + slot.ToString()) as UnityForms.Label;
			
			// 아이템 프레임
			m_CachItemContent[i].m_dtItemFrame = GetControl(slot.ToString() + "DrawTexture_itemframe" + slot.ToString()) as UnityForms.DrawTexture;
			m_CachItemContent[i].m_dtItemFrame.SetAlpha(0.4f);
			
			// 아이템 아이콘
			m_CachItemContent[i].m_dtItem = GetControl(slot.ToString() + "DrawTexture_item" + slot.ToString()) as UnityForms.DrawTexture;
			
			// 아이템 이름
			m_CachItemContent[i].m_lbItemName = GetControl(slot.ToString() + "Label_itemname" + slot.ToString()) as UnityForms.Label;
			
			// 아이템 설명
			m_CachItemContent[i].m_lbItemExplain = GetControl(slot.ToString() + "Label_itemInfo" + slot.ToString()) as UnityForms.Label;
			
			// 슬롯 버튼
			m_CachItemContent[i].m_btSlot = GetControl(slot.ToString() + "Button_slot" + slot.ToString()) as UnityForms.Button;
			m_CachItemContent[i].m_dtSelected = GetControl(slot.ToString() + "DrawTexture_slottitleBG" + slot.ToString()) as UnityForms.DrawTexture;
			m_CachItemContent[i].m_dtSelected.SetTexture("Win_T_SubTitleA");
			m_CachItemContent[i].m_btSlot.AddValueChangedDelegate(new EZValueChangedDelegate(this.dtClick_Slot));	
			// dtClick_Slot reads this index back to know which slot was pressed.
			m_CachItemContent[i].m_btSlot.Data = i;
			// 슬롯 선택 표시
			m_CachItemContent[i].m_SelectSlot = GetControl(slot.ToString() + "DrawTexture_select" + slot.ToString()) as UnityForms.DrawTexture;
			m_CachItemContent[i].m_SelectSlot.SetTexture("Win_T_ItemSelected");
			m_CachItemContent[i].m_SelectSlot.Visible = false;
		}
		
		// 캐시타이틀
		m_Label_title_C = GetControl("Label_title_C") as UnityForms.Label;
		
		// 수령 버튼
		m_btRecieve = GetControl("Button_ok") as UnityForms.Button;
		m_btRecieve.AddValueChangedDelegate(new EZValueChangedDelegate(this.dtClick_Receive));
		
		// 페이지카운트
		box_PageView = GetControl("Box_page") as UnityForms.Box;
		
		//보관함 페이지 --
		m_btPre = GetControl("Button_arrowL") as UnityForms.Button;
		m_btPre.Click += BtnClick_Prev;
		
		//보관함 페이지 ++
		m_btNext = GetControl("Button_arrowR") as UnityForms.Button;
		m_btNext.Click += BtnClick_Next;
		
		// 새로고침
		m_Button_refresh = GetControl("Button_refresh") as UnityForms.Button;
		m_Button_refresh.Click += BtnClick_refresh;
		
		// 캐시 아이템 초기화
		for(int i=0; i<MAX_CONTENTS; ++i)
		{
			// ClearItem and DeleteItem dereference every entry without a null check, so each one
			// must exist before either runs.
			m_itemInfo[i] = new CASH_ITEM_MATCH_INFO_CLIENT();
			m_itemInfo[i].m_i32ItemNum = 0;
			m_itemInfo[i].m_i32OrderNum = 0;
			m_itemInfo[i].m_i32ProductNumber = 0;
			TKString.StringChar(string.Empty, ref m_itemInfo[i].m_szItemName);
			TKString.StringChar(string.Empty, ref m_itemInfo[i].m_IconPath);
			TKString.StringChar(string.Empty, ref m_itemInfo[i].m_IconPathMobile);
		}
	}
	
	/// 슬롯 데이터 설정
	public void SetData(CASH_ITEM_MATCH_INFO_CLIENT kItemInfo)
	{
		// Stores the entry at the cursor and advances it; on reaching MAX_CONTENTS the cursor
		// wraps to 0. Example: the first two calls fill slots 0 and 1, and a third call overwrites
		// slot 0.
		if(m_i32ItemCount >= 0 && m_i32ItemCount < MAX_CONTENTS)
		{
			m_itemInfo[ m_i32ItemCount ] = kItemInfo;
			m_i32ItemCount++;
		}
		
		if(m_i32ItemCount >= MAX_CONTENTS)
			m_i32ItemCount = 0;
	}
	
	
	// 리스트 보여주기
	public void ShowList()
	{
		// Every slot is blanked first and refilled only when its product number is above 0, so
		// entries zeroed by ClearItem or DeleteItem show empty.
		for(int i=0; i<MAX_CONTENTS; ++i)
		{
			m_CachItemContent[i].m_dtItem.SetTexture(string.Empty);
			m_CachItemContent[i].m_SelectSlot.Visible = false;
			m_CachItemContent[i].m_lbItemName.SetText(string.Empty);
			m_CachItemContent[i].m_lbItemExplain.SetText(string.Empty);
			m_CachItemContent[i].m_lbTitle.SetText(string.Empty);
			
			if(m_itemInfo[i] != null && m_itemInfo[i].m_i32ProductNumber > 0)
			{
				string strName = TKString.NEWString(m_itemInfo[i].m_szItemName);
				m_CachItemContent[i].m_dtItem.BaseInfoLoderImage =  
					GetTexture(TKString.NEWString(m_itemInfo[i].m_IconPath), TKString.NEWString(m_itemInfo[i].m_IconPathMobile), m_itemInfo[i].m_IconIndex, m_itemInfo[i].m_IconIndex_Mobile);
				
				// 아이템 별 x n개 정보 입력
				string strDate = string.Empty;
				string strText = string.Empty;
				// Example: an item named Name with count 3 shows as Name X 3.
				strDate = string.Format("{0} X {1}", strName, m_itemInfo[i].m_i32ItemNum); 
				strText = NrTSingleton<TableText>.Instance.GetText("Item_Mall", m_itemInfo[i].m_i32ProductID.ToString());
				
				m_CachItemContent[i].m_lbItemName.SetText(strDate);
				m_CachItemContent[i].m_lbItemExplain.SetText(strText);
				
				// 라엘주사위
				if(m_itemInfo[i].m_i32ProductID == 13 ||
				   m_itemInfo[i].m_i32ProductID == 14 ||
				   m_itemInfo[i].m_i32ProductID == 15 ||
				   m_itemInfo[i].m_i32ProductID == 16 ||
				   m_itemInfo[i].m_i32ProductID == 17 ||
				   m_itemInfo[i].m_i32ProductID == 18)
				{
					// Product IDs 13 to 18 take this title even for gifts; otherwise the gift flag
					// 1 picks the next title and any other entry the last one.
					m_CachItemContent[i].m_lbTitle.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2769");		///< 라엘 주사위 배송 중..
				}
				else if(m_itemInfo[i].m_IsPresent == 1)		// 선물
				{
					m_CachItemContent[i].m_lbTitle.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2700");	///< 선물을 받았습니다.
				}
				else
				{
					m_CachItemContent[i].m_lbTitle.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "2676");	///< 배송중입니다.
				}
				
			}	
		}
		// 페이지(개수 1개) / 나머지페이지 1개
		short i16CurrentCount = (short)(m_i32TotalCount / MAX_CONTENTS);
		// The page count is the total divided by the slot count, rounded up, with at least 1.
		// Example: 5 items give 5 / 2 = 2 plus 1 for the remainder, so 3 pages; 0 items give 1
		// page.
		if ((m_i32TotalCount % MAX_CONTENTS)>0)
		{
			i16CurrentCount += 1;
		}
		if (0==i16CurrentCount)
		{
			++i16CurrentCount;
		}
		string strPageText = m_i32CurPage.ToString() +" / "+ i16CurrentCount.ToString();
		box_PageView.SetText(strPageText);
		string strTitleFormat = NrTSingleton<TableText>.Instance.GetText("Interface","2679");
		string strTitleText = string.Empty;
		// The title template receives the overall total, not the count on this page.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTitleText, new object[]{strTitleFormat, "count1", m_i32TotalCount
			});
		m_Label_title_C.Text = strTitleText;
		
	}
	
	private void BtnClick_Prev(IUIObject obj)									///< 리스트 이전 페이지
	{
		// The page never drops below 1; at page 1 the same page is requested again.
		m_i32CurPage--;
		
		if(m_i32CurPage <= 0)
		{
			m_i32CurPage = 1;
		}
		
		//- 1페이지 요청.
		GS_CASHINVEN_REQ kReq = new GS_CASHINVEN_REQ();
		kReq.i32CurPage = m_i32CurPage;
		SendPacket.GetInstance().SendObject(100059, kReq); 
		// Slot data and widgets are wiped right after the request and the cursor reset, so later
		// SetData calls start at slot 0.
		ClearItem();
	}
	
	private void BtnClick_Next(IUIObject obj)									///< 리스트 다음 페이지
	{
		// The same rounded-up page count as ShowList clamps the new page. Example: 4 items give 2
		// pages, so pressing next on page 2 requests page 2 again.
		m_i32CurPage++;
		
		// 페이지(개수 1개) / 나머지페이지 1개
		short i16CurrentCount = (short)(m_i32TotalCount / MAX_CONTENTS);
		
		if ((m_i32TotalCount % MAX_CONTENTS) > 0)
		{
			i16CurrentCount += 1;
		}
		if (0 == i16CurrentCount)
		{
			++i16CurrentCount;
		}
		
		if(m_i32CurPage > i16CurrentCount)
		{
			m_i32CurPage = i16CurrentCount;
		}
		
		//- 1페이지 요청.
		GS_CASHINVEN_REQ kReq = new GS_CASHINVEN_REQ();
		kReq.i32CurPage = m_i32CurPage;
		SendPacket.GetInstance().SendObject(100059, kReq);
		ClearItem();
	}
	
	
	private void BtnClick_refresh(IUIObject obj)									///< 리스트 새로고침
	{
		Refresh();
	}
	
	/// 새로고침
	public override void Refresh()
	{
		//- 1페이지 요청.
		GS_CASHINVEN_REQ kReq = new GS_CASHINVEN_REQ();
		// Requests the current page again and clears the slots, like the page buttons but without
		// changing the page.
		kReq.i32CurPage = m_i32CurPage;
		
		SendPacket.GetInstance().SendObject(100059, kReq);
		ClearItem();
	}
	
	/// <summary>
	/// OK runs OnCancle, which sends the refund request for the currently selected slot.
	/// </summary>
	public void RefundChange(uint  ui32Change01)
	{
		string title = NrTSingleton<TableText>.Instance.GetText("Interface", "2680");
		string message = string.Format("차감액은 {0}입니다. 철회하시겠습니까?", ui32Change01);

		MsgBoxUI.Create(OnCancle, null,  title, message, eMsgType.MB_OK_CANCEL);
	}
	/// 아이템 정보 초기화
	public void ClearItem()
	{
		// Resetting the cursor makes the next SetData write to slot 0; the selected slot index is
		// left as it was.
		m_i32ItemCount = 0;
		for(int i=0; i<MAX_CONTENTS; ++i)
		{
			m_itemInfo[i].m_i32ItemNum = 0;
			m_itemInfo[i].m_i32OrderNum = 0;
			// A product number of 0 is what ShowList treats as an empty slot.
			m_itemInfo[i].m_i32ProductNumber = 0;
			TKString.StringChar(string.Empty, ref m_itemInfo[i].m_szItemName);
			TKString.StringChar(string.Empty, ref m_itemInfo[i].m_IconPath);
			TKString.StringChar(string.Empty, ref m_itemInfo[i].m_IconPathMobile);
			
			m_CachItemContent[i].m_dtItem.SetTexture(string.Empty);
			m_CachItemContent[i].m_SelectSlot.Visible = false;
			m_CachItemContent[i].m_lbItemName.SetText(string.Empty);
			m_CachItemContent[i].m_lbItemExplain.SetText(string.Empty);
			m_CachItemContent[i].m_lbTitle.SetText(string.Empty);
		}
	}

	private void dtClick_Receive(IUIObject obj) // 수령 클릭
	{
		// Receiving is offered only for a selected slot holding an order number above 0; the
		// request itself is sent from OnReceive once the box is confirmed.
		if(m_i32Selslot >= 0 && m_i32Selslot < MAX_CONTENTS && m_itemInfo[m_i32Selslot] != null && m_itemInfo[m_i32Selslot].m_i32OrderNum > 0)
		{
			string strSelect = NrTSingleton<TableText>.Instance.GetText("Interface", "213");
		
			string strRecieve = string.Empty;
			strRecieve = NrTSingleton<TableText>.Instance.GetText("MessageBox", "364");

			MsgBoxUI.Create(OnReceive, null,  strSelect, strRecieve, eMsgType.MB_OK_CANCEL);
		}
	}

	void OnReceive(MsgBoxUI a_cthis, object a_oObject)
	{
		GS_CASHINVEN_ITEM_GET_REQ kReq = new GS_CASHINVEN_ITEM_GET_REQ();
		// The slot is read when the box is confirmed, using m_i32Selslot as it is at that moment.
		kReq.i32OrderNum = m_itemInfo[m_i32Selslot].m_i32OrderNum;
		kReq.i32ProductNum = m_itemInfo[m_i32Selslot].m_i32ProductNumber;
		SendPacket.GetInstance().SendObject(100061, kReq);
	}
	
	public void DeleteItem(int i32ProductNum, int i32OrderNum)
	{
		for(int i = 0; i < MAX_CONTENTS; ++i)
		{
			// A slot is blanked only when both product and order numbers match; its widgets keep
			// their content until the next ShowList or ClearItem.
			if(m_itemInfo[i].m_i32ProductNumber == i32ProductNum && m_itemInfo[i].m_i32OrderNum == i32OrderNum)
			{
				m_itemInfo[i].m_i32ItemNum = 0;
				m_itemInfo[i].m_i32OrderNum = 0;
				m_itemInfo[i].m_i32ProductNumber = 0;
				TKString.StringChar(string.Empty, ref m_itemInfo[i].m_szItemName);
				TKString.StringChar(string.Empty, ref m_itemInfo[i].m_IconPath);
				TKString.StringChar(string.Empty, ref m_itemInfo[i].m_IconPathMobile);
			}
		}
	}

	private void dtClick_Cancel(IUIObject obj)
	{
		if(m_i32Selslot >= 0 && m_i32Selslot < MAX_CONTENTS && m_itemInfo[m_i32Selslot] != null && m_itemInfo[m_i32Selslot].m_i32OrderNum > 0)
		{
			// Gift entries get a box without a callback, so no refund request can follow; other
			// entries get an OK/Cancel box whose OK runs OnCancle.
			if(m_itemInfo[m_i32Selslot].m_IsPresent == 1) //Gift
			{
				///< 선물은 환불 불가
				string strTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2680");
				string strRecieve = NrTSingleton<TableText>.Instance.GetText("Interface", "2699");
				MsgBoxUI.Create(strTitle, strRecieve);
			}
			else
			{
				string strTitle = NrTSingleton<TableText>.Instance.GetText("Interface", "2680");
				string strRecieve = NrTSingleton<TableText>.Instance.GetText("Interface", "2681");
				MsgBoxUI.Create(OnCancle, null,  strTitle, strRecieve, eMsgType.MB_OK_CANCEL);
			}
		}
	}

	void OnCancle(MsgBoxUI a_cthis, object a_oObject)
	{
		GS_CASHINVEN_ITEM_REFUND_REQ kReq = new GS_CASHINVEN_ITEM_REFUND_REQ();
		kReq.i32OrderNum = m_itemInfo[m_i32Selslot].m_i32OrderNum;
		kReq.i32ProductNum = m_itemInfo[m_i32Selslot].m_i32ProductNumber;
		SendPacket.GetInstance().SendObject(100063, kReq);
	}


	private void dtClick_Slot(IUIObject obj)
	{
		// All markers are hidden before the pressed slot's marker is shown, so only one is visible
		// at a time.
		for(int i=0; i<MAX_CONTENTS; ++i)
		{
			m_CachItemContent[i].m_SelectSlot.Visible = false;
		}
		
		UnityForms.Button pObj = (UnityForms.Button)obj;
		// The index comes from the button Data set in SetComponent, 0 or 1.
		m_i32Selslot = (int)pObj.Data;
		m_CachItemContent[m_i32Selslot].m_SelectSlot.Visible = true;
	}


	private UIBaseInfoLoder GetTexture(string strIconFile, string strIconFileMobile, int i32IconIndex, int i32IconIndex_Mobile)
	{
		UIBaseInfoLoder kBaseInfo = new UIBaseInfoLoder();
		kBaseInfo.Tile = SpriteTile.SPRITE_TILE_MODE.MODE_NOMAL;

		kBaseInfo.Material = "Material/Icon/" + strIconFileMobile;
		// The material and cell come from the mobile path and mobile index. The sheet is read as
		// rows of 40 cells, 51 pixels apart, taking a 50 by 50 area, with integer division before
		// conversion. Example: index 85 gives x = 5 * 51 = 255 and y = 2 * 51 = 102.
		float fX = i32IconIndex_Mobile % 40 * 51;
		float fY = i32IconIndex_Mobile / 40 * 51;

		kBaseInfo.UVs = new Rect(fX, fY, 50, 50);

		return kBaseInfo;
	}

}
