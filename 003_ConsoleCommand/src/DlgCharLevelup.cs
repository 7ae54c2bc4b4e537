/*
 * Shows a level-up popup with the rewards for the reached level. SetData sets the title text,
 * looks up the level-up challenge and its rewards for that level, and fills up to four reward
 * slots in order, skipping empty entries. HIdeCtrl then hides the slots left over. A 0.5 tween
 * started in SetData calls ShowEffect, which recreates the "fx_UI_levelup" effect; OnClose removes
 * it. OnShow closes the form during the tutorial, at relogin, or when the territory main dialog is
 * absent. OnGetReward fires a tutorial trigger and opens the level-up notice for the lowest level
 * whose reward condition holds.
 */
using UnityEngine;
using System.Collections.Generic;	// List
using System.Text;

//------------------------------------------------------------------------------------------
// 캐릭터 레벨업 : 구슬 서버
//------------------------------------------------------------------------------------------

public class DlgCharLevelup : Form
{
	private	UILabel		m_Label_LevelUP;
	/// <summary>
	/// The reward arrays run in parallel; slot i uses controls whose names end in i + 1 written as
	/// two digits.
	/// </summary>
	private UISprite[]	m_DrawTexture_ItemBG		= new UISprite[4];
	private UITexture[]	m_DrawTexture_ItemIcon		= new UITexture[4];
	private UISprite[]	m_DrawTexture_ItemOpBG		= new UISprite[4];
	private UILabel[]	m_Label_ItemOp				= new UILabel[4];
	private UISprite[]	m_DrawTexture_Piece			= new UISprite[4];
	private UILabel[]	m_Label_ItemName			= new UILabel[4];
	private UILabel[]	m_Label_ItemNum				= new UILabel[4];
	private UITextButton		m_Button_OK;
	private	UITexture	m_DT_Fx;

	/// <summary>
	/// Unique id of the shown challenge, or 0 when the level has none.
	/// </summary>
	int					m_i32Unique			= 0;

	/// <summary>
	/// Must not exceed the length of the four-element arrays above, since every loop indexes them
	/// up to this bound.
	/// </summary>
	private	const	int		MAX_REWARD_ITEM		= 4;

	StringBuilder		m_sbTemp			= new StringBuilder();

	string				m_strFormat			= string.Empty;
	/// <summary>
	/// Holds the title after the "lv" parameter in m_strFormat is replaced.
	/// </summary>
	string				m_strContents		= string.Empty;

	/// <summary>
	/// While this is non-null, an instance keyed "fx_UI_levelup" exists. It is removed by that
	/// fixed key.
	/// </summary>
	private BaseEffect	m_effectLevelup;

	//------------------------------------------------------------------------------------------
	// 생성자
	public DlgCharLevelup() { }

