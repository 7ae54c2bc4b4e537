/*
 * Shows a chapter start card with a character portrait, the chapter page and group title, and the
 * group's start text. SetInfo fills these from a quest group and a character code, and the OK
 * button closes the form.
 */
using System;
using UnityEngine;
using UnityForms;

public class Page_Intro_DLG :EzForm
{
	Label           m_Label_Label7;
	Label           m_Label_Label8;
	DrawTexture         m_DrawTexture_portrait;
	Button          m_Button_OK;

	public Page_Intro_DLG() : base()
	{
	}

	public override void InitializeComponent()
	{
		//------------------------------------
		TopMost = true;

		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.MOBILE, ref form, "NpcTalk/DLG_intro_mobile", G_ID.DLG_INTRO );
		//------------------------------------
	}

	public override void SetComponent()
	{
		m_Label_Label7 = GetControl( "Label_Label7" )as Label;
		m_Label_Label8 = GetControl( "Label_Label8" )as Label;

		m_DrawTexture_portrait		 = GetControl( "DrawTexture_portrait" )as DrawTexture;
		
		m_Button_OK	= GetControl( "Button_OK" )as Button;
		m_Button_OK.Click += new EZValueChangedDelegate( OnClose );
	}

	public void SetInfo( CQuestGroup cGroup, string strCharCode )
	{
		CHARKIND_INFO cCharInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo( strCharCode );

		// An unknown character code leaves the portrait texture as loaded from the layout.
		if( cCharInfo != null )
		{
			m_DrawTexture_portrait.SetTexture( cCharInfo.GetCharImg( eCHAR_IMG_TYPE.NPC_HEAD ) );
		}

		m_Label_Label7.Text = string.Format( "{0} {1}", cGroup.GetCharpterPageString(), cGroup.GetGroupTitle() );
		// Looks up the group's intro text under the key start_group_ followed by the group's
		// unique value, in the Quest_Title table.
		m_Label_Label8.Text = NrTSingleton<TableText>.Instance.GetText( "Quest_Title", string.Format( "start_group_{0}", cGroup.GetGroupUnique() ) );
	}

	/// <summary>
	/// Closes the activity.
	/// </summary>
	/// <param name="obj">Object.</param>
	public void OnClose(IUIObject obj)
	{
		Close();
	}
}
