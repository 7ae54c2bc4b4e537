/*
 * Runs a full-screen tutorial overlay that points a hand arrow at a control in another form and
 * steps through pages from the tutorial table. The tutorial index arrives as a string in the
 * form's Data, and Update calls Init once. Init loads the pages, places the arrow and a menu
 * button over the target, and shows the current page. Click_NextPage moves through the pages; on
 * the last page Click_MenuPoint runs the target action, then hides the overlay or uses Refresh to
 * move to the next index. Set_ArrowActive moves the target along z, so activations and
 * deactivations must stay paired.
 */
using static GAME_Type;
using Teldetec.Memory;
using Protocol.Plugin;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;

public class Tutorial_Arrow_Dlg : EzForm
{
    private DrawTexture m_dtArrowHand;

    private DrawTexture m_dtNPCFace;

    private DrawTexture m_dtNoteBG;

    private FlashLabel m_flbTutoNote;

    private Button m_btnTutoTrans;

    private Button m_btnTutoMenu;

    private Button m_btnTutoTroopExit;

    private Label m_lbExplainNote01;

    private Label m_lbExplainNote02;

    /// <summary>
    /// Tutorial index used as the table key; Init and Refresh also store it in the table manager as
    /// TutoIDX.
    /// </summary>
    private int m_nIdx;

    /// <summary>
    /// Page count reported by the table for the current index; the last page is m_nTotalPageNum -
    /// 1.
    /// </summary>
    private int m_nTotalPageNum;

    /// <summary>
    /// Zero-based page on screen, while the table numbers its pages from 1.
    /// </summary>
    private int m_nCurPageNum;

    /// <summary>
    /// Form the tutorial targets, parsed from the dialog name of the page at m_nCurPageNum when the
    /// pages load.
    /// </summary>
    private G_ID m_GID;

    /// <summary>
    /// Set once the overlay has been built; it stops Update from calling Init again and enables
    /// both click handlers.
    /// </summary>
    private bool m_bisSetting;

    /// <summary>
    /// Taken from the page's end flag; it decides whether Click_MenuPoint hides the overlay or
    /// refreshes to the next index.
    /// </summary>
    private bool m_bisEndTuto;

    /// <summary>
    /// Object the arrow points at; Set_ArrowActive moves it along z.
    /// </summary>
    private GameObject m_GoTargetUI;

    private List<Tutorial_Main> m_lstTutoMain = new List<Tutorial_Main>();

    /// <summary>
    /// Territory form controls that move along z with the target when the arrow is toggled.
    /// </summary>
    private string[] m_lTerritoryControls = new string[] { "Button_Troop", "DrawTexture_TroopM", "Label_Troop" };

    private string[] m_lMakeControls = new string[] { "Label_make_start", "Label_use_money", "DrawTexture_use_money_bg" };

    public Tutorial_Arrow_Dlg()
    {
    }

    public override void InitializeComponent()
    {
        UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm form = this;
        base.TopMost = true;
        instance.LoadFileAll(eUIOsType.UIOS_AND, ref form, "Tutorial/Tutorial_Arrow_mobile", G_ID.TUTORIAL_ARROW_DLG, false);
        SetSize(GUICamera.width, GUICamera.height);
        base.SetLocation(0f, 0f, G_UI_LAYER.TUTORIAL);
    }

    public override void SetComponent()
    {
        m_dtArrowHand = base.GetControl("DrawTexture_Hand") as DrawTexture;
        m_dtNPCFace = base.GetControl("DrawTexture_NPCFace") as DrawTexture;
        m_dtNoteBG = base.GetControl("DrawTexture_NoteBG") as DrawTexture;
        m_flbTutoNote = base.GetControl("FlashLabel_Note") as FlashLabel;
        m_btnTutoTrans = base.GetControl("Button_Trans") as Button;
        m_btnTutoTrans.Click += new EZValueChangedDelegate(Click_NextPage);
        m_btnTutoMenu = base.GetControl("Button_MenuPoint") as Button;
        m_btnTutoMenu.Click += new EZValueChangedDelegate(Click_MenuPoint);
        m_btnTutoTroopExit = base.GetControl("Button_Troop04") as Button;
        m_btnTutoTroopExit.Click += new EZValueChangedDelegate(Click_TutoExit);
        m_lbExplainNote01 = base.GetControl("Label_Note01") as Label;
        m_lbExplainNote02 = base.GetControl("Label_Note02") as Label;
        SetPortrait();
        // Layer 1 starts hidden and the black background is shown before any page is set.
        base.SetShowLayer(1, false);
        base.ShowBlackBG();
    }

