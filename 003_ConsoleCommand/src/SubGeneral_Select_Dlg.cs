using System.Collections.Generic;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;

/// <summary>
/// The general picker: the player's active generals in the order the opener asks for. In the
/// one-pick modes a tap hands the general to the window (or building) that opened the picker and
/// closes it; in the hero mode, the colosseum and an expedition the taps fill the opener's own
/// list, up to the count it allows, and OK hands the list back. In the sub-general mode the pick is sent to the
/// server as the main general's sub general (the one in the slot is taken out first).
/// </summary>
public class SubGeneral_Select_Dlg : Form
{
	private BindScrollView m_NLB_GList;
	private UITextButton m_BT_Ok;
	private UILabel m_La_Title;

	private OpenMode m_eOpenMode = OpenMode.UNKNOWN;
	private int m_nMaxCount = 1;
	private GENERAL_SORT_SUBGENRAL m_eSort = GENERAL_SORT_SUBGENRAL.COMBATPOWER_DESC;
	private int m_nCellPos;
	private long[] m_SelectList = new long[0];

	private long m_lMainGeneralID;
	private int m_nSubSlot;
	private long m_lSelectGeneralID;

	/// <summary>
	/// The slot held a sub general, which is taken out before the pick is set.
	/// </summary>
	public bool SubGeneralChange { get; set; }

	/// <summary>
	/// True while no request of this window waits for the server's answer.
	/// </summary>
	public bool ServerSend { get; set; } = true;

	public override void OnInitComponent()
	{
		m_La_Title = GetControl<UILabel>("La_Title");
		m_NLB_GList = GetControl<BindScrollView>("NLB_GList");
		m_NLB_GList.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_GList.OnChange += SetGeneralItem;
		m_BT_Ok = GetControl<UITextButton>("BT_Ok");
		m_BT_Ok.Click = OnClickOk;
		SetCloseButton(GetControl<UITextButton>("BT_Close"));
	}

	/// <summary>
	/// What the pick is for, how many generals may be picked, the order of the list, and the
	/// building cell (or, for the world map, the resource kind) it is for; the last number (the
	/// kind the opener trains or promotes) stays with the opener.
	/// </summary>
	public void SetOpenMode(OpenMode eMode, int nMaxCount, GENERAL_SORT_SUBGENRAL eSort = GENERAL_SORT_SUBGENRAL.COMBATPOWER_DESC, int nCellPos = 0, int nParam = 0)
	{
		m_eOpenMode = eMode;
		m_nMaxCount = nMaxCount;
		m_eSort = eSort;
		m_nCellPos = nCellPos;
		m_BT_Ok.gameObject.SetActive(IsMultiPick());
		SetGeneralSortList();
	}

	/// <summary>
	/// The sub-general mode: the main general and the slot to fill.
	/// </summary>
	public void SetSubGeneralSlot(long lMainGeneralID, int nSlot)
	{
		m_lMainGeneralID = lMainGeneralID;
		m_nSubSlot = nSlot;
		SetOpenMode(OpenMode.SUBGENERAL, 1);
	}

	/// <summary>
	/// The opener's own list of picked generals (0 for a free place); the taps change it.
	/// </summary>
	public void SetStoryModeGeneralList(long[] selectList)
	{
		m_SelectList = (selectList == null) ? new long[0] : selectList;
		SetGeneralSortList();
	}

	/// <summary>
	/// Lists the active generals in the asked order.
	/// </summary>
	public void SetGeneralSortList()
	{
		List<NrGeneral> generals = new List<NrGeneral>(NrTSingleton<NrCharacterManager>.Instance.GetActiveGeneralList());
		generals.Sort(CompareGenerals);
		m_NLB_GList.Clear();
		foreach (NrGeneral general in generals)
		{
			m_NLB_GList.AddItem(general);
		}
		m_NLB_GList.Repostiion();
	}

