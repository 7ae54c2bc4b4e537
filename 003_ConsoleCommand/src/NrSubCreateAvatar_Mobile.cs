/*
 * Runs the mobile avatar-creation sub-stage. Start loads the MobileCharacterCustomizer form,
 * closes the select dialog, connects the name field, buttons and four body toggles to this class
 * and switches on the first toggle. Each toggle handler writes its body style into the STANCE base
 * part and records its index in seleBody. The create button sends a name check and raises the
 * form's createNow flag. Update then waits one frame, checks the name again and, if the overlap
 * flag allows it, sends a CreateAvatarInfo packet and hands control back through FinishCreateChar.
 */
using UnityEngine;


using Protocol.Plugin.Define;

using UnityForms;



using Teldetec.Framework.Stage;


/// <summary>
/// Packet payload filled by _CreateAvatar, which always sets country to 0 and charkind to seleBody.
/// </summary>
public class CreateAvatarInfo
{
	public string Name = "";
	public byte country = 0;
	public int charkind = 0;
	public NrCharBasePart kBasePart = new NrCharBasePart();	
};


public class NrSubStageCreateAvatar_Mobile : NrSubStage
{
	private NrCharUser 			m_kAvatarCustomizing;			
	public Rect					m_scrBackground;
	protected string			m_strUserName = string.Empty;
	protected string			m_strLocalName = string.Empty;

	private NrCharPartInfo		m_kCustomPartInfo = new NrCharPartInfo();	
	private MobileCharacterCustomizer	m_Form;
	/// <summary>
	/// Holds the selected body index, 0 to 3. It is set by setA to setD and sent as charkind.
	/// </summary>
	private int seleBody;	

	/// <summary>
	/// Service called on cancel and after sending the create packet, to leave this sub-stage.
	/// </summary>
	private ISubStageMobile		m_ISubStgSvc;


	public NrSubStageCreateAvatar_Mobile(ISubStageMobile isn)
	{
		m_ISubStgSvc			= isn;
	}

	public override void Start()
    {
		Scene.ChangeSubSceneType( Scene.SubType.NONSKY_VIEW );
		// Update creates the avatar only while this flag is true. This class sets it true here and
		// clears it whenever the name is edited or checked explicitly.
		TLCustomizingStateManager.Instance.isCharNameOverlapMessage = true;
		m_scrBackground.x		= 0;
		m_scrBackground.y		= 0;
		m_scrBackground.width	= Screen.width;
		m_scrBackground.height	= Screen.height;
		m_strUserName			= string.Empty;
		m_strLocalName			= string.Empty;
		seleBody = 0;

		m_Form = (MobileCharacterCustomizer)NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.CREATE_CHAR_MOBILE_DLG);

		// If the form fails to load, none of the controls are connected and the select dialog
		// stays open.
		if( m_Form != null )
		{
			NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.SELECTCHAR_DLG);
			m_Form.name_Textfield.AddInputDelegate(this._ReaderCharNameChange);
			m_Form.namecheck_button.Click += this.ClickCheckName;
			m_Form.create_button.Click += this.CreateAvatar;
			m_Form.Toggle_button1.CheckedChanged += this.setA;
			m_Form.Toggle_button2.CheckedChanged += this.setB;
			m_Form.Toggle_button3.CheckedChanged += this.setC;
			m_Form.Toggle_button4.CheckedChanged += this.setD;
			m_Form.re_button.Click += this.ClickCancel;
			// The close button and re_button share one handler, so both cancel without sending
			// anything.
			m_Form.GetCloseButton().Click += this.ClickCancel;

			m_Form.name_Textfield.ColorText = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");