	//------------------------------------------------------------------------------------------
	// 로딩할때 한번 호출된다.
	public override void OnInitComponent()
	{
		uiType					= UI_TYPE.UT_FORM; 

		m_Label_LevelUP		    			= GetControl<UILabel>( "Label_LevelUP" );

		for(int i = 0; i < MAX_REWARD_ITEM; ++i)
		{
			m_sbTemp.Length					= 0;
			// The {0:D2} format gives "DrawTexture_ItemBG01" for i = 0 and "…04" for i = 3.
			m_sbTemp.AppendFormat("DrawTexture_ItemBG{0:D2}",		i + 1);
			m_DrawTexture_ItemBG[i]			= GetControl<UISprite>( m_sbTemp.ToString() );

			m_sbTemp.Length					= 0;
			m_sbTemp.AppendFormat("DrawTexture_ItemIcon{0:D2}",		i + 1);
			m_DrawTexture_ItemIcon[i]		= GetControl<UITexture>( m_sbTemp.ToString() );

			m_sbTemp.Length					= 0;
			m_sbTemp.AppendFormat("DrawTexture_ItemOpBG{0:D2}",		i + 1);
			m_DrawTexture_ItemOpBG[i]		= GetControl<UISprite>( m_sbTemp.ToString() );

			m_sbTemp.Length					= 0;
			m_sbTemp.AppendFormat("Label_ItemOp{0:D2}",				i + 1);
			m_Label_ItemOp[i]				= GetControl<UILabel>( m_sbTemp.ToString() );

			m_sbTemp.Length					= 0;
			m_sbTemp.AppendFormat("DrawTexture_Piece{0:D2}",		i + 1);
			m_DrawTexture_Piece[i]			= GetControl<UISprite>( m_sbTemp.ToString() );

			m_sbTemp.Length					= 0;
			m_sbTemp.AppendFormat("Label_ItemName{0:D2}",			i + 1);
			m_Label_ItemName[i]				= GetControl<UILabel>( m_sbTemp.ToString() );

			m_sbTemp.Length					= 0;
			m_sbTemp.AppendFormat("Label_ItemNum{0:D2}",			i + 1);
			m_Label_ItemNum[i]				= GetControl<UILabel>( m_sbTemp.ToString() );
		}

		m_Button_OK					= GetControl<UITextButton>( "Button_OK" );
		m_Button_OK.Click			= OnClickOK;

		m_DT_Fx					    		= GetControl<UITexture>( "DT_Fx" );
		if( null != m_DT_Fx )
		{
			Vector3 vPos		    = m_DT_Fx.transform.localPosition;
			// Only the local z changes; x and y keep their layout positions.
			vPos.z					= -1.03f;
			m_DT_Fx.transform.localPosition = vPos;
		}

		if( null != m_Label_LevelUP )
		{
			Vector3 vPosLabel		    = m_Label_LevelUP.transform.localPosition;
			vPosLabel.z				= -0.05f;
			m_Label_LevelUP.transform.localPosition = vPosLabel;
		}
	}

	//------------------------------------------------------------------------------------------
	// 데이터 초기화
	//      컴퍼넌트를 초기화 한다(한 번만 호출된다).
	public override void OnInitData() { }

	//------------------------------------------------------------------------------------------
	// Form 이 보였을 때 호출 된다.
	public override void OnShow()
	{
        if(TUTORIAL_MODE.onTutorial)
            Close();

		DLG_TerritoryMain frmMain			= MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>( G_ID.TERRITORY_MAIN_DLG, string.Empty );
		// Closes when the territory main dialog is not open or a relogin is in progress.
		if(frmMain == null || NrTSingleton<NrMainSystem>.Instance.m_ReLogin)
		{
			Close();		// 레벨업 대기중에 -> 재접속 하는 문제
		}
	}

	//------------------------------------------------------------------------------------------
	// Form 숨김
	public override void OnHide() {	}

	//------------------------------------------------------------------------------------------
	// 폼(Form)이 열릴 때 호출된다(단, Form 이 닫혀 있을 때 처음으로 한 번 호출된다).
	public override void OnEnter() { }

	//------------------------------------------------------------------------------------------
	// Form 이 닫힐 때 호출된다.
	public override void OnClose()
	{
		if(m_effectLevelup != null)
		{
			BaseEffectManager.GetInstance().RemoveInstantEffect("fx_UI_levelup");
			m_effectLevelup = null;
		}
	}

	//------------------------------------------------------------------------------------------
	// Form 이 열려 있을 때 Game Message에 의해 갱신될 때 호출된다.
	public override void OnRefresh() {  }

	//------------------------------------------------------------------------------------------
	void ShowEffect()
	{
		// Removes any earlier instance first, so two level-ups in a row do not leave two effects
		// under the same key.
		if(m_effectLevelup != null)
		{
			BaseEffectManager.GetInstance().RemoveInstantEffect("fx_UI_levelup");
			m_effectLevelup = null;
		}
		
		Vector3 vPos		    = Vector3.zero;
		vPos.x					= 0.0f;
		vPos.y					= 0.0f;
		vPos.z					= 0.0f;
		m_effectLevelup			= BaseEffectManager.GetInstance().MakeInstantEffect("fx_UI_levelup", "fx_UI_levelup", m_DT_Fx.gameObject, -1f, vPos);
	}

