/*
 * Walks the player through a tutorial recruit sequence of UI layers chosen by the current tutorial
 * index. set_info_and_start fills a three-row table that maps each tutorial index to a character
 * kind and a first and last layer. It then finds the row for the current TutoIDX and fills the
 * explanation and ticket labels before showing the first layer. Each Next shows the following
 * layer until the last one is passed, then closes this form and the talk form. The recruit buttons
 * send a tutorial gacha request for the row's character kind and then advance.
 */
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using UnityEngine;
using UnityForms;

public class DLG_Tutorial_recruit : UnityForms.EzForm
{
    /// <summary>
    /// Sizes m_tutorial_info and bounds the lookup loop; set_info_and_start fills exactly indexes 0
    /// to 2.
    /// </summary>
    public const int TUTORIAL_INFO_NUM = 3;

    /// <summary>
    /// One row of the table. The start and end layers are both inclusive, so a row of 1 to 5 shows
    /// five layers.
    /// </summary>
    class TUTORIAL_INFO
    {
        public int m_TutoIdx;
        public int m_charkind;
        public int m_start_layer;
        public int m_end_layer;

        public TUTORIAL_INFO(int _tutoIdx, int _charkind, int _start, int _end)
        {
            m_TutoIdx = _tutoIdx;
            m_charkind = _charkind;
            m_start_layer = _start;
            m_end_layer = _end;
        }
    }

    Button m_Button_recruit;
    Button m_Button_recruit_1;
    Button m_Button_textskip;
    DrawTexture m_DrawTexture_buttonicon;
	DrawTexture m_DrawTexture_buttonicon_C;
	DrawTexture m_DrawTexture_general;
    Label m_Label_explain7;
    DrawTexture m_DrawTexture_Effect_0;
    DrawTexture m_DrawTexture_Effect_1;
    Label m_Label_buttonlabel;
	Label m_Label_buttonlabel_C;


    /// <summary>
    /// The layer now shown. SetComponent replaces it with the row's start layer before the first
    /// ShowLayer.
    /// </summary>
    int m_current_layer = 1;
    TUTORIAL_INFO[] m_tutorial_info = new TUTORIAL_INFO[TUTORIAL_INFO_NUM];
    /// <summary>
    /// Index of the running tutorial's row. A value of -1 means no row matched, and the form
    /// closes.
    /// </summary>
    int m_info_idx;


    public DLG_Tutorial_recruit()
    {
    }