    /// <summary>
    /// Polls each frame until the caller puts a non-empty string in Data; once m_bisSetting is set,
    /// this returns at once.
    /// </summary>
    public override void Update()
    {
        if (m_bisSetting)
        {
            return;
        }
        if (!string.IsNullOrEmpty(base.Data as string))
        {
            Init();
        }
    }

    public void Init()
    {
        // Convert.ToInt32 parses the string in Data and throws FormatException on non-numeric
        // text.
        m_nIdx = Convert.ToInt32(base.Data);
        m_nTotalPageNum = 0;
        m_nCurPageNum = 0;
        m_bisEndTuto = true;
        m_GoTargetUI = null;
        Set_ArrowActive(false);
        Set_TutorialMain_Info();
        Set_TutoArrow();
        Set_TutoPage();
        NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.TutoIDX = m_nIdx;
        m_bisSetting = true;
        // Setup has already run, but the overlay closes when the player already has general 24, 21
        // or 23 for indices 1, 2 and 3 respectively.
        if (m_nIdx == 1 && NrTSingleton<NrCharacterManager>.Instance.GetGeneral(24) != null)
        {
            Close();
        }
        else if (m_nIdx == 2 && NrTSingleton<NrCharacterManager>.Instance.GetGeneral(21) != null)
        {
            Close();
        }
        else if (m_nIdx == 3 && NrTSingleton<NrCharacterManager>.Instance.GetGeneral(23) != null)
        {
            Close();
        }
    }

    /// <summary>
    /// Rebuilds the overlay for another index without going through Data. It deactivates the arrow
    /// only when the arrow is visible, so the +250 z shift only undoes an earlier -250 shift.
    /// m_bisEndTuto is set by Set_TutoPage.
    /// </summary>
    public void Refresh(int _idx)
    {
        m_nIdx = _idx;
        m_nTotalPageNum = 0;
        m_nCurPageNum = 0;
        m_GoTargetUI = null;
        if (m_dtArrowHand.Visible)
        {
            Set_ArrowActive(false);
        }
        Set_TutorialMain_Info();
        Set_TutoArrow();
        Set_TutoPage();
        NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.TutoIDX = m_nIdx;
        m_bisSetting = true;
    }

    /// <summary>
    /// Acts only after setup and only on the last page. A page with a quick-menu index triggers
    /// that main-menu entry; otherwise Excute_TargetUI runs the target form's action. Example:
    /// index 4 whose last page has end flag 0 refreshes to index 5.
    /// </summary>
    public void Click_MenuPoint(IUIObject obj)
    {
        if (!m_bisSetting)
        {
            return;
        }
        if (m_nCurPageNum < m_nTotalPageNum - 1)
        {
            return;
        }
        Set_ArrowActive(false);
        if (m_lstTutoMain[m_nCurPageNum].m_nQuickIdx > 0)
        {
            Common_Main_Menu.Menu_Click(m_lstTutoMain[m_nCurPageNum].m_nQuickIdx);
        }
        else
        {
            Excute_TargetUI(m_GID);
        }
        if (m_bisEndTuto)
        {
            Hide();
        }
        else
        {
            Refresh(m_nIdx + 1);
        }
    }

