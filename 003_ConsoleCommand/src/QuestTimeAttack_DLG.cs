/*
 * Shows the remaining time of the current time-attack quest in a top-most form, refreshed each
 * Update from NrQuestSystem.TimeQuestInfo. While an NPC conversation is active the form neither
 * updates nor opens, and once the quest info is gone it closes itself. A failed quest shows zero
 * time, and under the deadline the label alpha pulses. A button toggles a tooltip tree listing the
 * quest group title and its progress conditions, with two backgrounds sized to the tree's rows.
 */
using UnityEngine;

public class QuestTimeAttack_DLG : UnityForms.EzForm
{
    /// <summary>
    /// Compared against i64LastTime, so it is in the same units; below it the timer starts pulsing.
    /// </summary>
    private static int DEAD_LINE = 60;

    private UnityForms.Label m_Label_Timer = null;

    /// <summary>
    /// Current label alpha and pulse direction; m_bRevers true means the alpha is rising.
    /// </summary>
    private float m_fAlpha = 1.0f;
    private bool  m_bRevers = false;

    private UnityForms.TreeView m_TreeView_TreeView8 = null;

    private UnityForms.Button m_Button_tooltipBtn = null;
    private UnityForms.DrawTexture m_DrawTexture_tooltipBG1 = null;
    private UnityForms.DrawTexture m_DrawTexture_tooltipBG2 = null;

    /// <summary>
    /// Color prefixes looked up once per instance from the text parser and put before the timer,
    /// title and condition texts.
    /// </summary>
    string str1102 = NrTSingleton<CTextParser>.Instance.GetTextColor("1102");
    string str1107 = NrTSingleton<CTextParser>.Instance.GetTextColor("1107");
    string str1101 = NrTSingleton<CTextParser>.Instance.GetTextColor("1101");
    
    public QuestTimeAttack_DLG()
    {
	}

	public override void InitializeComponent()
	{
        UIBaseFileManager FileManager = NrTSingleton<UIBaseFileManager>.Instance;
        UnityForms.EzForm form = this;

        this.TopMost = true;
        FileManager.LoadFileAll(eUIOsType.eUI_FORM_MOBILE, ref form, "DLG_TimeAttackQuest_mobile", G_ID.QUEST_TIMEATTACK_DLG, false);

    }

    public override void SetComponent()
    {
        m_Label_Timer = GetControl( "Label_Timer" ) as UnityForms.Label;

        m_TreeView_TreeView8 = GetControl( "TreeView_TreeView8" ) as UnityForms.TreeView;

        m_Button_tooltipBtn = GetControl( "Button_tooltipBtn" ) as UnityForms.Button;

        m_DrawTexture_tooltipBG1 = GetControl( "DrawTexture_tooltipBG1" ) as UnityForms.DrawTexture;

        m_DrawTexture_tooltipBG2 = GetControl( "DrawTexture_tooltipBG2" ) as UnityForms.DrawTexture;

        // The tree is styled and initialized once here, and the tooltip tree and both backgrounds
        // start hidden until the button is pressed.
        m_TreeView_TreeView8.LineHeight = 18.0f;
        m_TreeView_TreeView8.ChildStartX = 0.0f;
        m_TreeView_TreeView8.ParentFontSize = 12;
        m_TreeView_TreeView8.ChildFontSize = 12;
        m_TreeView_TreeView8.InitTreeData();
        m_TreeView_TreeView8.ParentAlignment = SpriteText.Alignment_Type.CENTER;
        m_TreeView_TreeView8.ChildAlignment = SpriteText.Alignment_Type.CENTER;

        m_Button_tooltipBtn.Click += new EZValueChangedDelegate( this.OnBtnClick );

        m_TreeView_TreeView8.Visible = false;

        m_DrawTexture_tooltipBG1.Visible = false;

        m_DrawTexture_tooltipBG2.Visible = false;
    }

    public override void InitData()
    {
        SetLocationDlg();
    }

    public override void Update()
    {
        if (NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState() == true)
        {
            return;
        }

        if(null != NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo )
        {
            if( NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo.bFailed == 1 )
            {
                // Failure shows a colored zero time at full alpha without touching m_fAlpha.
                m_Label_Timer.Text = string.Format("{0}{1}", str1102, Plugin_Common.ConvertTime(0));

                m_Label_Timer.SetAlpha( 1.0f );
            }
            else
            {
                m_Label_Timer.Text = Plugin_Common.ConvertTime(NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo.i64LastTime);

                // Each Update moves the alpha by 0.05, down toward 0.5 and then back up to 1.0, so
                // the label blinks; at or above the deadline the alpha is left where it was.
                if (NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo.i64LastTime < DEAD_LINE)
                {
                    if (!this.m_bRevers)
                    {
                        if (this.m_fAlpha > 0.5f)
                        {
                            this.m_fAlpha = this.m_fAlpha - 0.05f;
                            m_Label_Timer.SetAlpha(this.m_fAlpha);
                        }
                        else
                        {
                            this.m_bRevers = true;
                        }
                    }
                    else if (this.m_fAlpha < 1.0f)
                    {
                        this.m_fAlpha = this.m_fAlpha + 0.05f;
                        m_Label_Timer.SetAlpha(this.m_fAlpha);
                    }
                    else
                    {
                        this.m_bRevers = false;
                    }
                }
            }
        }
        else
        {
            Close();
        }
    }

