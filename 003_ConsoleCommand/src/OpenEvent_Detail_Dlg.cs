/*
 * Shows up to five rewards of the open event in fixed slots. SetComponent binds seven arrays of
 * five controls each, using names ending 01 to 05. SetData reads each slot's reward item and count
 * from OpenEventManager, picks an icon by item kind, and hides all of a slot's controls when its
 * item id is 0. The open event dialog shows this form and then calls SetData.
 */
using UnityEngine;
using UnityForms;

/// <summary>
/// Form loaded from the daily reward detail layout under the OPEN_EVENT_REWARD_DLG id; every array
/// is indexed by slot 0 to 4.
/// </summary>
public class OpenEvent_Detail_Dlg : EzForm
{
	#region Control member variable declaration

	Button m_Button_Close;
	/// <summary>
	/// Slot i maps to the control name suffix 0 followed by i+1, so slot 0 uses names ending 01.
	/// </summary>
	DrawTexture[] m_DrawTexture_IconBG = new DrawTexture[5];
	Label[] m_Label_ItemName = new Label[5];
	Label[] m_Label_ItemNum = new Label[5];
	DrawTexture[] m_DrawTexture_ItemIcon = new DrawTexture[5];
	DrawTexture[] m_DrawTexture_Piece = new DrawTexture[5];
	DrawTexture[] m_DT_ItemOpBG = new DrawTexture[5];
	Label[] m_La_ItemOp = new Label[5];

	#endregion

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UI_OS_TYPE_MOBILE, ref form, "dlg_daily_reward_detail_mobile", G_ID.OPEN_EVENT_REWARD_DLG, false);
	}
	
	public override void SetComponent()
	{
		SetLayer0();
	}

	void SetLayer0()
	{
		// Names are built as prefix plus 0 plus i+1; a control that is not found leaves null
		// through the as cast.
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("DrawTexture_IconBG0{0}", (i + 1));
			m_DrawTexture_IconBG[i] = GetControl(controlName) as DrawTexture;
		}
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("Label_ItemName0{0}", (i + 1));
			m_Label_ItemName[i] = GetControl(controlName) as Label;
		}
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("Label_ItemNum0{0}", (i + 1));
			m_Label_ItemNum[i] = GetControl(controlName) as Label;
		}
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("DrawTexture_ItemIcon0{0}", (i + 1));
			m_DrawTexture_ItemIcon[i] = GetControl(controlName) as DrawTexture;
		}
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("DrawTexture_Piece0{0}", (i + 1));
			m_DrawTexture_Piece[i] = GetControl(controlName) as DrawTexture;
		}
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("DT_ItemOpBG0{0}", (i + 1));
			m_DT_ItemOpBG[i] = GetControl(controlName) as DrawTexture;
		}
		for (int i = 0; i < 5; ++i)
		{
			string controlName = string.Format("La_ItemOp0{0}", (i + 1));
			m_La_ItemOp[i] = GetControl(controlName) as Label;
		}

		m_Button_Close = GetControl ("Button_Close") as Button;
		// Binds the close button to the form's standard close behaviour.
		SetCloseButton (m_Button_Close);						
	}

	public void SetData()
	{
		for(int i=0; i<5; ++i)
		{
			// A reward id of 0 marks an empty slot, and the last else then hides every control of
			// that slot.
			if(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i) != 0)
			{
				// Recruit supply items use the recruit texture, character-area items use the
				// portrait of the kind id from Get_Complete_Unique, and every other item uses its
				// plain texture.
				if(Item_Total_Manager.Get_Instance().Get_Function(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)) == (int)Plugin_Item.E_SUPPLY_FUNCTION.SUPPLY_RECRUIT)
				{
					((AutoSpriteControlBase) m_DrawTexture_ItemIcon[i]).SetTexture(Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)));
				}
				else if(Plugin_Item.Get_Item_Area(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)) == Plugin_Item.E_ITEM_AREA.CHARACTER)
				{
					// Get_Complete_Unique returns a long, which is cast to int for the portrait
					// lookup.
					long kindId = Item_Total_Manager.Get_Instance().Get_Complete_Unique(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i));
					((AutoSpriteControlBase) m_DrawTexture_ItemIcon[i]).SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)kindId,  eCHAR_IMG_TYPE.ORIGINAL));
				}
				else
				{
					((AutoSpriteControlBase) m_DrawTexture_ItemIcon[i]).SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)));
				}

				// The piece marker is shown only for character-area and piece-area items.
				if(Plugin_Item.Get_Item_Area(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)) == Plugin_Item.E_ITEM_AREA.CHARACTER
				   || Plugin_Item.Get_Item_Area(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)) == Plugin_Item.E_ITEM_AREA.PIECE)
				{
					((AutoSpriteControlBase) m_DrawTexture_Piece[i]).Visible = true;
				}
				else
				{
					((AutoSpriteControlBase) m_DrawTexture_Piece[i]).Visible = false;
				}
				
				((AutoSpriteControlBase) m_Label_ItemName[i]).SetText(Item_Total_Manager.Get_Instance().GetItemNameByItemID(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)));

				string numString = string.Empty;
				// The count is formatted with Number_Format and placed in the COUNT token of the
				// template text.
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref numString, NrTSingleton<TableText>.Instance.GetTextByInterface("699"), "COUNT", Plugin_Common.Number_Format(NrTSingleton<OpenEventManager>.Instance.GetRewardItemCount(i)));
				((AutoSpriteControlBase) m_Label_ItemNum[i]).SetText(numString);
				
				// Option text exists only for character-skill and artifact-skill area items whose
				// language index parses to a number above 0; otherwise the option background and
				// label are hidden.
				if(Plugin_Item.Get_Item_Area(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)) == Plugin_Item.E_ITEM_AREA.CHAR_SKILL ||
				   Plugin_Item.Get_Item_Area(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)) == Plugin_Item.E_ITEM_AREA.ARTIFACT_SKILL_INDEX)
				{
					// The language index is a string, and int.Parse throws if it is not numeric.
					if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i))) > 0)
					{
						string title = NrTSingleton<TableText>.Instance.GetText(
							Item_Total_Manager.Get_Instance().GetItemContantLangType(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)), 
							Item_Total_Manager.Get_Instance().GetItemContantLangIdx(NrTSingleton<OpenEventManager>.Instance.GetRewardItemUnique(i)));
						// The colour code from GetTextColor is put in front of the option title.
						title = string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), title);
						((AutoSpriteControlBase) m_La_ItemOp[i]).SetText(title);
					}
					else
					{
						((AutoSpriteControlBase) m_DT_ItemOpBG[i]).Visible = false;
						m_La_ItemOp[i].Visible = false;
					}
				}
				else
				{
					((AutoSpriteControlBase) m_DT_ItemOpBG[i]).Visible = false;
					m_La_ItemOp[i].Visible = false;
				}
			}
			else
			{
				((AutoSpriteControlBase) m_DrawTexture_ItemIcon[i]).Visible = false;
				// Empty slot: the icon, name, count, background, option and piece controls are all
				// hidden.
				m_Label_ItemName[i].Visible = false;
				m_Label_ItemNum[i].Visible = false;

				((AutoSpriteControlBase) m_DrawTexture_IconBG[i]).Visible = false;
				((AutoSpriteControlBase) m_DT_ItemOpBG[i]).Visible = false;
				m_La_ItemOp[i].Visible = false;
				((AutoSpriteControlBase) m_DrawTexture_Piece[i]).Visible = false;
			}
		}
	}
}
