/*
 * Runs a timed tap-and-slash minigame on top of the battle client. It reveals up to five guide
 * commands (slash arrows or touch targets) one at a time, reads pointer input each frame, judges
 * hits, and reports each success or failure to Battle.GetClient(). Update is the hub: it gates on
 * the client's sub-state, refreshes the countdown, lifts the block penalty, switches between
 * normal and fever input, reveals commands and expires overdue ones. SetComponent must run before
 * init's size reads, and Set_CommandType creates the command objects the input and reveal paths
 * use. Timing fields hold Time.realtimeSinceStartup stamps, with 0 meaning not running.
 */
using System;
using UnityEngine;

public class Battle_GeneralVS_dlg : UnityForms.EzForm
{
    /// <summary>
    /// One command slot: a DrawTexture plus the reveal time, goal drag gradient and applied
    /// rotation used to judge and expire it.
    /// </summary>
    public class GUIDE_COMMAND
    {
        public short sIndex;
        public UnityForms.DrawTexture dTexture;
        public Vector3 vCurPos = Vector3.zero;
        public Vector3 vStartPos = Vector3.zero;
        public Vector3 vEndPos = Vector3.zero;
        /// <summary>
        /// Reveal stamp; 0 means the slot is not being timed, and Update only expires slots where
        /// this is above 0.
        /// </summary>
        public float fStartTime;
        /// <summary>
        /// Quantised drag direction the player must match; set by Set_TouchArea from Get_Gradient.
        /// </summary>
        public float fGradient;
        /// <summary>
        /// Last rotation applied by Rotate_Slash, kept so the next orientation can first pass its
        /// negative to Set_Rotate.
        /// </summary>
        public float fAngle;
        /// <summary>
        /// Marks slot 4; Rotate_Slash skips its own undo step for it, so Set_DefenseCommand undoes
        /// the rotation itself.
        /// </summary>
        public bool bIsDefense;
        public GameObject goArrowEffect;

        public GUIDE_COMMAND()
        {
        }

        /// <summary>
        /// Resets the timer so a freshly set slot is not expired before Set_Visible(true) stamps
        /// it. In slash modes it also spawns an arrow effect, with the key chosen by _isDefense, as
        /// a child of the texture.
        /// </summary>
        public void Set(short _index, UnityForms.DrawTexture _tex, Vector3 _pos, bool _isDefense, eATTACK_MODE _mode)
        {
            this.sIndex = _index;
            this.dTexture = _tex;
            this.vCurPos = _pos;
            this.fStartTime = 0f;
            this.bIsDefense = _isDefense;
            if (_mode != eATTACK_MODE.E_TOUCH)
            {
                string experimental = "ef_attackarrow_ui";
                if (_isDefense)
                {
                    experimental = "ef_defencearrow_ui";
                }
                Debug.Log(" IsDefence : " + _isDefense + " EffectKey : " + experimental);
                GameObject arrowEffect = new GameObject(experimental);
                BaseEffectManager.GetInstance().CreateUnit(arrowEffect, experimental, -1f);
                this.goArrowEffect = arrowEffect;
                if (this.goArrowEffect != null)
                {
                    // Parenting to the texture makes the arrow follow the texture's later moves
                    // and rotations.
                    this.goArrowEffect.transform.parent = this.dTexture.transform;
                    this.goArrowEffect.transform.localPosition = new Vector3(80f, -150f, 0f);
                }
            }
            if (this.dTexture != null)
            {
                // In touch mode _pos is zero; Set_NextCommand or Set_DefenseCommand places the
                // texture before it is shown.
                this.dTexture.SetLocation(_pos.x, _pos.y);
            }
        }

        public void Set_TouchArea(Vector3 _Start, Vector3 _End, float _Gradient)
        {
            this.vStartPos = _Start;
            this.vEndPos = _End;
            this.fGradient = _Gradient;
        }

        /// <summary>
        /// Showing starts the expiry clock that Update checks. Hiding clears it, so a hidden slot
        /// can never time out.
        /// </summary>
        public void Set_Visible(bool _bActive)
        {
            if (_bActive)
            {
                this.fStartTime = Time.realtimeSinceStartup;
            }
            else
            {
                this.fStartTime = 0f;
            }
            if (this.dTexture != null)
            {
                this.dTexture.Visible = _bActive;
            }
        }

        /// <summary>
        /// A slot without a texture reports hidden, so Set_NextCommand treats it as free.
        /// </summary>
        public bool Get_Visible()
        {
            if (this.dTexture != null)
            {
                return this.dTexture.Visible;
            }
            return false;
        }

        /// <summary>
        /// z is forced to 0 whatever the texture's current depth.
        /// </summary>
        public void Set_LocalPosition(float x, float y)
        {
            Vector3 zero = Vector3.zero;
            zero = new Vector3(x, y, 0f);
            if (this.dTexture != null)
            {
                this.dTexture.transform.localPosition = zero;
            }
        }

        public Vector3 Get_LocalPosition()
        {
            if (this.dTexture != null)
            {
                return this.dTexture.transform.localPosition;
            }
            return Vector3.zero;
        }

        public void Set_Rotate(float _angle)
        {
            if (this.dTexture != null)
            {
                this.dTexture.Rotate(_angle);
            }
        }

