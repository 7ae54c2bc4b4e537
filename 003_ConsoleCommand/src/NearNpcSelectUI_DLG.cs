/*
 * Shows a one-button popup for a nearby character. Show_Form loads the form and calls Set_Type,
 * which reads the character and sets the button text, width and icon according to its E_TYPE.
 * Clicking the button calls OnNpcClick, which acts on the stored type and character unique, then
 * closes the form. m_eType and m_i16CharUnique are the state shared between setup and click
 * handling.
 */
using UnityEngine;
using UnityForms;
using System.Text;


public class NearNpcSelectUI_DLG : EzForm
{
	public enum E_TYPE
	{
		NONE = 0,
		USER,
		NPC,
		MONSTER,
		OBJECT,
		SIEGE,
		MAX,
	}

	Button		m_Button_Npc;
	DrawTexture	m_DrawTexture_NpcIcon;

	/// <summary>
	/// The button width from the layout file, kept so that monster names are sized against the
	/// original width rather than a width already widened by an earlier call.
	/// </summary>
	float		oriButton_Npc_Size_x;
	E_TYPE      m_eType;
	short       m_i16CharUnique;

	public NearNpcSelectUI_DLG() : base()
	{
	}		

	public override void InitializeComponent()
	{
		//------------------------------------
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform( ref form, "DLG_NpcSelect", G_ID.NEARNPCSELECT_DIALOG );
		TopMost = true;

		float sz_x = (GUICamera.width - GetSize().x) / 2;
		float sz_y = (GUICamera.height - GetSize().y) / 2;

		sz_y = GUICamera.height * 0.25f;

		SetLocation( sz_x, sz_y, G_UI_LAYER.FORM );
		//------------------------------------
	}

	public override void SetComponent()
	{
		//------------------------------------
		m_Button_Npc		= GetControl( "Button_Npc" )		as Button;
		m_Button_Npc.SetMultiLine( false ); 
		m_Button_Npc.Click	+= new EZValueChangedDelegate( OnNpcClick );

		m_DrawTexture_NpcIcon = GetControl( "DrawTexture_NpcIcon" ) as DrawTexture;

		oriButton_Npc_Size_x = m_Button_Npc.GetSize().x;
		//------------------------------------
	}

