/*
 * Shows what came out of an opened ticket box: the title takes the ticket item's name, a touch
 * prompt label pulses its alpha, and a list box gets rows of four card cells built from the
 * ticket's detail table. InitializeComponent loads the layout and SetComponent binds the controls.
 * Both must run before SetData, which clears the list, starts the pulse through SetResultLayer and
 * then fills the rows. A cell is made only for a position whose count in ticketitemInfo is
 * nonzero, and that position also indexes sTicketInfo for the card's kind and grade.
 */
using UnityEngine;
using UnityForms;
using Teldetec.Framework.Stage;

/// <summary>
/// 아이템 박스 획득 결과창 타입
/// </summary>

public class Result_TicketItem_Dlg : EzForm
{
	/// <summary>
	/// Field order sets the slot numbers within one cell. A row holds four cells, and a field's id
	/// in cell j is its value plus j * MAX (13), so La_ItemNum in cell 2 is 4 + 26 = 30. The five
	/// grade fields must stay consecutive, because SetData reaches them as DT_ItemGrade0 plus an
	/// offset of 0 to 4.
	/// </summary>
	private enum eListBox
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
	};

    Label m_LB_title;
    Label m_La_Touch;
    NewListBox m_nlb_Getboxitem;
    Button m_BT_Close;


    //==========================================================================
    // [Purpose] 생성자
    //==========================================================================
    public Result_TicketItem_Dlg()
	{

	}

    //==========================================================================
    // [Purpose] 초기화
    //==========================================================================
	public override void InitializeComponent()
	{
        EzForm c_baseGameObject = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._iPHONE, ref c_baseGameObject, "MsgBox/DLG_GetBOXItem_mobile", G_ID.RESULT_TICKETITEM_MSGBOX, false);
        //나가기
        ShowBlackBG_Click_Close();
	}

    //==========================================================================
    //[Purpose] 컨트롤 연결
    //==========================================================================
	public override void SetComponent()
	{
        m_LB_title = GetControl("LB_title") as Label;
        m_La_Touch = GetControl("La_Touch") as Label;
        m_La_Touch.SetITweenCompleteCallback(SetTextColorChange);
        m_nlb_Getboxitem = GetControl("nlb_Getboxitem") as NewListBox;

        m_BT_Close = GetControl("BT_Close") as Button;
        SetCloseButton(m_BT_Close);        
	}
    
    //==========================================================================
    // [Purpose] 결과 창을 세팅합니다
    //==========================================================================
    private void SetResultLayer(long ticketUnique)
    {
        m_nlb_Getboxitem.Clear();
        m_nlb_Getboxitem.AutoScroll = true;
        m_nlb_Getboxitem.NonUseBackButton = true;

        m_LB_title.SetText(Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)ticketUnique));

        float _time = 1.0f;
        float _maxSize = 1.0f;
        float _minSize = 0.2f;

        // Runs from 1.0 down to 0.2 over one second and back, repeating (pingPong). Each step
        // sends its value as the ITweenCompleteCallback message to the label's game object, and
        // SetTextColorChange, registered in SetComponent, applies such a value as the text alpha.
        iTween.ValueTo(m_La_Touch.gameObject, 
            iTween.Hash(
                "from", _maxSize,
                "to", _minSize,
                "time", _time,
                "onupdate", "ITweenCompleteCallback",
                "easetype", iTween.EaseType.linear,
                "looptype", iTween.LoopType.pingPong)
                );
    }

    private void SetTextColorChange(float new_value)
    {
        m_La_Touch.SetAlphaText(new_value);
    }

    
    /// <summary>
    /// Scans ticket positions 0 to 199 in order, so ticketitemInfo needs at least 200 entries and
    /// sTicketInfo needs an entry at every position with a nonzero count. visitCardNum is the
    /// position being read, j is the cell within the current row, and GetCardIndex is the number of
    /// cells filled so far, stored in each cell's Data. Example: counts [0, 3, 0, 5] followed by
    /// zeros fill cells 0 and 1 of the first row with Data 0 and 1; the scan then reaches 200 and
    /// the last two cells are hidden.
    /// </summary>
    public void SetData( long ticketUnique, int[] ticketitemInfo )
    {
        SetResultLayer(ticketUnique);

        TicketItem[] sTicketInfo = NrTSingleton<NrTable_TicketItem_Manager>.Instance.GetTicketDetail(ticketUnique);

        int GetCardIndex = 0;
        int visitCardNum = 0;

        // Ends when 200 cells have been filled, or after the row in which the scan reached
        // position 200, because that row's padding sets GetCardIndex to visitCardNum.
        while (GetCardIndex < 200)
        {
            NewListItem item = new NewListItem(m_nlb_Getboxitem.ColumnNum, true);

            int j = 0;
            while (j < 4)
            {
                if (visitCardNum >= 200)
                {
                    item.SetListItemData((int)eListBox.DT_itemiconBG + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_itemiconSlot + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_Itemicon + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.La_Itemname + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.La_ItemNum + (j * (int)eListBox.MAX), false);

                    item.SetListItemData((int)eListBox.DT_ItemOpBG + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.La_ItemOp + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_ItemGrade0 + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_ItemGrade1 + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_ItemGrade2 + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_ItemGrade3 + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_ItemGrade4 + (j * (int)eListBox.MAX), false);
                    item.SetListItemData((int)eListBox.DT_ItemPieceIcn + (j * (int)eListBox.MAX), false);


                    GetCardIndex++;

                    //최대치 까지는 채워준다.
                    j++;

                    if (j == 4)
                    {
                        // visitCardNum is at least 200 here, so this assignment ends the outer
                        // loop once the padded row has been added.
                        GetCardIndex = visitCardNum;
                    }

                    continue;
                }

                //TicketItemInfo[ getIndex] 0인 것은 획득한 use_index에 존재하지 않는 TicketItem이다. 
                if (ticketitemInfo[visitCardNum] == 0)
                {
                    // Skipping a position does not advance j, so the next nonzero position lands
                    // in the same cell.
                    visitCardNum++;
                    continue;
                }


                item.SetListItemData((int)eListBox.DT_itemiconBG + (j * (int)eListBox.MAX), true);
                item.SetListItemData((int)eListBox.DT_itemiconSlot + (j * (int)eListBox.MAX), true);
                item.SetListItemData((int)eListBox.DT_Itemicon + (j * (int)eListBox.MAX), NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(sTicketInfo[visitCardNum].charKind, eCHAR_IMG_TYPE.LIST));
                item.SetListItemData((int)eListBox.La_Itemname + (j * (int)eListBox.MAX), (NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(sTicketInfo[visitCardNum].charKind)));
                string numFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1088");
                string numText = string.Empty;
                // The count text is interface text 1088 with its num parameter replaced by the
                // formatted count.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref numText, new object[] { numFormat, "num", Plugin_Common.Number_Format((long)ticketitemInfo[visitCardNum]) });
				item.SetListItemData((int)eListBox.La_ItemNum + (j * (int)eListBox.MAX), numText);
                item.SetListItemData((int)eListBox.DT_ItemOpBG + (j * (int)eListBox.MAX), false);
                item.SetListItemData((int)eListBox.La_ItemOp + (j * (int)eListBox.MAX), false);


                //카드 등급에 따른 기준
                for ( int tmpIndex = 0; tmpIndex < 5; tmpIndex++ )
                {
                    // Each of the five star slots gets its image from GetGeneralStar, given the
                    // slot index and the card's grade.
                    item.SetListItemData(
                        (int)eListBox.DT_ItemGrade0 + (j * (int)eListBox.MAX) + tmpIndex,
                        Common_General.GetGeneralStar(tmpIndex, sTicketInfo[visitCardNum].grade));
                }



                item.SetListItemData((int)eListBox.DT_ItemPieceIcn + (j * (int)eListBox.MAX), false);
                item.Data = GetCardIndex;

                GetCardIndex++;

                //한번에 4개가 그려지므로.
                j++;
                visitCardNum++;
            }

            m_nlb_Getboxitem.Add(item);            
        }
        
        m_nlb_Getboxitem.RepositionItems();
    }


	public bool HasMoreTicket( long ticketUnique)
	{		
		// True while the player still holds at least one of this ticket item, as counted by
		// Common_Item.GetItemNum.
		return ( Common_Item.GetItemNum( ticketUnique ) > 0 ) ? true : false;
	}	
}