        public Vector3 Get_Rotate()
        {
            if (this.dTexture != null)
            {
                return this.dTexture.transform.localEulerAngles;
            }
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Seconds: the combo window after a reveal.
    /// </summary>
    private const float COMMAND_COMBO_TIME = 3f;

    private const float NEXT_COMMAND_TIME = 1f;

    private const float BLOCKATTACK_TIME = 3f;

    /// <summary>
    /// Matches the five entries init allocates for commands and success effects.
    /// </summary>
    private const int MAX_COMMAND = 5;

    /// <summary>
    /// Slot reserved for the defense command; a successful hit here clears m_nDefencComIdx.
    /// </summary>
    private const int DEFENSE_COMMAND_INDEX = 4;

    /// <summary>
    /// Combo count at which the combo gauge is full; Set_DamageHP scales by the same 10.
    /// </summary>
    private const float FEVER_COUNT = 10f;

    private const float RESULT_SHOW_TIME = 2f;

    private const string BF_SLASH_EFFECT = "ef_rivalbattle_slash";

    private const string BF_TOUCH_EFFECT = "ef_rivalbattle_touc";

    private const string BF_FEVER_EFFECT = "ef_generalbattle_fever";

    private const string BF_BLOCK_EFFECT = "ef_generalbattle_stun";

    private const string BF_COMBO_EFFECT = "ef_generalbattle_combo";

    /// <summary>
    /// Two digit textures for the round countdown, filled by Set_TimeCount.
    /// </summary>
    private UnityForms.DrawTexture[] m_dtCount = new UnityForms.DrawTexture[2];

    private UnityForms.DrawTexture m_dtBossHP;

    private eATTACK_MODE m_eAttackType = eATTACK_MODE.E_NONE;

    private Battle_GeneralVS_dlg.GUIDE_COMMAND[] m_cCommand;

    private UnityForms.DrawTexture[] m_dtArrSlash = new UnityForms.DrawTexture[10];

    /// <summary>
    /// Successful-hit counter: starts at -1 and is incremented before use, so the first hit is 0.
    /// Modulo 5 picks the cached success-effect slot.
    /// </summary>
    private int m_nCurSlashOrder = -1;

    private UnityForms.DrawTexture[] m_dtArrTouch = new UnityForms.DrawTexture[10];

    private UnityForms.DrawTexture m_dtComboGage;

    private UnityForms.Label m_lbComboCount;

    private UnityForms.DrawTexture m_dtFever;

    private bool m_bStop;

    private float m_fStopStartTime;

    /// <summary>
    /// Round length in seconds from Set_GeneralInfo; Set_TimeCount subtracts elapsed time from it.
    /// </summary>
    private float m_fRoundMaxTime;

    /// <summary>
    /// Countdown start stamp. SetStop moves it forward by the paused time.
    /// </summary>
    private float m_fSettingTime;

    private float m_fFeverTime;

    private float m_fCommandTime;

    private float m_fBlockTime;

    private float m_fResultTime;

    private Vector3 m_vMouseDownPoint = Vector3.zero;

    private Vector3 m_vDragStartPoint = Vector3.zero;

    private Vector3 m_vStartPoint = Vector3.zero;

    private Vector3 m_vEndPoint = Vector3.zero;

    private float m_fCheckComboTime;

    /// <summary>
    /// Delay between reveals: 1 s, or a random 1 to 9 s in right-to-left mode.
    /// </summary>
    private float m_fNextCommandTime;

    private bool m_bEnableDrag;

    private bool m_bDragging;

    private bool m_bDragDown;

    private bool m_bDragUp;

    private float m_fGoalGradient;

    /// <summary>
    /// Height of the first slash sprite. It serves as the slash length in Set_CommandArea and as
    /// the fever stroke threshold.
    /// </summary>
    private float m_slashterm;

    private bool m_bCurDragDirLeft;

    private bool m_bBeforeDragDirLeft;

    /// <summary>
    /// The normal slot index whose screen column the defense command currently occupies, or -1.
    /// CheckInput_Slash redirects a drag in that column to slot 4.
    /// </summary>
    private int m_nDefencComIdx = -1;

    private int m_nCurInputIndex;

    private int m_nCurFailIndex;

    private bool m_bBlockAttack;

    private float m_fMaxBossHP;

    private float m_fCurBossHP;

    private float m_fHpMaxWidth;

    private int m_nCombo;

    private float m_fComboGageMaxWidth;

    private UnityForms.Label m_lbResultExplain;

    private UnityForms.Label m_lbFeverMessage;

    /// <summary>
    /// A quarter of the GUI width. CheckInput_Slash divides the drag midpoint x by it to get a
    /// column index.
    /// </summary>
    private float fCommand_JudgeNum = GUICamera.width / 4f;

    private GameObject[] m_goSlashEffect;

    private GameObject[] m_goTouchEffect;

    private GameObject m_goBlockEffect;

    private GameObject m_goFeverEffect;

    private BaseEffect m_goComboEffect;

    private Transform[] m_goComboEffectStep;

    private Camera m_UIcamera;

    public Battle_GeneralVS_dlg()
    {
    }

    public override void InitializeComponent()
    {
        UnityForms.EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.USE_MOBILE_FORMS, ref form, "Battle/DLG_general_battle_mobile", G_ID.BATTLE_GENERALVS_DLG, false);
    }

    public override void SetComponent()
    {
        for (int i = 0; i < this.m_dtCount.Length; i++)
        {
            // The controls are named count1 and count2; both are hidden until Set_GeneralVS_Start.
            this.m_dtCount[i] = this.GetControl(string.Format("DrawTexture_count{0}", (i + 1).ToString())) as UnityForms.DrawTexture;
            (this.m_dtCount[i] as AutoSpriteControlBase).Visible = false;
        }
        this.m_dtBossHP = this.GetControl("DrawTexture_hp") as UnityForms.DrawTexture;
        this.m_dtComboGage = this.GetControl("DrawTexture_combogage") as UnityForms.DrawTexture;
        (this.m_dtComboGage as AutoSpriteControlBase).Visible = false;
        this.m_lbComboCount = this.GetControl("Label_combo") as UnityForms.Label;
        this.m_lbComboCount.Visible = false;
        this.m_dtFever = this.GetControl("DrawTexture_feveron") as UnityForms.DrawTexture;
        (this.m_dtFever as AutoSpriteControlBase).Visible = false;
        // Fetches all ten slash and touch textures. Set_CommandType uses the first five of each.
        for (int j = 0; j < this.m_dtArrSlash.Length; j++)
        {
            this.m_dtArrSlash[j] = this.GetControl(string.Format("DrawTexture_slash{0}", j + 1)) as UnityForms.DrawTexture;
            this.m_dtArrTouch[j] = this.GetControl(string.Format("DrawTexture_touch{0}", j + 1)) as UnityForms.DrawTexture;
            (this.m_dtArrSlash[j] as AutoSpriteControlBase).Visible = false;
            (this.m_dtArrTouch[j] as AutoSpriteControlBase).Visible = false;
            (this.m_dtArrSlash[j] as AutoSpriteControlBase).SetTexture((Texture)null);
        }
        this.m_lbResultExplain = this.GetControl("Label_result_explain") as UnityForms.Label;
        this.m_lbFeverMessage = this.GetControl("Label_fevermessage") as UnityForms.Label;
        this.m_lbFeverMessage.Visible = false;
        // init must follow the control lookups, because it reads the HP bar, gauge and slash
        // sprite sizes.
        this.init();
        string comboEffectKey = BF_COMBO_EFFECT;
        // The combo effect is created under the combo label; Update_ComboCountEffect later finds
        // its numbered children there.
        this.m_goComboEffect = BaseEffectManager.GetInstance().CreateUnit(this.m_lbComboCount.gameObject, comboEffectKey, -1f);
        this.m_goComboEffectStep = new Transform[10];
        // Takes the first camera whose name contains "UI". Every input handler converts pointer
        // positions with it, so it stays null if none matches.
        Camera[] allCameras = Camera.allCameras;
        for (int k = 0; k < allCameras.Length; k++)
        {
            Camera camera = allCameras[k];
            if (camera.name.Contains("UI"))
            {
                this.m_UIcamera = camera;
                break;
            }
        }
        // Layer 3 holds the result window, which Set_ResultWindow shows and hides.
        base.SetShowLayer(3, false);
    }