	//------------------------------------------------------------------------------------------
	// 레벨업 데이터 설정
	public void SetData(int i32Level)
	{
		// ui fx 보상 팡파레
		LeanTween.value(container.formUI, 0.0f, 1.0f, 0.5f).setOnComplete(ShowEffect);

		// Reset so a level without a challenge does not keep the previous id.
		m_i32Unique							= 0;

		m_strFormat = NrTSingleton<TableText>.Instance.GetTextByInterface("1166");
        	NrTSingleton<CTextParser>.Instance.ReplaceParam(ref m_strContents, m_strFormat, "lv", i32Level);
        	m_Label_LevelUP.text = m_strContents;

		// With no challenge for this level, every slot is hidden and the method returns before the
		// sound plays.
		ChallengeTable		csChallenge		= NrTSingleton<ChallengeManager>.Instance.GetChallengeTables(ChallengeManager.CHALLENGECODE.CHARACTER_LEVEL_UP, i32Level);
		if(csChallenge == null)
		{
			// 컨트롤 숨김
			HIdeCtrl(0);
			return;
		}

		m_i32Unique							= csChallenge.m_Unique;
		ChallengeTable.RewardInfo[] achiRewards	= NrTSingleton<ChallengeManager>.Instance.GetChallengeRewards(csChallenge.m_Unique);
		if(achiRewards == null)
		{
			// 컨트롤 숨김
			HIdeCtrl(0);
			return;
		}

		Texture2D			tex2d				= null;
		string				tempItemName			= "";

		string				strItemDetailFormat		= NrTSingleton<TableText>.Instance.GetTextByInterface("699");
		const string		COUNT_STRING			= "COUNT";
		string				strText					= "";

		int					i32Count				= 0;
		int					i32Loop					= 0;
		// i32Loop walks the reward entries and i32Count is the next free slot, so empty entries
		// leave no gaps. For types [1,0,2,0], slot 0 gets the item, slot 1 the gold, and
		// HIdeCtrl(2) hides slots 2 and 3. The reward array must have at least four entries.
		for(i32Loop = 0; i32Loop < MAX_REWARD_ITEM; ++i32Loop)
		{
			// Entries with type 0 or below are treated as empty.
			if(0 >= achiRewards[i32Loop].type)
				continue;

			m_DrawTexture_ItemIcon[ i32Count ].gameObject.SetActive( true );
			m_Label_ItemName[ i32Count ].gameObject.SetActive( true );
			m_Label_ItemNum[ i32Count ].gameObject.SetActive( true );

			switch( achiRewards[i32Loop].type )
			{
			// For type 1, param1 is the item id and param2 the count.
			case 1:		// 아이템
				tex2d							= Item_Total_Manager.Get_Instance().Get_Item_Texture2D( achiRewards[i32Loop].param1);
				m_DrawTexture_ItemIcon[i32Count].mainTexture	= tex2d;

				// 아이템 갯수
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, strItemDetailFormat, COUNT_STRING, achiRewards[i32Loop].param2 );
				m_Label_ItemNum[i32Count].text = strText;

				// 조각 아이템
				if( Plugin_Item.Get_Item_Area( achiRewards[i32Loop].param1 ) == Plugin_Item.E_ITEM_AREA.E_ITEM_AREA_20 ||
					Plugin_Item.Get_Item_Area( achiRewards[i32Loop].param1 ) == Plugin_Item.E_ITEM_AREA.E_ITEM_AREA_11)
				{
					// The piece marker shows only for items in area 20 or 11.
					m_DrawTexture_Piece[ i32Count ].gameObject.SetActive( true );
				}
				else
				{
					m_DrawTexture_Piece[ i32Count ].gameObject.SetActive( false );
				}

				tempItemName							= Item_Total_Manager.Get_Instance().GetItemNameByItemID(achiRewards[i32Loop].param1);
				m_Label_ItemName[i32Count].text	= tempItemName;

				// The option line shows only when the language type and the parsed language index
				// are both positive. int.Parse throws if the index text is not a number.
				if(Item_Total_Manager.Get_Instance().GetItemContantLangType(achiRewards[i32Loop].param1) > 0)
				{
					if(int.Parse(Item_Total_Manager.Get_Instance().GetItemContantLangIdx(achiRewards[i32Loop].param1)) > 0)
					{
						tempItemName					= NrTSingleton<TableText>.Instance.GetText(Item_Total_Manager.Get_Instance().GetItemContantLangType(achiRewards[i32Loop].param1), Item_Total_Manager.Get_Instance().GetItemContantLangIdx(achiRewards[i32Loop].param1));
						tempItemName					= string.Format("{0}{1}", NrTSingleton<CTextParser>.Instance.GetTextColor("1107"), tempItemName);

						m_DrawTexture_ItemOpBG[ i32Count].gameObject.SetActive( true );
						m_Label_ItemOp[ i32Count].gameObject.SetActive( true );
						m_Label_ItemOp[ i32Count].text	= tempItemName;
					}
					else
					{
						m_DrawTexture_ItemOpBG[ i32Count].gameObject.SetActive( false );
						m_Label_ItemOp[ i32Count].gameObject.SetActive( false );
					}
				}
				else
				{
					m_DrawTexture_ItemOpBG[ i32Count].gameObject.SetActive( false );
					m_Label_ItemOp[ i32Count].gameObject.SetActive( false );
				}

				break;

			// For gold, param1 is the amount and the icon comes from a fixed item id.
			case 2:		// 골드
				tex2d				= Item_Total_Manager.Get_Instance().Get_Item_Texture2D( 700091 );
				m_DrawTexture_ItemIcon[i32Count].mainTexture	= tex2d;

				// 아이템 갯수
				NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strText, strItemDetailFormat, COUNT_STRING, achiRewards[i32Loop].param1 );
				m_Label_ItemNum[i32Count].text	= strText;

				// 추가 사항 없슴
				m_DrawTexture_Piece[ i32Count ].gameObject.SetActive( false );
				// Gold has no name, piece marker or option line.
				m_Label_ItemName[ i32Count ].gameObject.SetActive( false );
				m_DrawTexture_ItemOpBG[ i32Count].gameObject.SetActive( false );
				m_Label_ItemOp[ i32Count].gameObject.SetActive( false );
				break;
			}

