/*
 * Shows a seven-day attendance reward board and sends the claim for the next day. Controls are
 * bound once by name in SetLayer0. After that, Update polls Daily_RewardManager and rebuilds the
 * board through SetData whenever the manager reports that new settings are needed. SetData first
 * applies the newbie or normal title, portrait and tooltip handler, then fills the slots shared by
 * both layouts. The per-day "complete" effects are created lazily in SetCommonData. They are
 * hidden while a detail or tooltip sub-form is open and destroyed when the form closes.
 */
using UnityEngine;
using Protocol;

public class Daily_Reward_Dlg : Form , IUpdateable
{
	UITextButton							m_BT_Close;
	UILabel									m_LB_title;
	
	UILabel									m_Label_DayCount;
	/// <summary>
	/// Every seven-element array is indexed by day slot 0 to 6, which maps to the control suffixes
	/// 01 to 07.
	/// </summary>
	UISprite[]								m_DrawTexture_ItemSlot = new UISprite[7];
	UILabel[]								m_Label_Day = new UILabel[7];
	Item_Slot[]								m_ItemTexture_ItemIcon = new Item_Slot[7];
	UISprite[]								m_DrawTexture_Piece = new UISprite[7];
	UISprite[]								m_DT_ItemOpBG = new UISprite[7];
	UILabel[]								m_La_ItemOp = new UILabel[7];
	UISprite[]								m_DrawTexture_Complete = new UISprite[7];
	/// <summary>
	/// Effects are created on demand for checked days only, so slots stay null until that day has
	/// been checked.
	/// </summary>
	BaseEffect[]							m_Complete_Effect = new BaseEffect[7];
	UITextButton							m_Button_OK;
	UITextButton[]							m_Button_RewardInfo = new UITextButton[7];
		
	UITexture								m_DrawTexture_Sol;
	UISprite[]								m_DrawTexture_TalkBubble = new UISprite[2];
	UILabel									m_Label_TalkBubble;

	public Daily_Reward_Dlg()
	{
	}
		
	public override void OnInitComponent()
	{
		SetLayer0();
	}
		
	public override void OnInitData()
	{
			
	}
		
	public override void OnShow()
	{
			
	}
		