	/// <summary>
	/// Sends the pick as the main general's sub general.
	/// </summary>
	public void OnClickSubGeneralSet()
	{
		if (!ServerSend || m_lSelectGeneralID <= 0L)
		{
			return;
		}
		ServerSend = false;
		SubGeneralChange = false;
		GS_GENERAL_SUB_SET_REQ req = new GS_GENERAL_SUB_SET_REQ();
		req.m_GeneralID = m_lMainGeneralID;
		req.m_Slot = m_nSubSlot;
		req.m_SubGeneralID = m_lSelectGeneralID;
		SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_SUB_SET_REQ, req);
	}

	private bool IsMultiPick()
	{
		return m_eOpenMode == OpenMode.STORYMODE_SELECT_GENERAL || m_eOpenMode == OpenMode.COLOSSEUM_CHAGNE_GENERAL
			|| m_eOpenMode == OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION;
	}

	private void SetGeneralItem(LoopBaseItem item, object data)
	{
		NrGeneral general = (NrGeneral)data;
		item.Get<UILabel>("La_Solname").text = general.GetName();
		item.Get<UILabel>("La_SolLv").text = general.GetLevel().ToString();
		item.Get<UILabel>("La_Power").text = ((int)general.CalcCombatPower()).ToString("n0");
		item.Get<UISprite>("DrawTexture_Check").gameObject.SetActive(IndexOfPick(general.GetGeneralID()) >= 0);
		UITextButton button = item.Get<UITextButton>("BT_Select");
		button.data = general.GetGeneralID();
		button.Click = OnClickGeneral;
	}

	private void OnClickGeneral(UITextButton obj)
	{
		long generalID = (long)obj.data;
		if (IsMultiPick())
		{
			TogglePick(generalID);
			m_NLB_GList.UpdateComponent();
			return;
		}
		GivePick(generalID);
	}

	private int IndexOfPick(long generalID)
	{
		for (int i = 0; i < m_SelectList.Length; i++)
		{
			if (m_SelectList[i] == generalID)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// A picked general is taken out and the later picks move up; another is put in the first
	/// free place while fewer than the allowed count are picked.
	/// </summary>
	private void TogglePick(long generalID)
	{
		int index = IndexOfPick(generalID);
		if (index >= 0)
		{
			for (int i = index; i < m_SelectList.Length - 1; i++)
			{
				m_SelectList[i] = m_SelectList[i + 1];
			}
			m_SelectList[m_SelectList.Length - 1] = 0L;
			return;
		}
		int picked = 0;
		for (int i = 0; i < m_SelectList.Length; i++)
		{
			if (m_SelectList[i] > 0L)
			{
				picked++;
			}
		}
		if (picked < m_nMaxCount && picked < m_SelectList.Length)
		{
			m_SelectList[picked] = generalID;
		}
	}

	private void OnClickOk(UITextButton obj)
	{
		if (m_eOpenMode == OpenMode.STORYMODE_SELECT_GENERAL)
		{
			StoryModeGeneralDlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<StoryModeGeneralDlg>(G_ID.DLG_StoryMode_General, string.Empty);
			if (dlg != null)
			{
				dlg.SetSelectedGeneralList(m_SelectList);
			}
		}
		else if (m_eOpenMode == OpenMode.COLOSSEUM_CHAGNE_GENERAL)
		{
			Colosseum_GeneralSelect_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Colosseum_GeneralSelect_DLG>(G_ID.COLOSSEUM_GENERAL_SELECT_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.SetGeneralArray(m_SelectList);
				dlg.Update_General_UI();
			}
		}
		else if (m_eOpenMode == OpenMode.to_DLD_GENERAL_INFO_TY_EXPEDITION)
		{
			Expedition_detail_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Expedition_detail_Dlg>(G_ID.EXPEDITION_DETAIL_DLG, string.Empty);
			if (dlg != null)
			{
				List<NrGeneral> generals = new List<NrGeneral>();
				foreach (long generalID in m_SelectList)
				{
					if (generalID > 0L)
					{
						generals.Add(NrTSingleton<NrCharacterManager>.Instance.GetGeneral(generalID));
					}
				}
				dlg.SetGeneralList(generals.ToArray());
			}
		}
		base.Close();
	}

	/// <summary>
	/// Hands a one-pick choice to what it is for, then closes (the sub-general mode closes on the
	/// server's answer).
	/// </summary>
	private void GivePick(long generalID)
	{
		UIMgr uiMgr = MonoBehaviour_Singleton<UIMgr>.Instance;
		switch (m_eOpenMode)
		{
		case OpenMode.SUBGENERAL:
		{
			m_lSelectGeneralID = generalID;
			NrGeneral main = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_lMainGeneralID);
			long current = (main == null) ? 0L : main.GetSubGeneralID(m_nSubSlot);
			if (current > 0L && ServerSend)
			{
				SubGeneralChange = true;
				ServerSend = false;
				GS_GENERAL_SUB_DEL_REQ req = new GS_GENERAL_SUB_DEL_REQ();
				req.m_GeneralID = m_lMainGeneralID;
				req.m_Slot = m_nSubSlot;
				req.m_SubGeneralID = current;
				SendPacket.GetInstance().SendObject(ePACKET_ID.GS_GENERAL_SUB_DEL_REQ, req);
			}
			else
			{
				OnClickSubGeneralSet();
			}
			return;
		}
		case OpenMode.SELECT_WORLDMAP:
		{
			Select_Sol_Dlg dlg = uiMgr.Get<Select_Sol_Dlg>(G_ID.SELECT_SOL_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Set_Select_General(generalID);
			}
			break;
		}
		case OpenMode.Type_Soldier_Upgrade:
		{
			DLG_Sol_Upgrade dlg = uiMgr.Get<DLG_Sol_Upgrade>(G_ID.SOL_UPGRADE_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.Set_GeneralInfo(generalID);
			}
			break;
		}
		case OpenMode.AssignTerritory:
		{
			Building_Training_Sword_DLG dlg = uiMgr.Get<Building_Training_Sword_DLG>(G_ID.BUILD_TRAINING, string.Empty);
			if (dlg != null)
			{
				dlg.Set_General(generalID);
			}
			break;
		}
		case OpenMode.FIVESTAR_SUBGEN_BUILDING_SELECT:
		{
			DLG_Build_Upgrade dlg = uiMgr.Get<DLG_Build_Upgrade>(G_ID.BUILDING_UPGRADE_DLG, string.Empty);
			if (dlg != null)
			{
				dlg.SetGeneralComponent(generalID);
			}
			break;
		}
		case OpenMode.BUILDING:
			Common_Building_Manager.Set_Buiding_General(m_nCellPos, generalID);
			break;
		case OpenMode.SELECT_TARGET_RESEARCH:
			NrTSingleton<StaffOfficeManager>.Instance.SetSelectedGeneralID(generalID);
			break;
		}
		base.Close();
	}

	private int CompareGenerals(NrGeneral a, NrGeneral b)
	{
		switch (m_eSort)
		{
		case GENERAL_SORT_SUBGENRAL.COMBATPOWER_ASC:
			return a.CalcCombatPower().CompareTo(b.CalcCombatPower());
		case GENERAL_SORT_SUBGENRAL.STR_DESC:
		case GENERAL_SORT_SUBGENRAL.GSS_STR:
			return b.Get_STR(b.GetGrade()).CompareTo(a.Get_STR(a.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.STR_ASC:
			return a.Get_STR(a.GetGrade()).CompareTo(b.Get_STR(b.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.CMD_DESC:
		case GENERAL_SORT_SUBGENRAL.GSS_COMMAND:
		case GENERAL_SORT_SUBGENRAL.SORT_CMD:
			return b.Get_CMD(b.GetGrade()).CompareTo(a.Get_CMD(a.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.CMD_ASC:
			return a.Get_CMD(a.GetGrade()).CompareTo(b.Get_CMD(b.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.INT_DESC:
		case GENERAL_SORT_SUBGENRAL.GSS_INT:
			return b.Get_INT(b.GetGrade()).CompareTo(a.Get_INT(a.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.INT_ASC:
			return a.Get_INT(a.GetGrade()).CompareTo(b.Get_INT(b.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.POL_DESC:
		case GENERAL_SORT_SUBGENRAL.GSS_POLITICS:
			return b.Get_POL(b.GetGrade()).CompareTo(a.Get_POL(a.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.POL_ASC:
			return a.Get_POL(a.GetGrade()).CompareTo(b.Get_POL(b.GetGrade()));
		case GENERAL_SORT_SUBGENRAL.LEVEL_DESC:
		case GENERAL_SORT_SUBGENRAL.LV_HIGH:
			return b.GetLevel().CompareTo(a.GetLevel());
		case GENERAL_SORT_SUBGENRAL.LEVEL_ASC:
			return a.GetLevel().CompareTo(b.GetLevel());
		case GENERAL_SORT_SUBGENRAL.NAME:
			return string.CompareOrdinal(a.GetName(), b.GetName());
		case GENERAL_SORT_SUBGENRAL.GRADE_DESC:
		case GENERAL_SORT_SUBGENRAL.SUBGEN_1PICK_BUILD_UPBOOST:
			return b.GetGrade().CompareTo(a.GetGrade());
		case GENERAL_SORT_SUBGENRAL.GRADE_ASC:
			return a.GetGrade().CompareTo(b.GetGrade());
		case GENERAL_SORT_SUBGENRAL.SORT_LOADAGE:
			return b.calc_warehouse_save_num(100).CompareTo(a.calc_warehouse_save_num(100));
		case GENERAL_SORT_SUBGENRAL.EFFICIENCY_DESC:
		case GENERAL_SORT_SUBGENRAL.ALL:
		case GENERAL_SORT_SUBGENRAL.TOWER:
		case GENERAL_SORT_SUBGENRAL.EDUCATION:
		case GENERAL_SORT_SUBGENRAL.CASTLE:
		case GENERAL_SORT_SUBGENRAL.STAFF_OFFICE_GENERAL_LIST_ROW:
			// The building's own stat for each general (the cell the picker is for).
			return Common_General.GetGeneralStatForTerritory(m_nCellPos, b.GetGeneralID()).CompareTo(Common_General.GetGeneralStatForTerritory(m_nCellPos, a.GetGeneralID()));
		default:
			return b.CalcCombatPower().CompareTo(a.CalcCombatPower());
		}
	}
}