    public override void Update()
    {
        if (Battle.GetClient() == null)
        {
            return;
        }
        // SetStop freezes all per-frame work. Resuming shifts the stored stamps so no time appears
        // to pass.
        if (this.m_bStop)
        {
            return;
        }
        // In the result state the only job is to close the window 2 s after Set_ResultWindow(true)
        // stamped it. Closing also sends the end call.
        if (Battle.GetClient().GetBattleRoomSubState() == eBATTLE_ROOM_SUBSTATE.E_BATTLE_RESULT)
        {
            if (this.m_fResultTime > 0f && Time.realtimeSinceStartup > this.m_fResultTime + 2f)
            {
                this.Set_ResultWindow(false, 0f);
            }
            return;
        }
        // This relies on the sub-state enum's ordering: every state below E_WAIT_ATTACK is
        // skipped.
        if (Battle.GetClient().GetBattleRoomSubState() < eBATTLE_ROOM_SUBSTATE.E_WAIT_ATTACK)
        {
            return;
        }
        if (this.m_fSettingTime > 0f)
        {
            this.Set_TimeCount();
        }
        // The block penalty lasts 3 s from Set_BlockAttack(true). While it lasts, the return below
        // skips input, reveals and expiry.
        if (this.m_bBlockAttack && this.m_fBlockTime != 0f && Time.realtimeSinceStartup > this.m_fBlockTime + 3f)
        {
            this.Set_BlockAttack(false);
        }
        if (this.m_bBlockAttack)
        {
            return;
        }
        // Fever has its own input and neither reveals nor expires commands.
        if (Battle.GetClient().GetBattleRoomSubState() == eBATTLE_ROOM_SUBSTATE.E_FEVER)
        {
            this.Update_FeverInput();
            return;
        }
        this.Update_Input();
        // Reveals another command once the interval has passed since the last reveal.
        // Set_NextCommand restamps m_fCommandTime even when it shows nothing.
        if (this.m_fCommandTime > 0f && Time.realtimeSinceStartup > this.m_fCommandTime + this.m_fNextCommandTime)
        {
            this.Set_NextCommand();
        }
        // Expires normal slots 0 to 3. With a 3 s window, a slot revealed at t=10 fails on the
        // first frame after t=13.
        for (int i = 0; i < 4; i++)
        {
            if (this.m_cCommand[i] != null && this.m_cCommand[i].Get_Visible() && this.m_cCommand[i].fStartTime > 0f && Time.realtimeSinceStartup > this.m_cCommand[i].fStartTime + this.m_fCheckComboTime)
            {
                this.m_nCurFailIndex = i;
                this.Set_CommandResult(false);
            }
        }
        // A missed defense command counts as a failure and also starts the block penalty.
        if (this.m_cCommand[4] != null && this.m_cCommand[4].Get_Visible() && this.m_cCommand[4].fStartTime > 0f && Time.realtimeSinceStartup > this.m_cCommand[4].fStartTime + this.m_fCheckComboTime)
        {
            this.m_nCurFailIndex = 4;
            this.Set_CommandResult(false);
            this.Set_BlockAttack(true);
        }
    }

    public override void Close()
    {
        this.m_cCommand = null;
        this.m_goSlashEffect = null;
        this.m_goTouchEffect = null;
        this.m_goFeverEffect = null;
        this.m_goComboEffect = null;
        this.m_goComboEffectStep = null;
        this.m_UIcamera = null;
    }

    private void init()
    {
        // Five slots: 0 to 3 are normal columns and 4 is the defense command.
        this.m_cCommand = new Battle_GeneralVS_dlg.GUIDE_COMMAND[5];
        this.m_goSlashEffect = new GameObject[5];
        this.m_goTouchEffect = new GameObject[5];
        // Full widths are captured before any Setup call shrinks the HP bar or gauge, so later
        // ratios scale from 100%.
        this.m_fHpMaxWidth = this.m_dtBossHP.width;
        this.m_fComboGageMaxWidth = this.m_dtComboGage.width;
        this.m_slashterm = (this.m_dtArrSlash[0] as AutoSpriteControlBase).GetSize().y;
        this.m_fSettingTime = 0f;
        this.m_fFeverTime = 0f;
        this.m_fCommandTime = 0f;
        this.m_fBlockTime = 0f;
        this.m_fResultTime = 0f;
        this.m_fCheckComboTime = 0f;
        this.m_fNextCommandTime = 0f;
    }

    /// <summary>
    /// Current HP starts full; Set_DamageHP scales the bar by current/max.
    /// </summary>
    public void Set_GeneralInfo(int _RoundMax, float _MaxRoundTime, float _MaxBossHP)
    {
        this.m_fMaxBossHP = _MaxBossHP;
        this.m_fCurBossHP = this.m_fMaxBossHP;
        this.m_fRoundMaxTime = _MaxRoundTime;
    }

    public void Set_GeneralVS_Start()
    {
        // A non-zero stamp lets Update start calling Set_TimeCount.
        this.m_fSettingTime = Time.realtimeSinceStartup;
        for (int i = 0; i < this.m_dtCount.Length; i++)
        {
            (this.m_dtCount[i] as AutoSpriteControlBase).Visible = true;
        }
    }

