using UnityEngine;

/// <summary>
/// The forge's making window, in the form of Trade_Dlg: a slot for each item the forge offers now
/// (ForgeManager's offers: the item's picture, name, count and how long it takes), the slot the
/// player picked, the general chosen to work it (from the general select window in forge mode)
/// and the time left until the forge changes its offers.
/// </summary>
public class Forge_Dlg : Form, IUpdateable
{
	private const int SLOT_NUM = 8;

	private UITexture[] m_DT_Item = new UITexture[SLOT_NUM];
	private UISprite[] m_DT_ItemBG = new UISprite[SLOT_NUM];
	private UILabel[] m_La_ItemName = new UILabel[SLOT_NUM];
	private UILabel[] m_La_ItemNum = new UILabel[SLOT_NUM];
	private UILabel[] m_La_MakeTime = new UILabel[SLOT_NUM];
	private UITextButton[] m_BT_Slot = new UITextButton[SLOT_NUM];
	private UILabel m_La_RemainTime;
	private UITexture m_DT_GenPortrait;
	private UILabel m_La_GeneralName;

	private int[] m_itemUnique = new int[0];
	private int[] m_itemCount = new int[0];
	private long[] m_itemMakeTime = new long[0];

	public int selectItemIndex = -1;

	private NrGeneral m_General;

	public override void OnInitComponent()
	{
		for (int i = 0; i < SLOT_NUM; i++)
		{
			m_DT_Item[i] = GetControl<UITexture>(string.Format("DT_Item{0}", i + 1));
			m_DT_ItemBG[i] = GetControl<UISprite>(string.Format("DT_ItemBG{0}", i + 1));
			m_La_ItemName[i] = GetControl<UILabel>(string.Format("La_ItemName{0}", i + 1));
			m_La_ItemNum[i] = GetControl<UILabel>(string.Format("La_ItemNum{0}", i + 1));
			m_La_MakeTime[i] = GetControl<UILabel>(string.Format("La_MakeTime{0}", i + 1));
			m_BT_Slot[i] = GetControl<UITextButton>(string.Format("BT_Slot{0}", i + 1));
			m_BT_Slot[i].data = i;
			m_BT_Slot[i].Click = OnClickSlot;
		}
		m_La_RemainTime = GetControl<UILabel>("La_RemainTime");
		m_DT_GenPortrait = GetControl<UITexture>("DT_GenPortrait");
		m_La_GeneralName = GetControl<UILabel>("La_GeneralName");
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	public void Update()
	{
		// The countdown keeps its last value once the refresh tick has passed, as Trade_Dlg's does.
		if (!Plugin_Common.Is_End_Time(ForgeManager.GetAutoRefreshEndTick()))
		{
			long num = Plugin_Common.Ticks_To_LossSecond(ForgeManager.GetAutoRefreshEndTick());
			m_La_RemainTime.text = Plugin_Common.CustomConvertTime_Ing(num);
		}
	}

	/// <summary>
	/// The forge's offers, one slot each; slots past the offers are hidden. The slot being made
	/// is picked.
	/// </summary>
	public void SetItemData(int[] itemUnique, int[] itemCount, long[] itemMakeTime)
	{
		m_itemUnique = (itemUnique != null) ? itemUnique : new int[0];
		m_itemCount = (itemCount != null) ? itemCount : new int[0];
		m_itemMakeTime = (itemMakeTime != null) ? itemMakeTime : new long[0];

		for (int i = 0; i < SLOT_NUM; i++)
		{
			bool show = i < m_itemUnique.Length && 0 < m_itemUnique[i];
			m_BT_Slot[i].gameObject.SetActive(show);
			m_DT_Item[i].gameObject.SetActive(show);
			m_La_ItemName[i].gameObject.SetActive(show);
			m_La_ItemNum[i].gameObject.SetActive(show);
			m_La_MakeTime[i].gameObject.SetActive(show);
			if (!show)
			{
				continue;
			}
			m_DT_Item[i].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_itemUnique[i]);
			m_La_ItemName[i].text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_itemUnique[i]);
			m_La_ItemNum[i].text = (i < m_itemCount.Length) ? Plugin_Common.Number_Format((long)m_itemCount[i]) : string.Empty;
			m_La_MakeTime[i].text = (i < m_itemMakeTime.Length) ? Plugin_Common.TimeToText_Normal(m_itemMakeTime[i]) : string.Empty;
		}
		SelectSlot(ForgeManager.GetWorkIndex());
	}

	/// <summary>
	/// The general who is to work the forge.
	/// </summary>
	public void SetGeneral(NrGeneral general)
	{
		m_General = general;
		if (general == null)
		{
			m_DT_GenPortrait.gameObject.SetActive(false);
			m_La_GeneralName.text = string.Empty;
			return;
		}
		m_DT_GenPortrait.gameObject.SetActive(true);
		m_DT_GenPortrait.mainTexture = Common_General.Get_Portrait_Small(general.GetGeneralID());
		m_La_GeneralName.text = general.GetName();
	}

	public NrGeneral GetGeneral()
	{
		return m_General;
	}

	private void OnClickSlot(UITextButton obj)
	{
		SelectSlot((int)obj.data);
	}

	private void SelectSlot(int index)
	{
		selectItemIndex = (0 <= index && index < m_itemUnique.Length) ? index : -1;
		for (int i = 0; i < SLOT_NUM; i++)
		{
			m_DT_ItemBG[i].spriteName = (i == selectItemIndex) ? "T_GoldBG" : "T_ForgeSlot";
		}
	}
}
