/*
 * Shows two items side by side for comparison, with one pane filled from each item. The caller
 * stores the items and a general id with SetItemInfo and then calls ShowItemInfo, which makes
 * layer 4 visible and fills the left pane, then the right pane. OnInitComponent must have run
 * first: it binds every icon, name, level, star, description and end-time widget, and it makes
 * both pane backgrounds clickable so that tapping either one closes the dialog. Only the right
 * pane adds a power comparison, measured against the general found by the stored id.
 */
using UnityEngine;

public class ItemCompare_Dlg : Form
{
	private UITexture m_DT_ItemIcn_0;
	private UITexture m_DT_ItemIcn_1;

	private UILabel m_La_ItemLevel_0;
	private UILabel m_La_ItemLevel_1;
	private UILabel m_La_ItemName_0;
	private UILabel m_La_ItemName_1;

	/// <summary>
	/// There are five star sprites per pane. Both the binding loop and the star loops index 0 to 4,
	/// so these arrays must stay at length 5.
	/// </summary>
	private UISprite[]		m_DT_Grade_0			= new UISprite[5];
	private UISprite[]		m_DT_Grade_1			= new UISprite[5];

	private UILabel m_ScrollLabel_ItemCompare_0;
	private UILabel m_ScrollLabel_ItemCompare_1;

	private UILabel m_La_RemainTime_0;
	private UILabel m_La_RemainTime_1;

	private UILabel m_La_BPCompare;

	private Plugin_Item.GameItem m_GeneralItem;
	private Plugin_Item.GameItem m_SelectlItem;
	private long m_Gid;

	public override void OnInitComponent()
	{
		this.m_DT_ItemIcn_0 = base.GetControl<UITexture>("DT_ItemIcn_0");
		this.m_DT_ItemIcn_1 = base.GetControl<UITexture>("DT_ItemIcn_1");
		for (int i = 0; i < 5; i++)
		{
			string name = string.Format( "DT_Grade0_{0}",i);
			this.m_DT_Grade_0[i]	= base.GetControl<UISprite>(name);
			name = string.Format( "DT_Grade1_{0}",i);
			this.m_DT_Grade_1[i]	= base.GetControl<UISprite>(name);
		}

		this.m_La_ItemLevel_0 = base.GetControl<UILabel>("La_ItemLevel_0");
		this.m_La_ItemLevel_1 = base.GetControl<UILabel>("La_ItemLevel_1");
		this.m_La_ItemName_0 = base.GetControl<UILabel>("La_ItemName_0");
		this.m_La_ItemName_1 = base.GetControl<UILabel>("La_ItemName_1");
		this.m_ScrollLabel_ItemCompare_0 = base.GetControl<UILabel>("ScrollLabel_ItemCompare_0");
		this.m_ScrollLabel_ItemCompare_1 = base.GetControl<UILabel>("ScrollLabel_ItemCompare_1");
		this.m_La_BPCompare = base.GetControl<UILabel>("La_BPCompare");
		this.m_La_RemainTime_0 = base.GetControl<UILabel>("La_RemainTime_0");
		this.m_La_RemainTime_1 = base.GetControl<UILabel>("La_RemainTime_1");

		// Layer 4 stays hidden from setup until ShowItemInfo turns it on.
		base.SetShowLayer(4,false);

		UISprite obj1 = base.GetControl<UISprite>("DT_ItemCompareBG_0");
		// NGUI buttons only receive clicks on objects that have a collider, so one is added before
		// the UIButton.
		NGUITools.AddWidgetCollider(obj1.gameObject);
		UIButton btn1 = obj1.gameObject.AddComponent<UIButton>();
		// Setting tweenTarget to the background itself makes the button's press and hover tweens
		// act on that same sprite.
		btn1.tweenTarget = obj1.gameObject;
		btn1.onClick.Add(new EventDelegate(() =>
			{
				Close();
			}));
		UISprite obj2 = base.GetControl<UISprite>("DT_ItemCompareBG_1");
		NGUITools.AddWidgetCollider(obj2.gameObject);
		UIButton btn2 = obj2.gameObject.AddComponent<UIButton>();
		btn2.tweenTarget = obj2.gameObject;
		btn2.onClick.Add(new EventDelegate(() =>
			{
				Close();
			}));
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
	}
	public override void OnRefresh()
	{
	}

	/// <summary>
	/// This method only stores values and draws nothing. The gid is read later, when the right pane
	/// looks up the general for the power comparison.
	/// </summary>
	public void SetItemInfo(Plugin_Item.GameItem generalItem,Plugin_Item.GameItem selectItem,long gid)
	{
		m_GeneralItem = generalItem;
		m_SelectlItem = selectItem;
		m_Gid		  = gid;
	}

	/// <summary>
	/// isGeneralItem is passed only to the left pane, where it decides whether text 3226 is
	/// appended to the name.
	/// </summary>
	public void ShowItemInfo(bool isGeneralItem = true)
	{
		base.SetShowLayer(4,true);

		SetGeneralItemInfo(isGeneralItem);
		SetSelectItemInfo();
	}
	