	public override void OnHide()
	{
	}
		
	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		// Effects are destroyed before the manager is told the board has finished showing.
		RemoveEffect();
		Daily_RewardManager.SetShowEnd(true);
	}
		
	public override void OnRefresh()
	{
			
	}
		
	void SetLayer0()
	{
		m_BT_Close							=			dataBindContext.Get< UITextButton >("BT_Close");
		m_BT_Close.Click					=			(UITextButton obj) => {Close(); };
		m_LB_title							=			dataBindContext.Get< UILabel          >("LB_title");
			
		m_Label_DayCount					=			dataBindContext.Get< UILabel          >("Label_DayCount");
		m_Button_OK							=			dataBindContext.Get< UITextButton     >("Button_OK");
		m_Button_OK.Click					=			OnClick_CheckToday;
				
		// Each key is built as prefix + "0" + (i+1), so i = 0 gives "…01" and i = 6 gives "…07";
		// the fixed "0" only fits single-digit suffixes.
		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("DrawTexture_ItemSlot0{0}", i+1);
			m_DrawTexture_ItemSlot[i] = dataBindContext.Get<UISprite>(key);
		}		
		
		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("Label_Day0{0}", i+1);
			m_Label_Day[i] = dataBindContext.Get<UILabel>(key);
		}		
	
		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("ItemTexture_ItemIcon0{0}", i+1);
			m_ItemTexture_ItemIcon[i] = dataBindContext.Get<Item_Slot>(key);
		}		

		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("DrawTexture_Piece0{0}", i+1);
			m_DrawTexture_Piece[i] = dataBindContext.Get<UISprite>(key);
		}		
	
		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("DT_ItemOpBG0{0}", i+1);
			m_DT_ItemOpBG[i] = dataBindContext.Get<UISprite>(key);
		}
		
		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("La_ItemOp0{0}", i+1);
			m_La_ItemOp[i] = dataBindContext.Get<UILabel>(key);
		}		

		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("DrawTexture_Complete0{0}", i+1);
			m_DrawTexture_Complete[i] = dataBindContext.Get<UISprite>(key);
			// Completion marks start hidden; SetCommonData turns them on for the days that have
			// been checked.
			m_DrawTexture_Complete[i].gameObject.SetActive(false);
		}
	
		for ( int i=0; i<7; ++i )
		{
			string key = string.Format("Button_RewardInfo0{0}", i+1);
			m_Button_RewardInfo[i] = dataBindContext.Get<UITextButton>(key);
			// The slot index is stored on the button so the tooltip handlers can read it back with
			// (int)obj.data.
			m_Button_RewardInfo[i].data = i;
		}
		
		m_DrawTexture_Sol					=			dataBindContext.Get< UITexture        >("DrawTexture_Sol");
		
		for ( int i=0; i<2; ++i )
		{
			string key = string.Format("DrawTexture_TalkBubble0{0}", i+1);
			m_DrawTexture_TalkBubble[i] = dataBindContext.Get<UISprite>(key);
		}
		
		m_Label_TalkBubble					=			dataBindContext.Get< UILabel          >("Label_TalkBubble");
	}

	public void Update()
	{
		// SetData runs only on the frames where the manager asks for a refresh, not on every
		// frame.
		if( Daily_RewardManager.NeedSetting() )
		{
			SetData();
		}

		// Nothing in this class re-enables the OK button once today's check is done;
		// DisableOKButton has the same effect.
		if( true == Daily_RewardManager.GetIsTodayCheckEnd() )
		{
			m_Button_OK.isEnabled = false;
		}
	}

	public void SetData()
	{
		// The branch must run before SetCommonData because it decides which tooltip handler the
		// seven info buttons use.
		if( true == Daily_RewardManager.GetIsNewbie() )
		{
			SetNewbieData();
		}
		else
		{
			SetNormalData();
		}

		SetCommonData();
	}

	public void DisableOKButton()
	{
		m_Button_OK.isEnabled = false;
	}

	void RemoveEffect()
	{
		for ( int i=0; i<7; ++i )
		{
			if( m_Complete_Effect[i] != null )
			{
				// A zero destroy time hands removal to the effect itself; the array entries are
				// not cleared here.
				m_Complete_Effect[i].SetDestroyTime( 0.0f );
			}
		}
	}

	void SetNewbieData()
	{
		m_LB_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("697");
		// The constant's numeric value, converted to a string, is used as the interface text key
		// for the speech bubble.
		m_Label_TalkBubble.text = NrTSingleton<TableText>.Instance.GetTextByInterface(COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.attendance_newbie_title ).ToString());
		int currentSolCode = COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.attendance_newbie_char_code );
		// A character code of 0 leaves whatever texture the portrait already had.
		if( 0 != currentSolCode )
		{
			m_DrawTexture_Sol.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( currentSolCode, eCHAR_IMG_TYPE.STATUS );
		}

		for ( int i=0; i<7; ++i )
		{
			m_Button_RewardInfo[i].Click = OnClick_ShowNewbieItemToolTip;
		}
	}

	void SetNormalData()
	{
		m_LB_title.text = NrTSingleton<TableText>.Instance.GetTextByInterface("626");
		m_Label_TalkBubble.text = NrTSingleton<TableText>.Instance.GetTextByInterface(COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.attendance_normal_title ).ToString());
		int currentSolCode = COMMON_CONSTANT_Manager.GetInstance().GetValue( GAME.eCOMMON_CONSTANT.attendance_normal_char_code );
		if( 0 != currentSolCode )
		{
			m_DrawTexture_Sol.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait( currentSolCode, eCHAR_IMG_TYPE.STATUS );
		}

		for ( int i=0; i<7; ++i )
		{
			m_Button_RewardInfo[i].Click = OnClick_ShowItemToolTip;
		}
	}

	void SetCommonData()
	{
		// A last check index of -1 means no day has been checked yet, so a fixed text replaces the
		// day counter.
		if(Daily_RewardManager.GetLastCheckIndex() == -1)
		{
			m_Label_DayCount.text =NrTSingleton<TableText>.Instance.GetTextByInterface("3136");
		}
		else
		{
			string Day                               =			NrTSingleton<TableText>.Instance.GetTextByInterface("628");
			string resultStr                         =			string.Empty;
			// The index is zero-based, so the "count" parameter is index + 1; an index of 2
			// displays day 3.
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref resultStr, Day, "count", Daily_RewardManager.GetLastCheckIndex()+1 );
			m_Label_DayCount.text = resultStr;
		}

		for ( int i=0; i<7; ++i )
		{
			string day                               =			NrTSingleton<TableText>.Instance.GetTextByInterface("627");
			string resultStr                         =			string.Empty;
			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref resultStr, day, "count", i+1 );
			m_Label_Day[i].text = resultStr;
		}

		for ( int i=0; i<7; ++i )
		{
			// The icon source depends on the reward: recruit items use the recruit texture, pet
			// equipment uses a round character portrait, and everything else uses the item sprite.
			if(Item_Total_Manager.Get_Instance().Get_Function(Daily_RewardManager.GetRewardUnique(i)) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
				m_ItemTexture_ItemIcon[i].Set_Texture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(Daily_RewardManager.GetRewardUnique(i)));
			else if( Plugin_Item.Get_Item_Area(Daily_RewardManager.GetRewardUnique(i)) == Plugin_Item.E_ITEM_AREA.ITEM_EQUIP_PET)
			{
				// The complete unique is a long that is narrowed to int for the portrait lookup.
				long UniqueID = Item_Total_Manager.Get_Instance().Get_Complete_Unique(Daily_RewardManager.GetRewardUnique(i));
				m_ItemTexture_ItemIcon[i].Set_Texture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)UniqueID,eCHAR_IMG_TYPE.ROUND));			
			}
			else
			{
				m_ItemTexture_ItemIcon[i].Set_ItemSprite(Item_Total_Manager.Get_Instance().Get_Item_SpriteName(Daily_RewardManager.GetRewardUnique(i)));
			}

			m_ItemTexture_ItemIcon[i].SetTopText(string.Empty, 16);
			// The bottom caption carries the reward amount; the top caption is cleared.
			m_ItemTexture_ItemIcon[i].SetDownText(Daily_RewardManager.GetRewardNum(i).ToString() , 16);
		}

		for ( int i=0; i<7; ++i )
		{
			// The piece marker appears only for pet or cross equipment rewards and is hidden for
			// every other reward.
			if( Plugin_Item.Get_Item_Area( Daily_RewardManager.GetRewardUnique(i) ) == Plugin_Item.E_ITEM_AREA.ITEM_EQUIP_PET
			   || Plugin_Item.Get_Item_Area( Daily_RewardManager.GetRewardUnique(i) ) == Plugin_Item.E_ITEM_AREA.ITEM_EQUIP_CROSS)
			{
				m_DrawTexture_Piece[i].gameObject.SetActive(true);
			}
			else
			{
				m_DrawTexture_Piece[i].gameObject.SetActive(false);
			}
		}

		for ( int i=0; i<7; ++i )
		{
			if( Plugin_Item.Get_Item_Area( Daily_RewardManager.GetRewardUnique(i) ) == Plugin_Item.E_ITEM_AREA.ITEM_PACKAGE
				|| Plugin_Item.Get_Item_Area( Daily_RewardManager.GetRewardUnique(i) ) == Plugin_Item.E_ITEM_AREA.ITEM_PACKAGE_RANDOM )
			{
				// int.Parse throws if the language index is not numeric. A description line is
				// shown only for package rewards whose index is above zero.
				if( int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(Daily_RewardManager.GetRewardUnique(i))) > 0 )
				{
					string itemOp = NrTSingleton<TableText>.Instance.GetText( Item_Total_Manager.Get_Instance().GetItemContantLangType( Daily_RewardManager.GetRewardUnique(i) ),
					                                                          Item_Total_Manager.Get_Instance().GetItemContantLangIdx( Daily_RewardManager.GetRewardUnique(i) ));
					itemOp = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), itemOp);
					m_La_ItemOp[i].text = itemOp;
				}
				else
				{
					// Once hidden here, the description background and label are never made
					// visible again by this class.
					m_DT_ItemOpBG[i].gameObject.SetActive(false);
					m_La_ItemOp[i].gameObject.SetActive(false);
				}
			}
			else
			{
				m_DT_ItemOpBG[i].gameObject.SetActive(false);
				m_La_ItemOp[i].gameObject.SetActive(false);
			}
		}

		for ( int i=0; i<7; ++i )
		{
			// Slots 0 through the last check index count as done; with an index of 2, slots 0, 1
			// and 2 are marked.
			if( i <= Daily_RewardManager.GetLastCheckIndex() )
			{
				m_DrawTexture_Complete[i].gameObject.SetActive(true);
				Vector3 pos = Vector3.zero;
				// An effect is created only if the slot has none or its effect object is gone, so
				// repeated SetData calls do not stack effects.
				if( null == m_Complete_Effect[i] 
				    || null == m_Complete_Effect[i].GetEffect() )
				{
					// The effect is given an infinite lifetime, so it stays until RemoveEffect
					// sets its destroy time.
					m_Complete_Effect[i] = BaseEffectManager.GetInstance().CreateUnit( formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, m_DrawTexture_Complete[i].gameObject, m_DrawTexture_Complete[i].gameObject, "fx_UI_attend", float.PositiveInfinity, pos);
					m_Complete_Effect[i].SetLayer( (int)UnityDefine.TsLayer.EFFECT_MIDDLE );
					m_Complete_Effect[i].SetZoomRate(0.1f);
				}
			}
			else
			{
				m_DrawTexture_Complete[i].gameObject.SetActive(false);
			}
		}
	}

	void OnClick_CheckToday( UITextButton obj )
	{
		PROTOCOL.GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ msg = new PROTOCOL.GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ();
		// The request targets the day after the last checked one; from -1 it asks for slot 0.
		msg.selectIndex = Daily_RewardManager.GetLastCheckIndex() + 1;
		PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_CHAR_DAILY_REWARD_ITEM_ADD_REQ, msg );
		// Fires the button-click condition for this dialog so any listeners keyed on "Button_OK"
		// react.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.DLG_DAILY_REWARD, "Button_OK");
	}

	void OnClick_ShowNewbieItemToolTip( UITextButton obj )
	{
		// The button's data is null only if SetLayer0 never assigned an index to it.
		if( null == obj.data )
		{
			return;
		}

		int index = (int)obj.data;
		// Effects are hidden so they do not draw over the sub-form, and CloseEvent restores them.
		HideEffect();

		Daily_Reward_Detail_Dlg subForm = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Daily_Reward_Detail_Dlg>(G_ID.DAILY_REWARD_DETAIL_DLG, "");
		subForm.CloseEvent = (sender) =>
		{
			ShowEffect();
		};
		subForm.SetData( index );
	}

	public void HideEffect()
	{
		// Only slots that already have an effect are touched; the completion sprite is hidden
		// along with its effect.
		for ( int i=0; i<m_Complete_Effect.Length; ++i )
		{
			if( null == m_Complete_Effect[i] )
			{
				continue;
			}

			m_DrawTexture_Complete[i].gameObject.SetActive(false);
			m_Complete_Effect[i].EffectObject.gameObject.SetActive(false);
		}
	}

	public void ShowEffect()
	{
		for ( int i=0; i<m_Complete_Effect.Length; ++i )
		{
			if( null == m_Complete_Effect[i] )
			{
				continue;
			}

			// The completion sprite is shown again only for slots that have an effect, which
			// matches the set marked in SetCommonData.
			m_DrawTexture_Complete[i].gameObject.SetActive(true);
			m_Complete_Effect[i].EffectObject.gameObject.SetActive(true);
		}
	}

	void OnClick_ShowItemToolTip( UITextButton obj )
	{
		if( null == obj.data )
		{
			return;
		}

		int index = (int)obj.data;
		HideEffect();

		// Unlike the newbie path, this opens a container sub-form and checks that it exists before
		// filling it.
		Inventory_Tooltip_Dlg subForm = container.Open_SubForm<Inventory_Tooltip_Dlg>(G_ID.INVENTORY_TOOLTIP_DLG , "");
		if (subForm != null)
		{
			subForm.SetItemInfo( Daily_RewardManager.GetRewardUnique(index) );
			subForm.CloseEvent = (sender) =>
			{
				ShowEffect();
			};
		}
	}
}
