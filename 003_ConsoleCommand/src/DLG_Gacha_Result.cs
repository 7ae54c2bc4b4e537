/// <summary>
/// One recruited (or offered) general: portrait, name, title and grade. A recruit that the player
/// already had (its compose id is the held general's id) shows that it went into that general as
/// evolution experience. The recruit answer fills it hidden and the store shows it after the
/// recruit effect.
/// </summary>
public class DLG_Gacha_Result : Form
{
	private UITexture m_DT_GImage;
	private UILabel m_La_GName;
	private UILabel m_La_GSubName;
	private UILabel m_La_Grade;
	private UILabel m_La_Compose;

	private int m_nCharKind;
	private int m_nGrade;
	private long m_lComposeGID = -1L;

	public override void OnInitComponent()
	{
		m_DT_GImage = GetControl<UITexture>("DT_GImage");
		m_La_GName = GetControl<UILabel>("La_GName");
		m_La_GSubName = GetControl<UILabel>("La_GSubName");
		m_La_Grade = GetControl<UILabel>("La_Grade");
		m_La_Compose = GetControl<UILabel>("La_Compose");
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	/// <summary>
	/// A recruit's result; composeGID is -1 for a new general, else the held general it went into.
	/// </summary>
	public void setdata(NrGeneral.DB_General general, long composeGID)
	{
		SetInfo(general.m_cGeneral.m_nCharKind, general.m_cStats.m_nGrade, composeGID);
	}

	/// <summary>
	/// A general on offer in the time shop.
	/// </summary>
	public void SetGeneralInfo(TIMESHOP_USER_ITEMINFO info)
	{
		SetInfo(info.item_info.CharKind, info.item_info.Grade, -1L);
	}

	/// <summary>
	/// A general of the pick-up event; the player's own general of that kind gives its grade.
	/// </summary>
	public void SetGeneralInfo(int charKind, NrGeneral general)
	{
		SetInfo(charKind, (general == null) ? 0 : general.GetGrade(), -1L);
	}

	private void SetInfo(int charKind, int grade, long composeGID)
	{
		m_nCharKind = charKind;
		m_nGrade = grade;
		m_lComposeGID = composeGID;
		NrCharKindInfoManager kindInfo = NrTSingleton<NrCharKindInfoManager>.Instance;
		m_DT_GImage.mainTexture = kindInfo.Get_Portrait(m_nCharKind, eCHAR_IMG_TYPE.STATUS);
		m_La_GName.text = kindInfo.Get_Char_Name(m_nCharKind);
		m_La_GSubName.text = kindInfo.Get_Char_Sub_Name(m_nCharKind);
		m_La_Grade.text = m_nGrade.ToString();
		m_La_Compose.gameObject.SetActive(m_lComposeGID != -1L);
	}
}