    /// <summary>
    /// Moves forward one page and stops at the last; only the page text is redrawn, and the arrow
    /// stays where it is.
    /// </summary>
    public void Click_NextPage(IUIObject obj)
    {
        if (!m_bisSetting)
        {
            return;
        }
        if (m_nCurPageNum >= m_nTotalPageNum - 1)
        {
            return;
        }
        m_nCurPageNum++;
        Set_TutoPage();
    }

    private void Click_TutoExit(IUIObject obj)
    {
        NrTSingleton<FormsManager>.Instance.CloseAllExceptMainUI();
        Hide();
    }

    /// <summary>
    /// Loads pages 1 to N of the current index into the list. When the table reports zero pages it
    /// returns before clearing the list, so the previous list and m_GID remain.
    /// </summary>
    private void Set_TutorialMain_Info()
    {
        m_nTotalPageNum = NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.Get_PageMaxNum(m_nIdx);
        if (m_nTotalPageNum == 0)
        {
            return;
        }
        m_lstTutoMain.Clear();
        for (int page = 1; page <= m_nTotalPageNum; page++)
        {
            Tutorial_Main tutoMain = NrTSingleton<NrTable_Tutorial_Main_Manager>.Instance.Get_Value(m_nIdx, page);
            if (tutoMain != null)
            {
                m_lstTutoMain.Add(tutoMain);
            }
        }
        // Enum.Parse needs the page's dialog name to be an exact G_ID member name.
        m_GID = (G_ID)Enum.Parse(typeof(G_ID), m_lstTutoMain[m_nCurPageNum].m_strDLG);
        // Quick index 15 sets the gacha dialog's tutorial flag.
        if (m_lstTutoMain.Count > 0 && m_lstTutoMain[m_nCurPageNum].m_nQuickIdx == 15)
        {
            DLG_Gacha_Main.SET_TUTORIAL = true;
        }
    }