    public void Set_CommandType(byte _AttackType, float _time)
    {
        // The byte from the caller is cast directly onto eATTACK_MODE.
        this.m_eAttackType = (eATTACK_MODE)_AttackType;
        this.m_nCurSlashOrder = -1;
        this.m_bEnableDrag = false;
        // Defaults are a 3 s expiry window and a 1 s reveal interval; right-to-left mode overrides
        // both below.
        this.m_fCheckComboTime = 3f;
        this.m_fNextCommandTime = 1f;
        // Creates all five slots again on each call. In slash modes slot i sits at column
        // width*0.25*(i+1)-150: with width 1280, slot 0 is at x 170 and slot 3 at x 1130.
        for (int i = 0; i < 5; i++)
        {
            this.m_cCommand[i] = new Battle_GeneralVS_dlg.GUIDE_COMMAND();
            if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT || this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
            {
                // Slot 4 is flagged as defense. Set_DefenseCommand moves it onto a free column
                // before showing it.
                if (i == 4)
                {
                    this.m_cCommand[i].Set((short)i, this.m_dtArrSlash[i], new Vector3(GUICamera.width * (0.25f * (float)(i + 1)) - 150f, GUICamera.height / 2f - 150f, 0f), true, this.m_eAttackType);
                }
                else
                {
                    this.m_cCommand[i].Set((short)i, this.m_dtArrSlash[i], new Vector3(GUICamera.width * (0.25f * (float)(i + 1)) - 150f, GUICamera.height / 2f - 150f, 0f), false, this.m_eAttackType);
                }
            }
            else if (this.m_eAttackType == eATTACK_MODE.E_TOUCH)
            {
                this.m_cCommand[i].Set((short)i, this.m_dtArrTouch[i], Vector3.zero, false, this.m_eAttackType);
            }
        }
        if (this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
        {
            this.m_fCheckComboTime = 1f;
            // The float Range gives a delay between 1 and 9 s, drawn once per call and kept for
            // the whole round.
            this.m_fNextCommandTime = UnityEngine.Random.Range(1f, 9f);
        }
        // The first command appears as soon as the mode is set.
        this.Set_NextCommand();
    }

    public void Set_NextCommand()
    {
        // The restamp happens before the checks, so a failed attempt still waits a full interval
        // before the next try.
        this.m_fCommandTime = Time.realtimeSinceStartup;
        // The integer Range excludes the upper bound, giving 0 to 3; slot 4 is only shown through
        // Set_DefenseCommand.
        int commandIdx = UnityEngine.Random.Range(0, 4);
        // If the random slot is busy or holds the defense column, the lowest free normal slot is
        // used instead.
        if (this.m_cCommand[commandIdx].Get_Visible() || commandIdx == this.m_nDefencComIdx)
        {
            for (int i = 0; i < 4; i++)
            {
                if (!this.m_cCommand[i].Get_Visible() && i != this.m_nDefencComIdx)
                {
                    commandIdx = i;
                    break;
                }
            }
        }
        // Returns when all four columns are busy or reserved, so nothing is revealed.
        if (this.m_cCommand[commandIdx].Get_Visible() || commandIdx == this.m_nDefencComIdx)
        {
            return;
        }
        if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT || this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
        {
            // Picks one of the eight orientations that Rotate_Slash and Set_CommandArea know
            // about.
            int slashIdx = UnityEngine.Random.Range(0, 8);
            this.Set_CommandArea(slashIdx, this.m_cCommand[commandIdx]);
        }
        else
        {
            // Touch targets land in the middle half of the main camera's pixel area; a 1920 wide
            // screen gives x between 480 and 1440.
            float x = UnityEngine.Random.Range((float)Camera.main.pixelWidth * 0.25f, (float)Camera.main.pixelWidth * 0.75f);
            float y = UnityEngine.Random.Range((float)Camera.main.pixelHeight * 0.25f, (float)Camera.main.pixelHeight * 0.75f);
            this.m_cCommand[commandIdx].Set_LocalPosition(x, y);
        }
        this.m_cCommand[commandIdx].Set_Visible(true);
    }

    private void Set_CommandResult(bool _isSuccess)
    {
        this.m_bEnableDrag = false;
        bool isCombo = false;
        if (_isSuccess)
        {
            // The order is advanced first, so the effect slot and the value reported below include
            // this hit.
            this.m_nCurSlashOrder++;
            if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT || this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
            {
                this.Show_SuccessEffect(BF_SLASH_EFFECT, this.m_goSlashEffect[this.m_nCurSlashOrder % 5]);
            }
            else
            {
                this.Show_SuccessEffect(BF_TOUCH_EFFECT, this.m_goTouchEffect[this.m_nCurSlashOrder % 5]);
            }
            // The hit is a combo only if it lands within 3 s of the reveal and fever is not
            // running.
            if (this.m_cCommand[this.m_nCurInputIndex].fStartTime > 0f && this.m_fFeverTime == 0f && Time.realtimeSinceStartup <= this.m_cCommand[this.m_nCurInputIndex].fStartTime + 3f)
            {
                isCombo = true;
            }
            this.m_cCommand[this.m_nCurInputIndex].Set_Visible(false);
            // Clearing the mapping frees that column for normal reveals and drags again.
            if (this.m_nCurInputIndex == DEFENSE_COMMAND_INDEX)
            {
                this.m_nDefencComIdx = -1;
            }
            if (!TsPlatform.IsEditor && TsPlatform.IsAndroid)
            {
                Handheld.Vibrate();
            }
        }
        else
        {
            isCombo = false;
            this.m_cCommand[this.m_nCurFailIndex].Set_Visible(false);
            // In right-to-left mode a miss also triggers the client's damage-to-attacker call.
            if (this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
            {
                Battle.GetClient().Set_DamageAttacker();
            }
        }
        // A non-combo result hides the combo label. During fever the gauge stays visible.
        if (!isCombo)
        {
            if (this.m_fFeverTime == 0f)
            {
                this.m_dtComboGage.Visible = false;
            }
            this.m_lbComboCount.Visible = false;
        }
        // Reports the hit or miss, the combo flag and the running order, which stays -1 until the
        // first success.
        Battle.GetClient().Set_AttackCommand(_isSuccess, isCombo, this.m_nCurSlashOrder);
    }

    /// <summary>
    /// Hiding each slot also zeroes its start time, so Update's expiry checks skip all of them.
    /// </summary>
    public void Clear_Command()
    {
        for (int i = 0; i < 5; i++)
        {
            this.m_cCommand[i].Set_Visible(false);
        }
    }

    /// <summary>
    /// Puts the defense command on the first free normal column and reserves that column in
    /// m_nDefencComIdx. If all four columns are visible, nothing is shown.
    /// </summary>
    public void Set_DefenseCommand()
    {
        if (this.m_bBlockAttack)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            if (!this.m_cCommand[i].Get_Visible())
            {
                this.m_nDefencComIdx = i;
                if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT || this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
                {
                    // Rotate_Slash does not undo rotation for defense slots, so the previous angle
                    // is removed here before the new one is applied.
                    this.m_cCommand[4].Set_Rotate(-this.m_cCommand[4].fAngle);
                    // vCurPos is the column position given to Set in Set_CommandType, so the
                    // defense arrow covers that column.
                    this.m_cCommand[4].dTexture.SetLocation(this.m_cCommand[i].vCurPos.x, this.m_cCommand[i].vCurPos.y);
                    int slashIndex = UnityEngine.Random.Range(0, 8);
                    this.Set_CommandArea(slashIndex, this.m_cCommand[4]);
                }
                else
                {
                    float x = UnityEngine.Random.Range((float)Camera.main.pixelWidth * 0.25f, (float)Camera.main.pixelWidth * 0.75f);
                    float y = UnityEngine.Random.Range((float)Camera.main.pixelHeight * 0.25f, (float)Camera.main.pixelHeight * 0.75f);
                    this.m_cCommand[4].dTexture.SetLocation(x, y);
                }
                this.m_cCommand[4].Set_Visible(true);
                return;
            }
        }
    }

    public void Set_DamageHP(float _damage, int _ComboCnt)
    {
        if (_damage <= 0f)
        {
            return;
        }
        // The bar width follows remaining HP: with max 1000, current 750 and full width 400, it
        // becomes 300.
        this.m_fCurBossHP -= _damage;
        this.m_dtBossHP.Setup(this.m_fHpMaxWidth * (this.m_fCurBossHP / this.m_fMaxBossHP), this.m_dtBossHP.height);
        if (this.m_fCurBossHP <= 0f)
        {
            this.m_dtBossHP.Visible = false;
        }
        // Combo 4 gives a gauge at 40% of its full width.
        if (_ComboCnt > 0)
        {
            this.m_lbComboCount.SetText(_ComboCnt.ToString());
            this.m_lbComboCount.Visible = true;
            // This must run before m_nCombo is updated, because it uses the old value to switch
            // off the previous step effect.
            this.Update_ComboCountEffect(_ComboCnt);
            this.m_nCombo = _ComboCnt;
            this.m_dtComboGage.Setup(this.m_fComboGageMaxWidth * ((float)_ComboCnt / 10f), this.m_dtComboGage.height);
            this.m_dtComboGage.Visible = true;
        }
    }

    private void Set_BlockAttack(bool _bCan)
    {
        // Blocking changes the client's sub-state, hides every command and drops the defense
        // reservation. The stun effect is created once at screen centre and reactivated
        // afterwards.
        this.m_bBlockAttack = _bCan;
        if (_bCan)
        {
            Battle.GetClient().SetBattleRoomSubState(eBATTLE_ROOM_SUBSTATE.E_BLOCK);
            this.Clear_Command();
            this.m_fBlockTime = Time.realtimeSinceStartup;
            this.m_nDefencComIdx = -1;
            if (!TsPlatform.IsEditor && TsPlatform.IsAndroid)
            {
                Handheld.Vibrate();
            }
            if (this.m_goBlockEffect == null)
            {
                string blockEffectKey = BF_BLOCK_EFFECT;
                this.m_goBlockEffect = new GameObject(blockEffectKey);
                NrEffectRoot.AddRoot(this.m_goBlockEffect);
                Transform effectTransform = this.m_goBlockEffect.transform;
                effectTransform.position = new Vector3(NrScreen.width / 2f, -NrScreen.height / 2f, 325f);
                BaseEffectManager.GetInstance().CreateUnit(this.m_goBlockEffect, blockEffectKey, -1f);
            }
            else
            {
                this.m_goBlockEffect.SetActive(true);
            }
        }
        else
        {
            // Unblocking restores E_WAIT_ATTACK and clears the timer that Update checks.
            Battle.GetClient().SetBattleRoomSubState(eBATTLE_ROOM_SUBSTATE.E_WAIT_ATTACK);
            this.m_fBlockTime = 0f;
            if (this.m_goBlockEffect == null)
            {
                // If the stun effect was never created, this returns before the animation-time
                // reset below.
                return;
            }
            this.m_goBlockEffect.SetActive(false);
        }
        Battle.GetClient().GeneralVS_AniTime_Init();
    }

    /// <summary>
    /// Entering fever stamps the start, hides every command and shows the fever visuals.
    /// Update_FeverInput needs m_fFeverTime above 0 to count slash strokes.
    /// </summary>
    public void Set_FeverMode(bool _isFever)
    {
        if (_isFever)
        {
            this.m_fFeverTime = Time.realtimeSinceStartup;
            for (int i = 0; i < 5; i++)
            {
                this.m_cCommand[i].Set_Visible(false);
            }
            if (this.m_goFeverEffect == null)
            {
                string feverEffectKey = BF_FEVER_EFFECT;
                this.m_goFeverEffect = new GameObject(feverEffectKey);
                NrEffectRoot.AddRoot(this.m_goFeverEffect);
                Transform effectTransform = this.m_goFeverEffect.transform;
                effectTransform.position = new Vector3(NrScreen.width / 2f, -NrScreen.height / 2f, 325f);
                BaseEffectManager.GetInstance().CreateUnit(this.m_goFeverEffect, feverEffectKey, -1f);
            }
            else
            {
                this.m_goFeverEffect.SetActive(true);
            }
            this.m_dtFever.Visible = true;
            this.m_lbFeverMessage.Visible = true;
        }
        else
        {
            this.m_fFeverTime = 0f;
            // Leaving fever reveals a command at once. The fever visuals are hidden only if the
            // fever effect object exists.
            this.Set_NextCommand();
            if (this.m_goFeverEffect == null)
            {
                return;
            }
            this.m_goFeverEffect.SetActive(false);
            this.m_dtFever.Visible = false;
            this.m_dtComboGage.Visible = false;
            this.m_lbFeverMessage.Visible = false;
        }
    }

    private void Set_TimeCount()
    {
        int leftSeconds;
        // Each term is truncated before subtracting: with a 60 s round and 12.7 s elapsed, 60 - 12
        // = 48.
        leftSeconds = (int)this.m_fRoundMaxTime - (int)(Time.realtimeSinceStartup - this.m_fSettingTime);
        // Once time runs out the digits are not updated, so the last value stays on screen.
        if (leftSeconds < 0)
        {
            return;
        }
        // The number is split into two digits. Each digit selects a texture by appending it to the
        // name prefix.
        long[] digits = NrNumberControl.SeparateNum((long)leftSeconds, 2);
        string str = "Bat_I_NumberO";
        for (int i = digits.Length - 1; i >= 0; i--)
        {
            this.m_dtCount[i].SetTexture(string.Concat(str, digits[i].ToString("D1")));
        }
    }

    public void SetStop(bool _bStop)
    {
        // Repeated calls with the same value are ignored, so a second pause does not restart the
        // pause stamp.
        if (this.m_bStop == _bStop)
        {
            return;
        }
        if (_bStop)
        {
            this.m_fStopStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            // Shifts the countdown start and each visible command's reveal stamp by the paused
            // duration. A 5 s pause therefore adds 5 s to both, and the loop covers slots 0 to 3.
            this.m_fSettingTime = this.m_fSettingTime + (Time.realtimeSinceStartup - this.m_fStopStartTime);
            for (int i = 0; i < 4; i++)
            {
                if (this.m_cCommand[i] != null && this.m_cCommand[i].Get_Visible())
                {
                    this.m_cCommand[i].fStartTime = this.m_cCommand[i].fStartTime + (Time.realtimeSinceStartup - this.m_fStopStartTime);
                }
            }
        }
        this.m_bStop = _bStop;
    }

    public void Set_ResultWindow(bool _bShow, float _fBossHpRate)
    {
        if (_bShow)
        {
            // The stamp drives Update's 2 s auto-close.
            this.m_fResultTime = Time.realtimeSinceStartup;
            string resultExplain = string.Empty;
            // The text is picked from the remaining boss HP rate bands: 0 or below, below 0.7, 0.7
            // up to 0.9, and 0.9 or more.
            if (_fBossHpRate <= 0f)
            {
                resultExplain = NrTSingleton<TableText>.Instance.GetText("Interface", "3641");
            }
            else if (_fBossHpRate > 0f && _fBossHpRate < 0.7f)
            {
                resultExplain = NrTSingleton<TableText>.Instance.GetText("Interface", "3642");
            }
            else if (_fBossHpRate >= 0.7f && _fBossHpRate < 0.9f)
            {
                resultExplain = NrTSingleton<TableText>.Instance.GetText("Interface", "3643");
            }
            else if (_fBossHpRate >= 0.9f)
            {
                resultExplain = NrTSingleton<TableText>.Instance.GetText("Interface", "3644");
            }
            this.m_lbResultExplain.SetText(resultExplain);
            base.SetShowLayer(3, true);
        }
        else
        {
            base.SetShowLayer(3, false);
            // Hiding the window also sends the end of this minigame through the client.
            Battle.GetClient().Send_GeneralVS_End();
        }
    }

    private void Update_Input()
    {
        if (this.m_bBlockAttack)
        {
            return;
        }
        // Multi-touch is ignored. In the editor, a held left mouse button counts as one touch.
        int touchCount = Input.touchCount;
        if (TsPlatform.IsEditor && Input.GetMouseButton(0))
        {
            touchCount = 1;
        }
        if (touchCount > 1)
        {
            return;
        }
        // These are single-frame edges; the slash and touch checkers read them as the press and
        // release events.
        this.m_bDragDown = Input.GetMouseButtonDown(0);
        this.m_bDragUp = Input.GetMouseButtonUp(0);
        if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT || this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
        {
            this.CheckInput_Slash();
        }
        if (this.m_eAttackType == eATTACK_MODE.E_TOUCH)
        {
            this.CheckInput_Touch();
        }
    }

    private void CheckInput_Slash()
    {
        // A press starts a drag, and its UI-camera world position becomes the drag origin.
        if (this.m_bDragDown && !this.m_bDragging)
        {
            this.m_bEnableDrag = true;
            this.m_bDragging = true;
            this.m_bDragDown = false;
            this.m_vMouseDownPoint = NrTSingleton<NrInputSytem>.Instance.Get_Position();
            this.m_vMouseDownPoint = this.m_UIcamera.ScreenToWorldPoint(this.m_vMouseDownPoint);
            this.m_vDragStartPoint = this.m_vMouseDownPoint;
        }
        // While the drag lasts, the latest pointer position is tracked and used as the drag end on
        // release.
        if (this.m_bDragging && this.m_bEnableDrag)
        {
            this.m_vMouseDownPoint = NrTSingleton<NrInputSytem>.Instance.Get_Position();
            this.m_vMouseDownPoint = this.m_UIcamera.ScreenToWorldPoint(this.m_vMouseDownPoint);
        }
        if (this.m_bDragUp)
        {
            this.m_bDragging = false;
            this.m_bEnableDrag = false;
            // The column comes from the drag midpoint x: a start at 300 and end at 500 with a
            // judge width of 320 give 400/320 = 1.25, column 1.
            this.m_nCurInputIndex = (int)((this.m_vDragStartPoint.x + this.m_vMouseDownPoint.x) * 0.5f / this.fCommand_JudgeNum);
            // A drag in the column reserved by the defense command is judged against slot 4.
            if (this.m_nCurInputIndex == this.m_nDefencComIdx)
            {
                this.m_nCurInputIndex = 4;
            }
            if (this.m_cCommand[this.m_nCurInputIndex] == null)
            {
                return;
            }
            // Drags over hidden slots are ignored and count as neither hit nor miss.
            if (!this.m_cCommand[this.m_nCurInputIndex].Get_Visible())
            {
                return;
            }
            TsLog.LogWarning("Command.index = {0} , Drag Index = {1},  Command.Gradient = {2} , Drag Gradient = {3} ", new object[]{
            this.m_cCommand[this.m_nCurInputIndex].sIndex,
            this.m_nCurInputIndex,
            this.m_cCommand[this.m_nCurInputIndex].fGradient,
            this.Get_Gradient(this.m_vDragStartPoint, this.m_vMouseDownPoint)
            });
            // The drag's quantised direction must equal the slot's stored gradient exactly. A
            // mismatch leaves the command up until it expires.
            if (this.m_cCommand[this.m_nCurInputIndex].fGradient == this.Get_Gradient(this.m_vDragStartPoint, this.m_vMouseDownPoint))
            {
                this.Set_CommandResult(true);
                return;
            }
        }
    }

    private void CheckInput_Touch()
    {
        // Judging happens on the press only: every visible target within 50 units of the pointer
        // counts as a hit, so one press can hit several.
        if (this.m_bDragDown && !this.m_bDragging)
        {
            this.m_bDragDown = false;
            this.m_bDragging = true;
            this.m_vMouseDownPoint = NrTSingleton<NrInputSytem>.Instance.Get_Position();
            this.m_vMouseDownPoint = this.m_UIcamera.ScreenToWorldPoint(this.m_vMouseDownPoint);
            for (int i = 0; i < 5; i++)
            {
                if (this.m_cCommand[i].Get_Visible() && Vector2.Distance(this.m_vMouseDownPoint, this.m_dtArrTouch[i].GetLocation()) < 50f)
                {
                    this.m_nCurInputIndex = i;
                    this.Set_CommandResult(true);
                }
            }
        }
        if (this.m_bDragUp)
        {
            this.m_bDragging = false;
        }
    }

    private void Update_FeverInput()
    {
        int touchCount = Input.touchCount;
        if (TsPlatform.IsEditor && Input.GetMouseButton(0))
        {
            touchCount = 1;
        }
        if (touchCount > 1)
        {
            return;
        }
        this.m_bDragDown = Input.GetMouseButtonDown(0);
        this.m_bDragUp = Input.GetMouseButtonUp(0);
        // In left-to-right fever the player scrubs back and forth. Each stroke longer than
        // m_slashterm records its horizontal direction, and a change of direction is a hit
        // reported on slot 2.
        if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT)
        {
            if (this.m_bDragDown && !this.m_bDragging)
            {
                this.m_vMouseDownPoint = NrTSingleton<NrInputSytem>.Instance.Get_Position();
                this.m_vMouseDownPoint = this.m_UIcamera.ScreenToWorldPoint(this.m_vMouseDownPoint);
                this.m_vDragStartPoint = this.m_vMouseDownPoint;
                this.m_bDragging = true;
            }
            if (this.m_bDragging)
            {
                // Strokes are not counted unless fever has been stamped by Set_FeverMode.
                if (this.m_fFeverTime <= 0f)
                {
                    return;
                }
                if (Vector2.Distance(this.m_vMouseDownPoint, this.m_UIcamera.ScreenToWorldPoint(NrTSingleton<NrInputSytem>.Instance.Get_Position())) > this.m_slashterm)
                {
                    if (this.m_vMouseDownPoint.x >= this.m_UIcamera.ScreenToWorldPoint(NrTSingleton<NrInputSytem>.Instance.Get_Position()).x)
                    {
                        this.m_bCurDragDirLeft = false;
                    }
                    else
                    {
                        this.m_bCurDragDirLeft = true;
                    }
                    // On the first stroke after a press, the previous direction is set to the
                    // opposite, so that stroke always counts.
                    if (this.m_bDragDown)
                    {
                        this.m_bBeforeDragDirLeft = !this.m_bCurDragDirLeft;
                        this.m_bDragDown = false;
                    }
                    // The anchor moves to the current point, so the next stroke is measured from
                    // here.
                    this.m_vMouseDownPoint = this.m_UIcamera.ScreenToWorldPoint(NrTSingleton<NrInputSytem>.Instance.Get_Position());
                    if (this.m_bCurDragDirLeft != this.m_bBeforeDragDirLeft)
                    {
                        this.m_nCurInputIndex = 2;
                        this.Set_CommandResult(true);
                    }
                    this.m_bBeforeDragDirLeft = this.m_bCurDragDirLeft;
                    return;
                }
            }
            if (this.m_bDragUp)
            {
                // On release, a final movement of more than 50 units since the last anchor counts
                // as one more hit.
                if (Vector2.Distance(this.m_vMouseDownPoint, this.m_UIcamera.ScreenToWorldPoint(NrTSingleton<NrInputSytem>.Instance.Get_Position())) > 50f)
                {
                    this.m_nCurInputIndex = 2;
                    this.Set_CommandResult(true);
                }
                this.m_bDragging = false;
                return;
            }
        }
        else if (this.m_eAttackType == eATTACK_MODE.E_TOUCH && this.m_bDragUp)
        {
            this.Set_CommandResult(true);
        }
    }

