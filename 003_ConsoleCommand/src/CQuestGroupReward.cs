/*
 * Runs the reward popup for a finished quest group as a timed sequence. SetData looks up the group
 * and requests the scroll effect bundle. _funcDownloaded places the scroll and shows the empty
 * labels. Update then waits 1000 ticks, fills the labels, waits another 1000 ticks and requests
 * the stamp bundle once. The stamp's arrival, through the same callback, sets UiEnd. The tick
 * fields, the two step flags and m_kGroup are shared state between Update and the download
 * callback.
 */
using System;
using System.Linq;
using UnityForms;
using UnityEngine;


public class CQuestGroupReward : EzForm
{
	Label			m_Label_Label7		= null;
	Label			m_Label_Label8		= null;
	Button			m_Button_Ok			= null;

	/// <summary>
	/// Stays null when SetData finds no group, and Update then does nothing past its first timer
	/// check.
	/// </summary>
	CQuestGroup		m_kGroup			= null;
	GameObject		m_gobjScrool		= null;
	GameObject		m_gobjStamp			= null;
	/// <summary>
	/// Set once the labels have been filled, so the text is written only on the first pass that
	/// gets past the first wait.
	/// </summary>
	bool			m_bEnd				= false;
	/// <summary>
	/// Set once the stamp bundle has been requested, so Update asks for it only once.
	/// </summary>
	bool			m_bEnd2				= false;
	/// <summary>
	/// Becomes true only when the stamp effect has been placed, marking the end of the sequence.
	/// </summary>
	bool			m_bUiEnd			= false;
	public bool		UiEnd				{ get { return m_bUiEnd; } set { m_bUiEnd = value; } } 

	/// <summary>
	/// Update overwrites m_i64Start each frame with the current tick and compares it to m_i64End.
	/// The first wait is therefore measured from construction, or from the scroll download that
	/// resets both fields.
	/// </summary>
	long			m_i64Start			= Plugin_Common.GetTick();
	long			m_i64End			= Plugin_Common.GetTick();

	/// <summary>
	/// Same pair of fields for the second wait, which is measured from the frame the labels were
	/// filled.
	/// </summary>
	long			m_i64TextStart		= Plugin_Common.GetTick();
	long			m_i64TextEnd		= Plugin_Common.GetTick();

	public CQuestGroupReward() : base()
	{
	}		

	public override void InitializeComponent()
	{
		//------------------------------------
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.MOBILE, ref form, "NpcTalk/DLG_Reward_Mobile", G_ID.REWARD_DLG );