	private void SetGeneralItemInfo(bool isGeneralItem = true)
	{
		// When the item is null, the left pane keeps whatever it showed before, because no widget
		// is reset.
		if (this.m_GeneralItem != null)
		{
			this.m_DT_ItemIcn_0.mainTexture	= Item_Total_Manager.Get_Instance().Get_Item_Texture2D(this.m_GeneralItem.m_lUnique);

			string strName = Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_GeneralItem.m_lUnique);
			if (isGeneralItem)
			{
				strName += NrTSingleton<TableText>.Instance.GetTextByInterface("3226");
			}
			
			this.m_La_ItemName_0.text = strName;
			this.m_La_ItemLevel_0.text =  "Lv."+ this.m_GeneralItem.m_nLevel.ToString();
			// A star is filled for each index below the rank. For example, rank 3 fills indices 0,
			// 1 and 2 and leaves 3 and 4 as background. Rank 0 leaves all five as background, and
			// any rank of 5 or more fills all five.
			for (int i = 0; i < 5; i++)
			{
				if (i < this.m_GeneralItem.m_shRank)
				{
					this.m_DT_Grade_0[i].spriteName = "Win_I_Star";
				}
				else
				{
					this.m_DT_Grade_0[i].spriteName = "Win_I_StarBG";
				}
			}

			this.m_ScrollLabel_ItemCompare_0.text = Common_Item.GetItemInfo(this.m_GeneralItem);


			// Only a positive end time shows a date. Zero or a negative value writes a single
			// space, which blanks the label.
			if(this.m_GeneralItem.m_lEndTime >0){
				string endTimeTextKey = NrTSingleton<TableText>.Instance.GetTextByInterface("2394");
				System.DateTime EndTimeDate = Plugin_Common.GetLocalDate(this.m_GeneralItem.m_lEndTime);
				// The array holds the template first, then name and value pairs. ReplaceParam
				// writes the filled text back through the ref argument.
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref endTimeTextKey,new object[]{endTimeTextKey,
					"Year",EndTimeDate.Year,
					"Month",EndTimeDate.Month,
					"Day",EndTimeDate.Day,
					"Hour",EndTimeDate.Hour,
					"Min",EndTimeDate.Minute});
				this.m_La_RemainTime_0.text = endTimeTextKey;

			}else{
				this.m_La_RemainTime_0.text = " ";
			}
		}
	}
	
	private void SetSelectItemInfo()
	{
		if (this.m_SelectlItem != null)
		{
			this.m_DT_ItemIcn_1.mainTexture	= Item_Total_Manager.Get_Instance().Get_Item_Texture2D(this.m_SelectlItem.m_lUnique);
			this.m_La_ItemName_1.text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(this.m_SelectlItem.m_lUnique);
			this.m_La_ItemLevel_1.text = "Lv."+ this.m_SelectlItem.m_nLevel.ToString();
			for (int i = 0; i < 5; i++)
			{
				if (i < this.m_SelectlItem.m_shRank)
				{
					this.m_DT_Grade_1[i].spriteName = "Win_I_Star";
				}
				else
				{
					this.m_DT_Grade_1[i].spriteName = "Win_I_StarBG";
				}
			}

			// If no general matches the stored gid, the comparison label is cleared. The rest of
			// the right pane is still filled.
			NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(this.m_Gid);
			if (general != null)
			{
				float percent = general.ComparePower(this.m_SelectlItem);

				string textBPCompare = string.Empty;				
				
				// Zero takes the positive branch and prints "+0" in colour 1105. A value like -3
				// takes the other branch in colour 1108, and its minus sign comes from ToString,
				// so no sign is added there.
				if( percent >= 0 ) {
					
					textBPCompare = string.Format("{0}{1} +{2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1105"),
					                              NrTSingleton<TableText>.Instance.GetTextByInterface("154"),
					                              percent.ToString());
					this.m_La_BPCompare.text = textBPCompare;
				}else {
					textBPCompare = string.Format("{0}{1} {2}", NrTSingleton<CTextParser>.Instance.GetTextColor("1108"),
					                              NrTSingleton<TableText>.Instance.GetTextByInterface("154"),
					                              percent.ToString());
					this.m_La_BPCompare.text = textBPCompare;}

			}else{
				this.m_La_BPCompare.text = string.Empty;

			}
			// The description is set whether or not a general was found.
			this.m_ScrollLabel_ItemCompare_1.text = Common_Item.GetItemInfo(this.m_SelectlItem);


			// The same end-time rule as the left pane applies, writing to the right pane's label.
			if(this.m_SelectlItem.m_lEndTime >0){
				string endTimeTextKey = NrTSingleton<TableText>.Instance.GetTextByInterface("2394");
				System.DateTime EndTimeDate = Plugin_Common.GetLocalDate(this.m_SelectlItem.m_lEndTime);
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref endTimeTextKey,new object[]{endTimeTextKey,
					"Year",EndTimeDate.Year,
					"Month",EndTimeDate.Month,
					"Day",EndTimeDate.Day,
					"Hour",EndTimeDate.Hour,
					"Min",EndTimeDate.Minute});
				this.m_La_RemainTime_1.text = endTimeTextKey;

			}else{
				this.m_La_RemainTime_1.text = " ";
			}



		}
	}

	#region Callback

	private void OnClickCompareBG0()
	{
		Close();
	}

	private void OnClickCompareBG1()
	{
		Close();
	}

	#endregion
}
