/*
 * Shows, for seven resources, the charged amount and the free remainder of what the player holds.
 * OnInitComponent enables closing by background click and binds the fourteen labels through
 * SetLayer2. A caller then passes the charged counts to SetData, which shows each one and derives
 * the free count as the held item count minus the charged count. SetData needs the labels bound
 * first, so it must come after OnInitComponent.
 */
using UnityEngine;

public class Charged_Item_Dlg : Form
{
	/// <summary>
	/// The charged labels show the counts passed to SetData as given. The matching free labels
	/// below show what remains after subtracting them.
	/// </summary>
	private UILabel m_La_Gold_Charged;
	private UILabel m_La_Silver_Charged;
	private UILabel m_La_Rice_Charged;
	private UILabel m_La_Wood_Charged;
	private UILabel m_La_Copper_Charged;
	private UILabel m_La_Iron_Charged;
	private UILabel m_La_Dragonjade_Charged;	
	private UILabel m_La_Gold_Free;
	private UILabel m_La_Silver_Free;
	private UILabel m_La_Rice_Free;
	private UILabel m_La_Wood_Free;
	private UILabel m_La_Copper_Free;
	private UILabel m_La_Iron_Free;
	private UILabel m_La_Dragonjade_Free;	
	
	public Charged_Item_Dlg()
	{
	}
	
	public override void OnInitComponent()
	{
		this.container.isCloseBg = true;
		
		SetLayer2();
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
	/// Each control name must match a label in the dialog layout, or the field stays unbound and
	/// SetData fails on it.
	/// </summary>
	void SetLayer2()
	{
		m_La_Gold_Charged = GetControl<UILabel>("La_Gold_Charged");
		m_La_Silver_Charged = GetControl<UILabel>("La_Silver_Charged");
		m_La_Rice_Charged = GetControl<UILabel>("La_Rice_Charged");
		m_La_Wood_Charged = GetControl<UILabel>("La_Wood_Charged");
		m_La_Copper_Charged = GetControl<UILabel>("La_Copper_Charged");
		m_La_Iron_Charged = GetControl<UILabel>("La_Iron_Charged");
		m_La_Dragonjade_Charged = GetControl<UILabel>("La_Dragonjade_Charged");
		m_La_Gold_Free = GetControl<UILabel>("La_Gold_Free");
		m_La_Silver_Free = GetControl<UILabel>("La_Silver_Free");
		m_La_Rice_Free = GetControl<UILabel>("La_Rice_Free");
		m_La_Wood_Free = GetControl<UILabel>("La_Wood_Free");
		m_La_Copper_Free = GetControl<UILabel>("La_Copper_Free");
		m_La_Iron_Free = GetControl<UILabel>("La_Iron_Free");
		m_La_Dragonjade_Free = GetControl<UILabel>("La_Dragonjade_Free");	
	}
	
	/// <summary>
	/// Parameters map in order to the gold, silver, rice, wood, copper, iron and dragonjade labels;
	/// dragonballCount feeds the dragonjade pair.
	/// </summary>
	public void SetData(int goldCount, int silverCount, int riceCount, int woodCount, int copperCount, int ironCount, int dragonballCount)
	{			
		m_La_Gold_Charged.text = Plugin_Common.Number_Format(goldCount);
		m_La_Silver_Charged.text = Plugin_Common.Number_Format(silverCount);
		m_La_Rice_Charged.text = Plugin_Common.Number_Format(riceCount);
		m_La_Wood_Charged.text = Plugin_Common.Number_Format(woodCount);
		m_La_Copper_Charged.text = Plugin_Common.Number_Format(copperCount);
		m_La_Iron_Charged.text = Plugin_Common.Number_Format(ironCount);
		m_La_Dragonjade_Charged.text = Plugin_Common.Number_Format(dragonballCount);
		
		// Free equals the held count from Common_Item.GetItemNum for the paired item ID minus the
		// charged count. For example, 1,000 held and 300 charged shows 300 charged and 700 free.
		// The result is not clamped, so a charged count above the held count is formatted as a
		// negative number.
		m_La_Gold_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(700001) - goldCount);
		m_La_Silver_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(600041) - silverCount);
		m_La_Rice_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(600001) - riceCount);
		m_La_Wood_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(600011) - woodCount);
		m_La_Copper_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(600021) - copperCount);
		m_La_Iron_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(600031) - ironCount);
		m_La_Dragonjade_Free.text = Plugin_Common.Number_Format(Common_Item.GetItemNum(700072) - dragonballCount);	
	}
	
}
