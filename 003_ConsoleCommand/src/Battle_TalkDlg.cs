/*
 * Shows a timed battle speech box with a character name, a line of text and a portrait, across the
 * bottom of the screen. SetComponent hides the form along with the battle control and target info
 * dialogs. Set or SetEcoTakl fills the controls, starts a timer and shows the form. Update closes
 * the form once the timer passes, and OnClose shows the two dialogs again only when a battle
 * client exists and its room substate is END.
 */
using UnityEngine;
using UnityForms;

//-------------------------------------------------------------------
// 전투시 캐릭터 대사.
//--------------------------------------------------------------------

public class Battle_TalkDlg : EzForm
{
	FlashLabel m_lbCharName = null;
	FlashLabel m_lbTalk = null;
	DrawTexture m_dwCharFace = null;

	float m_fEndTime = 0f;


	public Battle_TalkDlg() : base()
	{	
	}


	public override void InitializeComponent()
	{
		TopMost = true;
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "Battle/DLG_Battle_Talk"
			, G_ID.BATTLE_TALK_DLG, false);

		SetSize(GUICamera.width, GetSizeY());
		SetLocation(GetLocationX(), GUICamera.height - GetSizeY() );

	}

	public override void SetComponent()
	{
		m_lbCharName = GetControl("NPCTalk_npcname") as FlashLabel;
		m_lbTalk = GetControl("NPCTalk_talklabel") as FlashLabel;
		m_dwCharFace = GetControl("DrawTexture_NPCPortrait") as DrawTexture;

		Hide();

		NrTSingleton<FormsManager>.Instance.Hide(G_ID.BATTLE_CONTROLL_DLG);
		NrTSingleton<FormsManager>.Instance.Hide(G_ID.BATTLE_TARGET_INFOBOX);
	
	}

	public override void Update()
	{
		base.Update();

		if (Time.time > m_fEndTime)
		{
			Close();
		}
	}

	public override void OnClose()
	{
		if (Battle.GetClient() == null)
			return;
		else if (Battle.GetClient().GetBattleRoomSubState() != eBATTLE_ROOM_SUBSTATE.END)
			return;

		NrTSingleton<FormsManager>.Instance.Show(G_ID.BATTLE_CONTROLL_DLG);
		NrTSingleton<FormsManager>.Instance.Show(G_ID.BATTLE_TARGET_INFOBOX);
	}

	public void Set(CPlayer pkTarget, string strName, float fTime, int nTextIndex)
	{
		m_lbCharName.SetFlashLabel(strName);
		string strTalk = NrTSingleton<NrTextMgr>.Instance.GetTextBTE(nTextIndex.ToString());
		m_lbTalk.SetFlashLabel(strTalk);

		
		CHARKIND_INFO kCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(pkTarget.GetCharKindInfo().GetCode() );
		// A null kind entry or a PortraitFile512 of "0" skips the portrait, so the draw control
		// keeps whatever texture it already had.
		if (kCharKindInfo != null && "0" != kCharKindInfo.PortraitFile512)
		{
			SetGeneralTexture(kCharKindInfo.GetCharImg(eCHAR_IMG_TYPE.T));
		}
		
		
		// Example: fTime 3 at Time.time 10 gives an end time of 13, so Update closes the form on
		// the first frame after 13 seconds.
		m_fEndTime = Time.time + fTime;

		Show();
	}

	public void SetEcoTakl(CPlayer pkTarget, string strName, float fTime, int nTextIndex)
	{
		m_lbCharName.SetFlashLabel(strName);
		// Same flow as Set; only the text lookup differs, reading the eco talk table instead of
		// GetTextBTE.
		string strTalk = NrTSingleton<NrTextMgr>.Instance.GetTextEcoTalk(nTextIndex.ToString());
		m_lbTalk.SetFlashLabel(strTalk);


		CHARKIND_INFO kCharKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(pkTarget.GetCharKindInfo().GetCode());
		if (kCharKindInfo != null && "0" != kCharKindInfo.PortraitFile512)
		{
			SetGeneralTexture(kCharKindInfo.GetCharImg(eCHAR_IMG_TYPE.T));
		}


		m_fEndTime = Time.time + fTime;

		Show();
	}

	void SetGeneralTexture(Texture2D texturePot2)
	{
		if (texturePot2 == null)
		{
			TsLog.LogWarning("Fail! SetGeneralTexture(Texture2D)!");
			return;
		}
		if (m_dwCharFace != null)
			m_dwCharFace.SetTexture(texturePot2);
	}
}
