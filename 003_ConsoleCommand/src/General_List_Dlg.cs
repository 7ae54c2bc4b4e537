/// <summary>
/// One of the player's generals: portrait, name, level, grade and combat power, the awakening
/// stones the server counts for it, and on the sub-general tab the generals in its sub slots. It
/// leads to the windows that work on the general: promotion and awakening (General_Evolution_Dlg's
/// two pages), its evolution skills (asked of the server, whose answer opens their list) and the
/// picker of a sub slot's general.
/// </summary>
public class General_List_Dlg : Form
{
	private UITexture m_DT_GImage;
	private UILabel m_La_GName;
	private UILabel m_La_GLevel;
	private UILabel m_La_Grade;
	private UILabel m_La_BPoint;
	private UILabel m_La_MoohonStone;
	private UILabel[] m_La_SubG = new UILabel[NrGeneral.MAX_SUBGENERAL];

	private long m_lGeneralID;
	private bool m_bSubGeneralTap;

	public override void OnInitComponent()
	{
		m_DT_GImage = GetControl<UITexture>("DT_GImage");
		m_La_GName = GetControl<UILabel>("La_GName");
		m_La_GLevel = GetControl<UILabel>("La_GLevel");
		m_La_Grade = GetControl<UILabel>("La_Grade");
		m_La_BPoint = GetControl<UILabel>("La_BPoint");
		m_La_MoohonStone = GetControl<UILabel>("La_MoohonStone");
		for (int i = 0; i < m_La_SubG.Length; i++)
		{
			m_La_SubG[i] = GetControl<UILabel>(string.Format("La_SubG{0}", i + 1));
		}
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
		GetControl<UITextButton>("BT_Evolution").Click = OnClickEvolution;
		GetControl<UITextButton>("BT_Awakening").Click = OnClickAwakening;
		GetControl<UITextButton>("BT_EvolutionSkill").Click = OnClickEvolutionSkill;
		for (int i = 0; i < m_La_SubG.Length; i++)
		{
			UITextButton button = GetControl<UITextButton>(string.Format("BT_SubG{0}", i + 1));
			button.data = i;
			button.Click = OnClickSubGeneral;
		}
	}

	private void OnClickEvolution(UITextButton obj)
	{
		General_Evolution_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG, string.Empty);
		if (dlg != null)
		{
			dlg.SetData(m_lGeneralID);
		}
	}

	private void OnClickAwakening(UITextButton obj)
	{
		General_Evolution_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<General_Evolution_Dlg>(G_ID.GENERAL_EVOLUTION_DLG, string.Empty);
		if (dlg != null)
		{
			dlg.SetAwakeningData(m_lGeneralID);
		}
	}

	/// <summary>
	/// The general's evolution skills and souls are the server's: their answer opens the list.
	/// </summary>
	private void OnClickEvolutionSkill(UITextButton obj)
	{
		PROTOCOL.GAME.GS_GENERAL_EVOLUTION_SKILL_INFO_REQ req = new PROTOCOL.GAME.GS_GENERAL_EVOLUTION_SKILL_INFO_REQ();
		req.GeneralId = m_lGeneralID;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_GENERAL_EVOLUTION_SKILL_INFO_REQ, req);
	}

	/// <summary>
	/// The picker for the sub slot: the general picked there is sent as the shown one's sub general.
	/// </summary>
	private void OnClickSubGeneral(UITextButton obj)
	{
		m_bSubGeneralTap = true;
		SubGeneral_Select_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		if (dlg != null)
		{
			dlg.SetSubGeneralSlot(m_lGeneralID, (int)obj.data);
		}
	}

	/// <summary>
	/// Shows a general of the player's; on the sub-general tab its sub slots too.
	/// </summary>
	public void Set_Select_General(long generalID)
	{
		m_lGeneralID = generalID;
		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID);
		if (general == null)
		{
			return;
		}
		m_DT_GImage.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(general.GetCharKind(), eCHAR_IMG_TYPE.STATUS);
		m_La_GName.text = general.GetName();
		m_La_GLevel.text = general.GetLevel().ToString();
		m_La_Grade.text = general.GetGrade().ToString();
		m_La_BPoint.text = Plugin_Common.Number_Format((long)general.CalcCombatPower());
		if (m_bSubGeneralTap)
		{
			SetSubGeneralInfo(general);
		}
	}

	/// <summary>
	/// Turns to the sub-general tab: the names of the generals in the shown general's sub slots.
	/// </summary>
	public void SetSubGeneralTap()
	{
		m_bSubGeneralTap = true;
		SetSubGeneralInfo(NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_lGeneralID));
	}

	/// <summary>
	/// The server's count of awakening stones for a general; shown when it is the one on show.
	/// </summary>
	public void RefreshMoohonStoneCount(int stoneCount, long generalID)
	{
		if (generalID == m_lGeneralID)
		{
			m_La_MoohonStone.text = Plugin_Common.Number_Format((long)stoneCount);
		}
	}

	private void SetSubGeneralInfo(NrGeneral general)
	{
		for (int i = 0; i < m_La_SubG.Length; i++)
		{
			NrGeneral sub = (general == null) ? null : NrTSingleton<NrCharacterManager>.Instance.GetGeneral(general.GetSubGeneralID(i));
			m_La_SubG[i].text = (sub == null) ? string.Empty : sub.GetName();
		}
	}
}
