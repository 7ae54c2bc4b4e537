using PROTOCOL.GAME;

/// <summary>
/// The warning before buying a job that warns first (MGMG_InfoTable.warning): the job's name, its
/// grade picture, its buff and its price. OK buys it, from the seller the job shop has open (the
/// player's best seller when the shop is on its common tab or closed).
/// </summary>
public class DLG_MsgBox_MGMG : Form
{
	private UILabel m_La_JobName;
	private UISprite m_DT_JobGrade;
	private UILabel m_La_JobBuff;
	private UILabel m_La_Goldnum;
	private int m_JobID;

	public override void OnInitComponent()
	{
		m_La_JobName = GetControl<UILabel>("La_JobName");
		m_DT_JobGrade = GetControl<UISprite>("DT_JobGrade");
		m_La_JobBuff = GetControl<UILabel>("La_JobBuff");
		m_La_Goldnum = GetControl<UILabel>("La_Goldnum");
		GetControl<UITextButton>("BT_OK").Click = OnClickOK;
		SetCloseButton(GetControl<UITextButton>("BT_Cancel"));
	}

	public void ShowJobBuy(int jobID, int cost)
	{
		m_JobID = jobID;
		m_La_JobName.text = NrTSingleton<MGMGManager>.Instance.GetJobName(jobID);
		m_DT_JobGrade.spriteName = NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(jobID);
		m_La_JobBuff.text = NrTSingleton<MGMGManager>.Instance.GetBuffText(jobID);
		m_La_Goldnum.text = Plugin_Common.Number_Format((long)cost);
	}

	private void OnClickOK(UITextButton obj)
	{
		short seller = 0;
		DLG_MGMG_Buy buyDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_MGMG_Buy>(G_ID.dlg_MGMG_Buy, string.Empty);
		if (buyDlg != null)
		{
			seller = buyDlg.GetCurrentSeller();
		}
		else
		{
			NrMyCharInfo myCharInfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			if (myCharInfo != null && myCharInfo.GetUserMGMGInfo() != null)
			{
				seller = myCharInfo.GetUserMGMGInfo().GetMyBestSeller();
			}
		}

		GS_MGMG_BUY_JOB_REQ sendPacket = new GS_MGMG_BUY_JOB_REQ();
		sendPacket.jobID = m_JobID;
		sendPacket.sellerKind = seller;
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_MGMG_BUY_JOB_REQ, sendPacket);
		base.Close();
	}
}