    /// <summary>
    /// Accepts a drag whose quantised gradient is within 2 of the current slot's goal.
    /// </summary>
    private bool IsCorrectDragArea(Vector3 _vPos)
    {
        float dragGradient = this.Get_Gradient(this.m_vDragStartPoint, _vPos);
        if (Mathf.Abs(this.m_cCommand[this.m_nCurInputIndex].fGradient - dragGradient) < 2f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rotates the command to orientation 0 to 7, then records a start and end point from its
    /// position and stores the quantised start-to-end gradient as the goal. Example: slashterm 200
    /// at (100,50) with index 0 gives the end (200,-50); Get_Gradient sees dx -100 and dy 100,
    /// neither under 100, and returns 45.
    /// </summary>
    private void Set_CommandArea(int _RotateIndex, Battle_GeneralVS_dlg.GUIDE_COMMAND _command)
    {
        float x;
        float y;
        this.Rotate_Slash(_RotateIndex, _command);
        x = _command.Get_LocalPosition().x;
        y = _command.Get_LocalPosition().y;
        this.m_vStartPoint = new Vector3(x, y, 0f);
        // Indices 0 to 2 end below the start, shifted right by half a slash, not at all, or left
        // by half.
        if (_RotateIndex <= 2)
        {
            this.m_vStartPoint = new Vector3(x, y, 0f);
            this.m_vEndPoint = new Vector3(x + (this.m_slashterm * 0.5f) * (float)(1 - _RotateIndex), y - this.m_slashterm / 2f, 0f);
        }
        else if (_RotateIndex <= 4)
        {
            this.m_vStartPoint = new Vector3(x, y, 0f);
            this.m_vEndPoint = new Vector3(x + this.m_slashterm * (float)(_RotateIndex == 3 ? 1 : -1), y, 0f);
        }
        else if (_RotateIndex <= 7)
        {
            this.m_vStartPoint = new Vector3(x, y, 0f);
            this.m_vEndPoint = new Vector3(x + (this.m_slashterm * 0.5f) * (float)(6 - _RotateIndex), y + this.m_slashterm / 2f, 0f);
        }
        this.m_fGoalGradient = this.Get_Gradient(this.m_vStartPoint, this.m_vEndPoint);
        _command.Set_TouchArea(this.m_vStartPoint, this.m_vEndPoint, this.m_fGoalGradient);
    }

    private void Rotate_Slash(int _SlashIndex, Battle_GeneralVS_dlg.GUIDE_COMMAND _command)
    {
        if (_command == null)
        {
            return;
        }
        // For normal slots, the previous angle is undone first so the new angle is not stacked on
        // it.
        if (!_command.bIsDefense)
        {
            _command.Set_Rotate(-_command.fAngle);
        }
        int slashIndex = _SlashIndex;
        float angle = 0f;
        // The angles are 0:45, 1:0, 2:-45, 3:90, 4:270, 5:135, 6:180 and 7:225.
        if (slashIndex <= 2)
        {
            angle = (float)(1 - slashIndex) * 45f;
        }
        else if (slashIndex <= 4)
        {
            angle = (float)(slashIndex != 3 ? 270 : 90);
        }
        else if (slashIndex <= 7)
        {
            angle = (float)((slashIndex - 6) * 45 + 180);
        }
        _command.Set_Rotate(angle);
        _command.fAngle = angle;
    }

    /// <summary>
    /// Quantises the direction from _v1 to _v2 into fixed angles, with a 100-unit dead band on each
    /// axis. Example: (0,300) to (400,0) gives dx -400 and dy 300, neither under 100, and since x
    /// grows while y falls it returns 45.
    /// </summary>
    private float Get_Gradient(Vector3 _v1, Vector3 _v2)
    {
        float dx = _v1.x - _v2.x;
        float dy = _v1.y - _v2.y;
        // A nearly vertical move returns 90 when _v1 is above _v2, otherwise 270.
        if (Mathf.Abs(dx) < 100f)
        {
            if (_v1.y > _v2.y)
            {
                return 90f;
            }
            return 270f;
        }
        // A nearly horizontal move returns 0 for a rightward move, otherwise 180.
        if (Mathf.Abs(dy) < 100f)
        {
            if (_v1.x < _v2.x)
            {
                return 0f;
            }
            return 180f;
        }
        if (_v1.x < _v2.x && _v1.y > _v2.y)
        {
            return 45f;
        }
        if (_v1.x < _v2.x && _v1.y < _v2.y)
        {
            return 315f;
        }
        if (_v1.x > _v2.x && _v1.y > _v2.y)
        {
            return 135f;
        }
        if (_v1.x <= _v2.x || _v1.y >= _v2.y)
        {
            return dx / dy;
        }
        return 225f;
    }

    private void Update_ComboCountEffect(int _count)
    {
        string comboEffectKey;
        // Only counts 1 to 10 have step effects, since the cache has ten entries.
        if (_count <= 0 || (float)_count > 10f)
        {
            return;
        }
        if (this.m_goComboEffect == null)
        {
            comboEffectKey = BF_COMBO_EFFECT;
            this.m_goComboEffect = BaseEffectManager.GetInstance().CreateUnit(this.m_lbComboCount.gameObject, comboEffectKey, -1f);
        }
        // Child transforms named by count are looked up once each and cached, both for the
        // previous combo and the new one.
        if (this.m_nCombo > 0 && this.m_nCombo <= 10 && this.m_goComboEffectStep[this.m_nCombo - 1] == null)
        {
            this.m_goComboEffectStep[this.m_nCombo - 1] = NrUtil.GetChild(this.m_lbComboCount.transform, string.Format("ef_combo_no{0}", this.m_nCombo));
        }
        if (this.m_goComboEffectStep[_count - 1] == null)
        {
            this.m_goComboEffectStep[_count - 1] = NrUtil.GetChild(this.m_lbComboCount.transform, string.Format("ef_combo_no{0}", _count));
        }
        // Switches off the previous step, then switches on the new one. Going from 3 to 4 turns
        // off no3 and turns on no4, and an unchanged count ends up on.
        if (this.m_nCombo > 0 && this.m_nCombo <= 10 && this.m_goComboEffectStep[this.m_nCombo - 1])
        {
            this.m_goComboEffectStep[this.m_nCombo - 1].gameObject.SetActive(false);
        }
        if (this.m_goComboEffectStep[_count - 1])
        {
            this.m_goComboEffectStep[_count - 1].gameObject.SetActive(true);
        }
    }

    private void Show_SuccessEffect(string _EffectKey, GameObject _EffectObj)
    {
        Vector3 effectPos = Vector3.zero;
        Vector3 effectAngles = Vector3.zero;
        // In fever the effect goes at slot 2 with a random spin. Otherwise it goes at the hit
        // command, with its z rotation plus 270.
        if (Battle.GetClient().GetBattleRoomSubState() == eBATTLE_ROOM_SUBSTATE.E_FEVER)
        {
            effectPos = new Vector3(this.m_cCommand[2].Get_LocalPosition().x, this.m_cCommand[2].Get_LocalPosition().y, 325f);
            effectAngles = new Vector3(0f, 0f, (float)UnityEngine.Random.Range(0, 360));
        }
        else
        {
            effectPos = new Vector3(this.m_cCommand[this.m_nCurInputIndex].Get_LocalPosition().x, this.m_cCommand[this.m_nCurInputIndex].Get_LocalPosition().y, 325f);
            effectAngles = new Vector3(0f, 0f, this.m_cCommand[this.m_nCurInputIndex].Get_Rotate().z + 270f);
        }
        // The effect object is created on first use. The parameter is a copy of the array entry,
        // so the new object is written back into the slot for the current mode.
        if (_EffectObj == null)
        {
            _EffectObj = new GameObject(_EffectKey);
            NrEffectRoot.AddRoot(_EffectObj);
            Transform effectTransform = _EffectObj.transform;
            effectTransform.position = effectPos;
            effectTransform.localEulerAngles = effectAngles;
            BaseEffectManager.GetInstance().CreateUnit(_EffectObj, _EffectKey, -1f);
            if (this.m_eAttackType == eATTACK_MODE.E_SLASH_LEFT_TO_RIGHT || this.m_eAttackType == eATTACK_MODE.E_SLASH_RIGHT_TO_LEFT)
            {
                this.m_goSlashEffect[this.m_nCurSlashOrder % 5] = _EffectObj;
            }
            else if (this.m_eAttackType == eATTACK_MODE.E_TOUCH)
            {
                this.m_goTouchEffect[this.m_nCurSlashOrder % 5] = _EffectObj;
            }
        }
        else
        {
            _EffectObj.transform.position = effectPos;
            _EffectObj.transform.localEulerAngles = effectAngles;
            // Deactivating and reactivating a cached effect makes it play again at its new
            // position.
            _EffectObj.SetActive(false);
            _EffectObj.SetActive(true);
        }
    }
}