			++i32Count;
		}


		// 컨트롤 숨김
		HIdeCtrl(i32Count);

		// The sound plays only on the path where rewards were found.
		GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", new object[] { "UI_SFX", "DOMESTIC", "LEVEL_UP" } );
	}

	//------------------------------------------------------------------------------------------
	// 비활성화
	void HIdeCtrl(int i32StartIndex)
	{
		// Hides every control from the start index up to slot 3; an index of 0 hides them all.
		int i32Loop							= 0;

		// 컨트롤 숨김
		for(i32Loop = i32StartIndex; i32Loop < MAX_REWARD_ITEM; ++i32Loop)
		{
			m_DrawTexture_ItemBG[i32Loop].gameObject.SetActive( false );
			m_DrawTexture_ItemIcon[i32Loop].gameObject.SetActive( false );
			m_Label_ItemName[i32Loop].gameObject.SetActive( false );
			m_Label_ItemNum[i32Loop].gameObject.SetActive( false );
			m_DrawTexture_Piece[i32Loop].gameObject.SetActive( false );
			m_DrawTexture_ItemOpBG[i32Loop].gameObject.SetActive( false );
			m_Label_ItemOp[i32Loop].gameObject.SetActive( false );
		}
	}
	//------------------------------------------------------------------------------------------
	// 확인 코드
	void OnClickOK(UITextButton obj)
	{
		Close();
	}

	//------------------------------------------------------------------------------------------
	// 보상받기
	void OnGetReward()
	{
		// 튜토리얼 백호 보고 눌러서 이벤트 보낸다.
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CHARACTER_LEVELUP_DLG, "Button_OK", null);

		int i32CurLevel = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetLevel();
		ChallengeTable csChallenge = null;
		// Scans levels from 1 upward and stops at the first challenge whose reward condition
		// holds, so only the lowest such level opens a notice.
		for(int i = 1; i <= i32CurLevel; i++)
		{
			csChallenge = NrTSingleton<ChallengeManager>.Instance.GetChallengeTables(ChallengeManager.CHALLENGECODE.CHARACTER_LEVEL_UP, i);
			if(csChallenge != null && NrTSingleton<ChallengeManager>.Instance.IsRewardCondition(csChallenge.m_Unique) == true)
			{
				DLG_Notify_Message_mobile.Show_CharLevelUpDlg(i);
				break;
			}
		}
	}
}
