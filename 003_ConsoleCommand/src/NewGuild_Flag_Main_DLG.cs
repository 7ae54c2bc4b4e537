/*
 * Lets a guild member design the guild's flag from three layers: a background flag image, a
 * pattern laid over it and an optional edge, each with its own hue. A scroll list shows the flag
 * or pattern choices for the selected tab four to a row, and picking one swaps that layer's
 * texture. Sliders, plus and minus buttons and number fields edit the three hues. Update polls the
 * sliders every frame and keeps the fields in range; after any change, SetTexture rebuilds the
 * preview material and GuildFlagCheck enables OK only when the design differs from the saved or
 * default flag. OK packs the design into a GUILD_FLAG_INFO and passes it to NewGuild_Flag_Msg_DLG
 * in SETTING mode, while picking a locked, unbought item opens that dialog in BUY mode.
 */
using UnityEngine;
using System;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

/// <summary>
/// Sliders are polled, not event-driven: Update compares each slider with the last value it saw.
/// Any code that sets a slider outside Update must either keep the matching m_fOldHueValue field in
/// step or accept that Update will redraw for it.
/// </summary>
public class NewGuild_Flag_Main_DLG : Form, IUpdateable
{
    /// <summary>
    /// Slots per list row. SetFlagList divides the item count by it, and SetFlagInfo multiplies the
    /// row index by it.
    /// </summary>
    private const int MAX_LIST_COUNT = 4;

    private UITexture m_DT_PubBG = null;
    /// <summary>
    /// Preview image. SetTexture replaces its texture and material on every rebuild, and does
    /// nothing if this is null.
    /// </summary>
    private UITexture m_DT_GImage = null;

    private UITabBar m_ToolBar_Type;

    private BindScrollView m_NLB_guild_Flag = null;

    /// <summary>
    /// Hue sliders for flag, pattern and edge, in that order. Each holds the hue divided by its
    /// maximum, so it runs from 0 to 1.
    /// </summary>
    private UISlider m_HSlider_Hue_1 = null;
    private UISlider m_HSlider_Hue_2 = null;
    private UISlider m_HSlider_Hue_3 = null;

    /// <summary>
    /// Integer hue text for each slider. SetTexture, GuildFlagCheck and OK read the hue from this
    /// text, not from the slider.
    /// </summary>
    private UIInput m_TF_HueNum_1 = null;
    private UIInput m_TF_HueNum_2 = null;
    private UIInput m_TF_HueNum_3 = null;

    private UITextButton m_BT_Hue_Minus_1 = null;
    private UITextButton m_BT_Hue_Plus_1 = null;

    private UITextButton m_BT_Reset = null;   

    private UITextButton m_BT_Hue_Minus_2 = null;
    private UITextButton m_BT_Hue_Plus_2 = null;

    private UITextButton m_BT_Hue_Minus_3 = null;
    private UITextButton m_BT_Hue_Plus_3 = null;

    /// <summary>
    /// Edge switch. When it is off, the edge texture is cleared, slider 3 is hidden and OK sends
    /// EdgeLock 0 with EdgeHue 0.
    /// </summary>
    private UIToggle m_CheckBox_OutLine = null;

    private UITextButton m_BT_OK = null;

    private UILabel m_Label_GuildPoint = null;
    private UILabel m_Label_GoldCost = null;

    private UISprite m_DT_GB = null;

    /// <summary>
    /// Last slider values seen by Update. The hue buttons set these to 0, so the next Update sees a
    /// change and redraws even though the buttons also set the slider directly.
    /// </summary>
    private float m_fOldHueValue_1 = 0.0f;
    private float m_fOldHueValue_2 = 0.0f;
    private float m_fOldHueValue_3 = 0.0f;
  


    /// <summary>
    /// Tab indexes. They match the toolbar tab order named in OnInitComponent and are cast from the
    /// tab callback's index.
    /// </summary>
    public enum TB_INDEX : int
    {
        FLAG = 0,
        PATTERN,
    }

    /// <summary>
    /// Starts at FLAG (0), matching the toolbar's initial selectIndex.
    /// </summary>
    private TB_INDEX m_SelectedTB = 0;

    /// <summary>
    /// Current textures for the three layers. They feed the preview shader and are looked up again
    /// by name when a hue changes. m_EdgeTexture is null while the edge is switched off.
    /// </summary>
    private Texture2D m_FlagTexture = null;
    private Texture2D m_PatternTexture = null;
    private Texture2D m_EdgeTexture = null;

    /// <summary>
    /// Preview objects owned by this form. Each SetTexture call destroys the previous pair before
    /// creating new ones, so they do not pile up.
    /// </summary>
    private Texture2D m_PreviewTexture = null;
    private Material m_PreviewMaterial = null;

    /// <summary>
    /// Default hues recorded by CreateBasicTexture when the guild has no saved flag. GuildFlagCheck
    /// compares the fields against them.
    /// </summary>
    private int m_BasicFlagHue = 0;
    private int m_BasicPatternHue = 0;
    private int m_BasicEdgeHue = 0;

    /// <summary>
    /// Set when a hue button or typed text has already written the field. On the next slider
    /// change, Update then leaves the text alone instead of replacing it with the rounded slider
    /// value, and clears the flag.
    /// </summary>
    private bool m_BHueButtonChange_1 = false;
    private bool m_BHueButtonChange_2 = false;
    private bool m_BHueButtonChange_3 = false;

    private string m_BasicFlagName = string.Empty;
    private string m_BasicPatternName = string.Empty;
    private string m_BasicEdgeName = string.Empty;