	public void Set_Type(E_TYPE a_eType, short a_shCharUnique)
	{
		// A repeat call with the same character unique changes nothing, even if the type differs.
		// Because the field starts at 0, a first call with unique 0 also returns before any setup.
		if (m_i16CharUnique == a_shCharUnique)
		{
			return;
		}

		m_i16CharUnique = a_shCharUnique;
		m_eType = a_eType;

		NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique(m_i16CharUnique);

		// An unknown character leaves the type and unique already stored, so a click still acts on
		// them.
		if (null == kChar)
			return;

		// The icon starts hidden for every type; only the NPC, monster and siege branches turn it
		// on.
		m_DrawTexture_NpcIcon.Visible = false;

		switch (m_eType)
		{
		case E_TYPE.NONE:
			break;
		case E_TYPE.USER:
		case E_TYPE.OBJECT:
			string strName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(kChar.GetCharKindInfo().CHARKIND);
			// Names longer than five characters widen the button to 30 per character, and the form
			// to 7 more. For example, 8 characters give a button of 240 and a form of 247. Shorter
			// names keep whatever size is current.
			if (5 < strName.Length)
			{
				int nTotWedith = (int)((float)strName.Length * 30);
				SetSize(nTotWedith + 7, GetSize().y);
				m_Button_Npc.SetSize(nTotWedith, m_Button_Npc.GetSize().y);
			}
			m_Button_Npc.Text = strName;
			break;
		case E_TYPE.NPC:
			string strNpcName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(kChar.GetCharKindInfo().CHARKIND);
			if (5 < strNpcName.Length)
			{
				int nTotWedith = (int)((float)strNpcName.Length * 30);
				SetSize(nTotWedith + 7, GetSize().y);
				m_Button_Npc.SetSize(nTotWedith, m_Button_Npc.GetSize().y);
			}
			m_Button_Npc.Text = strNpcName;

			QuestSymbol(kChar.GetCharKindInfo().CHARKIND, kChar.m_eQuestState);

			kChar.Get3DGraphicData().SetIlluminationState(true); 
			break;
		case E_TYPE.MONSTER:
			NrCharBase kPlayer = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);

			if (null == kPlayer)
				return;

			kChar.Get3DGraphicData().SetIlluminationState(false); 

			System.Text.StringBuilder _sb = new System.Text.StringBuilder(64);
			// The monster's level comes from the player's difficulty. The colour code prefixed to
			// the name depends on that level compared with the player's level.
			int nMonsterLevel = kChar.GetPersonInfo().GetLevelByDifficult(kPlayer.GetPersonInfo().Difficuly);
			_sb.Append(NrTSingleton<CTextParser>.Instance.GetTextColor(NrTSingleton<NrCharacterManager>.Instance.GetNameColor_DiffLevel(true, nMonsterLevel, kPlayer.GetLevel())));
			_sb.Append(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(kChar.GetCharKindInfo().CHARKIND));

			m_Button_Npc.SetText( _sb.ToString() );

			float newsize = 0.0f;

			// A text wider than the original button gets 80 added; a narrower one gets the
			// original width plus 30. For example, original 200 and text 250 give 330, or 337 for
			// the form; text 150 gives 230.
			if (oriButton_Npc_Size_x < m_Button_Npc.spriteText.GetTextWidth())
			{
				newsize = m_Button_Npc.spriteText.GetTextWidth() + 80;
			}
			else if (oriButton_Npc_Size_x > m_Button_Npc.spriteText.GetTextWidth())
			{
				newsize = oriButton_Npc_Size_x + 30;
			}

			SetSize(newsize + 7, GetSize().y);
			m_Button_Npc.SetSize(newsize, m_Button_Npc.GetSize().y);

			m_Button_Npc.SetText(string.Empty);
			m_Button_Npc.SetText( _sb.ToString() );
			m_DrawTexture_NpcIcon.Visible = true;
			m_DrawTexture_NpcIcon.SetTexture( "NPC_I_Attack" );

			kChar.Get3DGraphicData().SetIlluminationState(true); 
			break;
		case E_TYPE.SIEGE:

			// For siege entries the character unique itself is used as the kind when looking up
			// the name.
			string strTerritroyName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name( (int)m_i16CharUnique );
			if( 5 < strTerritroyName.Length )
			{
				int nTotWedith = (int)((float)strTerritroyName.Length * 30);
				SetSize( nTotWedith+7, GetSize().y);
				m_Button_Npc.SetSize( nTotWedith, m_Button_Npc.GetSize().y );
			}
			m_Button_Npc.Text = strTerritroyName;

			QuestSymbol(NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindByCode("Territory_Custodian"), QUEST_CONST.eQUESTSTATE.QUESTSTATE_SIEGE);

			kChar.Get3DGraphicData().SetIlluminationState(true); 
			break;
		}

