using UnityEngine;
using UnityForms;

/// <summary>
/// The plunder battle's treasure window: when the treasure (the character of kind 168) takes its
/// place on a plunder battlefield, the battle hands it the treasure's starting place and the
/// character, and the window shows which it is.
/// </summary>
public class PlunderGoldDlg : EzForm
{
	private Label m_lbTreasureName;

	private short m_nStartPosIndex = -1;
	private CPlayer m_kTreasureChar = null;

	public PlunderGoldDlg()
	{
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "Plunder/DLG_PlunderGold_mobile", G_ID.PLUNDER_GOLD_DLG, false);
		Draggable = false;
	}

	public override void SetComponent()
	{
		m_lbTreasureName = GetControl("LB_TreasureName") as Label;
		RefreshTreasure();
	}

	public short StartPosIndex
	{
		get { return m_nStartPosIndex; }
	}

	public CPlayer TreasureChar
	{
		get { return m_kTreasureChar; }
	}

	/// <summary>
	/// Keeps the treasure's starting place on the battlefield and its character, and shows its
	/// name.
	/// </summary>
	public void SetTreasureChar(short a_nStartPosIndex, CPlayer a_kTreasureChar)
	{
		m_nStartPosIndex = a_nStartPosIndex;
		m_kTreasureChar = a_kTreasureChar;
		RefreshTreasure();
	}

	private void RefreshTreasure()
	{
		if (m_lbTreasureName == null)
		{
			return;
		}

		m_lbTreasureName.SetText((m_kTreasureChar != null) ? m_kTreasureChar.GetName() : string.Empty);
	}
}
