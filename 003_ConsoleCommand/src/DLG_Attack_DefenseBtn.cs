/*
 * Keeps a notice button pinned to the bottom-right corner, where it opens and closes the defense
 * panels and flickers to draw attention. Update blinks the button while the flag is on. Update
 * also re-lays out the button when the screen size changes; Refresh_UI then re-runs AfterShow on
 * the open panels so they restack over the button. Clicking toggles the panels, sends a territory
 * plunder info request when the outer panel opens, and stops the flicker.
 */
using UnityEngine;
using UnityForms;
using PROTOCOL.GAME;

public class DLG_Attack_DefenseBtn : EzForm
{
	Button	m_BtnNoticeIcon;

	bool	m_bFlicker;
	bool	m_bFlickerFlag;

	float	m_fTime;
	float	m_fStartTime;

	float m_fScreenWidth;
	float m_FScreenHeight;
	
	public DLG_Attack_DefenseBtn()
	{
	}
	
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.PC, ref form, "DLG_Attack-DefenseBtn", G_ID.ATTACK_DEFENSE_BTN_DLG, false);
	}
	
	public override void SetComponent()
	{
		m_BtnNoticeIcon = GetControl("Button_Title") as Button;
		m_BtnNoticeIcon.AddValueChangedDelegate(OnClickShowIcon);
		
		// This sits 8 px from the right and 6 px from the bottom. For example, width 1280 and a
		// button width of 64 give x = 1208.
		int iX = (int)(GUICamera.width - 8 - GetSize().x);
		int iY = (int)(GUICamera.height - 6 - GetSize().y);
		SetLocation( iX, iY );
	}


	public override void Update()
	{
		base.Update ();
		if( m_bFlickerFlag == true )
		{
			m_fTime = Time.realtimeSinceStartup;
			
			// The alpha alternates every half second, first to 0.5 (m_bFlicker starts false), then
			// to 1.0, and so on.
			if( m_fTime - m_fStartTime > 0.5f )
			{
				if( m_bFlicker == false )
				{
					m_BtnNoticeIcon.SetAlpha( 0.5f );
				}
				else
				{
					m_BtnNoticeIcon.SetAlpha( 1.0f );
				}
				
				m_bFlicker = !m_bFlicker;
				m_fStartTime = m_fTime;
			}
		}
		// The stored size starts at 0, so the first Update normally runs Refresh_UI once. After
		// that, it runs only after a size change.
		if(GUICamera.width != m_fScreenWidth || GUICamera.height != m_FScreenHeight)
		{
			Refresh_UI();
		}

	}

	public void Refresh_UI()
	{
		// The size is saved first so that the check in Update stops firing until the next change.
		m_fScreenWidth = GUICamera.width;
		m_FScreenHeight = GUICamera.height;
		int iX = (int)(GUICamera.width - 8 - GetSize().x);
		int iY = (int)(GUICamera.height - 6 - GetSize().y);
		SetLocation( iX, iY );

		if(NrTSingleton<FormsManager>.Instance.GetForm (G_ID.ATTACK_DEFENSE_IN_DLG)!= null && NrTSingleton<FormsManager>.Instance.IsShow (G_ID.ATTACK_DEFENSE_IN_DLG))
		{
			DLG_ATTACK_Defense defInDlg = NrTSingleton<FormsManager>.Instance.GetForm (G_ID.ATTACK_DEFENSE_IN_DLG) as DLG_ATTACK_Defense;
			// AfterShow calls RePosition, which places the panel from this button's new Y.
			defInDlg.AfterShow();
		}
		if(NrTSingleton<FormsManager>.Instance.IsShow (G_ID.ATTACK_DEFENSE_DLG))
		{
			DLG_ATTACK_Defense defDlg = NrTSingleton<FormsManager>.Instance.GetForm (G_ID.ATTACK_DEFENSE_DLG) as DLG_ATTACK_Defense;
			defDlg.AfterShow();
		}
	}

	public void FlickerFlagOn()
	{
		m_fStartTime = Time.realtimeSinceStartup;
		m_bFlickerFlag = true;
	}

	public void FlickerFlagOff()
	{
		m_BtnNoticeIcon.SetAlpha( 1.0f );
		m_bFlickerFlag = false;
	}

	public bool IsFlickerFlag()
	{
		return m_bFlickerFlag;
	}
	
	private void OnClickShowIcon(IUIObject obj)
	{
		//방어진 보기
		
		if( NrTSingleton<FormsManager>.Instance.GetForm( G_ID.ATTACK_DEFENSE_IN_DLG ) != null )
		{
			if (NrTSingleton<FormsManager>.Instance.IsShow(G_ID.ATTACK_DEFENSE_IN_DLG)== false)
			{
				NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.ATTACK_DEFENSE_IN_DLG);
			}
			else
			{
				NrTSingleton<FormsManager>.Instance.Hide(G_ID.ATTACK_DEFENSE_IN_DLG);
			}
		}
		
		if( NrTSingleton<FormsManager>.Instance.IsShow( G_ID.ATTACK_DEFENSE_DLG ) == false)
		{
			NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.ATTACK_DEFENSE_DLG);
			
			GS_MYTERRITORY_PLUNDERTOTAL_INFO_REQ MyInfoReqPacket = new GS_MYTERRITORY_PLUNDERTOTAL_INFO_REQ();
			
			MyInfoReqPacket.TerritoryID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID;
			
			// In another territory the request carries m_OtherCID; otherwise it carries the
			// player's own CID.
			if(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.IsOtherTerritory == false)
			{
				MyInfoReqPacket.CID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_CID;
			}
			else
			{
				MyInfoReqPacket.CID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.m_OtherCID;
			}
			
			PROTOCOL.SendPacket.GetInstance().SendObject( PROTOCOL.GAME.ID.ePACKET_ID.GS_MYTERRITORY_PLUNDERTOTAL_INFO_REQ, MyInfoReqPacket );		
		}
		else
		{
			NrTSingleton<FormsManager>.Instance.Hide(G_ID.ATTACK_DEFENSE_DLG);
		}
		
		FlickerFlagOff();
	}
	
}