		if (m_DrawTexture_NpcIcon.Visible)
		{ 
			// Centres the icon inside the button. A 240x60 button and a 40x40 icon put it at (100,
			// 10).
			var alignLeft = (m_Button_Npc.GetSize().x - m_DrawTexture_NpcIcon.GetSize().x)/2;
			var alignTop = (m_Button_Npc.GetSize().y - m_DrawTexture_NpcIcon.GetSize().y)/2;
			m_DrawTexture_NpcIcon.SetLocation(alignLeft, alignTop);
		}
	}

	/// <summary>
	/// Quest.
	/// Npc Select calss Onclick...
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnNpcClick(IUIObject obj)
	{
		// Only NPC and object types trigger an action; the form closes after any click whatever
		// the type.
		switch( m_eType )
		{
		case E_TYPE.NPC:
			{
				NrTSingleton<NrQuestSystem>.Instance.Npc_Talk(m_i16CharUnique);
				break;
			}
		case E_TYPE.MONSTER:
			{
				break;
			}
		case E_TYPE.OBJECT:
			{
				NrCharBase kChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);

				// Sends the hero's screen position, taken from the main camera, with the collect
				// request for the clicked object. The hero is character 1.
				GameObject gobjHero = kChar.RenderChar.GetRootGameObject();
				Vector3 grabScreenPos = Camera.main.WorldToScreenPoint(gobjHero.transform.position);
				PROTOCOL.GAME.GS_COLLECT_START_REQ kReq = new PROTOCOL.GAME.GS_COLLECT_START_REQ();
				kReq.i32CharUnique = m_i16CharUnique;
				kReq.i32PosX = (int)grabScreenPos.x;
				kReq.i32PosY = (int)grabScreenPos.y;
				PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_COLLECT_START_REQ, kReq);
				break;
			}
		}

		Close();
	}

	/// <summary>
	/// Shows the monster detail info.
	/// </summary>
	/// <param name="obj">Object.</param>
	void OnDetailInfoClick(IUIObject obj)
	{
		NrCharBase	kChar		= NrTSingleton<NrCharacterManager>.Instance.GetCharByCharUnique( m_i16CharUnique );
		
		if ( null == kChar )
			return;
		
		// Any open detail form is closed and a fresh one loaded, so the info is always shown in a
		// new instance.
		if ( NrTSingleton<FormsManager>.Instance.GetForm((G_ID)G_ID.MONSTERDETAIL_DLG) != null )
		{
			NrTSingleton<FormsManager>.Instance.CloseForm((G_ID)G_ID.MONSTERDETAIL_DLG);
		}
		
		UI_MonsterDetailInfo kForm = NrTSingleton<FormsManager>.Instance.LoadForm( G_ID.MONSTERDETAIL_DLG ) as UI_MonsterDetailInfo;
		
		kForm.Hide();
		kForm.ShowInfo( m_i16CharUnique, kChar.Get_Name() );
	}

	void QuestSymbol( int i32CharKind, QUEST_CONST.eQUESTSTATE eState )
	{
		// The icon is made visible for every state. States not matched below keep whatever texture
		// the icon last had.
		m_DrawTexture_NpcIcon.Visible = true;
		if ((eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ACCEPTABLE) || (QUEST_CONST.eQUESTSTATE.QUESTSTATE_SIEGE == eState) )
		{
			CNpcUI kNpcUI = NrTSingleton<CNpcUIManager>.Instance.GetNpcUIByNpcKind((int)i32CharKind);

			if ( null != kNpcUI)
			{
				// An NPC UI entry with an empty icon name falls back to the same wanted icon as a
				// missing entry.
				if( kNpcUI.GetIcon() == string.Empty )
				{
					m_DrawTexture_NpcIcon.SetTexture( "NPC_I_Wanted" );
				}
				else
				{
					m_DrawTexture_NpcIcon.SetTexture( kNpcUI.GetIcon() );
				}
			}
			else
			{
				m_DrawTexture_NpcIcon.SetTexture( "NPC_I_Wanted" );
			}
		}
		else if( eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_COMPLETE )
		{
			m_DrawTexture_NpcIcon.SetTexture("NPC_I_QuestI11");
		}
		else if( eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_ONGOING )
		{
			m_DrawTexture_NpcIcon.SetTexture("NPC_I_QuestI12");
		}
		else if( eState == QUEST_CONST.eQUESTSTATE.QUESTSTATE_NOT_ACCEPTABLE_VIEW )
		{
			m_DrawTexture_NpcIcon.SetTexture("NPC_I_QuestI21");
		}
	}

	public static void Show_Form( E_TYPE a_eType, short a_shCharUnique )
	{	
		// While the mini-direction event is showing, no popup is opened.
		if (NrTSingleton<EventTriggerMiniDirection>.Instance.ShowTime)
			return;

		NearNpcSelectUI_DLG kForm = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm((G_ID)G_ID.NEARNPCSELECT_DIALOG) as NearNpcSelectUI_DLG;
		kForm.Set_Type(a_eType, a_shCharUnique);
		kForm.Show();
	}
}
