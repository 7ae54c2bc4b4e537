/// <summary>
/// The player's generals as a book: one row each (portrait, name, level, grade), the selected row
/// kept across refreshes, and the mark that some general can be promoted.
/// </summary>
public class General_Book_Dlg : Form
{
	private BindScrollView m_NLB_GBookList;
	private UISprite m_DT_UpgradeNotice;
	private UILabel m_La_UpgradeNum;

	private long m_lSelectGeneralID;

	public override void OnInitComponent()
	{
		m_NLB_GBookList = GetControl<BindScrollView>("NLB_GBookList");
		m_NLB_GBookList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_GBookList.OnChange += SetGeneralItem;
		m_DT_UpgradeNotice = GetControl<UISprite>("DT_UpgradeNotice");
		m_La_UpgradeNum = GetControl<UILabel>("La_UpgradeNum");
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	/// <summary>
	/// The player's generals, listed as the book opens.
	/// </summary>
	public override void OnInitData()
	{
		GeneralListReNewal();
		GeneralUpgradePossibeVisible();
	}

	/// <summary>
	/// Lists the player's generals again, from the character manager.
	/// </summary>
	public void GeneralListReNewal()
	{
		m_NLB_GBookList.Clear();
		foreach (NrGeneral general in NrTSingleton<NrCharacterManager>.Instance.GetGeneralValue())
		{
			m_NLB_GBookList.AddItem(general);
		}
		m_NLB_GBookList.Repostiion();
	}

	/// <summary>
	/// After a general was made main (0) or taken out (-1): the list again; a taken-out general is
	/// no longer the selected one.
	/// </summary>
	public void RefreshGeneralList(int change)
	{
		if (change < 0)
		{
			m_lSelectGeneralID = 0L;
		}
		GeneralListReNewal();
	}

	/// <summary>
	/// The promotion mark: shown with the count while some general can be promoted.
	/// </summary>
	public void GeneralUpgradePossibeVisible()
	{
		int count = NrTSingleton<NrCharacterManager>.Instance.GetUpgradePossibleNum();
		m_DT_UpgradeNotice.gameObject.SetActive(count > 0);
		m_La_UpgradeNum.text = (count > 0) ? count.ToString() : string.Empty;
	}

	private void SetGeneralItem(LoopBaseItem item, object data)
	{
		NrGeneral general = (NrGeneral)data;
		item.Get<UITexture>("DT_GImage").mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(general.GetCharKind(), eCHAR_IMG_TYPE.SMALL);
		item.Get<UILabel>("La_GName").text = general.GetName();
		item.Get<UILabel>("La_GLevel").text = general.GetLevel().ToString();
		item.Get<UILabel>("La_Grade").text = general.GetGrade().ToString();
		item.Get<UISprite>("DT_Select").gameObject.SetActive(general.GetGeneralID() == m_lSelectGeneralID);
		UITextButton button = item.Get<UITextButton>("BT_Select");
		button.data = general.GetGeneralID();
		button.Click = OnClickGeneral;
	}

	/// <summary>
	/// Selects a general and opens its page.
	/// </summary>
	private void OnClickGeneral(UITextButton obj)
	{
		m_lSelectGeneralID = (long)obj.data;
		m_NLB_GBookList.UpdateComponent();
		General_List_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<General_List_Dlg>(G_ID.GENERAL_LIST_DLG, string.Empty);
		if (dlg != null)
		{
			dlg.Set_Select_General(m_lSelectGeneralID);
		}
	}
}