    public override void InitializeComponent()
    {
        UnityForms.EzForm form = this;
        this.TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.eConvert_UI, ref form, "Tutorial/DLG_Tutorial_recruit_mobile", G_ID.DLG_TUTORIAL_RECRUIT_DESC, true);
        this.Draggable = false;
        this.SetScreenCenter();

    }

    public override void SetComponent()
    {
        
        this.m_Button_recruit = (Button)this.GetControl("Button_recruit");
        this.m_Button_recruit.Click += new EZValueChangedDelegate(this.ClickButtonRecruit);
        this.m_Button_recruit_1 = (Button)this.GetControl("Button_recruit_1");
        this.m_Button_recruit_1.Click += new EZValueChangedDelegate(this.ClickButtonRecruit);
		this.m_Button_textskip = (Button)this.GetControl("Button_textskip");
		this.m_Button_textskip.Click += new EZValueChangedDelegate(this.ClickNext);
		this.m_DrawTexture_buttonicon = (DrawTexture)this.GetControl("DrawTexture_buttonicon");
        // Both recruit button icons show the same item texture.
        this.m_DrawTexture_buttonicon.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(700072L));
		this.m_DrawTexture_buttonicon_C = (DrawTexture)this.GetControl("DrawTexture_buttonicon_C");
        this.m_DrawTexture_buttonicon_C.SetTexture(Item_Total_Manager.Get_Instance().Get_Item_Texture(700072L));
        this.m_DrawTexture_general = (DrawTexture)this.GetControl("DrawTexture_general");
        // Only checks that the portrait bundle path exists and logs a warning when it does not.
        this.SetPortrait();

        this.m_Label_explain7 = (Label)this.GetControl("Label_explain7");
        this.m_DrawTexture_Effect_0 = (DrawTexture)this.GetControl("DrawTexture_Effect_0");
        this.m_DrawTexture_Effect_1 = (DrawTexture)this.GetControl("DrawTexture_Effect_1");

		this.m_Label_buttonlabel = (Label)this.GetControl("Label_buttonlabel");
		this.m_Label_buttonlabel_C = (Label)this.GetControl("Label_buttonlabel_C");

		// Runs after all controls are fetched, because it writes to the labels and the layer.
		this.set_info_and_start();
    }

    private void set_info_and_start()
    {
        m_tutorial_info[0] = new TUTORIAL_INFO(1, 24, 1, 5);
        m_tutorial_info[1] = new TUTORIAL_INFO(2, 21, 6, 8);
        m_tutorial_info[2] = new TUTORIAL_INFO(3, 23, 6, 8);

        // For example, TutoIDX 2 gives index 1, so character kind 21 and layers 6 to 8.
        m_info_idx = get_tutoinfo_arr_idx(NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.TutoIDX);
        // An unmatched index is reported in a short system message, and the form closes before any
        // label is written.
        if (m_info_idx < 0)
		{
            Main_UI_SystemMessage.ADDMessage(string.Format("Fail! Check tutorial ({0})", NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.TutoIDX), SYSTEM_MESSAGE_TYPE.SHORT_MSG_TYPE);
            this.Close();
            return;
        }

		string result = string.Empty;
		// Puts the character name of the row's kind into the "generalname" placeholder of the
		// interface text.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref result, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("3576"),
			"generalname",
			NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_tutorial_info[m_info_idx].m_charkind)
		});

		this.m_Label_explain7.Text = result;

		// The ticket count comes from a system constant and fills the "num" placeholder on both
		// button labels.
		long ticket_num = BASE_SYSTEM_CONSTANT_Manger.GetInstance().Get_Value(eSYSTEM_CONSTANT.SYSTEM_CONSTANT_39);

		string resultticket = string.Empty;
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref resultticket, new object[]
		{
			NrTSingleton<TableText>.Instance.GetTextByInterface("1269"),
			"num",
			ticket_num
		});

		this.m_Label_buttonlabel.Text = resultticket;
		this.m_Label_buttonlabel_C.Text = resultticket;

        m_current_layer = m_tutorial_info[m_info_idx].m_start_layer;
        this.ShowLayer(m_current_layer);
    }

    /// <summary>
    /// Scans linearly and returns the first row whose index matches, or -1. Every slot must already
    /// be filled, which set_info_and_start does just before the call.
    /// </summary>
    private int get_tutoinfo_arr_idx(int _TutoIDX)
    {
        for (int i = 0; i < TUTORIAL_INFO_NUM; ++i)
        {
            if(m_tutorial_info[i].m_TutoIdx == _TutoIDX)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// For row 0 (layers 1 to 5), four calls move from layer 1 to layer 5, and the fifth call ends
    /// the tutorial instead of moving on.
    /// </summary>
    private void Next()
    {
        if(m_current_layer >= m_tutorial_info[m_info_idx].m_end_layer)
        {
            end_tutorial();
            return;
        }

        ++m_current_layer;
        this.ShowLayer(m_current_layer);
        TsLog.Log("[tutorial Next]{0}", new object[] { m_current_layer });

        // The skip button is hidden whenever a recruit button is visible on the new layer, so that
        // layer advances only through recruiting.
        if(m_Button_recruit.Visible || m_Button_recruit_1.Visible)
        {
            m_Button_textskip.Hide(true);
        }
        else
        {
            m_Button_textskip.Hide(false);
        }
		
        // Each effect texture that is visible on the new layer gets its own arrow effect.
        if(m_DrawTexture_Effect_0.Visible)
        {
            BaseEffectManager.GetInstance().CreateUnit(m_DrawTexture_Effect_0.gameObject, "ef_selectarrow_ui", 60.0f);
        }

        if(m_DrawTexture_Effect_1.Visible)
        {
            BaseEffectManager.GetInstance().CreateUnit(m_DrawTexture_Effect_1.gameObject, "ef_selectarrow_ui", 60.0f);
        }
    }

    /// <summary>
    /// Closes the companion talk form as well as this one.
    /// </summary>
    private void end_tutorial()
    {
        NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.DLG_TUTORIAL_RECRUIT_DESC_TALK);
        this.Close();
    }

    private void SetPortrait()
    {
		string bundle = "BUNDLE/Portrait/512/" + "gameguide_pot2_mobile_and" + ".assetbundle";

        if (TsPlatform.Operator.ExistFileAtPath(bundle) == false)
        {
            TsLog.LogWarning("Invalid FilePath = " + bundle, new object[0]);
            return;
        }
    }

    /// <summary>
    /// Ignores the result if this form is already destroyed. It warns on a missing asset and skips
    /// assets that are not textures. Otherwise it puts the texture on the DrawTexture passed as obj
    /// and marks the download to unload at once.
    /// </summary>
    private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (base.IsDestroy())
        {
            return;
        }

        if (this == null)
        {
            return;
        }

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", new object[]
			{
				wItem.assetPath
			});
        }
        else
        {
            Texture2D texture2D = wItem.mainAsset as Texture2D;
            if (null == texture2D)
            {
                return;
            }
            DrawTexture drawTexture = obj as DrawTexture;
            drawTexture.SetTexture(texture2D);

            wItem.unloadImmediate = true;
        }
    }    

    public void ClickNext(IUIObject obj)
    {
        Next();
    }

    /// <summary>
    /// Sends the request for the row's character kind and advances at once, without waiting for a
    /// reply.
    /// </summary>
    public void ClickButtonRecruit(IUIObject obj)
    {
        GS_GENERAL_RECRUIT_GACHA_TUTORIAL_REQ packet = new GS_GENERAL_RECRUIT_GACHA_TUTORIAL_REQ();
        packet.recruit_charkind = m_tutorial_info[m_info_idx].m_charkind;
        SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GAME_GENERAL_RECRUIT_GACHA_TUTORIAL_REQ, packet);

        Next();
    }
}
