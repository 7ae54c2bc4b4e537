/*
 * Shows up to three quest reward slots, each a set of textures and labels grouped in
 * REWARD_UI_SET. InitializeComponent creates the three slot objects and SetComponent binds their
 * controls, so SetComponent relies on that order. SetRewardInfo hides every slot, then shows and
 * fills the ones whose type is 0, 1 or 2. The OK button hands closing to the quest system.
 */
using UnityEngine;
using UnityForms;

/// <summary>
/// Holds the controls of one reward slot, together with the type and item id last written to it, so
/// the slot can be shown or hidden as a unit.
/// </summary>
public class REWARD_UI_SET
{
	public DrawTexture	m_DrawTextureItem;
	public DrawTexture	m_DrawTextureBG;
	public DrawTexture	m_DrawTextureWinBG;
	
	public Label		m_ItemName;
	public Label		m_ItemNum;

	public int			i32Type;
	public long			i64ItemUnique;

	/// <summary>
	/// Toggles all five controls together, including the win background that SetRewardInfo may have
	/// hidden on its own.
	/// </summary>
	public void Show( bool bShow )
	{
		m_DrawTextureItem.Visible	= bShow; 
		m_DrawTextureBG.Visible		= bShow; 
		m_DrawTextureWinBG.Visible	= bShow; 
		m_ItemName.Visible			= bShow; 
		m_ItemNum.Visible			= bShow;
	}
};

public class QuestReward_DLG : EzForm
{
	Button			m_Button_Button5	= null;

	public CQuest	m_Quest				= null;

	/// <summary>
	/// Fixed at three slots; SetRewardInfo indexes bType, imgLoder, str1, str2 and i64ItemID with
	/// the same 0..2 range.
	/// </summary>
	REWARD_UI_SET[]	m_UI_SET			= new REWARD_UI_SET[3]; 

	public QuestReward_DLG() : base()
	{
	}

	public override void InitializeComponent()
	{
		//------------------------------------
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.MOBILE, ref form, "NpcTalk/DLG_QUESTREWARD_mobile", G_ID.QUEST_REWARD_DLG );
		TopMost = true;

		SetLocation( (GUICamera.width - GetSize().x) / 2.0f, GetLocation().y + 30 );
		//------------------------------------
		m_UI_SET[0] = new REWARD_UI_SET();
		m_UI_SET[1] = new REWARD_UI_SET();
		m_UI_SET[2] = new REWARD_UI_SET();
	}

	public override void SetComponent()
	{
		//------------------------------------
		m_UI_SET[0].m_DrawTextureItem			= GetControl( "DrawTexture_DrawTexture3" ) as DrawTexture;
		m_UI_SET[0].m_DrawTextureBG				= GetControl( "DrawTexture_BG1" ) as DrawTexture;
		m_UI_SET[0].m_DrawTextureWinBG			= GetControl( "DrawTexture_WinBG1" ) as DrawTexture;
		
		m_UI_SET[0].m_ItemName					= GetControl( "Label_Label1" ) as Label;
		m_UI_SET[0].m_ItemNum					= GetControl( "Label_Label4" ) as Label;


		m_UI_SET[1].m_DrawTextureItem			= GetControl( "DrawTexture_Item2" ) as DrawTexture;
		m_UI_SET[1].m_DrawTextureBG				= GetControl( "DrawTexture_BG2" ) as DrawTexture;
		m_UI_SET[1].m_DrawTextureWinBG			= GetControl( "DrawTexture_WinBG2" ) as DrawTexture;
		
		m_UI_SET[1].m_ItemName					= GetControl( "Label_ItemName2" ) as Label;
		m_UI_SET[1].m_ItemNum					= GetControl( "Label_ItemNum2" ) as Label;


		m_UI_SET[2].m_DrawTextureItem			= GetControl( "DrawTexture_Item3" ) as DrawTexture;
		m_UI_SET[2].m_DrawTextureBG				= GetControl( "DrawTexture_BG3" ) as DrawTexture;
		m_UI_SET[2].m_DrawTextureWinBG			= GetControl( "DrawTexture_WinBG3" ) as DrawTexture;
		
		m_UI_SET[2].m_ItemName					= GetControl( "Label_ItemName3" ) as Label;
		m_UI_SET[2].m_ItemNum					= GetControl( "Label_ItemNum3" ) as Label;

		m_Button_Button5						= GetControl( "Button_Button5" ) as Button;
		m_Button_Button5.Click			        += new EZValueChangedDelegate( NrTSingleton<NrQuestSystem>.Instance.OnClose );
		m_Button_Button5.Visible				= true;
		//------------------------------------

		m_Button_Button5.data = G_ID.QUEST_REWARD_DLG;
		//------------------------------------

		m_UI_SET[0].Show( false );
		m_UI_SET[1].Show( false );
		m_UI_SET[2].Show( false );
	}
	public void SetRewardInfo( RewardInfo kInfo )
	{
		//------------------------------------
		m_UI_SET[0].Show( false );
		m_UI_SET[1].Show( false );
		m_UI_SET[2].Show( false );

		m_Quest = kInfo.cQuest;
		//------------------------------------

		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "QUEST", "GETMONEY", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );

		for( int i = 0 ; i < 3 ; ++i  )
		{
			// Types of 3 or more leave the slot hidden and its text, type and item id unchanged.
			if( (null == kInfo) || (3 <= kInfo.bType[i]) )
				continue;

			switch(kInfo.bType[i])
			{
			case 0:		//itemlist.tbl에 있는 장비 아이템 일때
				m_UI_SET[i].m_DrawTextureItem.BaseInfoLoderImage = kInfo.imgLoder[i];
				// Each shown slot first hides all three win backgrounds and then, through
				// Show(true), re-shows only its own. With slots 0 and 1 both shown, slot 0's
				// background ends hidden and only slot 1's stays visible. In other words, only the
				// last shown slot keeps its win background.
				m_UI_SET[0].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[1].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[2].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[i].Show( true );
				break;
			case 1:		//경험치 일 경우
				m_UI_SET[i].m_DrawTextureItem.SetTexture( "Main_I_ExtraI02" );
				m_UI_SET[0].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[1].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[2].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[i].Show( true );
				break;
			case 2:		//돈 일 경우
				m_UI_SET[i].m_DrawTextureItem.SetTexture( "Main_I_ExtraI01" );
				m_UI_SET[0].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[1].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[2].m_DrawTextureWinBG.Visible = false;
				m_UI_SET[i].Show( true );
				break;
			}

			// The text, type and item id are written for every slot that passed the type check,
			// before the next slot is processed.
			m_UI_SET[i].m_ItemName.SetText( kInfo.str1[i] );
			m_UI_SET[i].m_ItemNum.SetText( kInfo.str2[i] );

			m_UI_SET[i].i32Type = kInfo.bType[i];
			m_UI_SET[i].i64ItemUnique = kInfo.i64ItemID[i];
		}
	}
}
