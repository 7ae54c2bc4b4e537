/*
 * Shows a defense panel of up to ten unit slots, each with a leader portrait and a button. Callers
 * add units with SetMilityData, then hand out generals in order with SetMilityUnit, then draw with
 * ShowPanel, and clear everything with ResetData. The same class serves two windows,
 * ATTACK_DEFENSE_IN_DLG and ATTACK_DEFENSE_DLG. RePosition places both windows relative to the
 * notice button form and stacks the outer one above the IN one when both are shown. Hovering a
 * filled slot loads the tooltip form with that slot's unit.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;
using UnityForms;

public class TERRITORY_PLUNDER_MILITARYINFO_EXTEND
{
	public long CID;
	public byte MilitaryUniq;
	public int	MilitaryLeaderKind;		/// 캐릭터 ID
	public int	GeneralCount;
	public char[] UserName = new char[21];				/// 유저이름(네임테이블 Index에서 가져옴. 비어있을수도 있음)
	public List<PLUNDER_GENERAL_SIMPLEINFO> m_GenList = new List<Protocol.Plugin.Define.PLUNDER_GENERAL_SIMPLEINFO>();
}


public class DLG_ATTACK_Defense : EzForm
{
	const int MAX_TEAM_NUM = 10;
	const int ARROW_IMG_SIZE = 32;

	DrawTexture dtBG;
	DrawTexture[] m_txFace;
	Button[] m_btGeneral;

	/// <summary>
	/// Set by RePosition: 1 for the IN window and 0 for the outer one. It is passed to the tooltip
	/// form with the hovered unit.
	/// </summary>
	public byte byTemaType;

	/// <summary>
	/// Cursor into m_MilityList and the number of generals already placed in that unit.
	/// SetMilityUnit advances both and ResetData zeroes them.
	/// </summary>
	private int m_MilitaryCount;
	private int m_GenCount;

	List<TERRITORY_PLUNDER_MILITARYINFO_EXTEND> m_MilityList = new List<TERRITORY_PLUNDER_MILITARYINFO_EXTEND>();

	public DLG_ATTACK_Defense()
	{
	}

	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.PC, ref form, "DLG_ATTACK-Defense", (G_ID) WindowID, false );
	}

	public override void SetComponent()
	{
		dtBG = GetControl("DrawTexture_Bg") as DrawTexture;

		m_txFace = new DrawTexture[MAX_TEAM_NUM];
		m_btGeneral = new Button[MAX_TEAM_NUM];

		for (int i = 0; i < MAX_TEAM_NUM; ++i)
		{
			m_txFace[i] = GetControl("DrawTexture_Portrait" + (i + 1).ToString("00")) as DrawTexture;
            m_txFace[i].BaseInfoLoderImage = null;
			m_btGeneral[i] = GetControl("Button_" + (i + 1).ToString("00")) as Button;
			// The tag is the slot index, which the handlers compare with m_MilityList.Count to
			// tell filled slots from empty ones.
			m_btGeneral[i].Tag = i;
			m_btGeneral[i].AddMouseOverDelegate (OnButtonMouseOver );
			m_btGeneral[i].AddMouseOutDelegate( OnButtonMouseOut  );
			m_btGeneral[i].AddValueChangedDelegate( OnButtonMouseClick );
		}
	}

	public override void AfterShow()
	{
		base.AfterShow ();
		RePosition ();
	}

	public void RePosition()
	{
		// Y is taken from the notice button form, so that form is expected to be loaded first.
		DLG_Attack_DefenseBtn sControl = (DLG_Attack_DefenseBtn)NrTSingleton<FormsManager>.Instance.GetForm( G_ID.ATTACK_DEFENSE_BTN_DLG );
		float iY = sControl.GetLocationY();

		switch( (G_ID)WindowID)
		{
		case G_ID.ATTACK_DEFENSE_IN_DLG:
			byTemaType = 1;
			dtBG.SetTextureKey( "Com_T_TooltipBg6");
			SetShowLayer( 1, false );

			// Example: screen width 1280, size 300x200 and button Y 600 give x = 1280-8-300 = 972
			// and y = 600-6-200+32 = 426.
			int iX = (int)(GUICamera.width - 8 - GetSize().x );
			int iYPos = (int)(iY - 6 - GetSize().y  + ARROW_IMG_SIZE );
			SetLocation( iX, iYPos );

			break;
		case G_ID.ATTACK_DEFENSE_DLG:
			byTemaType = 0;
			dtBG.SetTextureKey( "Com_T_TooltipBg5");
			if( NrTSingleton<FormsManager>.Instance.IsShow( G_ID.ATTACK_DEFENSE_IN_DLG ) == true )
			{
				SetShowLayer( 1, true );

				int iXPos = (int)(GUICamera.width - 8 - GetSize().x );
				// This goes two own heights up instead of one, stacking over the IN panel; with
				// the numbers above, y = 600-6-400+32 = 226.
				int iYDef = (int)(iY - 6 - GetSize().y * 2 + ARROW_IMG_SIZE );
				SetLocation( iXPos, iYDef );

			}
			else
			{
				SetShowLayer( 1, false );
				int iXPos = (int)(GUICamera.width - 8 - GetSize().x );
				int iYIn = (int)(iY - 6 - GetSize().y + ARROW_IMG_SIZE );
				SetLocation( iXPos, iYIn );
			}
			break;

		}
	}
	
	public override void InitData()
	{
		base.InitData();
		Draggable = false;
	}

	void OnButtonMouseOver( IUIObject obj )
	{
		Button slot = (Button) obj;
		int vTag = slot.Tag;

		if (vTag < m_MilityList.Count)
		{
			DLG_Attack_Defense_tooltip sControl = (DLG_Attack_Defense_tooltip)NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.ATTACK_DEFENSE_TOOLTIP_DLG );
			sControl.SetData(m_MilityList[vTag], byTemaType);
		}
	}

	void OnButtonMouseOut( IUIObject obj )
	{
		NrTSingleton<FormsManager>.Instance.CloseForm( G_ID.ATTACK_DEFENSE_TOOLTIP_DLG );
	}

	void OnButtonMouseClick( IUIObject obj )
	{
		// In the IN window, clicks are handled only while the character is in another territory.
		if( WindowID == (int)G_ID.ATTACK_DEFENSE_IN_DLG )
		{
			if( NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == false )
				return;
		}

		Button slot = (Button) obj;
		int vTag = slot.Tag;

		//빈 슬롯 클릭
		if( vTag >= m_MilityList.Count )
		{
			// For an empty slot, this opens and centres the base camp station form; filled slots
			// do nothing here.
			DLG_Basecamp_Station sControl = (DLG_Basecamp_Station)NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.BASECAMP_STATION_DLG );
			if( sControl != null )
			{
				sControl.SetData();
				float fLocationX = (GUICamera.width - sControl.GetSize().x) / 2.0f;
				float fLocationY = (GUICamera.height - sControl.GetSize().y) / 2.0f;
				sControl.SetLocation(fLocationX,fLocationY);
			}
		}
	}

	/// <summary>
	/// Call this once per unit before any SetMilityUnit, which indexes into this list.
	/// </summary>
	public void SetMilityData( TERRITORY_PLUNDER_MILITARYINFO _MILITARYINFO )
	{
		TERRITORY_PLUNDER_MILITARYINFO_EXTEND MilitaryEX = new TERRITORY_PLUNDER_MILITARYINFO_EXTEND();
		
		MilitaryEX.CID				= _MILITARYINFO.CID;
		MilitaryEX.MilitaryUniq	= _MILITARYINFO.MilitaryUniq;
		MilitaryEX.UserName		= _MILITARYINFO.UserName;
		MilitaryEX.MilitaryLeaderKind	= _MILITARYINFO.MilitaryLeaderKind;
		MilitaryEX.GeneralCount			= _MILITARYINFO.GeneralCount;

		m_MilityList.Add(MilitaryEX);
	}
	
	public void ShowPanel()
	{
		for (int i = 0; i < MAX_TEAM_NUM; ++i)
		{
			if( i < m_MilityList.Count)
			{				
				CHARKIND_INFO kCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO( m_MilityList[i].MilitaryLeaderKind);
				if( kCharKindInfo != null)
				{
					m_txFace[i].SetTexture( kCharKindInfo.GetCharImg() );
				}
			}
			else
			{
				m_txFace[i].BaseInfoLoderImage = null;
			}
		}
	}

	public void SetMilityUnit(PLUNDER_GENERAL_SIMPLEINFO pGen)
	{
		// Advances to the next unit once the current one holds GeneralCount generals. Example:
		// counts 2 and 3 put calls 1–2 in unit 0; on call 3, 2 <= 2 moves to unit 1.
		if(m_MilityList[m_MilitaryCount].GeneralCount <= m_GenCount)
		{
			++m_MilitaryCount;		
			m_GenCount = 0;
		}

		m_MilityList[m_MilitaryCount].m_GenList.Add(pGen);
		++m_GenCount;
	}

	public void CheckUI()
	{
		if (m_MilityList.Count == 0)
		{
			Close();
		}
		else
		{
			RePosition();
		}
	}

	public void ResetData()
	{
		// Clears each general list and the unit list, then zeroes both cursors so filling restarts
		// at unit 0.
		if( m_MilityList.Count == 0 )
			return;

		for( int i=0; i<m_MilityList.Count; ++i )
		{
			m_MilityList[i].m_GenList.Clear();
		}

		m_MilityList.Clear();
		m_MilitaryCount = 0;
		m_GenCount = 0;
	}
}
