/*
 * Shows a buff summary list under a three-tab toolbar. Each row has a buff name column and
 * per-source value columns. SetComponent wires up the close button, tabs and list, then
 * SetBuffViewerInfo fills nlbInfos with twenty reset entries and adds a row for each one. Every
 * row, including a row rebuilt when the list reuses an index, is built by GetNLB, which writes
 * fixed texts into seven columns.
 */
using System;
using System.Collections.Generic;
using Teldetec.Framework.Stage;

public class DLG_Buff_Viewer : UnityForms.EzForm
{
	public enum E_LAYER_BUFFTYPE
	{
		E_LAYER_INCASTLE,
		E_LAYER_BATTLE,
		E_LAYER_SUPPORT,
		E_LAYER_MAX
	}

	/// <summary>
	/// One row's data: a name, one value per source, and a sum. Init resets every field to empty or
	/// zero.
	/// </summary>
	private struct BuffViewerNLBData
	{
		public string strBuffName;

		public float fGoonzu;

		public float fOffice;

		public float fGuild;

		public float fVIP;

		public float fMgmg;

		public float fETC;

		public float fSum;

		public void Init()
		{
			strBuffName = string.Empty;
			fGoonzu = 0f;
			fOffice = 0f;
			fGuild = 0f;
			fVIP = 0f;
			fMgmg = 0f;
			fETC = 0f;
			fSum = 0f;
		}
	}

	private UnityForms.Button BtClose;

	private UnityForms.NewListBox NLBBuffViewerList;

	private UnityForms.Toolbar m_TB_BuffType;

	private List<BuffViewerNLBData> nlbInfos = new List<BuffViewerNLBData>();

	public override void InitializeComponent()
	{
		UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
		UnityForms.EzForm self = this;
		instance.LoadFileAll(eUIOsType.MOBILE, ref self, "Buff/dlg_buff_viewer_mobile", G_ID.DLG_BUFF_VIEWER);
		SetScreenCenter();
		ShowBlackBG();
	}

	public override void SetComponent()
	{
		BtClose = GetControl("BT_Close") as UnityForms.Button;
		// Combine appends OnClick_Close to any handler already on the button rather than replacing
		// it.
		BtClose.Click = (EZValueChangedDelegate)System.Delegate.Combine(BtClose.Click, new EZValueChangedDelegate(OnClick_Close));
		m_TB_BuffType = (GetControl("TB_ToolBar") as UnityForms.Toolbar);
		m_TB_BuffType.Control_Tab[0].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1668");
		m_TB_BuffType.Control_Tab[1].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1668");
		m_TB_BuffType.Control_Tab[2].text = NrTSingleton<TableText>.Instance.GetTextByInterface("1668");
		m_TB_BuffType.FirstSetting();
		NLBBuffViewerList = GetControl("NLB_list") as UnityForms.NewListBox;
		NLBBuffViewerList.AddReUseScrollDelegate(OnReUseNewIndex);
		// With ReUse on, the list calls OnReUseNewIndex to rebuild the contents for a given index.
		NLBBuffViewerList.ReUse = true;
		SetBuffViewerInfo();
	}

	public override void InitData()
	{
		base.InitData();
	}

	public override void Show()
	{
		base.Show();
	}

	public void Update_UI()
	{
		SetBuffViewerInfo();
	}

	private void SetBuffViewerInfo()
	{
		// The list control and nlbInfos are cleared together, so the indices OnReUseNewIndex
		// receives line up with nlbInfos.
		NLBBuffViewerList.Clear();
		nlbInfos.Clear();
		BuffViewerNLBData buffViewerNLBData = new BuffViewerNLBData();
		buffViewerNLBData.Init();
		for (int i = 0; i < 20; i++)
		{
			AddNewListItem(buffViewerNLBData);
		}
		NLBBuffViewerList.RepositionItems();
	}

	private void AddNewListItem(BuffViewerNLBData data)
	{
		nlbInfos.Add(data);
		UnityForms.NewListItem nLB = GetNLB(data);
		NLBBuffViewerList.Add(nLB);
	}

	private UnityForms.NewListItem GetNLB(BuffViewerNLBData data)
	{
		UnityForms.NewListItem newListItem = new UnityForms.NewListItem(NLBBuffViewerList.ColumnNum, true);
		newListItem.SetListItemData(0, "모든 자원지 채집 속도 증가");
		newListItem.SetListItemData(1, "1%");
		newListItem.SetListItemData(2, "2%");
		newListItem.SetListItemData(3, "3%");
		newListItem.SetListItemData(4, "4%");
		newListItem.SetListItemData(5, "5%");
		newListItem.SetListItemData(6, "6%");
		return newListItem;
	}

	private void OnReUseNewIndex(IUIObject obj, int index)
	{
		// Only indices inside nlbInfos are rebuilt; with 20 entries, index 19 passes and index 20
		// is ignored.
		if (index >= 0 && index + 1 <= nlbInfos.Count)
		{
			UnityForms.NewListItem nLB = GetNLB(nlbInfos[index]);
			NLBBuffViewerList.UpdateContents(index, nLB);
		}
	}

	private void OnClick_Close(IUIObject obj)
	{
		Close();
	}
}
