/*
 * Plays the result of a finished expedition and then shows its rewards. SetRewardEffect takes a
 * completion acknowledgement and loads a short battle scene effect. Update steps a timed attack,
 * hit and death sequence over that scene. RewardLayerSetting then shows win or loss, the reward
 * items and an experience bar, which SetExpList splits into one segment per level crossed;
 * SetProgressBarChange and CallProgressBarChange chain those segments through tween completion
 * callbacks until RewardEnd re-arms the button. The one button either requests completion of the
 * next finished expedition or, once bExit is set, closes the dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Teldetec.Memory;
using PROTOCOL;
using PROTOCOL.GAME;
using Protocol.Plugin.Define;

public class ExpeditionReward_Dlg : Form, IUpdateable
{
    /// <summary>
    /// State of the battle sequence being played. SetRewardEffect fills the kinds, result and
    /// weapon. InItGeneralAnimations fills the animators and hit target, and Update advances
    /// process and delayTick once per frame.
    /// </summary>
    private struct DirectionInfo
    {
        public int userKind;
        public int bossKind;

        public Animator userAni;
        public Animator bossAni;

        public Transform hitTarget;
        
        /// <summary>
        /// Current step of the sequence. NONE, the default, makes Update do nothing.
        /// </summary>
        public eDirectionProcess process;
        /// <summary>
        /// Tick value built by Plugin_Common.LossSecond_To_Ticks; a waiting step stays put until
        /// Plugin_Common.Is_End_Time reports this value as passed.
        /// </summary>
        public long delayTick;

        public Protocol.Plugin.Define.EXPEDITION_RESULT battleResult;

        public eCHAR_WEAPON_TYPE weaponType;
        /// <summary>
        /// Set from weaponType in SetRewardEffect and used as the index into hitEffects and
        /// ANI_Hits. A weapon type with no matching case keeps the previous value, which is SPEAR
        /// (0) the first time.
        /// </summary>
        public eHitType hitType; // with Boss.
    }

    /// <summary>
    /// Update walks these in order: ATTACK, ATTACK_SOUND, HIT, then DIE only on a win, then END,
    /// and finally back to NONE.
    /// </summary>
    private enum eDirectionProcess
    {
        NONE = 0,
        ATTACK,
        ATTACK_SOUND,
        HIT,
        DIE,
        END,
    }

    /// <summary>
    /// GetAniType only returns IDLE through FAN, the values 0 to 4, which match the five entries of
    /// userAniFormats.
    /// </summary>
    private enum eAniType
    {
        IDLE = 0,

        SPEAR,
        SWORD,
        ARROW,
        FAN,

        HIT,
        DIE,

        BLOCK,
    }

    /// <summary>
    /// Numbered from 0 so each value indexes hitEffects and ANI_Hits; HIT_MAX gives the size of
    /// both arrays.
    /// </summary>
    private enum eHitType
    {
        SPEAR = 0,
        SWORD = 1,
        ARROW = 2,
        FAN = 3,

        HIT_MAX = 4,
    }

    private UITexture DT_MainBG;
    private UITexture DT_Empty;
    private UILabel La_Exit;

    private UITextButton BT_ClearView;

    private UILabel La_Subtitle2;

    private UILabel La_GeneralName;
    private UILabel La_EnemyName;

    private UISprite DT_GeneralName;
    private UISprite DT_EnemyName;

    private UILabel La_WinRate;
    private UISprite DT_WinRate;
    private UILabel La_WinRateNum;

    private UISlider PB_ExpGage;
    private UILabel La_Level;
    private UISprite DT_LevelUp;
    private UILabel La_ExpNUM;
    private UILabel La_ExpMax;

    /// <summary>
    /// Two reward slots, bound in OnInitComponent to the controls DT_RewardBox1 and DT_RewardBox2.
    /// </summary>
    private UITexture[] DT_RewardBox = new UITexture[2];
    private UILabel La_RewardName_1;
    private UILabel La_RewardName_2;
    private UISprite DT_RewardSlot2;
    private UILabel La_AddReward;

    /// <summary>
    /// Experience bar segments built by SetExpList, one for each level crossed plus one, played in
    /// order by CallProgressBarChange.
    /// </summary>
    private List<ExpeditionExp> m_ExpList = new List<ExpeditionExp>();
    /// <summary>
    /// Levels gained from the reward. It is also the last valid index of m_ExpList, so the segment
    /// chain stops when m_ExpIndex reaches it.
    /// </summary>
    private int m_AddLevel;
    private int m_ExpIndex;
    /// <summary>
    /// Number of completed expeditions still to show. It is read in OnInitData and lowered by
    /// RewardEnd, which sets bExit once it drops below 2.
    /// </summary>
    private int m_Count;

    private BaseEffect m_GeneralLevelEffect;
    /// <summary>
    /// Set by SetRewardEffect and consumed by RewardLayerSetting, which sets it back to null on
    /// both of its bar paths.
    /// </summary>
    private GS_EXPEDITION_COMPLETE_ACK m_Complete_Ack;
    private ExpeditionUserData m_ExpeditionData;

    /// <summary>
    /// When true, the next click on BT_ClearView closes the dialog instead of requesting another
    /// completion.
    /// </summary>
    private bool bExit;

    /// <summary>
    /// Blocks repeat clicks. OnClickExpeditionReward clears it; RewardEnd sets it again, or the
    /// click handler restores it when no request went out.
    /// </summary>
    private bool bButtonChecke = true;

    private long m_BgmId;

    /// <summary>
    /// Total time, in seconds, of the whole bar animation. SetExpList divides it across the
    /// segments.
    /// </summary>
    float barSec = 0.5f;

    #region Direction.
    /// <summary>
    /// Animators of the four hit effects. HitEffectInit fills each slot once its effect has loaded,
    /// and FireHitEffect skips a hit whose slot is still null.
    /// </summary>
    UnityEngine.Animator[] ANI_Hits = new Animator[(int)eHitType.HIT_MAX];
    BaseEffect[] hitEffects = new BaseEffect[(int)eHitType.HIT_MAX];
    BaseEffect    directionEffect;
    /// <summary>
    /// Entries of userAniFormats are picked by eAniType. Update plays entries 1, 2 and 3 of
    /// bossAniFormats for hit, block and death.
    /// </summary>
    string[]      userAniFormats = { "user_01_idle", "user_01_spear", "user_01_sword", "user_01_arrow", "user_01_fan" };
    string[]      bossAniFormats = { "boss_01_idle", "boss_01_hit", "boss_01_block", "boss_01_die" };

    DirectionInfo directionInfo;
    #endregion

    public override void OnInitComponent()
    {

        
        // DT_MainBG must be bound before SetBackGround assigns its texture.
        DT_MainBG = GetControl<UITexture>( "DT_MainBG" );
        SetBackGround();

		UITextButton btn = GetControl<UITextButton>("BT_Close");
        btn.Click = (obj) => { base.Close(); };

		La_Subtitle2 = GetControl<UILabel>("La_Subtitle2");

        BT_ClearView = GetControl<UITextButton>("BT_ClearView");
        BT_ClearView.Click = OnClickExpeditionReward;

        La_WinRate = GetControl<UILabel>("La_WinRate");

        // Control names are 1-based, so index 0 binds DT_RewardBox1 and index 1 binds
        // DT_RewardBox2.
        for (int i = 0; i < 2; i++)
            DT_RewardBox[i] = GetControl<UITexture>("DT_RewardBox" + (i + 1));

        La_RewardName_1 = GetControl<UILabel>("La_RewardName_1");
        La_RewardName_2 = GetControl<UILabel>("La_RewardName_2");
        DT_RewardSlot2 = GetControl<UISprite>("DT_RewardSlot2");
        La_AddReward = GetControl<UILabel>( "La_AddReward" );

        La_WinRateNum = GetControl<UILabel>("La_WinRateNum");

        PB_ExpGage = GetControl<UISlider>("PB_ExpGage");

        La_GeneralName = GetControl<UILabel>( "La_GeneralName" );
        La_EnemyName = GetControl<UILabel>( "La_EnemyName" );

        DT_Empty = GetControl<UITexture>( "DT_Empty" );
        DT_WinRate = GetControl<UISprite>( "DT_WinRate" );
        DT_GeneralName = GetControl<UISprite>( "DT_GeneralName" );
        DT_EnemyName = GetControl<UISprite>( "DT_EnemyName" );
        La_Exit = GetControl<UILabel>( "La_Exit" );
        La_Level = GetControl<UILabel>("La_Level");
        DT_LevelUp = GetControl<UISprite>( "DT_LevelUp" );
        La_ExpNUM = GetControl<UILabel>("La_ExpNUM");
        La_ExpMax = GetControl<UILabel>("La_ExpMax");
        // Hidden until RewardLayerSetting finds the general at maximum level.
        La_ExpMax.gameObject.SetActive(false);

        // The returned id is kept so OnClose can release this BGM.
        m_BgmId = NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "ETC", "EXPEDITION", false, false);
   
        // The level-up effect is created hidden up front, and SetExpList shows it again when a
        // level is gained. If the effect object is missing, the early return only skips hiding it,
        // because this is the last step of the method.
        if (m_GeneralLevelEffect == null) {
            m_GeneralLevelEffect = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_WinRate.gameObject, "ef_levup_expedition", float.PositiveInfinity);
            var go = m_GeneralLevelEffect.GetEffect();
            if (go == null) return;
            go.SetActive(false);
        }
    }

    public override void OnInitData()
    {
        // Clears the bar segments, then inserts the number of completed expeditions into the "num"
        // parameter of the subtitle text.
        InitExpData();
        string tempStr = string.Empty;
        m_Count = NrTSingleton<ExpeditionManager>.Instance.GetCompleteExpedition();
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempStr, La_Subtitle2.text, "num", m_Count.ToString());
        La_Subtitle2.text = tempStr;
    }

    public override void OnShow()
    {
        // Of the four layers, only layer 1 is shown on open; SetRewardEffect and
        // RewardLayerSetting show layers 2 to 4 later.
        AllHideLayer();
        base.SetShowLayer(1, true);

        SetMessageBlink();
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {
    }

    /// <summary>
    /// Destroys the battle scene effect, drops the level-up effect and releases the BGM registered
    /// in OnInitComponent.
    /// </summary>
    public override void OnClose()
    {
        if(directionEffect != null) {
            directionEffect.SetDestroyTime(0);
            directionEffect = null;
        }

        if( m_GeneralLevelEffect != null ) {
            m_GeneralLevelEffect.SetDelayTime( 0 );
            m_GeneralLevelEffect = null;
        }

        NrTSingleton<BGM_Register>.Instance.ReleaseBGM(m_BgmId);
    }

    public override void OnRefresh()
    { }

    private void AllHideLayer()
    {
        // Layers are numbered 1 to 4 inclusive.
        for( int i = 1; i <= 4; ++i )
            base.SetShowLayer( i, false );
    }
    /// <summary>
    /// A missing background texture leaves DT_MainBG unchanged and only logs a warning.
    /// </summary>
    private void SetBackGround()
    {
        string texPath = "Texture/Territory/";

        Texture2D bgTexture = ResourceCache.LoadFromResources(texPath + "territory_general_bg") as Texture2D;

        if (bgTexture != null) {
            DT_MainBG.mainTexture = bgTexture;
        } else {
            Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
        }
    }

    /// <summary>
    /// Loops the exit label's alpha between 1 and 0.2, taking one second each way, with no end; the
    /// tween reports each value through the method named SetTextColorChange.
    /// </summary>
    public void SetMessageBlink()
    {
        La_Exit.text = NrTSingleton<TableText>.Instance.GetTextByInterface("108");

        float time = 1f;
        float fromNum = 1f;
        float toNum = 0.2f;

        iTween.ValueTo(La_Exit.gameObject, iTween.Hash("from", fromNum, "to", toNum, "time", time,
            "onupdate", "SetTextColorChange", "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
    }

    public void SetTextColorChange(float new_value)
    {
        La_Exit.alpha = new_value;
    }

    /// <summary>
    /// The bar tween finds this method by the name "SetProgressBarValue", so renaming it would stop
    /// the bar from moving.
    /// </summary>
    public void SetProgressBarValue(float new_value)
    {
        PB_ExpGage.value = new_value;
    }

    /// <summary>
    /// Tweens the bar linearly from from to to over speed seconds. Its completion callback calls
    /// CallProgressBarChange, which chains the next segment.
    /// </summary>
    public void SetProgressBarChange(float from, float to, float speed)
    {
        iTween.ValueTo(PB_ExpGage.gameObject, iTween.Hash("from", from, "to", to, "time", speed,
        "onupdate", "SetProgressBarValue", "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none,
        "oncomplete", (System.Action<object>)((newVal) =>
        {
            CallProgressBarChange();
        })));
    }

    /// <summary>
    /// Plays the next segment until the last index is reached. Example: with m_AddLevel 2, segments
    /// 0, 1 and 2 play in turn, and when segment 2 finishes, m_ExpIndex equals 2 and RewardEnd
    /// runs.
    /// </summary>
    private void CallProgressBarChange()
    {
        if (m_AddLevel != m_ExpIndex)
        {
            m_ExpIndex++;
            SetProgressBarChange(m_ExpList[m_ExpIndex].expFrom, m_ExpList[m_ExpIndex].expto, m_ExpList[m_ExpIndex].speed);
        }
        else
        {
            RewardEnd();
        }
    }
    /// <summary>
    /// Ends one reward display. Example: with m_Count 3, the first call leaves 2 and the second
    /// leaves 1; the third call sets bExit, so three rewards are shown before the button exits. A
    /// count of 0 or 1 sets bExit at once.
    /// </summary>
    private void RewardEnd()
    {
         bButtonChecke =  true;

        // Either way the button is shown again; only bExit and m_Count differ between the two
        // branches.
        if (m_Count >= 2)
        {
            BT_ClearView.gameObject.SetActive(true);
            m_Count--;
        }
        else
        {
            BT_ClearView.gameObject.SetActive(true);
            bExit = true;
        }
    }

    /// <summary>
    /// Must run before SetExpList, which appends to m_ExpList and starts the bar at m_ExpIndex 0.
    /// </summary>
    private void InitExpData()
    {
        m_ExpList.Clear();
        m_AddLevel = 0;
        m_ExpIndex = 0;
    }

    /// <summary>
    /// Fades the battle names once, from 1 to 0 over one second, through SetNameAlpha.
    /// </summary>
    public void SetNameAlphaChange()
    {
        float time = 1f;
        float fromNum = 1f;
        float toNum = 0f;

        iTween.ValueTo(La_GeneralName.gameObject, iTween.Hash("from", fromNum, "to", toNum, "time", time,
            "onupdate", "SetNameAlpha", "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.none));
    }

    /// <summary>
    /// Applies one alpha to both name labels and both name sprites, so all four fade together.
    /// </summary>
    private void SetNameAlpha(float value)
    {
        La_GeneralName.alpha = value;
        La_EnemyName.alpha = value;

        DT_GeneralName.alpha = value;
        DT_EnemyName.alpha = value;
    }

    public void SetEnabledExpeditionCompleteButton(bool value)
    {
        BT_ClearView.isEnabled = value;
    }
    /// <summary>
    /// Accepts a click only while bButtonChecke is set. When bExit is false, the method disables
    /// the button and requests the first expedition, in GetExpeditionData order, whose
    /// complete_time is nonzero and already passed; it stops after the first request that goes out.
    /// </summary>
    private void OnClickExpeditionReward(UITextButton obj)
    {
        if (bButtonChecke)
        {
            bButtonChecke = false;

            if (bExit)
            {
                OnClickExit();
            }
            else
            {
                SetEnabledExpeditionCompleteButton(false);

                ExpeditionUserData[] arrDatas = NrTSingleton<ExpeditionManager>.Instance.GetExpeditionData();
                bool bSent = false;
                for (int i = 0; i < arrDatas.Length; i++)
                {
                    if (arrDatas[i].complete_time != 0)
                    {
                        if (Request_CompleteTime(arrDatas[i]))
                        {
                            bSent = true;
                            break;
                        }
                    }
                }
                // No request went out, so clicks are allowed again; Request_CompleteTime has
                // already re-enabled the button for each candidate that was not yet due.
                if (!bSent)
                    bButtonChecke = true;
            }
        }
    }

    /// <summary>
    /// Closes the dialog through UIMgr, then drops the battle scene effect and the level-up effect.
    /// </summary>
    private void OnClickExit()
    {
        MonoBehaviour_Singleton<UIMgr>.Instance.Close(G_ID.EXPEDITION_REWARD_DLG, string.Empty);

        if(directionEffect != null) {
            directionEffect.SetDestroyTime(0);
            directionEffect = null;
        }

        if(m_GeneralLevelEffect != null) {
            m_GeneralLevelEffect.SetDelayTime(0);
            m_GeneralLevelEffect = null;
        }
    }

    /// <summary>
    /// Returns true only after a completion request has been issued for an expedition whose end
    /// time has passed. Otherwise it re-enables the button and returns false.
    /// </summary>
    private bool Request_CompleteTime(ExpeditionUserData expeditionData)
    {
        // be completed time.
        if (Plugin_Common.Is_End_Time(expeditionData.complete_time))
        {
            NrTSingleton<ExpeditionManager>.Instance.Requset_EXPEDITION_COMPLETE(expeditionData);
            return true;
        }

        SetEnabledExpeditionCompleteButton(true);
        return false;
    }

    /// <summary>
    /// Replaces the battle view with the result: it shows layers 2 and 3, hides the names, fills
    /// win or loss and the rewards, then shows the level and starts the bar or finishes at once. It
    /// does nothing while m_ExpeditionData is null.
    /// </summary>
    private void RewardLayerSetting()
    {
        if (m_ExpeditionData != null)
        {

            base.SetShowLayer(2, true);
            base.SetShowLayer(3, true);

            La_WinRate.gameObject.SetActive(false);
            La_WinRateNum.gameObject.SetActive(false);

            La_GeneralName.gameObject.SetActive(false);
            La_EnemyName.gameObject.SetActive(false);

            DT_GeneralName.gameObject.SetActive(false);
            DT_EnemyName.gameObject.SetActive(false);
            
            // Only is_win equal to 1 counts as a win; any other value takes the loss branch.
            if (m_Complete_Ack.battle_result.is_win == 1)
            {
                TsAudioManager.Container.RequestAudioClip(
                    "UI_SFX", "BATTLE", "VICTORY", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));


                base.SetShowLayer(4, true);
                string tempStr = string.Empty;
                // The reward line comes from an interface text template whose "rewardname" and
                // "rewardnum" parameters are replaced with the first reward item.
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempStr, NrTSingleton<TableText>.Instance.GetTextByInterface("189"),
                    "rewardname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Complete_Ack.battle_result.reward_item[0].item_unique),
                    "rewardnum", m_Complete_Ack.battle_result.reward_item[0].item_num);

                La_RewardName_1.text = tempStr;
                DT_RewardBox[0].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_Complete_Ack.battle_result.reward_item[0].item_unique);

                DT_WinRate.spriteName = "Win_I_WinIcon";
                DT_WinRate.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_WinRate.spriteName);

                // A second reward is shown only when its item_unique is greater than 0; otherwise
                // its label, box, slot and caption are hidden.
                if (m_Complete_Ack.battle_result.reward_item[1].item_unique > 0)
                {
                    DT_RewardSlot2.gameObject.SetActive(true);
                    La_AddReward.gameObject.SetActive(true);

                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempStr,
                    NrTSingleton<TableText>.Instance.GetTextByInterface("189"),
                    "rewardname", Item_Total_Manager.Get_Instance().GetItemNameByItemID(m_Complete_Ack.battle_result.reward_item[1].item_unique),
                    "rewardnum", m_Complete_Ack.battle_result.reward_item[1].item_num);
                    La_RewardName_2.text = tempStr;
                    DT_RewardBox[1].mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D(m_Complete_Ack.battle_result.reward_item[1].item_unique);
                }
                else
                {
                    La_RewardName_2.gameObject.SetActive(false);
                    DT_RewardBox[1].gameObject.SetActive(false);
                    DT_RewardSlot2.gameObject.SetActive(false);

                    La_AddReward.gameObject.SetActive(false);
                }
            }
            else
            {
                // On a loss, both reward labels, the second slot and the extra-reward caption are
                // hidden, and the win icon switches to the lose sprite.
                TsAudioManager.Container.RequestAudioClip(
                            "UI_SFX", "BATTLE", "LOSE", new TsBundle.PostProcPerItem(NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay));

                La_RewardName_1.gameObject.SetActive(false);
                La_RewardName_2.gameObject.SetActive(false);

                DT_RewardSlot2.gameObject.SetActive(false);

                La_AddReward.gameObject.SetActive(false);

                DT_WinRate.spriteName = "Win_I_LoseIcon";
                DT_WinRate.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_WinRate.spriteName);
            }

            // The general is found from the gid of the first before_exps entry. When none matches,
            // the method returns here and skips the level, the bar and RewardEnd.
            NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(m_Complete_Ack.battle_result.before_exps[0].gid);
            if (general == null) return;

            string tempText = string.Empty;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref tempText, NrTSingleton<TableText>.Instance.GetTextByInterface("155"),
                "GLV", general.GetLevel());
            La_Level.text = tempText;
            La_ExpNUM.text = m_ExpeditionData.baseExpediton.exp.ToString();

            DT_LevelUp.gameObject.SetActive(false);
            La_Exit.gameObject.SetActive(true);

            // At maximum level for the general's grade, the bar is shown full with the max text,
            // no segments are built and RewardEnd runs immediately.
            if (NrTSingleton<NrLevelMgr>.Instance.GetMaxLevel(general.GetGrade()) == general.GetLevel())
            {
                PB_ExpGage.value = 1f;
                La_ExpMax.gameObject.SetActive(true);
                La_ExpMax.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3116");
                m_Complete_Ack = null;

                if (m_GeneralLevelEffect != null) {
                    var go = m_GeneralLevelEffect.GetEffect();
                    if (go != null)
                        go.SetActive(false);
                }

                RewardEnd();
            }
            else
            {
                // SetExpList must fill m_ExpList before the first segment starts at m_ExpIndex 0.
                SetExpList(m_Complete_Ack);
                SetProgressBarChange(m_ExpList[m_ExpIndex].expFrom, m_ExpList[m_ExpIndex].expto, m_ExpList[m_ExpIndex].speed);
                La_ExpMax.gameObject.SetActive(false);

                m_Complete_Ack = null;
            }          
        }
    }

    /// <summary>
    /// Converts experience into bar segments. level is the level reached by the experience before
    /// the reward, counted up from 0; m_AddLevel is the number of further levels the reward
    /// experience reaches from that level. The grade comes from the gid of the first reward_exps
    /// entry.
    /// </summary>
    private void SetExpList(GS_EXPEDITION_COMPLETE_ACK ack)
    {
        int grade = NrTSingleton<NrCharacterManager>.Instance.GetGrade(ack.battle_result.reward_exps[0].gid);
        int level = NrTSingleton<NrLevelMgr>.Instance.GetAddLevel(0, ack.battle_result.before_exps[0].exp, (byte)grade);
        m_AddLevel = NrTSingleton<NrLevelMgr>.Instance.GetAddLevel(level, ack.battle_result.reward_exps[0].exp, (byte)grade);

        // Level Up Page.
        if (m_AddLevel > 0)
        {
            DT_LevelUp.gameObject.SetActive(true);
            LeanTween.value(DT_LevelUp.gameObject, (_alpha) =>
                {
                    DT_LevelUp.alpha = _alpha;
                },
                1.0f, 0.2f, 1f).setEase(LeanTweenType.easeInSine).setLoopPingPong(2);

            if (m_GeneralLevelEffect == null) {
                m_GeneralLevelEffect = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_WinRate.gameObject, "ef_levup_expedition", float.PositiveInfinity);
            } else {
                var go = m_GeneralLevelEffect.GetEffect();
                if (go != null) {
                    go.SetActive(true);

                    Animation ani = go.transform.GetComponentInChildren<Animation>();
                    if (null != ani) {
                        ani.Play();
                    }
                }
            }

            // Places the effect a fifth of the screen width across and half the screen height
            // down, keeping the win icon's depth.
            m_GeneralLevelEffect.SetPosition(new Vector3(NrScreen.width / 5f, -NrScreen.height / 2f, DT_WinRate.gameObject.transform.position.z));
        }
        else
        {
            // No level gained, so the level-up effect stays hidden.
            if (m_GeneralLevelEffect != null) {
                var go = m_GeneralLevelEffect.GetEffect();
                if (go != null)
                    go.SetActive(false);
            }
        }

        // Example: barSec 0.5 with m_AddLevel 1 gives two segments of 0.25 seconds each before the
        // first and last are adjusted.
        float workSec = barSec / (m_AddLevel + 1);
        for (int i = 0; i < m_AddLevel + 1; ++i)
        {
            ExpeditionExp exp = new ExpeditionExp();
            exp.expFrom = 0f;
            exp.expto = 1f;
            exp.speed = workSec;

            // Level 0 yields one full segment with zero duration. m_AddLevel is forced to 0 so the
            // chain ends after it.
            if (level == 0)
            {
                exp.expFrom = 1f;
                exp.expto = 1f;
                exp.speed = 0f;

                m_ExpList.Add(exp);
                m_AddLevel = 0;
                break;
            }

            // The first segment starts at the fraction already earned in the current level.
            // Example: level start 100, next level 200 and before experience 150 give expFrom 0.5
            // and speed workSec * 0.5.
            if (i == 0)
            {
                float expPos = (float)ack.battle_result.before_exps[0].exp - NrTSingleton<NrLevelMgr>.Instance.GetExp(level, grade);
                exp.expFrom = expPos / ((float)NrTSingleton<NrLevelMgr>.Instance.GetNextExp(level, grade) - NrTSingleton<NrLevelMgr>.Instance.GetExp(level, grade));
                exp.speed = workSec * (1.0f - exp.expFrom);
            }

            // The last segment ends at the fraction reached in the final level. When levels were
            // gained, it also takes the time the first segment saved. Example: workSec 0.25 and
            // first speed 0.125 give 0.375, so the two segments still total 0.5.
            if (i == m_AddLevel)
            {
                float expPos = (float)ack.battle_result.reward_exps[0].exp - NrTSingleton<NrLevelMgr>.Instance.GetExp(level + m_AddLevel, grade);
                exp.expto = expPos / ((float)NrTSingleton<NrLevelMgr>.Instance.GetNextExp(level + m_AddLevel, grade) - NrTSingleton<NrLevelMgr>.Instance.GetExp(level + m_AddLevel, grade));
                if (m_AddLevel != 0)
                {
                    exp.speed = workSec + (workSec - m_ExpList[0].speed);
                }
            }

            // With no level gained there is one segment, from the before fraction to the after
            // fraction, and it uses the whole barSec.
            if (m_AddLevel == 0)
            {
                exp.speed = barSec;
            }

            m_ExpList.Add(exp);
        }
    }

    /// <summary>
    /// Entry point for one completion result. It resets the view to layer 2, hides the button and
    /// exit text, stores the acknowledgement and reads the expedition's data before removing the
    /// expedition.
    /// </summary>
    public void SetRewardEffect(GS_EXPEDITION_COMPLETE_ACK ack)
    {
        AllHideLayer();
        base.SetShowLayer(2, true);
        BT_ClearView.gameObject.SetActive(false);
        La_Exit.gameObject.SetActive(false);
        m_Complete_Ack = ack;
        InitExpData();
        m_ExpeditionData = NrTSingleton<ExpeditionManager>.Instance.GetExpeditionData(ack.expedition_unique);
        // A missing expedition is handled here, before m_ExpeditionData is dereferenced below.
        if (m_ExpeditionData == null) {
            // RewardLayerSetting returns at once while m_ExpeditionData is null, so here only
            // RewardEnd's re-arming of the button and its handling of m_Count take effect.
            NrTSingleton<ExpeditionManager>.Instance.DeleateExpedition(m_Complete_Ack.expedition_unique);
            RewardLayerSetting();
            RewardEnd();
            return;
        }
        // The user side uses the kind of the first acting general; the boss kind comes from the
        // expedition's base data.
        int userKind = NrTSingleton<NrCharacterManager>.Instance.GetCharKind(m_ExpeditionData.act_gid[0]);
        int bossKind = m_ExpeditionData.baseExpediton.mon_Kind;
        directionInfo.userKind = userKind;
        directionInfo.bossKind = bossKind;
        directionInfo.battleResult = ack.battle_result;
        directionInfo.weaponType = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Weapon(userKind);
        // The expedition is removed only after its data has been copied into directionInfo.
        NrTSingleton<ExpeditionManager>.Instance.DeleateExpedition(m_Complete_Ack.expedition_unique);

        if (m_ExpeditionData == null) {
            RewardLayerSetting();
            return;
        }

        CHARKIND_INFO bossInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(bossKind);

        La_GeneralName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(userKind);
        La_EnemyName.text = NrTSingleton<TableText>.Instance.GetText(bossInfo.LANG_TYPE, bossInfo.LANG_IDX);

        SetNameAlphaChange();

        switch (directionInfo.weaponType) {
        case eCHAR_WEAPON_TYPE.SPEAR: directionInfo.hitType = eHitType.SPEAR; break;
        case eCHAR_WEAPON_TYPE.SWORD: directionInfo.hitType = eHitType.SWORD; break;
        case eCHAR_WEAPON_TYPE.ARROW: directionInfo.hitType = eHitType.ARROW; break;
        case eCHAR_WEAPON_TYPE.FAN: directionInfo.hitType = eHitType.FAN; break;
        }

        // A battle scene effect left from an earlier reward is destroyed before a new one is made.
        // The four hit effects are created only while no battle scene effect exists, and they are
        // reused afterwards.
        if (directionEffect != null) {
            GameObject.DestroyImmediate(directionEffect.GetEffect());
            directionEffect = null;
        } else {
            var offset = new Vector3(0, 0, 100);

            // Each hit effect sits 100 units deeper than DT_Empty. When loading finishes,
            // HitEffectInit runs with that effect's index.
            hitEffects[(int)eHitType.SPEAR] = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_Empty.gameObject, DT_Empty.gameObject, "fx_attack_hit_spear", float.PositiveInfinity, offset);
            hitEffects[(int)eHitType.SPEAR].onLoadFinish.Init(HitEffectInit, (int)eHitType.SPEAR);

            hitEffects[(int)eHitType.SWORD] = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_Empty.gameObject, DT_Empty.gameObject, "fx_attack_hit_sword", float.PositiveInfinity, offset);
            hitEffects[(int)eHitType.SWORD].onLoadFinish.Init(HitEffectInit, (int)eHitType.SWORD);

            hitEffects[(int)eHitType.ARROW] = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_Empty.gameObject, DT_Empty.gameObject, "fx_attack_hit_arrow", float.PositiveInfinity, offset);
            hitEffects[(int)eHitType.ARROW].onLoadFinish.Init(HitEffectInit, (int)eHitType.ARROW);

            hitEffects[(int)eHitType.FAN] = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_Empty.gameObject, DT_Empty.gameObject, "fx_attack_hit_fan", float.PositiveInfinity, offset);
            hitEffects[(int)eHitType.FAN].onLoadFinish.Init(HitEffectInit, (int)eHitType.FAN);
        }

        var pos = new Vector3(0, 0, -455.99f);

        // Creates the battle scene effect. InItGeneralAnimations is assigned as its load callback,
        // and that callback sets process to ATTACK, so Update idles until the scene has loaded.
        directionEffect = BaseEffectManager.GetInstance().CreateUnit(container.formId, container.createId, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, DT_Empty.gameObject, DT_Empty.gameObject, "fx_PvE_Battle_expedtion", float.PositiveInfinity, pos);
        directionEffect.LoadedInstant_GameObject = UIEffectMgr.UIEffectLoaded;
        directionEffect.LoadInstant = InItGeneralAnimations;
    }

    /// <summary>
    /// Runs once per frame. A wait of 0.8 seconds precedes the attack animation, then 0.78 seconds
    /// until the weapon sound and 0.22 seconds until the hit. After that, END waits 1.5 seconds
    /// before RewardLayerSetting shows the result.
    /// </summary>
    public void Update()
    {
        switch (directionInfo.process)
        {
        case eDirectionProcess.ATTACK:
            if(!Plugin_Common.Is_End_Time(directionInfo.delayTick)) {
                break;
            }
            directionInfo.userAni.Play(userAniFormats[(int)GetAniType(directionInfo.weaponType)]);

            directionInfo.process   = eDirectionProcess.ATTACK_SOUND;
            directionInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.78f);
            break;
        case eDirectionProcess.ATTACK_SOUND:
            if (!Plugin_Common.Is_End_Time(directionInfo.delayTick)) {
                break;
            }
            GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "SFX", "WEAPON", directionInfo.weaponType.ToString());

            directionInfo.process   = eDirectionProcess.HIT;
            directionInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.22f);
            break;
        case eDirectionProcess.HIT:
            if (!Plugin_Common.Is_End_Time(directionInfo.delayTick)) {
                break;
            }

            // A win fires the hit effect and the boss hit animation and moves to DIE. A loss plays
            // the block animation and waits 1.5 seconds in END; the hit sound plays in both cases.
            if (directionInfo.battleResult.is_win == 1) {
                FireHitEffect(directionInfo.hitType);
                directionInfo.bossAni.Play(bossAniFormats[1]);

                directionInfo.process = eDirectionProcess.DIE;
            } else {
                directionInfo.bossAni.Play(bossAniFormats[2]);

                directionInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(1.5f);
                directionInfo.process = eDirectionProcess.END;
            }

            GameMessage.MsgHandler.Handle("Sound_RequestAudioClipImmedatePlay", "SFX", "WEAPON-HIT", directionInfo.weaponType.ToString());
            break;
        // DIE has no delay check, so the boss death animation and its particles start on the frame
        // after HIT.
        case eDirectionProcess.DIE:
            directionInfo.bossAni.Play(bossAniFormats[3]);
            FireParticles(directionInfo.bossAni.gameObject);

            directionInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(1.5f);
            directionInfo.process = eDirectionProcess.END;
            break;
        case eDirectionProcess.END:
            if (!Plugin_Common.Is_End_Time(directionInfo.delayTick)) {
                break;
            }

            RewardLayerSetting();
            directionInfo.process = eDirectionProcess.NONE;
            break;
        }
    }

    /// <summary>
    /// Binds the loaded battle scene. It descends through the first child three levels deep, hides
    /// the scene background, sets portraits and animators for the user and boss nodes, and starts
    /// the sequence.
    /// </summary>
    public void InItGeneralAnimations()
    {
        GameObject startObj = directionEffect.GetEffect();
        Transform  startTrans = startObj.transform;
        for (int i = 0; i < 3; i++) {
            startTrans = startTrans.GetChild(0);
        }
        if (startTrans == null) {
            return;
        }

        // 배경은 꺼준다.
        Transform bgTrans = FindChild(startTrans.gameObject, "Battle_BG");
        if (bgTrans != null) {
            MeshRenderer meshRend = bgTrans.GetComponent<MeshRenderer>();
            if (meshRend != null) {
                meshRend.enabled = false;
            }
        }

        Transform unitTrans = FindChild(startTrans.gameObject, "user_01");
        if (unitTrans != null) {
            InitGenelralImage(unitTrans, "user_image", directionInfo.userKind);

            directionInfo.userAni = unitTrans.GetComponent<Animator>();
        }

        Transform bossTrans = FindChild(startTrans.gameObject, "boss_01");
        if (bossTrans != null) {
            InitGenelralImage(bossTrans, "boss_image", directionInfo.bossKind);

            directionInfo.bossAni = bossTrans.GetComponent<Animator>();
            // The boss's "dm_target" child is where FireHitEffect places the hit effect.
            directionInfo.hitTarget = bossTrans.FindChild("dm_target");
            bossTrans.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_MIDDLE;
        }

        ParticleShaderReimport(startTrans.gameObject);

        // Starts the sequence with a 0.8 second wait before the attack.
        directionInfo.process = eDirectionProcess.ATTACK;
        directionInfo.delayTick = Plugin_Common.LossSecond_To_Ticks(0.8f);
    }

    /// <summary>
    /// Activates the character node, then passes its child named imgParser to Set_Portrait as the
    /// object to fill, flipped and without action animation. It returns early when the node or that
    /// child is missing.
    /// </summary>
    public void InitGenelralImage(Transform charTrnasform, string imgParser, int charKind)
    {
        if (charTrnasform == null)
        {
            return;
        }

        charTrnasform.gameObject.SetActive(true);
        Transform target = charTrnasform.FindChild(imgParser);
        if (target == null) {
            return;
        }

        GameObject charObject = target.gameObject;

        MeshFilter meshFilter = charObject.GetComponent<MeshFilter>();
        Vector3 meshSize = meshFilter.mesh.bounds.size;

        SpineObjectImporter.SpineOption option = new SpineObjectImporter.SpineOption();
        option.useActionAnimation = false;
        option.flip = true;

        NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(container.formId, container.createId, ref charObject,
            charKind, eCHAR_IMG_TYPE.RAID_BATTLE, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, option, string.Empty);
    }

    /// <summary>
    /// Load callback for one hit effect. It moves the effect to the EFFECT_MIDDLE layer, stores its
    /// first child Animator in ANI_Hits and reassigns its shaders.
    /// </summary>
    void HitEffectInit(int index)
    {
        if (hitEffects[index] == null) {
            return;
        }

        hitEffects[index].SetLayer((int)UnityDefine.TsLayer.EFFECT_MIDDLE);

        GameObject go = hitEffects[index].GetEffect();
        if (go == null) {
            return;
        }

        ANI_Hits[index] = go.GetComponentInChildren<Animator>();
        ParticleShaderReimport(go);
    }

    /// <summary>
    /// Does nothing until both the effect and its animator exist. It moves the effect to the boss's
    /// hit target, rebinds the animator so it starts over and plays the effect's particles.
    /// </summary>
    void FireHitEffect(eHitType hitType)
    {
        if (hitEffects[(int)hitType] == null || ANI_Hits[(int)hitType] == null) {
            return;
        }

        Transform tr = hitEffects[(int)hitType].GetEffect().transform;
        if (tr == null || directionInfo.hitTarget == null) {
            return;
        }

        Vector3 pos = directionInfo.hitTarget.position;
        tr.position = pos;

        ANI_Hits[(int)hitType].Rebind();

        FireParticles(ANI_Hits[(int)hitType].gameObject);
    }

    /// <summary>
    /// Unknown weapon types map to IDLE, which plays the idle clip instead of an attack.
    /// </summary>
    eAniType GetAniType(eCHAR_WEAPON_TYPE weaponType)
    {
        switch (weaponType) {
        case eCHAR_WEAPON_TYPE.SWORD: return eAniType.SWORD;
        case eCHAR_WEAPON_TYPE.SPEAR: return eAniType.SPEAR;
        case eCHAR_WEAPON_TYPE.ARROW: return eAniType.ARROW;
        case eCHAR_WEAPON_TYPE.FAN: return eAniType.FAN;
        }
        return eAniType.IDLE;
    }

    /// <summary>
    /// Depth-first search: each child is tested, then its whole subtree, before the next sibling.
    /// The first match wins, and a null target or no match gives null.
    /// </summary>
    Transform FindChild(GameObject target, string childName)
    {
        if (target == null) {
            return null;
        }

        for (int i = 0; i < target.transform.childCount; ++i) {
            Transform t = target.transform.GetChild(i);
            if (t.name.Equals(childName)) {
                return t;
            }

            var temp = FindChild(t.gameObject, childName);
            if (temp != null) {
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// Plays every ParticleSystem found on targetRoot and its children through
    /// GetComponentsInChildren.
    /// </summary>
    void FireParticles(GameObject targetRoot)
    {
        if (targetRoot == null) {
            return;
        }

        ParticleSystem[] particles = targetRoot.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; ++i) {
            particles[i].Play();
        }
    }

    /// <summary>
    /// Walks the whole hierarchy and sets each renderer's shared material shader to the shader
    /// Shader.Find returns for the same name. Renderers whose material or shader is null are
    /// skipped.
    /// </summary>
    void ParticleShaderReimport(GameObject root)
    {
        if (root == null) {
            return;
        }

        Renderer[] renderers = root.GetComponents<Renderer>();
        for (int i = 0; i < renderers.Length; ++i) {
            if (renderers[i].sharedMaterial == null || renderers[i].material.shader == null) {
                continue;
            }

            renderers[i].sharedMaterial.shader = Shader.Find(renderers[i].sharedMaterial.shader.name);
        }

        for (int i = 0; i < root.transform.childCount; ++i) {
            ParticleShaderReimport(root.transform.GetChild(i).gameObject);
        }
    }
}