    /// <summary>
    /// Places the hand arrow and the menu button over the current page's target. Quick-menu pages
    /// aim at an entry in the main menu list. Other pages aim at the named control of the target
    /// form, and the button is sized to that control.
    /// </summary>
    private void Set_TutoArrow()
    {
        if (m_lstTutoMain == null)
        {
            return;
        }
        // Arrow value 1 rotates the hand 180 degrees around the y axis, mirroring it.
        if (m_lstTutoMain[m_nCurPageNum].m_nArrow == 1)
        {
            m_dtArrowHand.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        }
        else
        {
            m_dtArrowHand.transform.localEulerAngles = Vector3.zero;
        }
        Vector3 targetPos = Vector3.zero;
        if (m_lstTutoMain[m_nCurPageNum].m_nQuickIdx > 0)
        {
            Main_Menu_Dlg mainMenu = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MAIN_MENU_DLG) as Main_Menu_Dlg;
            if (mainMenu == null)
            {
                return;
            }
            NewListBox mainList = mainMenu.Get_MainList();
            // Turns the menu sort order into a list item index: subtract one below 3, otherwise
            // subtract two. Example: sort 2 gives item 1, sort 5 gives item 3.
            int sort = NrTSingleton<NrTable_Main_Menu_Manager>.Instance.Get_Sort(m_lstTutoMain[m_nCurPageNum].m_nQuickIdx);
            if (sort < 3)
            {
                sort--;
            }
            else
            {
                sort -= 2;
            }
            m_GoTargetUI = mainList.GetItem(sort).gameObject;
            if (m_GoTargetUI != null)
            {
                targetPos = m_GoTargetUI.transform.position;
            }
            // The hand sits a fifth of its width left of the target, offset by half its height,
            // and the y value is negated before SetLocation.
            m_dtArrowHand.SetLocation(targetPos.x - m_dtArrowHand.GetSize().x / 5f, (targetPos.y - m_dtArrowHand.GetSize().y / 2f) * -1f, -150f);
        }
        else
        {
            // A null form returns before the arrow or menu button is moved.
            EzForm targetForm = NrTSingleton<FormsManager>.Instance.LoadForm(m_GID);
            if (targetForm == null)
            {
                return;
            }
            m_GoTargetUI = targetForm.GetControl(m_lstTutoMain[m_nCurPageNum].m_strParser).gameObject;
            if (m_GoTargetUI != null)
            {
                targetPos = m_GoTargetUI.transform.position;
            }
            // A zero size means the control name matched none of the known control kinds, and the
            // menu button keeps its current size.
            Vector2 controlSize = Get_ControlSize(m_lstTutoMain[m_nCurPageNum].m_strParser, targetForm);
            if (controlSize != Vector2.zero)
            {
                m_btnTutoMenu.SetSize(controlSize.x, controlSize.y);
            }
            Vector3 arrowPos = Vector3.one;
            // Arrow 0 puts the hand to the right of the target and arrow 1 to the left; both lower
            // it by 0.8 of the control height. Example: target x 100, hand width 40, control width
            // 60 gives 100 + 60 + 30 = 190 for value 0 and 100 - 20 = 80 for value 1.
            if (m_lstTutoMain[m_nCurPageNum].m_nArrow == 0)
            {
                arrowPos = new Vector3(targetPos.x + m_dtArrowHand.GetSize().x * 1.5f + controlSize.x * 0.5f, targetPos.y - controlSize.y * 0.8f, 0f);
            }
            else
            {
                arrowPos = new Vector3(targetPos.x - m_dtArrowHand.GetSize().x * 0.5f, targetPos.y - controlSize.y * 0.8f, 0f);
            }
            m_dtArrowHand.transform.localPosition = arrowPos;
        }
        // The menu button is placed on the target position, so tapping the highlighted spot
        // reaches Click_MenuPoint.
        m_btnTutoMenu.transform.localPosition = new Vector3(targetPos.x, targetPos.y, -150f);
        BaseEffectManager.GetInstance().CreateUnit(m_dtArrowHand.gameObject, "ef_selectarrow_ui", -1f);
    }

    private void Set_TutoPage()
    {
        if (m_lstTutoMain == null)
        {
            return;
        }
        // End flag 0 keeps the tutorial chaining to the next index; any other value ends it.
        if (m_lstTutoMain[m_nCurPageNum].m_nEndCheck == 0)
        {
            m_bisEndTuto = false;
        }
        else
        {
            m_bisEndTuto = true;
        }
        // On the last page, a tutorial targeting this overlay itself shows the exit button instead
        // of the arrow, and closes the troop dialog when the control name contains Troop; any
        // other target activates the arrow.
        if (m_nCurPageNum == m_nTotalPageNum - 1)
        {
            if (m_GID == G_ID.TUTORIAL_ARROW_DLG)
            {
                m_btnTutoTroopExit.Visible = true;
                if (m_lstTutoMain[m_nCurPageNum].m_strParser.Contains("Troop"))
                {
                    NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TROOP_DLG);
                }
            }
            else
            {
                Set_ArrowActive(true);
            }
        }
        // A summary key of "0" means the page has no note, so the explanation labels are shown
        // instead.
        if (m_lstTutoMain[m_nCurPageNum].m_strPageSummery == "0")
        {
            Set_NoteWindow(false);
            return;
        }
        if (!m_flbTutoNote.Visible)
        {
            Set_NoteWindow(true);
        }
        string summaryText = string.Empty;
        // The note text comes from the Guide section of the text table, looked up by the page's
        // key.
        summaryText = NrTSingleton<TableText>.Instance.GetText("Guide", m_lstTutoMain[m_nCurPageNum].m_strPageSummery);
        m_flbTutoNote.SetFlashLabel(summaryText);
    }

    /// <summary>
    /// Only checks that the portrait bundle exists and logs a warning when it is missing; no
    /// texture is loaded here.
    /// </summary>
    private void SetPortrait()
    {
        string path = "BUNDLE/Portrait/512/gameguide_pot2_mobile_and.assetbundle";
        if (!TsPlatform.Operator.ExistFileAtPath(path))
        {
            TsLog.LogWarning("Invalid FilePath = " + path);
        }
    }

    /// <summary>
    /// Runs the action for a target that is not a quick-menu entry. For the quest dialog it starts
    /// auto-pathing to the selected quest unless that quest is limited. Other targets are routed by
    /// substrings of their enum name.
    /// </summary>
    private void Excute_TargetUI(G_ID _targetID)
    {
        string targetName = _targetID.ToString();
        if (targetName == string.Empty)
        {
            return;
        }
        if (_targetID == G_ID.RIGHTMENU_QUEST_DLG)
        {
            RightMenuQuestUI questUI = NrTSingleton<FormsManager>.Instance.GetForm(_targetID) as RightMenuQuestUI;
            if (questUI == null)
            {
                return;
            }
            if (questUI.m_SelectedCondition == null)
            {
                return;
            }
            if (NrTSingleton<CQuestManager>.Instance.CheckLimitQuest(questUI.m_SelectedCondition.m_SelQuest.GetQuestUnique()))
            {
                return;
            }
            NrTSingleton<NrQuestSystem>.Instance.QuestAutoPath(questUI.m_SelectedCondition);
            return;
        }
        // BUILDING or TERRITORY is tested before MAKE, so a name containing both goes to the
        // territory branch.
        if (targetName.Contains("BUILDING") || targetName.Contains("TERRITORY"))
        {
            Set_Territory_Tutorial(_targetID);
        }
        else if (targetName.Contains("MAKE"))
        {
            Set_Make_Tutorial(_targetID);
        }
    }

    /// <summary>
    /// Shows or hides the hand and menu button and moves the target along z. The quest dialog
    /// instead gets an absolute z of 280 when active and 100 when inactive, and nothing else moves.
    /// </summary>
    private void Set_ArrowActive(bool _bactive)
    {
        m_dtArrowHand.Visible = _bactive;
        m_btnTutoMenu.Visible = _bactive;
        if (_bactive && base.BLACK_BG != null && !base.BLACK_BG.gameObject.activeSelf)
        {
            base.BLACK_BG.gameObject.SetActive(true);
        }
        if (m_GID == G_ID.RIGHTMENU_QUEST_DLG)
        {
            if (_bactive)
            {
                NrTSingleton<FormsManager>.Instance.GetForm(m_GID).SetLocationZ(280f);
            }
            else
            {
                NrTSingleton<FormsManager>.Instance.GetForm(m_GID).SetLocationZ(100f);
            }
            return;
        }
        // Activating shifts the target by -250 and deactivating by +250; the hand and button move
        // half as far, so calls must alternate or the objects drift.
        Vector3 offset = new Vector3(0f, 0f, 250f);
        if (_bactive)
        {
            offset *= -1f;
        }
        if (m_GID == G_ID.TERRITORY_MAIN_DLG)
        {
            // The territory form is looked up again for each control name, and each found control
            // moves by the full offset.
            foreach (string controlName in m_lTerritoryControls)
            {
                EzForm form = NrTSingleton<FormsManager>.Instance.GetForm(m_GID);
                if (form != null)
                {
                    Transform controlTransform = form.GetControl(controlName).transform;
                    if (controlTransform != null)
                    {
                        controlTransform.position += offset;
                    }
                }
            }
        }
        if (m_GoTargetUI == null)
        {
            return;
        }
        // The target is activated before it moves, so it is shown at its new depth.
        if (!m_GoTargetUI.activeSelf)
        {
            m_GoTargetUI.SetActive(true);
        }
        m_GoTargetUI.transform.position += offset;
        m_dtArrowHand.transform.position += offset / 2f;
        m_btnTutoMenu.transform.position += offset / 2f;
    }

    /// <summary>
    /// Layer 1 is shown exactly when the note is hidden. When hiding, the exit button is hidden
    /// too. Each explanation label is filled only when its key is not "0"; otherwise it keeps its
    /// previous text.
    /// </summary>
    private void Set_NoteWindow(bool _bool)
    {
        m_flbTutoNote.Visible = _bool;
        m_dtNoteBG.Visible = _bool;
        base.SetShowLayer(1, !_bool);
        if (!_bool)
        {
            m_btnTutoTroopExit.Visible = false;
            string explainText = string.Empty;
            if (m_lstTutoMain[m_nCurPageNum].m_strExplainNote01 != "0")
            {
                explainText = NrTSingleton<TableText>.Instance.GetText("Guide", m_lstTutoMain[m_nCurPageNum].m_strExplainNote01);
                m_lbExplainNote01.SetText(explainText);
            }
            if (m_lstTutoMain[m_nCurPageNum].m_strExplainNote02 != "0")
            {
                explainText = NrTSingleton<TableText>.Instance.GetText("Guide", m_lstTutoMain[m_nCurPageNum].m_strExplainNote02);
                m_lbExplainNote02.SetText(explainText);
            }
        }
    }

    private void Set_Territory_Tutorial(G_ID _ID)
    {
        // Sends the territory-get packet and hides the target only when the control name contains
        // "get" and not "Troop".
        if (!m_lstTutoMain[m_nCurPageNum].m_strParser.Contains("Troop") && m_lstTutoMain[m_nCurPageNum].m_strParser.Contains("get"))
        {
            Common_Game.Empty_Packet(E_EMPTY_PACKET.TUTORIAL_TERRITORY_GET);
            m_GoTargetUI.SetActive(false);
        }
    }

    private void Set_Make_Tutorial(G_ID _ID)
    {
        // "make" is tested before "next". It sends the make packet, closes the target form and
        // hides the black background, while "next" closes every form except the main UI.
        if (m_lstTutoMain[m_nCurPageNum].m_strParser.Contains("make"))
        {
            Common_Game.Empty_Packet(E_EMPTY_PACKET.TUTORIAL_MAKE);
            NrTSingleton<FormsManager>.Instance.CloseForm(m_GID);
            base.BLACK_BG.gameObject.SetActive(false);
        }
        else if (m_lstTutoMain[m_nCurPageNum].m_strParser.Contains("next"))
        {
            NrTSingleton<FormsManager>.Instance.CloseAllExceptMainUI();
        }
    }

    /// <summary>
    /// Download callback: it does nothing once the form is destroyed and logs a missing asset. A
    /// Texture2D goes onto the DrawTexture passed as obj, and the item is marked to unload
    /// immediately; other asset types are ignored.
    /// </summary>
    private void _OnImageProcess(TsBundle.IDownloadedItem wItem, object obj)
    {
        if (base.IsDestroy())
        {
            return;
        }
        if (wItem.mainAsset == null)
        {
            TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
        }
        else
        {
            Texture2D texture = wItem.mainAsset as Texture2D;
            if (texture == null)
            {
                return;
            }
            DrawTexture drawTexture = obj as DrawTexture;
            drawTexture.SetTexture(texture);
            wItem.unloadImmediate = true;
        }
    }

    /// <summary>
    /// Reads a control's size by the kind named in its name. The first match wins, in the order
    /// DrawTexture, Button, Toggle, CheckBox; any other name returns zero.
    /// </summary>
    private Vector2 Get_ControlSize(string _controlname, EzForm _form)
    {
        Vector2 size = Vector2.zero;
        if (_controlname.Contains("DrawTexture"))
        {
            DrawTexture drawTexture = _form.GetControl(_controlname) as DrawTexture;
            size = drawTexture.GetSize();
        }
        else if (_controlname.Contains("Button"))
        {
            Button button = _form.GetControl(_controlname) as Button;
            size = button.GetSize();
        }
        else if (_controlname.Contains("Toggle"))
        {
            Toggle toggle = _form.GetControl(_controlname) as Toggle;
            size = toggle.GetSize();
        }
        else if (_controlname.Contains("CheckBox"))
        {
            CheckBox checkBox = _form.GetControl(_controlname) as CheckBox;
            size = checkBox.GetSize();
        }
        return size;
    }
}
