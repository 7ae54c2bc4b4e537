using UnityForms;

/// <summary>
/// The mobile way of choosing on a drop-down list (FacadeHandler.ShowDropDownDLG): the list's rows
/// in a list box of its own over the screen; a tap on a row chooses that row on the list, which
/// tells the list's listeners and folds it, and the window closes. A tap beside it closes it.
/// </summary>
public class MobileDropDownDlg : EzForm
{
	private ListBox m_lbList;
	private DropDownList m_kDropDown;

	public override void InitializeComponent()
	{
		UIBaseFileManager manager = NrTSingleton<UIBaseFileManager>.Instance;
		EzForm form = this;
		manager.LoadFileAll(eUIOsType._1280x720, ref form, "Common/DLG_DropDown_mobile", G_ID.DROPDOWN_DLG, false);
		ShowInvisibleBG_Click_Close();
	}

	public override void SetComponent()
	{
		m_lbList = GetControl("ListBox_DropDown") as ListBox;
		m_lbList.AddValueChangedDelegate(OnClickRow);
	}

	public void SetData(DropDownList list)
	{
		m_kDropDown = list;
		m_lbList.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			IUIListObject row = list.GetItem(i);
			ListItem item = (row == null) ? null : row.Data as ListItem;
			if (item != null)
				m_lbList.Add(item);
		}
		m_lbList.RepositionItems();
		SetScreenCenter();
		Show();
	}

	private void OnClickRow(IUIObject obj)
	{
		int index = m_lbList.SelectIndex;
		if (m_kDropDown != null && index >= 0)
		{
			m_kDropDown.SetSelectedItem(index);
			m_kDropDown.SetHideList();
		}
		Close();
	}
}