    public void SetLocationDlg()
    {
        if (NrTSingleton<UnityForms.FormsManager>.Instance.IsShow(G_ID.RIGHTMENU_QUEST_DLG))
        {
            RightMenuQuestUI _form = NrTSingleton<UnityForms.FormsManager>.Instance.GetForm(G_ID.RIGHTMENU_QUEST_DLG) as RightMenuQuestUI;

            if (null != _form)
            {
                // Right-aligns the form and places it 6 units below the quest menu, whose y is
                // negated; for example, menu y -100 and SizeY 200 give y 306. Nothing moves if
                // that menu is hidden.
                SetLocation(GUICamera.width - GetSize().x, (-_form.GetLocation().y) + _form.SizeY + 6.0f, G_UI_LAYER.UI_LAYER_MIDDLE);
            }
        }
    }

    public override void Show()
    {
        // Opening during an NPC conversation closes the form instead of showing it.
        if (NrTSingleton<EvraVexLogic>.Instance.GetNPCTalkState() == true)
        {
            Close();

            return;
        }

        base.Show();
    }

    private void OnBtnClick( IUIObject obj )
    {
        // The tree is reinitialized on every click, so each opening rebuilds its rows from current
        // quest progress.
        m_TreeView_TreeView8.InitTreeData();

        m_TreeView_TreeView8.Visible = !m_TreeView_TreeView8.Visible;

        m_DrawTexture_tooltipBG2.Visible = m_TreeView_TreeView8.Visible;

        m_DrawTexture_tooltipBG1.Visible = m_TreeView_TreeView8.Visible;

        if( true == m_TreeView_TreeView8.Visible )
        {
            USER_CURRENT_QUEST_INFO pkQuestInfo = NrTSingleton<NrQuestSystem>.Instance.TimeQuestInfo;
            
            // These early returns also skip the background resize and repositioning at the end.
            if(null == pkQuestInfo)
            {
                return;
            }

            string strQuestUnique = pkQuestInfo.strQuestUnique;

            if(strQuestUnique == string.Empty)
            {
                return;
            }

            UnityForms.TreeView.TreeNode child = null;

            CQuest quest = NrTSingleton<CQuestManager>.Instance.GetQuestByQuestUnique( strQuestUnique );

            if(null == quest)
            {
                return;
            }

            string TitleCountString = string.Empty;
            string[] strInfo = new string[ 3 ];

            TitleCountString = quest.GetGiveQuestNpcName();

            // The title row exists only when the quest has a giving NPC name; important groups
            // (value 1) also prefix the chapter and page string.
            if(TitleCountString != string.Empty)
            {
                CQuestGroup group = NrTSingleton<CQuestManager>.Instance.GetQuestGroupByQuestUnique(quest.GetQuestUnique());

                if(null == group)
                {
                    return;
                }

                if( group.GetGroupImportant() == 1)
                {
                    TitleCountString = string.Format("{0}{1} {2}", str1107, group.GetCharpterPageString(), group.GetGroupTitle() );

                    child = m_TreeView_TreeView8.InsertChildRoot(TitleCountString, false);
                }
                else
                {
                    TitleCountString = string.Format("{0}{1}", str1107, group.GetGroupTitle() );

                    child = m_TreeView_TreeView8.InsertChildRoot(TitleCountString, false);
                }
            }

            // Checks all three condition slots; only slots with a positive quest code get text
            // from the matching progress value, and a row is added only under an existing title
            // and only when its text is non-empty.
            for(int iLoop = 0; iLoop < 3; ++iLoop )
            {
                if( 0 < quest.GetQuestCommon().cQuestCondition[iLoop].i32QuestCode )
                {
                    strInfo[ iLoop ] = string.Empty;
                    strInfo[ iLoop ] = quest.GetConditionText( pkQuestInfo.i64ParamVal[ iLoop ], iLoop );

                    if( null != child && string.Empty != strInfo[ iLoop ] )
                    {
                        child.AddChild( str1101 + strInfo[ iLoop ], null );
                    }
                }
            }

            m_TreeView_TreeView8.InsertChildNode( child );
        }

        // Both backgrounds grow with the row count plus 6; for example, 3 rows at LineHeight 18
        // give 60.
        m_DrawTexture_tooltipBG2.SetSize( m_DrawTexture_tooltipBG2.GetSize().x, ( m_TreeView_TreeView8.Count * m_TreeView_TreeView8.LineHeight ) + 6.0f );

        m_DrawTexture_tooltipBG1.SetSize( m_DrawTexture_tooltipBG1.GetSize().x, ( m_TreeView_TreeView8.Count * m_TreeView_TreeView8.LineHeight ) + 6.0f );

        m_TreeView_TreeView8.RepositionItems();
    }
}
