/*
 * A list form showing AI aggro targets. SetComponent sets up a single-column list, creates 20
 * reusable rows and fixes the height at 400. Add clears the list and fills it again from the aggro
 * target arrays in the received info.
 */
using UnityEngine;
using UnityForms;
using Protocol.Plugin.Define;

public class dlg_AI_INFO : EzForm
{
	const int MAX_AIINFO_ITEM_CONT = 20;
	private ListBox m_LBList;
	private ListItem[] m_items = new ListItem[MAX_AIINFO_ITEM_CONT];

	public dlg_AI_INFO()
	{

    }

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Default, ref form, "DLG_BATTLE_AI_INFO", G_ID.DLG_AI_INFO, true);
	
	}

	public override void SetComponent()
	{
		// ³ëµå ·Îµù

		m_LBList = GetControl("ListBox_AIINFO") as ListBox;

		m_LBList.ColumnNum = 1;
		m_LBList.SetColumnWidth((int)GetSize().x, 0, 0, 0, 0);
		m_LBList.LineHeight = 20f;

		for (int i = 0; i < MAX_AIINFO_ITEM_CONT; ++i)
		{
			m_items[i] = new ListItem();
		}

		SetSize(GetSize().x, 400f);

		Initialize();
	}

	public void Initialize()
	{
		m_LBList.Clear();
		m_LBList.SelectIndex = -1;
	}
	public void Add(PROTOCOL.GAME.GS_BF_AI_INFO_ACK pACK, BATTLE_AI_AGGROINFO pBattleAIInfo)
	{
		// Info with a negative unit ID is ignored, and the current list stays as it is.
		if (pBattleAIInfo.m_i16MyBUID < 0)
			return;

		Initialize();

		string strContext = string.Empty;

		// Reads indices 0 to 19 of both aggro arrays, one row per index.
		for (int i = 0; i < MAX_AIINFO_ITEM_CONT; ++i)
		{
			strContext = "TargetID : " + pBattleAIInfo.m_i16AggroTargetID[i] + " TargetValue : " + pBattleAIInfo.m_i32AggroTargetVal[i];
			m_items[i].SetColumnStr(0, strContext);
			m_items[i].Key = G_ID.DLG_AI_INFO;
			m_LBList.Add(m_items[i]);
		}

		m_LBList.RepositionItems();
	}

    public void SetPosition(int _x, int _y)
    {
        SetLocation(_x, _y);
    }

    void LBClickItem(IUIObject obj)
	{
		Initialize();
	}
}