    /// <summary>
    /// Shader behind the preview material. SetTexture fills its _BgTex, _MarkTex and _EdgeTex
    /// textures, the three hue floats and _EdgeLock.
    /// </summary>
    private string m_ShaderName = "TKMobile/TK_FLAG_Mobile";

    /// <summary>
    /// Binds controls and handlers once. The list's OnChange hook is attached before SetFlagList
    /// runs, so the first rows get filled by SetFlagInfo. The outline is switched on and the edge
    /// layer shown before that first list is built.
    /// </summary>
    public override void OnInitComponent()
    {
        UITextButton _BT_Close = GetControl<UITextButton>("BT_Close");
        _BT_Close.Click = (UITextButton obj) => { Close(); };

        m_DT_PubBG = GetControl<UITexture>("DT_PubBG");
        m_DT_GImage = GetControl<UITexture>("DT_GImage");

        // Shown in the preview slot until SetTexture replaces it with the preview texture.
        m_DT_GImage.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D("Win_I_BIsmall");

        m_Label_GoldCost = GetControl<UILabel>("Label_GoldCost");
        // The gold cost is a shared game constant, shown without digit grouping.
        int nGold = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.COMMON_CONSTANT_CREATEGUILDMARK_GOLDCOST);
        m_Label_GoldCost.text = nGold.ToString();

        m_DT_GB = GetControl<UISprite>("DT_GB");

        // 0.  huse slider 기본 셋팅
        m_HSlider_Hue_1 = GetControl<UISlider>("HSlider_Hue_1");
        m_HSlider_Hue_2 = GetControl<UISlider>("HSlider_Hue_2");
        m_HSlider_Hue_3 = GetControl<UISlider>("HSlider_Hue_3");

        // 1. tool bar 
        m_ToolBar_Type = GetControl<UITabBar>("ToolBar_Type");

        m_ToolBar_Type.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2208");     // 깃발
        m_ToolBar_Type.GetTabInfo(1).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2209");     // 문양

        m_ToolBar_Type.selectIndex = 0;
        // Every tab routes to OnClickToolbar, which receives the tab index.
        for (int i = 0; i < m_ToolBar_Type.tabInfo_List.Count; ++i)
        {
            m_ToolBar_Type.GetTabInfo((uint)i).callback = OnClickToolbar;
        }
        m_ToolBar_Type.UpdateTabMenu();

        // 2. list
        m_NLB_guild_Flag = GetControl<BindScrollView>("NLB_guild_Flag");
        // The list draws at this form's depth on the GUI layer. OnShow sets the depth again each
        // time the form is shown.
        m_NLB_guild_Flag.Init(this.container.depth, (int)UnityDefine.TsLayer.GUI);
        // Called for each row the list fills. SetFlagInfo turns the row index into four slots.
        m_NLB_guild_Flag.OnChange += SetFlagInfo;

        //---
        m_BT_Hue_Minus_1 = GetControl<UITextButton>("BT_Hue_Minus_1");
        m_BT_Hue_Minus_1.Click = OnClickHueMinus_1;

        m_BT_Hue_Plus_1 = GetControl<UITextButton>("BT_Hue_Plus_1");
        m_BT_Hue_Plus_1.Click = OnClickHuePlus_1;

        m_BT_Hue_Minus_2 = GetControl<UITextButton>("BT_Hue_Minus_2");
        m_BT_Hue_Minus_2.Click = OnClickHueMinus_2;

        m_BT_Hue_Plus_2 = GetControl<UITextButton>("BT_Hue_Plus_2");
        m_BT_Hue_Plus_2.Click = OnClickHuePlus_2;

        m_BT_Hue_Minus_3 = GetControl<UITextButton>("BT_Hue_Minus_3");
        m_BT_Hue_Minus_3.Click = OnClickHueMinus_3;

        m_BT_Hue_Plus_3 = GetControl<UITextButton>("BT_Hue_Plus_3");
        m_BT_Hue_Plus_3.Click = OnClickHuePlus_3;

        //---
        m_TF_HueNum_1 = GetControl<UIInput>("TF_HueNum_1");
        // Only this field gets integer validation. Fields 2 and 3 accept any text, and their
        // handlers drop text that Convert.ToInt32 cannot read.
        m_TF_HueNum_1.validation = UIInput.Validation.Integer;
        m_TF_HueNum_1.onChange.Add(new EventDelegate(On_InputHueText_1));

        m_TF_HueNum_2 = GetControl<UIInput>("TF_HueNum_2");
        m_TF_HueNum_2.onChange.Add(new EventDelegate(On_InputHueText_2));

        m_TF_HueNum_3 = GetControl<UIInput>("TF_HueNum_3");
        m_TF_HueNum_3.onChange.Add(new EventDelegate(On_InputHueText_3));

        //---
        m_BT_OK = GetControl<UITextButton>("BT_OK");
        m_BT_OK.Click = On_Click_BTOK;
        // Stays disabled until a change makes GuildFlagCheck return false.
        m_BT_OK.isEnabled = false;


        m_BT_Reset = GetControl<UITextButton>("BT_Reset");
        m_BT_Reset.Click = On_Click_Reset;

        m_Label_GuildPoint = GetControl<UILabel>("Label_GuildPoint");

        m_CheckBox_OutLine = GetControl<UIToggle>("CheckBox_OutLine");
        m_CheckBox_OutLine.onChange.Add(new EventDelegate(OnClickCheckBox));
        // The outline starts on. CreateBasicTexture later sets it from the saved EdgeLock, or back
        // to on for the default flag.
        m_CheckBox_OutLine.value = true;
        SetShowLayer((int)NewGuild_Flag_ListItem.LIST_ITEM_LAYER.EDGE_LOCK, true);
        //---

