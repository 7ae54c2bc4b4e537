/// <summary>
/// Mobile NPC intro panel that loads its layout at a fixed screen position. SetInfo then fills an
/// NPC portrait and flashing text from one '+'-separated interface text entry.
/// </summary>
public class NpcIntro_DLG : UnityForms.EzForm {
	private    UnityForms.DrawTexture m_DrawTexture_NPC;
	private    FlashLabel m_FlashLabel_Read;
	
	public NpcIntro_DLG()
		{
	}
	
	
	public override void InitializeComponent () {
		UnityForms.EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref form, "NpcTalk/DLG_Read_mobile", G_ID.NPCINTRO_DLG, false);
		SetLocation(455f, 50f);
	}
	
	public override void SetComponent () {
		m_DrawTexture_NPC = GetControl("DrawTexture_NPC") as UnityForms.DrawTexture;
		m_FlashLabel_Read = GetControl("FlashLabel_Read") as FlashLabel;
    }
    
    public void SetInfo(string strKey) {
		
		string strText = NrTSingleton<TableText>.Instance.GetText("Interface", strKey);
		string[] splitText = strText.Split('+');

		// Field 1 is a character code; if it is missing, "NONE" or unknown, the current texture is
		// left unchanged.
		if(splitText.Length > 1 && splitText[1] != null && splitText[1].Equals("NONE") == false) {
			CHARKIND_INFO charInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCharKindInfo(splitText[1]);
			if(charInfo != null) {
				m_DrawTexture_NPC.SetTexture(charInfo.GetCharImg(eCHAR_IMG_TYPE.TYPE_NPC_ROOF));
			}
		}

		// For "a+NONE+Hello", the image is skipped and "Hello" is shown; SetComponent must already
		// have bound these controls.
		if(splitText.Length > 2 && splitText[2] != null) {
			m_FlashLabel_Read.SetFlashLabel(splitText[2]);
		}
    }

    //=============================================================================
    // Event Handler
    //=============================================================================

	private void OnClose(IUIObject obj) 
	{
		Hide();
	}
}
