/*
 * Shows the outcome of a general's learning: portrait, name and grade, the level and grade changes
 * with two-part experience bars, and the stat gains they bring. The caller passes a LEARN_INFO
 * holding before and after values to init, which shows the form and runs SetControl. SetControl
 * fills the header, then the level and grade sections, then the two stat layers that appear only
 * when something rose. Update fades the effect background and reveals the OK button, which
 * SetControl hides. OK tells the open main learning dialog which general succeeded, then closes.
 */
using UnityEngine;
using System;
using System.IO;


using UnityForms;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

/// <summary>
/// Controls are looked up by name in SetComponent, so a renamed control in the layout file leaves
/// its field null and fails on first use.
/// </summary>
public class General_Learn_Result_Dlg : EzForm
{
    DrawTexture     m_dtPortrait;           // 장군 초상화
    DrawTexture     m_dtGrade;              // 장군 등급
    Label           m_lbGeneralName;        // 장군 이름
    Label           m_lbLearnResult;

    Label           m_lbBeforLevel;         // 변경 전 레벨
    Label           m_lbFlowLevel;          // 화살표
    Label           m_lbAfterLevel;         // 변경 후 레벨
    Label           m_lbExpPercent;         // 경험치 비율
    Label           m_lbAddExp;             // 증감된 경험치
    DrawTexture     m_dtBaseEXPBG;          // EXP BG
    DrawTexture     m_dtBaseEXP;            // EXP
    DrawTexture     m_dtBaseAddEXP;         // EXP 추가로 차는부분

    DrawTexture     m_dtBeforGrade;         // 변경 전 등급
    Label           m_lbFlowGrade;          // 화살표
    DrawTexture     m_dtAfterGrade;         // 변경 후 등급    
    Label           m_lbGradeExpPercent;    // 경험치 비율
    Label           m_lbAddGradeExp;        // 증감된 경험치
    DrawTexture     m_dtBaseGradeEXPBG;     // EXP BG
    DrawTexture     m_dtBaseGradeEXP;       // EXP
    DrawTexture     m_dtBaseGradeAddEXP;    // EXP 추가로 차는부분

    Button          m_btOK;

    Label           m_lbHP;                 // 체력
    Label           m_lbAtt;                // 공격력
    Label           m_lbDef;                // 국방력
    Label           m_lbMDef;               // 병법방어력
    Label           m_lbCmd;                // 통솔
    Label           m_lbStr;                // 무력
    Label           m_lbInt;                // 지력

    DrawTexture     m_EffectBG;
    GameObject      m_Effect;

    /// <summary>
    /// Replaced wholesale by init; every display method reads only this snapshot.
    /// </summary>
    LEARN_INFO      m_Learn_Info = new LEARN_INFO();
    /// <summary>
    /// Tick value from Plugin_Common.LossSecond_To_Ticks(1L), set in Effect_Show; Update passes it
    /// to Is_End_Time to decide when the fade starts.
    /// </summary>
    long            m_lEffectTimer = 0;
    /// <summary>
    /// Current alpha of the effect background; Update lowers it and stops once it reaches 0.
    /// </summary>
    float           m_fAlpha = 1.0f;

    //------------------------------------------------------------------------------
    public General_Learn_Result_Dlg() { }