        SetFlagList(TB_INDEX.FLAG);

        #region 배경 그림으로 반응형으로 교체
        SetBackGround();
        #endregion
    }

    /// <summary>
    /// Loads the saved or default design into the sliders, fields and preview. It then shows the
    /// guild fund with digit grouping; for example, 1234567 shows as 1,234,567 in an English
    /// culture.
    /// </summary>
    public override void OnInitData()
    {
        CreateBasicTexture();


        string strText = string.Format("{0:n0}", NrTSingleton<NewGuildManager>.Instance.GetGuildFund());
        m_Label_GuildPoint.text = strText;
    }

    public override void OnShow()
    {
        m_NLB_guild_Flag.depth = this.container.depth;
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
        
    }
     
    public override void OnClose()
    {
        
    }

    public override void OnRefresh()
    {        
    }

    #region 배경 그림으로 반응형으로 교체
    /// <summary>
    /// Loads the background from Resources. If the load fails, the previous image stays and only a
    /// warning is logged.
    /// </summary>
    private void SetBackGround()
    {
        string strPath = @"Texture/Territory/";

        Texture2D texture2D = Teldetec.Memory.ResourceCache.LoadFromResources(strPath + "territory_general_bg") as Texture2D;
        if (texture2D != null)
            m_DT_PubBG.mainTexture = texture2D;
        else
            Debug.LogWarning(@"Texture/Territory/territory_pub_bg.png load fail~~!!!");
    }
    #endregion

    /// <summary>
    /// Runs each frame. For each slider whose value moved, it writes the rounded hue into the field
    /// unless a button or typed text already did, looks the layer texture up again by name,
    /// rebuilds the preview and re-checks OK. It then clamps every non-empty field. If a moved
    /// slider's texture is null, it returns at once, so the later sliders and the clamping wait for
    /// a later frame.
    /// </summary>
    public void Update()
    {
        int nValue = 0;

        if (m_HSlider_Hue_1.value != m_fOldHueValue_1)
        {
            m_fOldHueValue_1 = m_HSlider_Hue_1.value;
            if (m_FlagTexture == null)
                return;

            // Converts the slider back to an integer hue. For example, with a maximum of 200, a
            // slider at 0.504 gives 100.8, which rounds to 101.
            nValue = (int)Math.Round((m_HSlider_Hue_1.value * NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE));
            if (m_BHueButtonChange_1 == false)
                m_TF_HueNum_1.text = nValue.ToString();
            else
                m_BHueButtonChange_1 = false;

            int n = 0;
            int.TryParse(m_TF_HueNum_1.value, out n);

            // Replaces the current texture with the manager's texture of the same name before the
            // preview is rebuilt.
            m_FlagTexture = NrTSingleton<GuildFlagManager>.Instance.GetFlagTexture(m_FlagTexture.name);
            SetTexture();

            // Runs after SetTexture so the OK state follows the new hue.
            SetFlagButtonImage();
        }

        if (m_HSlider_Hue_2.value != m_fOldHueValue_2)
        {
            m_fOldHueValue_2 = m_HSlider_Hue_2.value;
            if (m_PatternTexture == null)
                return;

            // Pattern and edge use HUECOLORMAXVALUE while the flag uses HUECOLORFLAGMAXVALUE, so
            // the two ranges are kept apart.
            nValue = (int)Math.Round((m_HSlider_Hue_2.value * NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE));
            if (m_BHueButtonChange_2 == false)
                m_TF_HueNum_2.text = nValue.ToString();
            else
                m_BHueButtonChange_2 = false;

            int n = 0;
            int.TryParse(m_TF_HueNum_2.value, out n);

            m_PatternTexture = NrTSingleton<GuildFlagManager>.Instance.GetPatternTexture(m_PatternTexture.name);

            SetTexture();

            SetFlagButtonImage();         
        }

        if (m_HSlider_Hue_3.value != m_fOldHueValue_3)
        {
            m_fOldHueValue_3 = m_HSlider_Hue_3.value;
            if (m_EdgeTexture == null)
                return;

            nValue = (int)Math.Round((m_HSlider_Hue_3.value * NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE));
            if (m_BHueButtonChange_3 == false)
                m_TF_HueNum_3.text = nValue.ToString();
            else
                m_BHueButtonChange_3 = false;

            int n = 0;
            int.TryParse(m_TF_HueNum_3.value, out n);

            m_EdgeTexture = NrTSingleton<GuildFlagManager>.Instance.GetEdgeTexture(m_EdgeTexture.name);

            SetTexture();

            SetFlagButtonImage();

        }

        // Clamps the fields every frame. An empty field is skipped so it can be cleared while
        // typing. Text that does not parse becomes 0 and is written back as 0.
        if(m_TF_HueNum_1.value != string.Empty)
        {
            int.TryParse(m_TF_HueNum_1.value, out nValue);
            // For example, with a maximum of 200, a typed 250 is rewritten as 200.
            nValue = CheckFlagHueValue(nValue);

            m_TF_HueNum_1.value = nValue.ToString();
        }

        if(m_TF_HueNum_2.value != string.Empty)
        {
            int.TryParse(m_TF_HueNum_2.value, out nValue);
            nValue = CheckHueValue(nValue);

            m_TF_HueNum_2.value = nValue.ToString();
        }
        
        if(m_TF_HueNum_3.value != string.Empty)
        {
            int.TryParse(m_TF_HueNum_3.value, out nValue);
            nValue = CheckHueValue(nValue);

            m_TF_HueNum_3.value = nValue.ToString();
        }
    }

    /// <summary>
    /// Returns true when the editor matches what is stored, which SetFlagButtonImage turns into a
    /// disabled OK, and false on any difference. With the flag or pattern texture missing, it
    /// returns true, so OK stays off. For a saved flag it compares the flag and pattern indexes and
    /// hues and the edge switch, and compares the edge hue only when the edge is on.
    /// </summary>
    private bool GuildFlagCheck()
    {
        if (m_FlagTexture == null || m_PatternTexture == null)
            return true;

        // A null result means the guild has no saved flag, so the comparison uses the defaults
        // recorded by CreateBasicTexture.
        GUILD_FLAG_INFO _Info = NrTSingleton<GuildFlagManager>.Instance.GetGuildFlag(NrTSingleton<NewGuildManager>.Instance.GetGuildID());
        if (_Info != null)
        {
            // 깃발 문양이 변경되었는지 비교
            if (_Info.FlagIDX != NrTSingleton<GuildFlagManager>.Instance.Get_IDX(m_FlagTexture.name)
                || _Info.FlagHue != ParseHueText(m_TF_HueNum_1.value))
                return false;

            if (_Info.PatternIDX != NrTSingleton<GuildFlagManager>.Instance.Get_IDX(m_PatternTexture.name)
                || _Info.PatternHue != ParseHueText(m_TF_HueNum_2.value))
                return false;

            // Turns the toggle into the same 0/1 byte form that the saved EdgeLock uses.
            byte bEdge = 0;
            if (m_CheckBox_OutLine.value == true)
            {
                bEdge = 1;
            }

            // 테두리가 변경되었는지
            if (_Info.EdgeLock != bEdge)
                return false;

            // 테두리 사용할 경우만
            if (bEdge == 1)
            {
                if (_Info.EdgeHue != ParseHueText(m_TF_HueNum_3.value))
                    return false;
            }
                      
        }
        else
        {
            // 기본 깃발 문양인 경우
            if (m_BasicFlagName != m_FlagTexture.name
                || m_BasicFlagHue != ParseHueText(m_TF_HueNum_1.value))
                return false;

            if (m_BasicPatternName != m_PatternTexture.name
                || m_BasicPatternHue != ParseHueText(m_TF_HueNum_2.value))
                return false;

            byte bEdge = 0;
            if (m_CheckBox_OutLine.value == true)
            {
                bEdge = 1;
            }
            // The defaults always have the edge on, so an unchecked outline counts as a change by
            // itself. With it on, the edge hue must also match the recorded default.
            if (bEdge != 1 || m_BasicEdgeHue != ParseHueText(m_TF_HueNum_3.value))
                return false;

        }

        return true;
    }


    /// <summary>
    /// Enables OK with one background sprite when the design differs, and disables it with the
    /// other sprite otherwise.
    /// </summary>
    private void SetFlagButtonImage()
    {
        if (GuildFlagCheck() == false)
        {
            m_BT_OK.isEnabled = true;
            m_BT_OK.Init_BgSprite("Win_B_common01");
        }
        else
        {
            m_BT_OK.isEnabled = false;
            m_BT_OK.Init_BgSprite("Win_B_common00");
        }
    }


    // 초기화 또는 재설정
    private void CreateBasicTexture()
    {
        // Resets the editor to the guild's saved flag, or to the manager's default set when none
        // is saved. All three textures are cleared first so each branch fills them through ref
        // parameters. The old slider values are set equal to the new ones so the next Update does
        // not treat the reset as a change. The fields are written from the stored integers, not
        // from the slider.
        GUILD_FLAG_INFO _Info = NrTSingleton<GuildFlagManager>.Instance.GetGuildFlag(NrTSingleton<NewGuildManager>.Instance.GetGuildID());

        m_FlagTexture = null;
        m_PatternTexture = null;
        m_EdgeTexture = null;

        if (_Info != null)
        {
            NrTSingleton<GuildFlagManager>.Instance.GetFlagTextureInfo(_Info, ref m_FlagTexture, ref m_PatternTexture, ref m_EdgeTexture);

            // EdgeLock 0 means the saved flag has no edge: slider 3 and the edge layer are hidden
            // and the toggle is unchecked.
            if (_Info.EdgeLock == 0)
            {
                m_HSlider_Hue_3.gameObject.SetActive(false);
                SetShowLayer((int)NewGuild_Flag_ListItem.LIST_ITEM_LAYER.EDGE_LOCK, false);
                m_CheckBox_OutLine.value = false;
            }
            else
            {
                m_HSlider_Hue_3.gameObject.SetActive(true);
                SetShowLayer((int)NewGuild_Flag_ListItem.LIST_ITEM_LAYER.EDGE_LOCK, true);
                m_CheckBox_OutLine.value = true;
            }

            // Sliders hold hue over maximum. For example, a saved hue of 50 with a maximum of 200
            // puts the slider at 0.25.
            m_HSlider_Hue_1.value = (float)_Info.FlagHue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;
            m_HSlider_Hue_2.value = (float)_Info.PatternHue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;
            m_HSlider_Hue_3.value = (float)_Info.EdgeHue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

            m_fOldHueValue_1 = m_HSlider_Hue_1.value;
            m_fOldHueValue_2 = m_HSlider_Hue_2.value;
            m_fOldHueValue_3 = m_HSlider_Hue_3.value;

            m_TF_HueNum_1.value = _Info.FlagHue.ToString();
            m_TF_HueNum_2.value = _Info.PatternHue.ToString();
            m_TF_HueNum_3.value = _Info.EdgeHue.ToString();
         
        }
        else
        {
            // Default textures come from the manager. Their hues are read by texture name and
            // recorded with the names for GuildFlagCheck.
            NrTSingleton<GuildFlagManager>.Instance.SetBasicFlagTexture(ref m_FlagTexture, ref m_PatternTexture, ref m_EdgeTexture);

            //// 값 설정
            // 깃발
            int nHueValue;           
            nHueValue = NrTSingleton<GuildFlagManager>.Instance.GetHueColorValue(m_FlagTexture.name);
            m_TF_HueNum_1.value = nHueValue.ToString();
            m_BasicFlagHue = nHueValue;
            m_BasicFlagName = m_FlagTexture.name;
            m_HSlider_Hue_1.value = nHueValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;

            // 문양
            nHueValue = NrTSingleton<GuildFlagManager>.Instance.GetHueColorValue(m_PatternTexture.name);
            m_TF_HueNum_2.value = nHueValue.ToString();
            m_BasicPatternHue = nHueValue;
            m_BasicPatternName = m_PatternTexture.name;
            m_HSlider_Hue_2.value = nHueValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

            // 테두리 
            nHueValue = NrTSingleton<GuildFlagManager>.Instance.GetHueColorValue(m_EdgeTexture.name);
            m_TF_HueNum_3.text = nHueValue.ToString();
            m_BasicEdgeHue = nHueValue;
            m_BasicEdgeName = m_EdgeTexture.name;
            m_HSlider_Hue_3.value = nHueValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;
            // The default design always starts with the edge on.
            m_HSlider_Hue_3.gameObject.SetActive(true);
            SetShowLayer((int)NewGuild_Flag_ListItem.LIST_ITEM_LAYER.EDGE_LOCK, true);
            m_CheckBox_OutLine.value = true;

            m_fOldHueValue_1 = m_HSlider_Hue_1.value;
            m_fOldHueValue_2 = m_HSlider_Hue_2.value;
            m_fOldHueValue_3 = m_HSlider_Hue_3.value;
           
        }

        // Both branches end here so the preview matches the reloaded design.
        SetTexture();
    }

    // 길드 포인트 갱신때문에
    public void ReDraw()
    {
        // Rebuilding the list makes SetFlagInfo run again for the shown rows, so costs and lock
        // states are read afresh. The fund label is refreshed afterwards.
        SetFlagList(m_SelectedTB);

        string strText = string.Format("{0:n0}", NrTSingleton<NewGuildManager>.Instance.GetGuildFund());
        m_Label_GuildPoint.text = strText;
    }


    #region Flag list
    /// <summary>
    /// Clears the list and adds one row per group of MAX_LIST_COUNT items, using the item count for
    /// the tab in m_SelectedTB. One is added after the division: 9 items give 9/4+1 = 3 rows
    /// showing 4, 4 and 1 slots, and 8 items also give 3 rows, with every slot of the last one
    /// hidden by SetFlagInfo.
    /// </summary>
    private void SetFlagList(TB_INDEX tb_Index)
    {
        m_NLB_guild_Flag.Clear();

        int nCnt = 0;
        if (m_SelectedTB == TB_INDEX.FLAG)
            nCnt = (NrTSingleton<GuildFlagManager>.Instance.GetFlagTextureCount() / MAX_LIST_COUNT) + 1;
        else
            nCnt = (NrTSingleton<GuildFlagManager>.Instance.GetPatternTextureCount() / MAX_LIST_COUNT) + 1;

        for (int i = 0; i < nCnt; ++i)
        {
            m_NLB_guild_Flag.AddItem(i);
        }

        m_NLB_guild_Flag.Repostiion();
    }

    /// <summary>
    /// Fills one list row. Slot i of row r shows item r*4+i, so row 2, slot 1 is item 9, and slots
    /// past the item count are hidden. Each shown slot gets a texture tinted by
    /// SetBasicTextureColor, its guild point cost, and a select button carrying the texture. Items
    /// marked by IsItemLock that the guild has not bought get a disabled button and a visible lock
    /// sprite.
    /// </summary>
    private void SetFlagInfo(LoopBaseItem _item, object _data)
    {
        int nIndex = _item.index;
        int nMaxCount = 0;
        if (m_SelectedTB == TB_INDEX.FLAG)
            nMaxCount = NrTSingleton<GuildFlagManager>.Instance.GetFlagTextureCount();
        else
            nMaxCount = NrTSingleton<GuildFlagManager>.Instance.GetPatternTextureCount();

        for (int i = 0; i < MAX_LIST_COUNT; ++i)
        {
            int nSelectIndex = nIndex * MAX_LIST_COUNT + i;
            if (nSelectIndex < nMaxCount)
            {
                _item.SetShowLayer(i, true);

                Texture2D _pTexture = null;
                if (m_SelectedTB == TB_INDEX.FLAG)
                {
                    _pTexture = NrTSingleton<GuildFlagManager>.Instance.GetFlagTexture(nSelectIndex);
                    _pTexture = NrTSingleton<GuildFlagManager>.Instance.SetBasicTextureColor(_pTexture, _pTexture.name, GuildFlagManager.FLAG_TYPE.FLAG);
                }
                else
                {
                    _pTexture = NrTSingleton<GuildFlagManager>.Instance.GetPatternTexture(nSelectIndex);
                    _pTexture = NrTSingleton<GuildFlagManager>.Instance.SetBasicTextureColor(_pTexture, _pTexture.name, GuildFlagManager.FLAG_TYPE.PATTERN);
                }                
                
                // A null texture leaves the slot's controls unset, although its layer was already
                // made visible.
                if (_pTexture == null)
                    continue;

                // 길드 포인트
                int nPoint = NrTSingleton<GuildFlagManager>.Instance.GetGuildPoint(_pTexture.name);

                // 구매여부 확인
                bool bLock = false;
                if (NrTSingleton<GuildFlagManager>.Instance.IsItemLock(_pTexture.name) == true)
                {
                    int nFlagIdx = NrTSingleton<GuildFlagManager>.Instance.Get_IDX(_pTexture.name);
                    if (NrTSingleton<GuildFlagManager>.Instance.IsGuildBuyFlag(nFlagIdx) == true)
                        bLock = false;
                    else
                        bLock = true;
                }

                _item.Get<UITexture>("DT_Image_", i).mainTexture = _pTexture;
                _item.Get<UILabel>("Label_Cost_", i).text = nPoint.ToString("n0");

                // The texture is stored on the button, and On_Flag_Select reads it back from
                // obj.data.
                UITextButton _BT = _item.Get<UITextButton>("BT_Select_", i, _pTexture, On_Flag_Select);
                _BT.isEnabled = (bLock == false);

                _item.Get<UISprite>("DT_LockIMG_", i).gameObject.SetActive(bLock);
            }
            else
            {
                _item.SetShowLayer(i, false);
            }
        }
    }
    #endregion


    /// <summary>
    /// Rebuilds the preview. It destroys the previous texture and material, then creates a blank
    /// RGBA32 texture of the manager's WIDTH and HIGHT (no mipmaps, linear) and a new material from
    /// m_ShaderName. Each non-null layer texture goes into the shader with the integer hue from its
    /// field. The edge draws only while m_EdgeTexture is set: _EdgeLock is 1 then and 0 otherwise.
    /// </summary>
    private void SetTexture()
    {
        if (m_DT_GImage == null)
            return;

        if (m_PreviewTexture != null)
            UnityEngine.Object.Destroy(m_PreviewTexture);
        if (m_PreviewMaterial != null)
            UnityEngine.Object.Destroy(m_PreviewMaterial);

        m_PreviewTexture = new Texture2D((int)NrTSingleton<GuildFlagManager>.Instance.WIDTH, (int)NrTSingleton<GuildFlagManager>.Instance.HIGHT, TextureFormat.RGBA32, false, true);
        m_PreviewMaterial = new Material(Shader.Find(m_ShaderName));
        m_DT_GImage.mainTexture = m_PreviewTexture;
        m_DT_GImage.material = m_PreviewMaterial;

        int nValue = 0;

        if (m_FlagTexture != null)
        {
            // The hue comes from the field text; empty or unreadable text gives 0.
            int.TryParse(m_TF_HueNum_1.value, out nValue);

            m_DT_GImage.material.SetTexture("_BgTex", m_FlagTexture);
            m_DT_GImage.material.SetFloat("_BgHue", (float)nValue);
        }

        if (m_PatternTexture != null)
        {
            int.TryParse(m_TF_HueNum_2.value, out nValue);

            m_DT_GImage.material.SetTexture("_MarkTex", m_PatternTexture);
            m_DT_GImage.material.SetFloat("_MarkHue", (float)nValue);
        }

        if (m_EdgeTexture != null)
        {
            int.TryParse(m_TF_HueNum_3.value, out nValue);

            m_DT_GImage.material.SetTexture("_EdgeTex", m_EdgeTexture);
            m_DT_GImage.material.SetFloat("_EdgeHue", (float)nValue);

            m_DT_GImage.material.SetFloat("_EdgeLock", 1.0f);
        }
        else
        {
            m_DT_GImage.material.SetFloat("_EdgeLock", 0.0f);
        }
              
    }


    #region event

    /// <summary>
    /// Stores the tab and rebuilds the list. Both tabs take the same path because SetFlagList reads
    /// m_SelectedTB.
    /// </summary>
    private void OnClickToolbar(uint _idx)
    {
        m_SelectedTB = (TB_INDEX)_idx;

        switch (m_SelectedTB)
        {
            case TB_INDEX.FLAG:
                {
                    SetFlagList(m_SelectedTB);
                }
                break;

            case TB_INDEX.PATTERN:
                {
                    SetFlagList(m_SelectedTB);
                }
                break;
        }
    }

    // flag image on
    private void On_Flag_Select(UITextButton obj)
    {
        // Handles a slot's select button. A locked item the guild has not bought opens the message
        // dialog in BUY mode with that item's index and leaves the design unchanged. Otherwise,
        // the flag tab takes the flag texture and, if the outline is on, the edge texture for that
        // flag; the pattern tab takes the pattern texture. Hues are kept from the fields, then the
        // preview and OK state are refreshed.
        if (obj.data == null)
            return;

        Texture2D _Flag = (Texture2D)obj.data;
        int nValue = 0;

        // 제일 먼저 구매여부 체크
        if (NrTSingleton<GuildFlagManager>.Instance.IsItemLock(_Flag.name) == true)
        {
            int nFlagIdx = NrTSingleton<GuildFlagManager>.Instance.Get_IDX(_Flag.name);
            if (NrTSingleton<GuildFlagManager>.Instance.IsGuildBuyFlag(nFlagIdx) == false)
            {                
                NewGuild_Flag_Msg_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Flag_Msg_DLG>(G_ID.NEWGUILD_FLAG_MSG_DLG, string.Empty);
                if (dlg != null)
                {
                    // 구매하기
                    dlg.SetMode(NewGuild_Flag_Msg_DLG.FlagMode.BUY, nFlagIdx);
                }

                return;
            }
        }

        if (m_SelectedTB == TB_INDEX.FLAG)
        {
            nValue = ParseHueText(m_TF_HueNum_1.value);
            // Keeps the slider in line with the hue carried over to the new texture.
            m_HSlider_Hue_1.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;
            m_FlagTexture = NrTSingleton<GuildFlagManager>.Instance.GetFlagTexture(_Flag.name);

            if (m_CheckBox_OutLine.value == true)
            {
                nValue = ParseHueText(m_TF_HueNum_3.value);
                m_HSlider_Hue_3.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

                // The edge texture is chosen per flag, so the edge follows the flag choice.
                m_EdgeTexture = NrTSingleton<GuildFlagManager>.Instance.GetEdgeTextureByFlag(_Flag.name);
            }                        
        }
        else
        {                        
            nValue = ParseHueText(m_TF_HueNum_2.value);
            m_HSlider_Hue_2.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;
            m_PatternTexture = NrTSingleton<GuildFlagManager>.Instance.GetPatternTexture(_Flag.name);    


        }        

        SetTexture();

        SetFlagButtonImage();

    }


    #region event
    // 테두리 기능 키고 끄기
    private void OnClickCheckBox()
    {
        // Turning the outline on shows slider 3 and the edge layer and, once a flag is chosen,
        // loads that flag's edge texture with the current edge hue. Turning it off hides them and
        // clears the edge texture, so SetTexture sets _EdgeLock to 0. OK is re-checked either way.
        if (m_CheckBox_OutLine.value == true)
        {           
            m_HSlider_Hue_3.gameObject.SetActive(true);
            SetShowLayer((int)NewGuild_Flag_ListItem.LIST_ITEM_LAYER.EDGE_LOCK, true);

            if (m_FlagTexture != null)
            {
                int nValue = ParseHueText(m_TF_HueNum_3.value);
                m_HSlider_Hue_3.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;
                m_EdgeTexture = NrTSingleton<GuildFlagManager>.Instance.GetEdgeTextureByFlag(m_FlagTexture.name);

                SetTexture();
            }
        }
        else
        {            
            SetShowLayer((int)NewGuild_Flag_ListItem.LIST_ITEM_LAYER.EDGE_LOCK, false);            
            m_HSlider_Hue_3.gameObject.SetActive(false);

            if (m_FlagTexture != null || m_PatternTexture != null)
            {
                m_EdgeTexture = null;
                SetTexture();
            }               
        }

        SetFlagButtonImage();
    }

    // 헤드 Hue
    private void OnClickHuePlus_1(UITextButton obj)
    {        
        // Steps the flag hue by one within 0..HUECOLORFLAGMAXVALUE and writes both the field and
        // the slider. It then sets the old slider value to 0 and the button flag, so the next
        // Update redraws without overwriting the field. If the slider ends at 0, Update sees no
        // change and does not redraw.
        int nValue = ParseHueText(m_TF_HueNum_1.value) + 1;
        nValue = CheckFlagHueValue(nValue);

        m_TF_HueNum_1.text = nValue.ToString();
        m_HSlider_Hue_1.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;

        m_fOldHueValue_1 = 0.0f;
        m_BHueButtonChange_1 = true;
    }
    private void OnClickHueMinus_1(UITextButton obj)
    {        
        int nValue = ParseHueText(m_TF_HueNum_1.value) - 1;
        nValue = CheckFlagHueValue(nValue);

        m_TF_HueNum_1.value = nValue.ToString();
        m_HSlider_Hue_1.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;

        m_fOldHueValue_1 = 0.0f;
        m_BHueButtonChange_1 = true;
    }

    // 몸통 Hue
    private void OnClickHuePlus_2(UITextButton obj)
    {        
        // Same steps for the pattern hue, clamped to 0..HUECOLORMAXVALUE.
        int nValue = ParseHueText(m_TF_HueNum_2.value) + 1;
        nValue = CheckHueValue(nValue);

        m_TF_HueNum_2.value = nValue.ToString();
        m_HSlider_Hue_2.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

        m_fOldHueValue_2 = 0.0f;
        m_BHueButtonChange_2 = true;
    }
    private void OnClickHueMinus_2(UITextButton obj)
    {        
        int nValue = ParseHueText(m_TF_HueNum_2.value) - 1;
        nValue = CheckHueValue(nValue);

        m_TF_HueNum_2.value = nValue.ToString();
        m_HSlider_Hue_2.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

        m_fOldHueValue_2 = 0.0f;
        m_BHueButtonChange_2 = true;
    }


    // 테두리 Hue
    private void OnClickHuePlus_3(UITextButton obj)
    {        
        // Same steps for the edge hue. The preview's edge changes only while an edge texture is
        // set.
        int nValue = ParseHueText(m_TF_HueNum_3.value) + 1;
        nValue = CheckHueValue(nValue);

        m_TF_HueNum_3.text = nValue.ToString();
        m_HSlider_Hue_3.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

        m_fOldHueValue_3 = 0.0f;
        m_BHueButtonChange_3 = true;
    }
    private void OnClickHueMinus_3(UITextButton obj)
    {        
        int nValue = ParseHueText(m_TF_HueNum_3.value) - 1;
        nValue = CheckHueValue(nValue);

        m_TF_HueNum_3.text = nValue.ToString();
        m_HSlider_Hue_3.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

        m_fOldHueValue_3 = 0.0f;
        m_BHueButtonChange_3 = true;
    }

    #endregion

    #endregion


    #region HueValue 입력 가능
    /// <summary>
    /// Runs when field 1 changes. Convert.ToInt32 throws on empty or non-numeric text, and the
    /// empty catch then leaves the field and slider untouched. A number is clamped, written back
    /// and copied to the slider, and the button flag is set so Update keeps the typed value.
    /// </summary>
    private void On_InputHueText_1()
    {
        try
        {
            int nValue = Convert.ToInt32(m_TF_HueNum_1.value);
            nValue = CheckFlagHueValue(nValue);

            m_TF_HueNum_1.value = nValue.ToString();
            m_HSlider_Hue_1.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;

            m_BHueButtonChange_1 = true;
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Same as On_InputHueText_1 for the pattern hue, clamped to HUECOLORMAXVALUE.
    /// </summary>
    private void On_InputHueText_2()
    {
        try
        {
            int nValue = Convert.ToInt32(m_TF_HueNum_2.value);
            nValue = CheckHueValue(nValue);

            m_TF_HueNum_2.value = nValue.ToString();
            m_HSlider_Hue_2.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

            m_BHueButtonChange_2 = true;
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// Same as On_InputHueText_1 for the edge hue, clamped to HUECOLORMAXVALUE.
    /// </summary>
    private void On_InputHueText_3()
    {
        try
        {
            int nValue = Convert.ToInt32(m_TF_HueNum_3.value);
            nValue = CheckHueValue(nValue);

            m_TF_HueNum_3.value = nValue.ToString();
            m_HSlider_Hue_3.value = nValue / NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;

            m_BHueButtonChange_3 = true;
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// Reads a hue field as an integer. Text that does not parse, including an empty field, gives 0.
    /// </summary>
    private int ParseHueText(string _text)
    {
        int nValue = 0;
        int.TryParse(_text, out nValue);
        return nValue;
    }

    /// <summary>
    /// Clamps a pattern or edge hue to 0..HUECOLORMAXVALUE. For example, with a maximum of 200, 250
    /// gives 200 and -3 gives 0.
    /// </summary>
    private int CheckHueValue(int _hueValue)
    {
        int nValue = _hueValue;

        if (nValue > (int)NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE)
        {
            nValue = (int)NrTSingleton<GuildFlagManager>.Instance.HUECOLORMAXVALUE;
        }
        else if (nValue < 0)
        {
            nValue = 0;
        }

        return nValue;
    }
    /// <summary>
    /// Same clamp, against the flag maximum HUECOLORFLAGMAXVALUE.
    /// </summary>
    private int CheckFlagHueValue(int _hueValue)
    {
        int nValue = _hueValue;

        if (nValue > (int)NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE)
        {
            nValue = (int)NrTSingleton<GuildFlagManager>.Instance.HUECOLORFLAGMAXVALUE;
        }
        else if (nValue < 0)
        {
            nValue = 0;
        }

        return nValue;
    }

    #endregion



    // 서버전송
    private void On_Click_BTOK(UITextButton obj)
    {
        // Does nothing unless the flag and pattern textures are set. Otherwise it opens the
        // message dialog and passes it, in SETTING mode, a GUILD_FLAG_INFO built from the
        // textures' indexes and the field hues cast to short. With the outline off, EdgeLock and
        // EdgeHue are both 0, and EffectIDX is always 0.
        if (m_FlagTexture == null || m_PatternTexture == null)
            return;

        NewGuild_Flag_Msg_DLG dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<NewGuild_Flag_Msg_DLG>(G_ID.NEWGUILD_FLAG_MSG_DLG, string.Empty);
        if (dlg != null)
        {
            GUILD_FLAG_INFO _FlagInfo = new GUILD_FLAG_INFO();

            _FlagInfo.GuildID = NrTSingleton<NewGuildManager>.Instance.GetGuildID();
            _FlagInfo.FlagIDX = NrTSingleton<GuildFlagManager>.Instance.Get_IDX(m_FlagTexture.name);

            // Hues are read from the field text, so a field left empty is sent as 0.
            short nValue = (short)ParseHueText(m_TF_HueNum_1.value);
            _FlagInfo.FlagHue = nValue;

            if (m_PatternTexture != null)
            {
                _FlagInfo.PatternIDX = NrTSingleton<GuildFlagManager>.Instance.Get_IDX(m_PatternTexture.name);

                nValue = (short)ParseHueText(m_TF_HueNum_2.value);
                _FlagInfo.PatternHue = nValue;
            }
            else
            {
                _FlagInfo.PatternIDX = 0;
                _FlagInfo.PatternHue = 0;
            }

            if (m_CheckBox_OutLine.value == true)
            {
                _FlagInfo.EdgeLock = 1;

                nValue = (short)ParseHueText(m_TF_HueNum_3.value);
                _FlagInfo.EdgeHue = nValue;
            }
            else
            {
                _FlagInfo.EdgeLock = 0;
                _FlagInfo.EdgeHue = 0;
            }

            _FlagInfo.EffectIDX = 0;

            dlg.SetMode(NewGuild_Flag_Msg_DLG.FlagMode.SETTING, _FlagInfo);
        }
    }

    #region Reset
    /// <summary>
    /// Reloads the saved or default design, then re-checks OK, which ends up disabled because the
    /// reloaded design matches what GuildFlagCheck compares against.
    /// </summary>
    private void On_Click_Reset(UITextButton obj)
    {
        CreateBasicTexture();
        SetFlagButtonImage();
    }
    #endregion
}
