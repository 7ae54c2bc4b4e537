/// <summary>
/// Shows a popup listing the drops a world resource of a given type and level can give.
/// OnInitComponent binds the widgets and registers SetRewardListBoxItem as the scroll view's row
/// callback. SetRewardList must run before rows are bound: it resolves the group drop list into
/// itemList and adds one row per four items. For each row, the callback fills four slots from
/// itemList and hides the slots past the end.
/// </summary>
public class World_PerfectGet_Dlg : Form
{
	private const int MAX_REWARD_COLUMN = 4;

	private UITextButton CloseButton;

	private UILabel ResourceNameLabel;

	private BindScrollView RewardListBox;

	private Item_Total_Info ItemInfo;

	private List_Group_Drop_Item itemList;

	public override void OnInitComponent()
	{
		CloseButton = base.GetControl<UITextButton>("BT_Close");
		CloseButton.Click = OnClickClose;
		ResourceNameLabel = base.GetControl<UILabel>("La_ResourceLv");
		RewardListBox = base.GetControl<BindScrollView>("NLB_ItemList");
		RewardListBox.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		RewardListBox.OnChange += SetRewardListBoxItem;
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		RewardListBox.depth = base.container.depth;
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

	private void OnClickClose(UITextButton obj)
	{
		base.Close();
		TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "ETC", "UI_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	public void SetName(string name)
	{
		ResourceNameLabel.text = name;
	}

	public void SetRewardList(int type, int level)
	{
		RewardListBox.Clear();
		int groupDropItemId = NrTSingleton<TableWorldResourceDetail>.Instance.GetGroupDropItemId(type, level);
		itemList = NrTSingleton<NrTableGroupDropItems_Manager>.Instance.GetData(groupDropItemId);
		int itemCount = itemList.Count();
		// This is the ceiling of itemCount / 4. For example, 9 items give 2 + 1 = 3 rows, and 8
		// items give exactly 2.
		int rowCount = itemCount / 4 + ((itemCount % 4 == 0) ? 0 : 1);
		for (int i = 0; i < rowCount; i++)
		{
			RewardListBox.AddItem(i);
		}
		RewardListBox.Repostiion();
	}

	private void SetRewardListBoxItem(LoopBaseItem _item, object _data)
	{
		int index = _item.index;
		for (int i = 0; i < 4; i++)
		{
			// Row r covers itemList indices r*4 to r*4+3. With 9 items, row 2 shows only index 8
			// and hides slots 1 to 3.
			int itemIdx = index * 4 + i;
			if (itemIdx < itemList.Count())
			{
				_item.SetShowLayer(i, true);
				long itemUnique = itemList.Get(itemIdx).ItemUnique;
				ItemInfo = Item_Total_Manager.Get_Instance().Get_Value(itemUnique);
				UITexture iconTexture = _item.Get<UITexture>("DT_ItemIcon_", i);
				// Items whose m_byFunctions is 27 take their icon from the soldier image for the
				// id held in m_laParam[0]. All other items use their own item texture.
				if (ItemInfo.m_byFunctions != 27)
				{
					iconTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(itemUnique);
				}
				else
				{
					iconTexture.mainTexture = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture((int)ItemInfo.m_laParam[0]);
				}
				_item.Get<UILabel>("La_ItemName_", i).text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(itemUnique);
				int itemNum_Min = itemList.Get(itemIdx).ItemNum_Min;
				int itemNum_Max = itemList.Get(itemIdx).ItemNum_Max;
				// Equal minimum and maximum show one grouped number, such as "1,000". Otherwise a
				// range is shown, such as "5~10".
				string numText = (itemNum_Min == itemNum_Max) ? itemNum_Max.ToString("n0") : (itemNum_Min.ToString("n0") + "~" + itemNum_Max.ToString("n0"));
				_item.Get<UILabel>("La_ItemNum_", i).text = numText;
			}
			else
			{
				_item.SetShowLayer(i, false);
			}
		}
	}
}