    //------------------------------------------------------------------------------
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.UIOS_MOBILE, ref form, "GeneralLearn/DLG_General_Learn_Result_mobile", G_ID.GENERAL_LEARN_RESULT_DLG, false);
        SetScreenCenter();
        ShowBlackBG();
    }

    //------------------------------------------------------------------------------
    public override void SetComponent()
    {
        m_dtPortrait =   base.GetControl("DrawTexture_General_Portrait")    as DrawTexture;
        m_dtGrade =     base.GetControl("DrawTexture_GeneralGrade")         as DrawTexture;
        m_lbGeneralName = base.GetControl("Label_General_Name")             as Label;
        m_lbLearnResult = base.GetControl("Label_Result_Info")              as Label;

        m_lbBeforLevel =    base.GetControl("Label_Before_Level")           as Label;
        m_lbFlowLevel =     base.GetControl("Label_Flow_Text_0")            as Label;
        m_lbAfterLevel =    base.GetControl("Label_Curr_Level")             as Label;
        m_lbExpPercent =    base.GetControl("Label_Per_Exp")                as Label;
        m_lbAddExp =        base.GetControl("Label_Prog_Exp")               as Label;
        m_dtBaseEXPBG =     base.GetControl("DrawTexture_Bar_BG_0")         as DrawTexture;
        m_dtBaseEXP =       base.GetControl("DrawTexture_LExp_Bar")         as DrawTexture;
        m_dtBaseAddEXP =    base.GetControl("DrawTexture_LExp_Up")          as DrawTexture;

        m_dtBeforGrade =    base.GetControl("DrawTexture_Before_Grade")     as DrawTexture;
        m_lbFlowGrade =     base.GetControl("Label_Flow_Text_1")            as Label;
        m_dtAfterGrade =    base.GetControl("DrawTexture_Curr_Grade")       as DrawTexture;
        m_lbAddGradeExp =   base.GetControl("Label_Prog_RankP")             as Label;
        m_lbGradeExpPercent =base.GetControl("Label_Comp_Grade")            as Label;
        m_dtBaseGradeEXPBG =base.GetControl("DrawTexture_Bar_BG_1")         as DrawTexture;
        m_dtBaseGradeEXP =  base.GetControl("DrawTexture_RExp_Bar")         as DrawTexture;
        m_dtBaseGradeAddEXP=base.GetControl("DrawTexture_RExp_Up")         as DrawTexture;

        m_btOK = base.GetControl("Button_OK") as Button;
        m_btOK.Click = new EZValueChangedDelegate(this.OnOKButton);

        m_lbHP =     base.GetControl("Label_HP")    as Label;        
        m_lbAtt =    base.GetControl("Label_Att")   as Label;        
        m_lbDef =    base.GetControl("Label_Def")   as Label;        
        m_lbMDef =   base.GetControl("Label_MDef")  as Label;        
        m_lbCmd =    base.GetControl("Label_Cmd")   as Label;        
        m_lbStr =    base.GetControl("Label_Str")   as Label;        
        m_lbInt =    base.GetControl("Label_Int")   as Label;        

        m_EffectBG = base.GetControl("DrawTexture_EffectBG") as DrawTexture;
    }

    //------------------------------------------------------------------------------
    public override void InitData()
    {
        // Layers 1 to 3 start hidden; Set_2stState may reveal layer 1 and Set_1stState layer 2,
        // and no shown code reveals layer 3.
        base.InitData();

        base.SetShowLayer(1, false);
        base.SetShowLayer(2, false); 
        base.SetShowLayer(3, false);
    } // InitData

    //------------------------------------------------------------------------------
    public void init(LEARN_INFO a_cLearn_Info)
    {
        // Controls are used right away by SetControl, so SetComponent must already have run.
        m_Learn_Info = a_cLearn_Info;

        this.Show();

        SetControl();
    } //: init

    //------------------------------------------------------------------------------
    private void SetControl()
    {                                
        m_dtPortrait.SetTexture(Common_General.Get_Portrait_Large(m_Learn_Info.i64BaseGID));        	
        m_lbGeneralName.Text = NrTSingleton<NrCharacterManager>.Instance.GetGeneralName(m_Learn_Info.i64BaseGID);
        
        m_dtGrade.SetTextureKey(Plugin_Common.GetGradeImgKey_ByGrade(m_Learn_Info.i32Grade));

        // Hidden here; only the fade branch in Update makes it visible again.
        m_btOK.Visible = false;

        // Order matters: Grade_Result runs after Level_Result and overwrites the result label when
        // the grade rose, so a grade message takes precedence over a level message.
        Level_Result();
        Grade_Result();
        Set_1stState();
        Set_2stState();
    }

    //------------------------------------------------------------------------------
    private void Level_Result()
    {
        // Experience gained in this learning, e.g. before 1200 and after 1500 gives 300, inserted
        // as the "exp" parameter of text 3637.
        long lCurExp = m_Learn_Info.i64Exp - m_Learn_Info.i64BeforExp;

        string Added    =  NrTSingleton<TableText>.Instance.GetTextByInterface("3637");
        string ExpText  = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref ExpText, Added, "exp", lCurExp);

        m_lbAddExp.Text = ExpText;        
        m_lbExpPercent.Text = Common_General.Get_Exp_Percent_String(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level, m_Learn_Info.i64Exp);

        // A level-up shows before and after levels; otherwise only the old level is shown, with
        // the arrow and new level hidden.
        if(m_Learn_Info.i32BeforLevel < m_Learn_Info.i32Level)
        {
            m_lbLearnResult.Text =          NrTSingleton<TableText>.Instance.GetTextByInterface("3633");
            m_lbBeforLevel.Text =           Plugin_Common.Get_Lv(m_Learn_Info.i32BeforLevel);
            m_lbAfterLevel.Text =           Plugin_Common.Get_Lv(m_Learn_Info.i32Level);
            // After a level-up the old-level bar means nothing, so only the add bar is drawn, at
            // the fraction of the new level; e.g. a background 200 wide and 0.35 gives a bar 70
            // wide.
            m_dtBaseEXP.Visible = false;
            
            float fPercent = Common_General.Get_Exp_Percent(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level, m_Learn_Info.i64Exp);
            m_dtBaseAddEXP.SetSize(m_dtBaseEXPBG.width * fPercent, m_dtBaseEXPBG.height);
        }
        else
        {            
            m_lbLearnResult.Text =          string.Empty;
            m_lbBeforLevel.Text =           Plugin_Common.Get_Lv(m_Learn_Info.i32BeforLevel);
            m_lbFlowLevel.Visible = false;
            m_lbAfterLevel.Visible = false;
            
            // Without a level-up both bars overlap: the base bar shows the old fraction and the
            // longer add bar the new one, so the visible difference is the gain; e.g. 0.20 and
            // 0.45 on width 200 give 40 and 90.
            float fPercent = Common_General.Get_Exp_Percent(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforLevel, m_Learn_Info.i64BeforExp);
            m_dtBaseEXP.SetSize(m_dtBaseEXPBG.width * fPercent, m_dtBaseEXPBG.height);
            
            
            float fPercentAdd = Common_General.Get_Exp_Percent(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level, m_Learn_Info.i64Exp);
            m_dtBaseAddEXP.SetSize(m_dtBaseEXPBG.width * fPercentAdd, m_dtBaseEXPBG.height);
        }        
    }

    //------------------------------------------------------------------------------
    private void Grade_Result()
    {        
        // Grade experience gained, formatted with the same 3637 template as the level section.
        long lCurGradeExp = m_Learn_Info.i64GradeExp - m_Learn_Info.i64BeforGradeExp;

        string Added    = NrTSingleton<TableText>.Instance.GetTextByInterface("3637");
        string ExpText  = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref ExpText, Added, "exp", lCurGradeExp);

        m_lbAddGradeExp.Text = ExpText;
        m_lbGradeExpPercent.Text = Common_General.Get_Grade_Exp_String(m_Learn_Info.i64BaseGID);

        // Mirrors Level_Result: on a grade rise both grade images are shown and only the add bar
        // is sized, at the new grade's fraction.
        if(m_Learn_Info.i32BeforGrade < m_Learn_Info.i32Grade)
        {
            m_lbLearnResult.Text =          NrTSingleton<TableText>.Instance.GetTextByInterface("3613");
            m_dtBeforGrade.SetTextureKey(   Plugin_Common.GetGradeImgKey_ByGrade(m_Learn_Info.i32BeforGrade));
            m_dtAfterGrade.SetTextureKey(   Plugin_Common.GetGradeImgKey_ByGrade(m_Learn_Info.i32Grade));
            m_dtBaseGradeEXP.Visible = false;
            
            float fPercent = Common_General.Get_Grade_Exp_Percent(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Grade, m_Learn_Info.i64GradeExp);
            m_dtBaseGradeAddEXP.SetSize(m_dtBaseGradeEXPBG.width * fPercent, m_dtBaseGradeEXPBG.height);
        }
        else
        {   
            m_dtBeforGrade.SetTextureKey(Plugin_Common.GetGradeImgKey_ByGrade(m_Learn_Info.i32Grade));
            m_lbFlowGrade.Visible = false;
            m_dtAfterGrade.Visible = false;    
            
            // No grade rise: the base bar uses the old grade and its experience, the add bar the
            // current ones, so the overhang is this learning's gain.
            float fPercent = Common_General.Get_Grade_Exp_Percent(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforGrade, m_Learn_Info.i64BeforGradeExp);
            m_dtBaseGradeEXP.SetSize(m_dtBaseGradeEXPBG.width * fPercent, m_dtBaseEXPBG.height);

            float fPercentAdd = Common_General.Get_Grade_Exp_Percent(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Grade, m_Learn_Info.i64GradeExp);
            m_dtBaseGradeAddEXP.SetSize(m_dtBaseGradeEXPBG.width * fPercentAdd, m_dtBaseEXPBG.height);
        }
    }

    //------------------------------------------------------------------------------
    private void Set_1stState()
    {
        // Command, strength and intelligence are derived from grade alone here, so this layer
        // appears only when the grade rose; each label shows the after-minus-before difference.
        if(m_Learn_Info.i32BeforGrade < m_Learn_Info.i32Grade)
        {
            SetShowLayer(2, true);

            float fBefor = Common_General.Get_CMD(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforGrade);
            float fAfter = Common_General.Get_CMD(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Grade);  
            m_lbCmd.Text = string.Format("+ {0}", Plugin_Common.Number_Format(fAfter - fBefor));

            fBefor = Common_General.Get_STR(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforGrade);
            fAfter = Common_General.Get_STR(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Grade);              
            m_lbStr.Text = string.Format("+ {0}", Plugin_Common.Number_Format(fAfter - fBefor));

            fBefor = Common_General.Get_INT(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforGrade);
            fAfter = Common_General.Get_INT(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Grade);              
            m_lbInt.Text = string.Format("+ {0}", Plugin_Common.Number_Format(fAfter - fBefor));
        }
    }

    //------------------------------------------------------------------------------
    private void Set_2stState()
    {
        // HP, defense and magic defense use both level and grade, and attack uses level only, so
        // this layer appears when either rose.
        if(m_Learn_Info.i32BeforGrade < m_Learn_Info.i32Grade || m_Learn_Info.i32BeforLevel < m_Learn_Info.i32Level)
        {
            SetShowLayer(1, true);

            int iBefor = Common_General.Get_HP(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforLevel, m_Learn_Info.i32BeforGrade);
            int iAfter = Common_General.Get_HP(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level, m_Learn_Info.i32Grade);
            // Each stat is computed twice, once from the before values and once from the after
            // values, and only the difference is shown, prefixed with "+ ".
            m_lbHP.Text = string.Format("+ {0}", Plugin_Common.Number_Format(iAfter - iBefor));
            
            iBefor = Common_General.Get_MinDamage(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforLevel);
            iAfter = Common_General.Get_MinDamage(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level);
            m_lbAtt.Text = string.Format("+ {0}", Plugin_Common.Number_Format(iAfter - iBefor));

            iBefor = Common_General.Get_Defense(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforLevel, m_Learn_Info.i32BeforGrade);
            iAfter = Common_General.Get_Defense(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level, m_Learn_Info.i32Grade);
            m_lbDef.Text = string.Format("+ {0}", Plugin_Common.Number_Format(iAfter - iBefor));

            iBefor = NrTSingleton<NrCharacterManager>.Instance.GetGeneralMagicDefense(m_Learn_Info.i64BaseGID, m_Learn_Info.i32BeforLevel, m_Learn_Info.i32BeforGrade, 1);
            iAfter = NrTSingleton<NrCharacterManager>.Instance.GetGeneralMagicDefense(m_Learn_Info.i64BaseGID, m_Learn_Info.i32Level, m_Learn_Info.i32Grade, 1);
            m_lbMDef.Text = string.Format("+ {0}", Plugin_Common.Number_Format(iAfter - iBefor));
        }
    }

    //------------------------------------------------------------------------------
    void OnOKButton(IUIObject obj)
    {
        // The main learning dialog may already be closed; then the success notice is skipped but
        // this dialog still closes.
        General_Learn_Main_Dlg Learn_Main = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.GENERAL_LEARN_MAIN_DLG) as General_Learn_Main_Dlg;
       
        if(Learn_Main != null)
        {
            Learn_Main.SuccessLearn(m_Learn_Info.i64BaseGID);
        }

        Close();
    } //: OnOKButton

    //------------------------------------------------------------------------------
    void Effect_Show()
    {
        // Sets the fade deadline and restores full alpha, then requests the effect bundle
        // asynchronously, passing the effect background's game object as the callback argument.
        m_lEffectTimer = Plugin_Common.LossSecond_To_Ticks(1L);
        m_fAlpha = 1.0f;

        string AssetBundlePath = NrTSingleton<NrEffectPFUnitManager>.Instance.GetEffectPath("ef_generallearn_main");

        TsBundle.Helper.REQ_ASSETBUNDLE(AssetBundlePath + TsBundle.Option.extAsset, _funcDownloaded, m_EffectBG.gameObject);
    }

    //------------------------------------------------------------------------------
    void _funcDownloaded(TsBundle.IDownloadedItem wItem, System.Object obj)
    {
        // The argument is the object given in Effect_Show; a null object or an empty bundle ends
        // the callback without creating anything.
        GameObject parentObject = (GameObject)obj;
        if (parentObject == null) { return; }

        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
            return;
        }

        GameObject prefabEffect = wItem.mainAsset as GameObject;
        // Created at the origin and moved to its final place below, once its children are set up.
        this.m_Effect = (GameObject)GameObject.Instantiate(prefabEffect, Vector3.zero, Quaternion.identity);

        // Every child is moved to the UI layer so the GUI camera renders the effect.
        NrUtil.SetAllChildLayer(m_Effect, GUICamera.UILayer);

        if (TsPlatform.IsEditor)
            Plugin_Common.SetObjectShade(m_Effect);

        Transform FaceObject = null;
        GameObject ParentObject = null;

        // The child named "fx_face_base" receives the general's large portrait; if it is absent
        // the effect shows without it.
        FaceObject =  NrUtil.GetChild(m_Effect.transform, "fx_face_base");
        if(FaceObject != null)
        {
            ParentObject = FaceObject.gameObject;
            if(ParentObject != null)
            {
                SetTextur(ref ParentObject);
            }
        }

        // Centred on screen: x is half the width and y the negated half height, e.g. 1280×720
        // gives (640, -360, -1).
        Vector3 vec = Vector3.zero;
        vec.x = Screen.width / 2;
        vec.y = -Screen.height / 2;
        vec.z = -1.0f;

        this.m_Effect.transform.position = vec;

        // Marks the downloaded item for immediate unload now that the instance exists.
        wItem.unloadImmediate = true;
    }

    //------------------------------------------------------------------------------
    void SetTextur(ref GameObject _obj)
    {
        // A new material is made on every call, using the large portrait as its main texture, and
        // is applied only when the object has a Renderer.
        Texture2D char_tex = Common_General.Get_Portrait_Large(m_Learn_Info.i64BaseGID);

        Shader shader =  Shader.Find("Transparent/Vertex Colored");
        Material matt  = new Material(shader);
        matt.mainTexture = char_tex;

        if (_obj.GetComponent<Renderer>() == null){ return; }
        _obj.GetComponent<Renderer>().sharedMaterial = matt;
    }

    //------------------------------------------------------------------------------
    public override void Update()
    {
        base.Update();

        // Runs each frame once the timer has ended and alpha is above 0: alpha drops by 0.01 per
        // frame, so a fade from 1.0 takes about a hundred frames, and values under 0.01 snap to 0,
        // which stops the branch.
        if(Plugin_Common.Is_End_Time(m_lEffectTimer) == true && m_fAlpha > 0.0f)
        {
            m_EffectBG.SetAlpha(m_fAlpha);
            m_fAlpha -= 0.01f;

            // Set on every fade frame, so the OK button can only be pressed once the fade has
            // begun.
            m_btOK.Visible = true;

            if(m_fAlpha < 0.01f) m_fAlpha = 0.0f;
        }
    }
} //: public class General_Learn_Result_Dlg : EzForm
