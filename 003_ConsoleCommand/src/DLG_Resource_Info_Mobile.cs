/// <summary>
/// The territory's resource board (opened from the resource building, function type 26): how much
/// rice, wood, copper and iron the player holds, each with its name, refreshed whenever the
/// window shows.
/// </summary>
public class DLG_Resource_Info_Mobile : Form
{
	/// <summary> The resources' item uniques, as the merchant buys them (Trade_Dlg). </summary>
	private static readonly long[] RESOURCE_UNIQUES = new long[] { 600001L, 600011L, 600021L, 600031L };

	private UILabel[] m_La_ResourceName = new UILabel[RESOURCE_UNIQUES.Length];
	private UILabel[] m_La_ResourceNum = new UILabel[RESOURCE_UNIQUES.Length];

	public override void OnInitComponent()
	{
		for (int i = 0; i < RESOURCE_UNIQUES.Length; i++)
		{
			m_La_ResourceName[i] = GetControl<UILabel>(string.Format("La_ResourceName{0}", i + 1));
			m_La_ResourceNum[i] = GetControl<UILabel>(string.Format("La_ResourceNum{0}", i + 1));
		}
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	public override void OnShow()
	{
		SetResourceData();
	}

	public void SetResourceData()
	{
		for (int i = 0; i < RESOURCE_UNIQUES.Length; i++)
		{
			m_La_ResourceName[i].text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(RESOURCE_UNIQUES[i]);
			m_La_ResourceNum[i].text = Plugin_Common.Number_Format((long)Common_Item.GetItemNum(RESOURCE_UNIQUES[i]));
		}
	}
}
