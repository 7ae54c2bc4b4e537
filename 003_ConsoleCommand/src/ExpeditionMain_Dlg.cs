using UnityEngine;

/// <summary>
/// The expedition hall's main window (Expedition/dlg_Expedition_main_mobile): the player's
/// expeditions as ExpeditionManager holds them, one row each with its name and a button. An
/// expedition not yet out opens its detail window (Expedition_detail_Dlg) to pick its generals;
/// one whose time is up opens the reward window, which asks for its reward; one still out has its
/// button off.
/// </summary>
public class ExpeditionMain_Dlg : Form
{
	private BindScrollView m_NLB_Expedition;

	public override void OnInitComponent()
	{
		SetCloseButton(GetControl<UITextButton>("BT_Close"));

		m_NLB_Expedition = GetControl<BindScrollView>("NLB_Expedition");
		m_NLB_Expedition.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_Expedition.OnChange += ChangeExpeditionInfo;
	}

	public override void OnInitData()
	{
		SetExpeditionList();
	}

	public override void OnShow()
	{
		m_NLB_Expedition.depth = container.depth;
	}

	public override void OnHide(){}

	public override void OnEnter(){}

	public override void OnClose(){}

	public override void OnRefresh()
	{
		SetExpeditionList();
	}

	void SetExpeditionList()
	{
		m_NLB_Expedition.Clear();

		ExpeditionUserData[] datas = NrTSingleton<ExpeditionManager>.Instance.GetExpeditionData();
		if (datas != null)
		{
			for (int i = 0; i < datas.Length; i++)
			{
				if (datas[i] != null)
					m_NLB_Expedition.AddItem(datas[i]);
			}
		}

		m_NLB_Expedition.Repostiion();
	}

	void ChangeExpeditionInfo(LoopBaseItem _item, object _data)
	{
		ExpeditionUserData data = _data as ExpeditionUserData;
		if (data == null)
			return;

		string name = string.Empty;
		if (data.baseExpediton != null)
			name = NrTSingleton<TableText>.Instance.GetText(data.baseExpediton.lang_Type, data.baseExpediton.lang_IDX);
		_item.Get<UILabel>("La_ExpeditionName").text = name;

		UITextButton button = _item.Get<UITextButton>("BT_Expedition", data, OnClickExpedition);
		// Out and not back yet: nothing to do until its time is up.
		button.isEnabled = data.complete_time == 0L || Plugin_Common.Is_End_Time(data.complete_time);
	}

	void OnClickExpedition(UITextButton obj)
	{
		ExpeditionUserData data = obj.data as ExpeditionUserData;
		if (data == null)
			return;

		if (data.complete_time == 0L)
		{
			Expedition_detail_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Expedition_detail_Dlg>(G_ID.EXPEDITION_DETAIL_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.SetExpedition(data.expedition_unique);
			}
		}
		else if (Plugin_Common.Is_End_Time(data.complete_time))
		{
			MonoBehaviour_Singleton<UIMgr>.Instance.Open<ExpeditionReward_Dlg>(G_ID.EXPEDITION_REWARD_DLG, string.Empty);
		}
	}
}