		SetScreenCenter();
		//------------------------------------
	}

	public override void SetComponent()
	{
		//------------------------------------
		m_Label_Label7		= GetControl( "Label_Label7" )				as Label;
		m_Label_Label8		= GetControl( "Label_Label8" )				as Label;
		m_Button_Ok			= GetControl( "Button_OK" )					as Button;

		m_Button_Ok.Click	+= new EZValueChangedDelegate( NrTSingleton<NrQuestSystem>.Instance.OnClose );
		m_Button_Ok.data	= G_ID.REWARD_DLG;
		//------------------------------------
		//------------------------------------
		m_Label_Label7.Visible = false;
		m_Label_Label8.Visible = false;
		m_Label_Label7.Text = string.Empty;
		m_Label_Label8.Text = string.Empty;
		//------------------------------------

	}
	public void SetData( PROTOCOL.GAME.GS_QUEST_GROUP_REWARD_ACK kInfo )
	{
		//------------------------------------
		CQuestGroup kGroup = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByGroupID( kInfo.i32QuestGroupUnique );

		if( kGroup == null )
			return;

		m_kGroup = kGroup;	

		TsBundle.Helper.REQ_ASSETBUNDLE( string.Format( "bundle/effectunit/ef_chapterendscroll_ui_and.assetbundle", TsBundle.Option.extAsset), new TsBundle.PostProcPerItem(_funcDownloaded) );
		//------------------------------------
	}

	void _funcDownloaded( TsBundle.IDownloadedItem wItem, object obj )
	{
		try
		{
			// A bundle without a main asset is only logged, so no effect object is created and,
			// for the stamp, UiEnd is never set.
			if( wItem.mainAsset == null )
			{
				TsLog.LogWarning( "wItem.mainAsset is null -> Path = {0}", wItem.assetPath );
				return;
			}
			// Both bundles share this callback, so the asset path decides which effect is being
			// built.
			if( wItem.assetPath.Contains( "chapterendscroll" ) == true )
			{
				GameObject prefab_obj = wItem.mainAsset as GameObject;

				m_gobjScrool = (GameObject)UnityEngine.Object.Instantiate( prefab_obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity );
				NrUtil.SetAllChildLayer( m_gobjScrool, GUICamera.UILayer );

				Vector3 v3Pos = new Vector3();

				// Puts the scroll at the form's centre, because x grows right and y grows up from
				// the top-left location. For example, location (100, 50) with size 400x300 gives
				// (300, -100).
				v3Pos.x		= GetLocation().x + (GetSizeX() / 2.0f);
				v3Pos.y		= GetLocation().y - (GetSizeY() / 2.0f);
				v3Pos.z		= GetLocation().z;

				m_gobjScrool.transform.position		= v3Pos;
				m_gobjScrool.transform.parent		= InteractivePanel.gameObject.transform;
				m_gobjScrool.transform.localRotation= Quaternion.Euler( 0.0f,  0.0f,  0.0f );

				wItem.unloadImmediate				= true;

				//------------------------------------
				m_i64Start= Plugin_Common.GetTick();
				m_i64End  = Plugin_Common.GetTick();

				// Gives the labels a z of -125 so they are drawn against the scroll. They are made
				// visible while their text is still empty from SetComponent.
				m_Label_Label7.SetLocationZ( -125 );
				m_Label_Label8.SetLocationZ( -125 );
				m_Label_Label7.Visible = true;
				m_Label_Label8.Visible = true;
				//------------------------------------
			}
			else if( wItem.assetPath.Contains( "chapterendstamp" ) == true )
			{
				GameObject prefab_obj = wItem.mainAsset as GameObject;

				m_gobjStamp = (GameObject)UnityEngine.Object.Instantiate( prefab_obj, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity );

				NrUtil.SetAllChildLayer( m_gobjStamp, GUICamera.UILayer );

				Vector3 v3Pos = new Vector3();

				// The stamp sits a quarter width right of centre and an eighth height below it.
				// With location (100, 50) and size 400x300, that gives (400, -137.5).
				v3Pos.x		= GetLocation().x + (GetSizeX() / 2.0f);
				v3Pos.x		+= (GetSizeX() / 4.0f);
				v3Pos.y		= GetLocation().y - (GetSizeY() / 2.0f);
				v3Pos.y		-= (GetSizeY() / 8.0f);
				// Places the stamp 130 below the scroll's z. Without a scroll, z keeps the Vector3
				// default of 0.
				if( m_gobjScrool != null )
					v3Pos.z		= m_gobjScrool.transform.position.z - 130;

				m_gobjStamp.transform.position		= v3Pos;
				m_gobjStamp.transform.parent		= InteractivePanel.gameObject.transform;
				m_gobjStamp.transform.localRotation	= Quaternion.Euler( 0.0f,  0.0f,  0.0f );

				wItem.unloadImmediate				= true;

				m_bUiEnd							= true;
			}
		}
		catch ( Exception ex )
		{
			TsLog.LogWarning( ex );
		}
	}

	public override void Show()
	{
		// Requests the completion sound before the form is shown; the callback plays it when the
		// clip arrives.
		TsAudioManager.Container.RequestAudioClip( "UI_SFX", "QUEST", "ACT_COMPLETE", new TsBundle.PostProcPerItem( NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay ) );
		base.Show();
	}
	public override void Update()
	{
		base.Update();

		m_i64Start= Plugin_Common.GetTick();

		// Blocks everything below until 1000 ticks have passed since m_i64End.
		if( m_i64Start - m_i64End < 1000 )
			return;

		if( m_kGroup == null )
			return;

		if( m_bEnd == false )
		{
			//------------------------------------
			m_Label_Label7.Text = string.Format( "{0} {1}", m_kGroup.GetCharpterPageString(), m_kGroup.GetGroupTitle() );
			m_Label_Label8.Text = NrTSingleton<TableText>.Instance.GetText( "Quest_Title", string.Format( "summary_group_{0}", m_kGroup.GetGroupUnique() ) );

			m_bEnd = true;

			m_i64TextStart= Plugin_Common.GetTick();
			m_i64TextEnd  = Plugin_Common.GetTick();
			//------------------------------------
		}

		// Second gate: stamp loading starts only 1000 ticks after the labels were filled.
		m_i64TextStart= Plugin_Common.GetTick();

		if( m_i64TextStart - m_i64TextEnd < 1000 )
			return;

		if( m_bEnd2 == false )
		{
			TsBundle.Helper.REQ_ASSETBUNDLE( string.Format( "bundle/effectunit/ef_chapterendstamp_ui_and.assetbundle", TsBundle.Option.extAsset), new TsBundle.PostProcPerItem(_funcDownloaded) );
				m_bEnd2 = true;
		}
	}
}
