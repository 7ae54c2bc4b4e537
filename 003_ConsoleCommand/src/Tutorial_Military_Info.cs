using UnityEngine;
using System;
using UnityForms;

/// <summary>
/// Tutorial screen comparing two commanders. Call InitData (or Init_GenKind) after SetComponent,
/// because every label and texture array it fills is bound there.
/// </summary>
public class Tutorial_Military_Info : EzForm
{
	/// <summary>
	/// The layers of the layout: the process page Init_GenKind shows first, and the military page
	/// that Add swaps in.
	/// </summary>
	enum Control_Layer
	{
		PROCESS_LAYER = 1,
		MILITARY_LAYER = 2,
	}

	int m_nGen_Kind_1;
	int m_nGen_Kind_2;


	/// <summary>
	/// One soldier kind per row, in the same order as the seven controls bound in SetComponent.
	/// Both commanders read from this one list.
	/// </summary>
	int[] m_anSolKind = { 1, 101, 
						 102, 201,
						 202, 301, 
						 302 };
						 

	
	Label m_laTotalNum;
	Button m_btClose;
	Button m_btAdd;

	
    Label[] m_laGeneral = new Label[2];
	Label[] m_laTotalSolNum = new Label[2];
    DrawTexture[] m_dtGenIMG = new DrawTexture[2];
    Label[] m_laGenName = new Label[2];

    DrawTexture[] m_dtSolIMG_0 = new DrawTexture[7];
    Label[] m_laSolName_0 = new Label[7];
    Label[] m_laSolNum_0 = new Label[7];
    Label[] m_laSolTier_0 = new Label[7];

    DrawTexture[] m_dtSolIMG_1 = new DrawTexture[7];
    Label[] m_laSolName_1 = new Label[7];
    Label[] m_laSolNum_1 = new Label[7];
    Label[] m_laSolTier_1 = new Label[7];


    public bool IsShow;

	public Tutorial_Military_Info()
	{
	}
	
	public override void InitializeComponent()
	{
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType._INTERFACE, ref form, "Tutorial/dlg_Tutorial_Military_info_mobile", G_ID.TUTORIAL_MILITARY_INFO_DLG, false);

        SetBackGround();

