using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

/// <summary>
/// One expedition before it starts: the generals picked for it (three places, filled by the
/// general picker that BT_General opens) and the start button, which sends them off.
/// </summary>
public class Expedition_detail_Dlg : Form
{
	public const int GENERAL_SLOT = 3;

	private UILabel[] m_La_GName = new UILabel[GENERAL_SLOT];
	private UITextButton m_BT_Start;

	private int m_nExpeditionUnique;
	private long[] m_lGeneralID = new long[GENERAL_SLOT];

	public override void OnInitComponent()
	{
		for (int i = 0; i < GENERAL_SLOT; i++)
		{
			m_La_GName[i] = GetControl<UILabel>(string.Format("La_GName{0}", i + 1));
		}
		m_BT_Start = GetControl<UITextButton>("BT_Start");
		m_BT_Start.Click = OnClickStart;
		GetControl<UITextButton>("BT_General").Click = OnClickGeneral;
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	public void SetExpedition(int expeditionUnique)
	{
		m_nExpeditionUnique = expeditionUnique;
	}

	/// <summary>
	/// The generals to send, in place order; places past the list stay empty.
	/// </summary>
	public void SetGeneralList(NrGeneral[] generals)
	{
		for (int i = 0; i < GENERAL_SLOT; i++)
		{
			NrGeneral general = (generals != null && i < generals.Length) ? generals[i] : null;
			m_lGeneralID[i] = (general == null) ? 0L : general.GetGeneralID();
			m_La_GName[i].text = (general == null) ? string.Empty : general.GetName();
		}
		m_BT_Start.isEnabled = m_lGeneralID[0] > 0L;
	}

	private void OnClickGeneral(UITextButton obj)
	{
		SubGeneral_Select_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<SubGeneral_Select_Dlg>(G_ID.SUBGENERAL_SELECE_DLG, string.Empty);
		if (dlg != null)
		{
			dlg.SetOpenMode(Protocol.Plugin.Define.OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION,
				NrTSingleton<NrTableExpeditionManager>.Instance.GetExpeditionGeneralCount(m_nExpeditionUnique));
			dlg.SetStoryModeGeneralList((long[])m_lGeneralID.Clone());
		}
	}

	private void OnClickStart(UITextButton obj)
	{
		GS_EXPEDITION_START_REQ req = new GS_EXPEDITION_START_REQ();
		req.expedition_unique = m_nExpeditionUnique;
		for (int i = 0; i < GENERAL_SLOT; i++)
		{
			req.gid[i] = m_lGeneralID[i];
		}
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_EXPEDITION_START_REQ, req);
		base.Close();
	}
}
