/// <summary>
/// Asked by the medical corps once the guild's help has been asked for the resources the cure
/// lacks: lists each lacking resource (UI_ASSIST_LEAK_RESOURCE, up to four: its name and how
/// much is missing) and, on OK, hands the cure back to the caller with the cure type it gave.
/// </summary>
public class DLG_MsgBox_CureAssistCall : Form
{
	public delegate void SEND_CUR_DATA(int cureType);

	private const int RESOURCE_NUM = 4;

	private UILabel[] m_La_ResourceName = new UILabel[RESOURCE_NUM];
	private UILabel[] m_La_ResourceNum = new UILabel[RESOURCE_NUM];
	private SEND_CUR_DATA m_SendCureData;
	private int m_CureType;

	public override void OnInitComponent()
	{
		for (int i = 0; i < RESOURCE_NUM; i++)
		{
			m_La_ResourceName[i] = GetControl<UILabel>(string.Format("La_ResourceName{0}", i + 1));
			m_La_ResourceNum[i] = GetControl<UILabel>(string.Format("La_ResourceNum{0}", i + 1));
		}
		GetControl<UITextButton>("BT_OK").Click = OnClickOK;
		SetCloseButton(GetControl<UITextButton>("BT_Cancel"));
	}

	public void SetData(Protocol.Plugin.Define.UI_ASSIST_LEAK_RESOURCE leakResource, SEND_CUR_DATA sendCureData, int cureType)
	{
		m_SendCureData = sendCureData;
		m_CureType = cureType;

		for (int i = 0; i < RESOURCE_NUM; i++)
		{
			// A slot with no resource or nothing missing is hidden.
			bool show = leakResource != null && i < leakResource.i32ResourceUnique.Length
				&& leakResource.i32ResourceUnique[i] > 0 && leakResource.i64ResourceCount[i] > 0;
			m_La_ResourceName[i].gameObject.SetActive(show);
			m_La_ResourceNum[i].gameObject.SetActive(show);
			if (show)
			{
				m_La_ResourceName[i].text = Item_Total_Manager.Get_Instance().GetItemNameByItemID(leakResource.i32ResourceUnique[i]);
				m_La_ResourceNum[i].text = Plugin_Common.Number_Format(leakResource.i64ResourceCount[i]);
			}
		}
	}

	private void OnClickOK(UITextButton obj)
	{
		base.Close();
		if (m_SendCureData != null)
		{
			m_SendCureData(m_CureType);
		}
	}
}