		SetLocalPos(0f, 0f, -8f);
		SetScreenCenter();
	}

    void SetBackGround()
    {
        string resPath = "Texture/Territory/";
        Texture2D bundleTex = Teldetec.Memory.ResourceCache.LoadFromResources(resPath + "territory_general_bg") as Texture2D;

        if (bundleTex != null) ((DrawTexture)GetControl("DT_PubBG")).SetTexture(bundleTex);
        else Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
    }

	public override void SetComponent()
	{
		m_btClose = GetControl("BT_Close") as Button;
		m_btClose.Click = new EZValueChangedDelegate(OnClickClose);

		m_btAdd = GetControl("Button_Add") as Button;
		m_btAdd.Click = new EZValueChangedDelegate(OnClickAdd);

		m_laTotalNum = GetControl("La_TotalNum") as Label;

		// Control names on the form carry a 0 or 1 suffix for the first or second commander. The
		// loop bounds must match the lengths of the two-slot arrays.
		for (int i = 0; i < 2; i++)
        {
            m_laGeneral[i] = GetControl("La_General_" + i) as Label;
			m_laTotalSolNum[i] = GetControl("La_TotalSolNum_" + i) as Label;
			m_dtGenIMG[i] = GetControl("DT_GenIMG_" + i) as DrawTexture;
			m_laGenName[i] = GetControl("Label_Gname_" + i) as Label;
		}

        for (int i = 0; i < 7; i++)
        {
            // Control names are 1-based while the arrays are 0-based, so slot i maps to the name
            // i+1. For example, slot 0 is "DT_SolIMG1_0".
            m_dtSolIMG_0[i] = GetControl(string.Format("DT_SolIMG{0}_0", (i + 1))) as DrawTexture;
            m_laSolName_0[i] = GetControl(string.Format("La_SolName{0}_0", (i + 1))) as Label;
            m_laSolNum_0[i] = GetControl(string.Format("La_SolNum{0}_0", (i + 1))) as Label;
            m_laSolTier_0[i] = GetControl(string.Format("La_Tier{0}_0", (i + 1))) as Label;

            m_dtSolIMG_1[i] = GetControl(string.Format("DT_SolIMG{0}_1", (i + 1))) as DrawTexture;
            m_laSolName_1[i] = GetControl(string.Format("La_SolName{0}_1", (i + 1))) as Label;
            m_laSolNum_1[i] = GetControl(string.Format("La_SolNum{0}_1", (i + 1))) as Label;
            m_laSolTier_1[i] = GetControl(string.Format("La_Tier{0}_1", (i + 1))) as Label;
        }
	}

    /// <summary>
    /// Resets the base form before filling it. The kinds given here drive every portrait, name and
    /// notice on the screen.
    /// </summary>
    public void InitData(int a_nKind1, int a_nKind2)
    {
        base.InitData();
        Init_GenKind(a_nKind1, a_nKind2);
    }


	public override void Update() 
	{
		
	}

	private void OnClickClose(IUIObject obj)
	{
		
		// An Add click may have left a purchase notice open. It is closed here so it does not
		// outlast this screen.
		DLG_Notify_Message_mobile CommonNMDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_Notify_Message_mobile>(G_ID.COMMON_NOTIFY_MESSAGE_DLG, string.Empty);
		if( null != CommonNMDlg )
			CommonNMDlg.Close();

		// The scripted battle only advances when it exists. The button trigger below fires either
		// way.
		if (FistMilitary.IsActive)
		{
			FistMilitary.Instance.Create_Dummy_Soldier_4();      
			FistMilitary.Instance.Set_AddSoldier_Move();
		}

        // The tutorial event is raised before Close, so its listeners run while the form is still
        // open.
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_MILITARY_INFO_DLG, "BT_Close", null);
		Close();
	}
	
	private void OnClickAdd(IUIObject obj)
	{
		TsAudioManager.Container.RequestAudioClip ( "UI_SFX", "ETC" , "COMMON_CLICK", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

		// Swaps the layer shown by Init_GenKind to the military layer. The total moves from 7,000
		// to the fixed "14,000".
		SetShowLayer( (int)Control_Layer.PROCESS_LAYER, false );
		SetShowLayer( (int)Control_Layer.MILITARY_LAYER, true );

		m_laTotalNum.Text = "14,000";

		string strNotice = NrTSingleton<TableText>.Instance.GetTextByNotify("890");
        string sGenName1 = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nGen_Kind_1);
        string sGenName2 = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nGen_Kind_2);
		// Fills the GenName1 and GenName2 placeholders in notify text "890". The notice shows the
		// second commander's portrait.
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strNotice, new object[]
	        { strNotice, "GenName2", sGenName2, "GenName1", sGenName1 } );

		DLG_Notify_Message_mobile CommonNMDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>( G_ID.COMMON_NOTIFY_MESSAGE_DLG, string.Empty );
		if( CommonNMDlg != null )
            CommonNMDlg.Set_MessageType( eCOMMON_NOTIFY_MESSAGE_TYPE.eIMGTYPE, strNotice, eCOMMON_NOTIFY_IMAGE_TYPE.ePORTRAIT_SMALL, m_nGen_Kind_2 );

        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TUTORIAL_MILITARY_INFO_DLG, "Button_Add", null);
	}

    /// <summary>
    /// Pressing Add later reads the kinds stored here.
    /// </summary>
    public void Init_GenKind(int a_nKind1, int a_nKind2)
    {
        m_nGen_Kind_1 = a_nKind1;
        m_nGen_Kind_2 = a_nKind2;

        Set_General();
        Set_Soldier();

        // 7,000 is the seven rows of 1,000 set in Set_Soldier.
        m_laTotalNum.Text = Plugin_Common.Number_Format(7000);

        SetShowLayer((int)Control_Layer.PROCESS_LAYER, true);
        SetShowLayer((int)Control_Layer.MILITARY_LAYER, false);

        Show();

        IsShow = true;

    }


    void Set_General()
    {
        m_dtGenIMG[0].SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(m_nGen_Kind_1, eCHAR_IMG_TYPE.PORTRAIT));
        m_dtGenIMG[1].SetTexture(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(m_nGen_Kind_2, eCHAR_IMG_TYPE.PORTRAIT));

        m_laGenName[0].Text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nGen_Kind_1);
        m_laGenName[1].Text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nGen_Kind_2);

		// strNotice is passed by ref and overwritten on each call. Each label is therefore
		// assigned right after its own ReplaceParam.
		string strNotice = string.Empty;

		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strNotice, new object[]
            { NrTSingleton<TableText>.Instance.GetTextByInterface("1510"),
			"GName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nGen_Kind_1) } );
        m_laGeneral[0].Text = strNotice;
		
		NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strNotice, new object[]
            { NrTSingleton<TableText>.Instance.GetTextByInterface("1510"),
			"GName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(m_nGen_Kind_2) } );
		m_laGeneral[1].Text = strNotice;

        m_laTotalSolNum[0].Text = Plugin_Common.Number_Format(7000);
		m_laTotalSolNum[1].Text = Plugin_Common.Number_Format(7000);
	}

    void Set_Soldier()
    {
        for (int i = 0; i < 7; i++)
        {
            m_dtSolIMG_0[i].SetTexture(SolList_128BundleDownload(m_anSolKind[i]));
            m_laSolName_0[i].Text = Base_Soldier_Manager.Get_Instance().Get_SolName(m_anSolKind[i]);
            m_laSolNum_0[i].Text = Plugin_Common.Number_Format(1000);
            m_laSolTier_0[i].Text = Base_Soldier_Manager.Get_Instance().Get_Tier(m_anSolKind[i]).ToString();

            m_dtSolIMG_1[i].SetTexture(SolList_128BundleDownload(m_anSolKind[i]));
            m_laSolName_1[i].Text = Base_Soldier_Manager.Get_Instance().Get_SolName(m_anSolKind[i]);
            m_laSolNum_1[i].Text = Plugin_Common.Number_Format(1000);
            m_laSolTier_1[i].Text = Base_Soldier_Manager.Get_Instance().Get_Tier(m_anSolKind[i]).ToString();
        }
    }

    /// <summary>
    /// Picks the bundle suffix "_and" on Android and "_ios" on every other platform. For example,
    /// path P becomes "P_and.assetbundle".
    /// </summary>
    public Texture2D SolList_128BundleDownload(int a_nSolKind)
    {
        string sSolImagePath = Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128(a_nSolKind);

        string sUrl = string.Empty;
        if (TsPlatform.IsAndroid)
            sUrl = string.Format("{0}_and.assetbundle", sSolImagePath);
        else
            sUrl = string.Format("{0}_ios.assetbundle", sSolImagePath);

        return TsPlatform.Operator.GetTextureAtFile(sUrl);
    }
}