			// Starts with the first body switched on, matching seleBody = 0 and the default STANCE
			// part.
			m_Form.Toggle_button1.SetToggleState(true);
			SetCustomMonarch();
		}
	}

    void SetCustomMonarch()
    {
		TsLog.Log("생성창 진입!!");
	}


	/// <summary>
	/// setA to setD differ only in body style, index (0 to 3) and label. Each one rewrites the
	/// STANCE part, so only the last selection is kept.
	/// </summary>
	private void setA( IUIObject obj )
	{
		TsLog.Log("호남형 선택!!");
		m_kCustomPartInfo.m_kBasePart.SetData(eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.HONAM_SAMJANG);
		seleBody = 0;
		m_Form.Label_Label6.Text = NrTSingleton<NrCharKindInfoManager>.Instance.
									GetBodyStyleName(eCHAR_BODYSTYLE.HONAM_SAMJANG);
		m_Form.SetSelectChar(seleBody);
	}
	
	private void setB( IUIObject obj )
	{
		TsLog.Log("영웅형 선택!!");
		m_kCustomPartInfo.m_kBasePart.SetData(eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.HERO_GUIDO);
		seleBody = 1;
		m_Form.Label_Label7.Text = NrTSingleton<NrCharKindInfoManager>.Instance.
									GetBodyStyleName(eCHAR_BODYSTYLE.HERO_GUIDO);
		m_Form.SetSelectChar(seleBody);
		
	}
	
	private void setC( IUIObject obj )
	{
		TsLog.Log("탐욕형 선택!!");
		m_kCustomPartInfo.m_kBasePart.SetData(eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.TANEUM_CHINDO);
		seleBody = 2;
		m_Form.Label_Label8.Text = NrTSingleton<NrCharKindInfoManager>.Instance.
									GetBodyStyleName(eCHAR_BODYSTYLE.TANEUM_CHINDO);
		m_Form.SetSelectChar(seleBody);
		
	}
	
	private void setD( IUIObject obj )
	{
		TsLog.Log("// 미인형 선택!!");
		m_kCustomPartInfo.m_kBasePart.SetData(eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.MIIN_GOBEAK);
		seleBody = 3;
		m_Form.Label_Label9.Text = NrTSingleton<NrCharKindInfoManager>.Instance.
									GetBodyStyleName(eCHAR_BODYSTYLE.MIIN_GOBEAK);
		m_Form.SetSelectChar(seleBody);
	}

	private void ClickCancel(IUIObject obj)
	{
		m_ISubStgSvc.FinishCreateChar();
	}

    /// 이름 체크
	private void ClickCheckName( IUIObject obj )
	{
		// Clears the flag before sending, so Update will not create until something sets it true
		// again.
		TLCustomizingStateManager.Instance.isCharNameOverlapMessage = false;
		_CheckOverlapName();
	}

    /// 계정 생성
	private void CreateAvatar( IUIObject obj )
    {
		// Only raises createNow when the name passes the local checks and the check packet has
		// been sent. The create packet itself is sent later, in Update.
		if(true == _CheckOverlapName())
			this.m_Form.createNow = true;
	}

	public override void Update()
    {
		// On device only, the first Escape opens EXIT_DLG and a second Escape while it is open
		// quits the game.
		if ( TsPlatform.IsEditor == false )
        {
			if(UnityEngine.Input.GetKeyUp(KeyCode.Escape))
			{
				if(NrTSingleton<FormsManager>.Instance.IsForm(G_ID.EXIT_DLG) == true)
				{
					NrTSingleton<NrMainSystem>.Instance.QuitGame();
				}
				else
				{
					NrTSingleton<FormsManager>.Instance.LoadForm(G_ID.EXIT_DLG);
				}
			}
		}

		// Trace: on frame N createNow is true and renderedPrevious is false, so only
		// renderedPrevious is set. On frame N+1 the name is checked again. If the overlap flag is
		// true the packet is sent and all three flags are reset; if it is false, only createNow is
		// cleared.
		if(true == m_Form.createNow)
		{
			if(false == m_Form.creationInProcess)
			{
				if(true == m_Form.renderedPreviousFrameForCreation)
				{
					if(true == this._CheckOverlapName())
					{
						if(TLCustomizingStateManager.Instance.isCharNameOverlapMessage == true)
						{
							m_Form.creationInProcess = true;
							this._CreateAvatar();
							m_Form.createNow = false;
							m_Form.creationInProcess = false;
							m_Form.renderedPreviousFrameForCreation = false;
						}
						else
						{
							m_Form.createNow = false;
						}
					}
				}
				m_Form.renderedPreviousFrameForCreation = true;
			}
		}
	}

	private bool _CheckOverlapName()
	{
		// HasNameCheck is reset before every check, whatever the result.
		TLCustomizingStateManager.Instance.HasNameCheck = false;

		NrNetworkCustomizing nNetwork = (NrNetworkCustomizing)NrTSingleton<NrNetworkSystem>.Instance.GetNetworkComponent();

		 // 이름
		string strName = m_Form.getEnterName();

		// An empty name shows a message and returns false without sending a packet.
		if(strName.Length == 0)
		{
			string strMsg = NrTSingleton<TableText>.Instance.GetText((int)eTEXTTABLE.WINDOW_COMMON, "81");

			Main_UI_SystemMessage.ADDMessage(strMsg);
			return false;
		}

		// A name that the special-character filter flags is rejected locally, without a packet.
		if(true == Plugin_Common.IsFilterSpecialCharacters(strName))
		{
			string teString = NrTSingleton<TableText>.Instance.GetText((int)eTEXTTABLE.WINDOW_COMMON, "79");
			Main_UI_SystemMessage.ADDMessage(teString);
			return false;
		}

		// Returning true only means the check request was sent, not that the name is free.
		nNetwork.SendPacket_CheckUserName(strName);

		return true;
	}


	public NrCharUser GetCharCustomizing()
	{
		return m_kAvatarCustomizing;
	}

	///	현재 선택한 char의 정보를 변경함.
	private void SetCurrentPartInfo()
	{
		// Does nothing while no customizing character is set.
		if( null == m_kAvatarCustomizing )
			return;
		m_kAvatarCustomizing.m_kCharPartInfo.m_kBasePart.SetData( m_kCustomPartInfo.m_kBasePart );
		m_kAvatarCustomizing.RefreshGraphicData();
		m_kAvatarCustomizing.RefreshCharName( true );
	}

	/// <summary>
	/// Maps 0 to 3 to the four body styles; any other value falls back to HONAM_SAMJANG.
	/// </summary>
	private void SetSex( int siBody )
    {
		if( siBody == 0 )
		{
			m_kCustomPartInfo.m_kBasePart.SetData( eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.HONAM_SAMJANG );
		}
		else if( siBody == 1 )
		{
			m_kCustomPartInfo.m_kBasePart.SetData( eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.HERO_GUIDO );
		}
		else if( siBody == 2 )
		{
			m_kCustomPartInfo.m_kBasePart.SetData( eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.TANEUM_CHINDO );
		}
		else if( siBody == 3 )
		{
			m_kCustomPartInfo.m_kBasePart.SetData( eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.MIIN_GOBEAK );
		}
		else
		{
			m_kCustomPartInfo.m_kBasePart.SetData( eCHAR_BASEPART.STANCE, (int)eCHAR_BODYSTYLE.HONAM_SAMJANG );
		}
	}


    /// 계정 생성 요청
	bool _CreateAvatar()
	{
		 // 이름
		string strName = m_Form.name_Textfield.text;

		NrNetworkCustomizing nNetwork = (NrNetworkCustomizing)NrTSingleton<NrNetworkSystem>.Instance.GetNetworkComponent();

		CreateAvatarInfo	kInfo		= new CreateAvatarInfo();
		kInfo.Name						= strName;
		kInfo.country					= 0;
		kInfo.charkind					= seleBody;
		kInfo.kBasePart.SetData(m_kCustomPartInfo.m_kBasePart);
		
		nNetwork.SendPacket_CreateAvatar( kInfo );	

		// Leaves the stage right after sending, without waiting for a server reply.
		m_ISubStgSvc.FinishCreateChar();

		return true;
	}

	private void ChangeBody( int bodyindex )
	{
		m_kAvatarCustomizing.GetPartInfo();
	}

	public void _ReaderCharNameChange( ref POINTER_INFO ptr )
	{
		// Any input in the name field cancels a pending overlap approval.
		TLCustomizingStateManager.Instance.isCharNameOverlapMessage = false;
	}

	public void  SetSelectChar(int index)
	{
		this.m_Form.SetSelectChar(index);
	}

    /// Change Body Parts
	public void ChangeBodyPart(int _BodyStyle)
	{
		// Returns early if there is no character or its graphic data is not an Nr3DCharActor.
		// Otherwise it detaches items, sets the kind, resets the base part to only the STANCE,
		// pushes that to the character and marks its 3D step DELETED.
		if(null == m_kAvatarCustomizing)
			return;
		Nr3DCharActor body_Actor		= m_kAvatarCustomizing.Get3DGraphicData() as Nr3DCharActor;
		if(null == body_Actor)
			return;
		body_Actor.DetachItemAll();

		m_kAvatarCustomizing.SetCharKind(_BodyStyle);
		m_kCustomPartInfo.m_kBasePart.Init();
		m_kCustomPartInfo.m_kBasePart.SetData(eCHAR_BASEPART.STANCE, (int)_BodyStyle);
		SetCurrentPartInfo();
		m_kAvatarCustomizing.GetPartInfo();
		m_kAvatarCustomizing.Set3DCharStep(NrCharBase.e3DCharStep.DELETED);
	}
}
