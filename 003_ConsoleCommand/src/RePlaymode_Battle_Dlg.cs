/*
 * Plays back a recorded battle inside a form. SetBattleInfo asks Replay for the record of one
 * battle. SetReplay stores the returned message list and calls Init on each message with this
 * form, and Update then runs each message's Action in order. The public setters fill per-CID
 * soldier, buff and user tables, so SetResultUserInfo, SetMonsterInfo and SetBattleOpen must run
 * before SetUserInfo, and SetUserInfo before SetSoldier. Actions that clear m_bActionStart pause
 * playback until m_LimitTime passes, while one reservation timer (m_bReservation, OnReservation)
 * chains the attack animation steps; the nested classes pool floating damage numbers and text.
 */
using System;
using UnityEngine;
using UnityForms;
using System.Collections.Generic;
using Shared;
using Protocol;
using TsBundle;
using ReplayParser;

/// <summary>
/// InitializeComponent loads the layout and SetComponent binds controls by name through GetControl
/// with as-casts. A missing or differently typed control comes back null, and any later member
/// access on it, such as setting Click, throws a NullReferenceException.
/// </summary>
public class RePlaymode_Battle_Dlg : EzForm
{
    #region Text
    /// <summary>
    /// Sets the length of m_AttackSoldietText; that array is created with this many null slots and
    /// nothing in the form fills them.
    /// </summary>
    const int MAX_SOLNUM = 6;
    DrawTexture m_DT_BattleBG;
    DrawTexture m_DT_User1;
    Label m_La_UserName1;
    Label m_La_GName1;    
    Button m_BT_BuffInfo1;
    ProgressBar m_PB_UserHP1;
    DrawTexture m_DT_User2;
    Label m_La_UserName2;
    Label m_La_GName2;
    Button m_BT_BuffInfo2;
    ProgressBar m_PB_UserHP2;
    Button m_BT_Exit;
    DrawTexture m_DT_NumericOrig;
    Label m_LB_TextOrig;
    /// <summary>
    /// Index 0 shows the ones digit, 1 the tens and 2 the hundreds, as SetTimeElapse fills them, so
    /// only turn numbers up to three digits can be displayed.
    /// </summary>
    DrawTexture[] m_DT_BattleTime = new DrawTexture[3];
    #endregion
    #region Top
    DrawTexture m_DT_LeftTower;
    DrawTexture m_DT_RightTower;
    Label m_La_TowerTurn1;
    Label m_La_TowerTurn2;
    Label m_La_DefSolName;
    DrawTexture m_DT_DefSol;
    Label m_La_DefSolNum1;
    NewListBox m_NLB_DefSolNum;
    Label m_La_DefSolNum2;
    Button m_BT_TextBar;
    ChatLabel m_La_Text;
    #endregion
    #region Bottom
    Button m_BT_GenInfo1;
    DrawTexture m_DT_GenInfoBG1;
    Label m_La_GenInfo1;

    Button m_BT_GenInfo2;
    DrawTexture m_DT_GenInfoBG2;
    Label m_La_GenInfo2;
    NewListBox m_NLB_AttSolnum;
    Label m_La_AttSolNum2;
    DrawTexture m_DT_AttSol;
    Label m_La_AttSolName;
    Label m_La_AttSolNum1;
    Label m_La_AttSquad;
    Label m_La_DefSquad;
    #endregion

    #region Value
    /// <summary>
    /// Drives the switch in Update: it stays NONE until SetReplay sets START, START becomes BATTLE
    /// after the opening effect, and SetCurTurnInfo moves through TURNCHANGE back to BATTLE.
    /// </summary>
    BATTLEMODE m_BattleMode = BATTLEMODE.NONE;
    /// <summary>
    /// Compared with "Castle" and "NpcCastle" in SetUserInfo to decide which users belong to the
    /// attacking side; SetBattleOpen or SetAllyBattleOpen must set it before any SetUserInfo call.
    /// </summary>
    string m_BattleOpen = string.Empty;
    int m_Season = 0;
    /// <summary>
    /// Zero lets every attacker-type user become the displayed attacker, so the last one set wins;
    /// a nonzero value restricts the display to the user with that CID.
    /// </summary>
    long m_LeaderCID = 0L;

    /// <summary>
    /// Per-CID soldier lists for the attacking side. Keys are created only in SetUserInfo, and the
    /// many direct indexer lookups below throw KeyNotFoundException for a CID that was never
    /// registered there.
    /// </summary>
    Dictionary<long, List<Soldier>> m_AttackSoldier = new Dictionary<long, List<Soldier>>();
    /// <summary>
    /// Set of every attacker-side CID, used to classify attacks in DefaultVerSion, queued kinds in
    /// SetDefInfo and buffs in SetBuff; any CID not in it is treated as defender side.
    /// </summary>
    HashSet<long> m_AttackCids = new HashSet<long>();
    /// <summary>
    /// Per-CID soldier lists for the defending side, keyed by every non-attacker user passed to
    /// SetUserInfo, including support users whose Type is not Defender.
    /// </summary>
    Dictionary<long, List<Soldier>> m_DefendSoldier = new Dictionary<long, List<Soldier>>();

    Dictionary<long, List<Buff>> m_AttackBuff = new Dictionary<long, List<Buff>>();
    List<GuildBuff> m_AttackGuildBuff = new List<GuildBuff>();

    Dictionary<long, List<Buff>> m_DefendBuff = new Dictionary<long, List<Buff>>();
    List<GuildBuff> m_DefendGuildBuff = new List<GuildBuff>();

    /// <summary>
    /// Ordered queues of soldier kinds that take part in attacks, appended by SetDefInfo and
    /// trimmed one entry at a time by SetAttackSoldierDelete and SetDefendSoldierDelete; the list
    /// boxes show up to three upcoming kinds from them.
    /// </summary>
    List<int> m_Atk_AttackSoldier = new List<int>();
    List<int> m_Def_AttackSoldier = new List<int>();

    User m_AttackUser = new User();
    User m_DefendUser = new User();

    /// <summary>
    /// Attack-side totals built in SetSoldier as Hp times Num per entry. For example entries (Hp
    /// 100, Num 10) and (Hp 50, Num 20) give m_AttackSolHp 2000; losing 5 of the first lowers
    /// m_AttackCurSolHp to 1500 and the bar to 0.75.
    /// </summary>
    long m_AttackSolHp = 0;
    long m_AttackCurSolHp = 0;
    long m_AttackMaxSolNum = 0;
    long m_AttackCurrentSolnum = 0;

    /// <summary>
    /// Same totals for the defending side; m_DefendCurrentHp over m_DefendSolHp gives the value of
    /// m_PB_UserHP2.
    /// </summary>
    long m_DefendSolHp = 0;
    long m_DefendMaxSolNum = 0;
    long m_DefendCurrentHp = 0;
    long m_DefendCurrentSolnum = 0;

    /// <summary>
    /// Every floating number and text in the form goes through this one object, whichever side it
    /// belongs to; its pool lets several numbers be in flight at once.
    /// </summary>
    SoldierTextEffect m_DefendSoldierText = new SoldierTextEffect();
    SoldierTextEffect[] m_AttackSoldietText = new SoldierTextEffect[MAX_SOLNUM];

    /// <summary>
    /// Sprite ids handed out by tk2dManager in MyVersion; a zero in defUnitID means that slot's
    /// sprite has not been created yet.
    /// </summary>
    long[] unitID = new long[4];
    long[] defUnitID = new long[4];

    /// <summary>
    /// m_AttackCID and m_DefendCID are the users shown in the two portraits. The m_Cur* ids name
    /// the units in the current exchange, and m_CurDefendCID of -1 marks a tower attack with no
    /// defending unit.
    /// </summary>
    long m_AttackCID = 0;
    long m_DefendCID = 0;
    long m_CurAttackCID = 0;
    long m_CurDefendCID = 0;

    /// <summary>
    /// Kind and squad of the units in the current exchange; the info-change callbacks use them with
    /// the m_Cur*CID values to look up the remaining counts.
    /// </summary>
    int m_CurAttackSolKind = 0;
    int m_CurDefendSolKind = 0;

    int m_CurAttackSquad = 0;
    int m_CurDefendSquad = 0;

    /// <summary>
    /// Holds the count from the latest SetTurn call; SetDefInfo checks it for 1 and SetResult shows
    /// it on the turn digits.
    /// </summary>
    int m_BattleTurn = 0;    

    /// <summary>
    /// m_CurTurn is the turn now playing; m_ExTurn is the last turn whose first non-counter attack
    /// was animated, so later attacks in the same turn only post text.
    /// </summary>
    int m_CurTurn = 0;
    int m_ExTurn = 0;
    /// <summary>
    /// Remaining turns for the two towers, both starting from the same battle constant and
    /// decremented on each tower attack; La_TowerTurn1 shows the right one and La_TowerTurn2 the
    /// left.
    /// </summary>
    int m_RightTowerTurn = 0;
    int m_LeftTowerTurn = 0;

    /// <summary>
    /// Losses from the last non-counter attack are stored here instead of being applied at once;
    /// the following Counter message subtracts them from the unit they name, together with the
    /// counter's own losses.
    /// </summary>
    int m_BeforeSolKind = 0;
    int m_BeforeSquad = 0;
    int m_BeforeSolNum = 0;

    /// <summary>
    /// Messages of the loaded replay; m_ActionIndex is the index of the next one Update will run.
    /// </summary>
    List<ReplayParser.MSG> m_CurrentReplay = new List<ReplayParser.MSG>();

    /// <summary>
    /// Compared against User.Type in SetUserInfo to split users into sides.
    /// </summary>
    string Attacker = "Attacker";
    string Defender = "Defender";
    string DefSupport = "DefSupport";
    string Monster = "Monster";

    BaseEffect m_StartEffect = null;
    BaseEffect m_AttackEffect = null;
    BaseEffect m_CastEffects = null;
    Animator ANI_Casts = null;
    /// <summary>
    /// Portrait of the displayed attacker, set in SetUserInfo and copied onto the cast animation by
    /// CopyToCastAniTexture.
    /// </summary>
    Texture2D m_MainTex = null;

    /// <summary>
    /// Element names inside each list box item, used when filling items and when fetching the front
    /// icon for the slide animation.
    /// </summary>
    string DT_Sol = "DT_Sol";
    string La_Solname = "La_Solname";
    string La_Tier = "La_Tier";

    /// <summary>
    /// Loss counts from the latest attack shown as floating numbers: m_AttackChangeSolNum is what
    /// an attacker-side unit inflicted, m_DefendChangeSolNum what a defender-side unit or a tower
    /// inflicted.
    /// </summary>
    int m_AttackChangeSolNum;
    int m_DefendChangeSolNum;

    /// <summary>
    /// Front kind shown in each list box last time; a change triggers the slide animation, and 0
    /// means no list has been drawn yet.
    /// </summary>
    int m_ExDefendSolKind;
    int m_ExAttackSolKind;

    /// <summary>
    /// Effect name used both for the two holder objects under the towers and for the effect created
    /// on them in ArrawEffectCreate.
    /// </summary>
    string _effectKind1 = "fx_tuto_bullet01";
    GameObject _playEffect1;
    GameObject _playEffect2;

    BaseEffect _createdEffect1;
    BaseEffect _createdEffect2;

    /// <summary>
    /// Holder objects for the die effects, created once in DieEffectCreate, hidden at the start of
    /// each attack and shown when a unit's count reaches zero.
    /// </summary>
    GameObject m_AttackSolDieObject;
    GameObject m_DefendSolDieObject;

    BaseEffect m_AtttackDieEffect;
    BaseEffect m_DefendDieEffect;

    /// <summary>
    /// Called once by Update when the reservation timer expires, with m_ReservationKind; it must be
    /// assigned whenever m_bReservation is set, because Update invokes it without a null check.
    /// </summary>
    public Action<int> OnReservation = null;

    string m_MonsterName = string.Empty;
    bool m_bMonster = false;
    Texture2D m_MonsterImage;

    /// <summary>
    /// Passed unchanged to the result dialog by SetResult; it comes from SetResultUserInfo, not
    /// from the replay's own result.
    /// </summary>
    bool m_bWin = true;

    string m_EnemyName = string.Empty;
    /// <summary>
    /// Local offsets of the main top menu, read in SetComponent and added to many effect and text
    /// positions; they stay 0 when that menu is absent.
    /// </summary>
    float m_Top_Y;
    float m_Top_X;
    long m_EnemyCid;

    string m_MyName = string.Empty;
    long m_MyCid;

    /// <summary>
    /// Pause timer: while m_bActionStart is false Update adds frame time here and resumes once it
    /// exceeds m_LimitTime. Setting it to m_LimitTime - m_ScaleUpTime - 0.1, which is 1.5 - 0.3 -
    /// 0.1 = 1.1, shortens the pause to about 0.4 seconds.
    /// </summary>
    float m_ActionCheckTime = 0.0f;
    float m_LimitTime = 1.5f;
    float m_ScaleUpSize = 1.2f;
    float m_ScaleUpTime = 0.3f;
    bool m_bActionStart = true;
    int m_ActionIndex = 0;

    /// <summary>
    /// One-slot delayed call: after m_ReservationCheckTime seconds Update calls
    /// OnReservation(m_ReservationKind). Setting a new reservation replaces any pending one and
    /// restarts from the accumulated m_ReservationTime.
    /// </summary>
    bool m_bReservation = false;
    float m_ReservationTime = 0.0f;
    float m_ReservationCheckTime = 0.0f;

    int m_ReservationKind = 0;
    #endregion

    #region SetUp
    /// <summary>
    /// Loads the battle layout under REPLAYMODE_BATTLE_DLG, makes the form fixed and centered and
    /// shows a black backdrop behind it.
    /// </summary>
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(ref form, "Replay/DLG_RePlayMode_Battle_mobile", G_ID.REPLAYMODE_BATTLE_DLG);

        Draggable = false;
        SetScreenCenter();
        ShowBlackBG();
    }

    /// <summary>
    /// Runs after the layout is loaded; every control lookup here must succeed, because several
    /// lines use the result right away.
    /// </summary>
    public override void SetComponent()
    {
        #region Component
        m_DT_BattleBG = GetControl("DT_BattleBG") as DrawTexture;
        SetBackGround();

        m_DT_User1 = GetControl("DT_User1") as DrawTexture;
        m_La_UserName1 = GetControl("La_UserName1") as Label;
        m_La_GName1 = GetControl("La_GName1") as Label;
        m_BT_BuffInfo1 = GetControl("BT_BuffInfo1") as Button;
        m_BT_BuffInfo1.Click = OnClickSoldierBuffInfo;
        // The data value tells OnClickSoldierBuffInfo which side to show: 0 is the attacker, 1 the
        // defender.
        m_BT_BuffInfo1.data = 0;
        m_PB_UserHP1 = GetControl("PB_UserHP1") as ProgressBar;

        m_DT_User2 = GetControl("DT_User2") as DrawTexture;
        m_La_UserName2 = GetControl("La_UserName2") as Label;
        m_La_GName2 = GetControl("La_GName2") as Label;
        m_BT_BuffInfo2 = GetControl("BT_BuffInfo2") as Button;
        m_BT_BuffInfo2.Click = OnClickSoldierBuffInfo;
        m_BT_BuffInfo2.data = 1;
        m_PB_UserHP2 = GetControl("PB_UserHP2") as ProgressBar;

        // Templates for the floating number and text effects; SoldierTextEffect.Init receives them
        // before each display.
        m_DT_NumericOrig = GetControl("DrawTexture_Damage_0") as DrawTexture;
        m_LB_TextOrig = GetControl("Label_Damage_0") as Label;

        // Binds DT_BattleTime0 to DT_BattleTime2 into the digit array.
        for (int i = 0; i < m_DT_BattleTime.Length; i++)
        {
            string buttonname = string.Format("DT_BattleTime{0}", i);
            m_DT_BattleTime[i] = GetControl(buttonname) as DrawTexture;
        }

        m_BT_Exit = GetControl("BT_Exit") as Button;
        m_BT_Exit.Click = OnClickExit;

        m_DT_LeftTower = GetControl("DT_LeftTower") as DrawTexture;
        m_DT_RightTower = GetControl("DT_RightTower") as DrawTexture;
        m_La_TowerTurn1 = GetControl("La_TowerTurn1") as Label;
        m_La_TowerTurn2 = GetControl("La_TowerTurn2") as Label;
        m_La_DefSolName = GetControl("La_DefSolName") as Label;
        m_DT_DefSol = GetControl("DT_DefSol") as DrawTexture;

        if (m_DT_DefSol != null)
        {
            // Records the panel's home position; SetCurTurnInfo compares the current x with it to
            // tell whether the panel was moved by an attack tween and must be returned.
            m_DT_DefSol.BoxStartPosition = m_DT_DefSol.transform.localPosition;
        }

        m_La_DefSolNum1 = GetControl("La_DefSolNum1") as Label;
        m_NLB_DefSolNum = GetControl("NLB_DefSolNum") as NewListBox;
        m_La_DefSolNum2 = GetControl("La_DefSolNum2") as Label;
        m_BT_TextBar = GetControl("BT_TextBar") as Button;
        m_BT_TextBar.Click = OnClickBattleChat;
        m_La_Text = GetControl("La_Text") as ChatLabel;
        m_BT_GenInfo1 = GetControl("BT_GenInfo1") as Button;
        m_BT_GenInfo1.Click = OnClickGenInfo_1;
        m_DT_GenInfoBG1 = GetControl("DT_GenInfoBG1") as DrawTexture;
        // The general info panels start hidden and are toggled by their buttons.
        m_DT_GenInfoBG1.Visible = false;
        m_La_GenInfo1 = GetControl("La_GenInfo1") as Label;
        m_La_GenInfo1.Visible = false;

        m_BT_GenInfo2 = GetControl("BT_GenInfo2") as Button;
        m_BT_GenInfo2.Click = OnClickGenInfo_2;
        m_DT_GenInfoBG2 = GetControl("DT_GenInfoBG2") as DrawTexture;
        m_DT_GenInfoBG2.Visible = false;
        m_La_GenInfo2 = GetControl("La_GenInfo2") as Label;
        m_La_GenInfo2.Visible = false;

        // Both tower counters start from the same battle constant and are shown before any attack.
        m_RightTowerTurn = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.eBATTLE_CONSTANT_StartTownHallDefTurn);
        m_LeftTowerTurn = (int)BATTLE_CONSTANT_Manager.GetInstance().GetValue((int)eBATTLE_CONSTANT.eBATTLE_CONSTANT_StartTownHallDefTurn);

        m_La_TowerTurn1.SetText(m_RightTowerTurn.ToString());
        m_La_TowerTurn2.SetText(m_LeftTowerTurn.ToString());

        m_NLB_AttSolnum = GetControl("NLB_AttSolNum") as NewListBox;
        m_La_AttSolNum2 = GetControl("La_AttSolNum2") as Label;
        m_DT_AttSol = GetControl("DT_AttSol") as DrawTexture;
        if (m_DT_AttSol != null)
        {
            m_DT_AttSol.BoxStartPosition = m_DT_AttSol.transform.localPosition;
        }

        m_La_AttSolName = GetControl("La_AttSolName") as Label;
        m_La_AttSolNum1 = GetControl("La_AttSolNum1") as Label;
        m_La_AttSquad = GetControl("La_AttSquad") as Label;
        m_La_DefSquad = GetControl("La_DefSquad") as Label;

        // The top menu position feeds m_Top_X and m_Top_Y, which offset later effect positions;
        // without the menu both stay 0.
        MainTop_Dlg mainTop = Hud_Dlg.GetMenu<MainTop_Dlg>(G_ID.MAINTOP_DLG);
        if(mainTop != null)
        {
            m_Top_Y = mainTop.container.formUI.transform.localPosition.y;
            m_Top_X = mainTop.container.formUI.transform.localPosition.x;
        }

        // Must run after m_DT_BattleBG, m_DT_AttSol and m_DT_DefSol are bound, because the die
        // effects are parented and positioned from them.
        DieEffectCreate();
        #endregion        
    }

    /// <summary>
    /// Builds the background bundle path for the platform: Android gets the _mobile_and suffix,
    /// every other platform _mobile_ios.
    /// </summary>
    void SetBackGround()
    {
        string strBgTexName = string.Empty;

        if (TsPlatform.IsAndroid == true)
            strBgTexName = string.Format("bundle/ui_image/{0}_mobile_and.assetbundle", "storymode_bg_01");
        else
            strBgTexName = string.Format("bundle/ui_image/{0}_mobile_ios.assetbundle", "storymode_bg_01");
    }
    #endregion

    /// <summary>
    /// Converts warTime to a date with GetDueDate and requests the replay by world id, year, month,
    /// day and history id. SetReplay receives the parsed message list, and ErrorCheck closes the
    /// form on failure.
    /// </summary>
    public void SetBattleInfo(long historyID, long warTime)
    {
        DateTime DueDate = Plugin_Common.GetDueDate(warTime);
        short serverId = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.GetWorldID();

        // The error callback is cleared again in ErrorCheck and OnClose, so it does not point at a
        // closed form.
        Replay.replayErrorCallBack = ErrorCheck;
        Replay.RequestReplay(serverId, DueDate.Year, DueDate.Month, DueDate.Day, historyID, SetReplay);
    }

    /// <summary>
    /// Must be called before SetUserInfo, which compares each user's CID with myCid to choose
    /// between myName and enemyName; bWin and enemyName also go to the result dialog.
    /// </summary>
    public void SetResultUserInfo(bool bWin, string enemyName, long enemyCid, string myName, long myCid)
    {
        m_bWin = bWin;
        m_EnemyName = enemyName;
        m_EnemyCid = enemyCid;
        m_MyName = myName;
        m_MyCid = myCid;
    }

    /// <summary>
    /// Must precede SetUserInfo: the flag makes the attacker portrait use monsterImage and the
    /// attacker labels show the monster name.
    /// </summary>
    public void SetMonsterInfo(string monsterName, Texture2D monsterImage)
    {
        m_bMonster = true;
        m_MonsterImage = monsterImage;
        m_MonsterName = monsterName;        
    }

    /// <summary>
    /// Clears the error callback before closing so it cannot fire again, and hides the loading
    /// spinner that SetReplay would otherwise hide.
    /// </summary>
    void ErrorCheck()
    {
        Replay.replayErrorCallBack = null;
        LoadingSpin_Dlg.Show_LoadingSpin(false);
        Close();
    }

    #region Effect   
    /// <summary>
    /// Places the cutscene effect at the background's center in local space, x = width / 2 and y =
    /// -height / 2; a 1280 by 720 background gives (640, -360). The lifetime is infinite, and
    /// CutsceneEffectInit runs once the effect has loaded.
    /// </summary>
    void CreateCastEffect()
    {
        Vector3 effectPosition = new Vector3(
            m_DT_BattleBG.GetSize().x / 2.0f,
            -m_DT_BattleBG.GetSize().y / 2.0f,
            0.0f);

        m_CastEffects = BaseEffectManager.GetInstance().CreateUnit(
            m_DT_BattleBG.gameObject,
            m_DT_BattleBG.gameObject,
            "fx_battle_skillscene_attack",
            float.PositiveInfinity,
            effectPosition);
        m_CastEffects.LoadInstant = CutsceneEffectInit;
    }

    /// <summary>
    /// Caches the Animator of the loaded cutscene and hides the effect until FireCastEffect
    /// activates it; if loading produced no object, ANI_Casts stays null.
    /// </summary>
    private void CutsceneEffectInit()
    {
        GameObject createdEffect = m_CastEffects.GetEffect();
        if (createdEffect == null)
        {
            return;
        }

        ANI_Casts = createdEffect.GetComponentInChildren<Animator>();

        // 조명 이슈 수정
        ParticleShaderReimport(createdEffect);

        createdEffect.SetActive(false);
    }

    /// <summary>
    /// Walks the hierarchy depth first, reassigning every renderer's shared material shader to the
    /// shader found under the same name, and skipping renderers without a material or shader.
    /// </summary>
    private void ParticleShaderReimport(GameObject root)
    {
        if (root == null)
        {
            return;
        }

        // 루트 오브젝트부터 모든 재질 쉐이더 로드
        var renderers = root.GetComponents<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i].sharedMaterial == null || renderers[i].material.shader == null)
            {
                continue;
            }

            // shared는 전체영역이고 일반은 개체 영역이라서 마지막에 마테리얼 이름이 들어간다.
            renderers[i].sharedMaterial.shader = Shader.Find(renderers[i].sharedMaterial.shader.name);
        }

        // 자식 노드 순회
        for (int i = 0; i < root.transform.childCount; i++)
        {
            var child = root.transform.GetChild(i).gameObject;
            ParticleShaderReimport(child);
        }
    }

    /// <summary>
    /// Depends on CutsceneEffectInit having set ANI_Casts. It activates the effect, forces the
    /// animator parent's x scale to 1 and its z to -500, copies the attacker portrait, rebinds the
    /// animator so it restarts, plays every particle system and watches for the animation end.
    /// </summary>
    public void FireCastEffect()
    {
        GameObject ani = ANI_Casts.transform.parent.gameObject;
        if (ani == null)
        {
            return;
        }

        GameObject effectTarget = m_CastEffects.GetEffect();
        if (effectTarget == null)
        {
            return;
        }

        effectTarget.SetActive(true);

        string kind = string.Empty;

        Vector3 scale = ani.transform.localScale;
        scale.x = 1.0f;
        ani.transform.localScale = scale;

        Vector3 localPos = ani.transform.localPosition;
        localPos.z = (-500.0f);
        ani.transform.localPosition = localPos;

        CopyToCastAniTexture();

        ANI_Casts.Rebind();

        FireParticles(ANI_Casts.gameObject);
        SetAnimatorWatcher(effectTarget, ANI_Casts);
    }

    /// <summary>
    /// Sets the portrait on the shared material of the child named skillscene_user01, so every
    /// renderer using that material shows it; a missing child or renderer leaves the texture
    /// unchanged.
    /// </summary>
    private void CopyToCastAniTexture()
    {
        var userObject = ANI_Casts.gameObject.transform.FindChild("skillscene_user01");
        if (userObject == null)
        {
            return;
        }

        var render = userObject.GetComponent<Renderer>();
        if (render == null)
        {
            return;
        }

        render.sharedMaterial.SetTexture("_MainTex", m_MainTex);
    }

    /// <summary>
    /// Starts every ParticleSystem found under the given root.
    /// </summary>
    private void FireParticles(GameObject targetRoot)
    {
        if (targetRoot == null)
        {
            return;
        }

        var emitters = targetRoot.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < emitters.Length; i++)
        {
            emitters[i].Play();
        }
    }

    /// <summary>
    /// Reuses an AnimatorWatcher already on the object and adds one only when none exists, so
    /// repeated casts do not stack watchers.
    /// </summary>
    private void SetAnimatorWatcher(GameObject baseObject, Animator targetAnimator)
    {
        if (baseObject == null || targetAnimator == null)
        {
            return;
        }

        AnimatorWatcher watcher = baseObject.GetComponent<AnimatorWatcher>();
        if (watcher == null)
        {
            watcher = baseObject.AddComponent<AnimatorWatcher>();
        }
        watcher.WatchAnimatorPlayEnd(targetAnimator);
    }
    #endregion
    /// <summary>
    /// Destroys the tracked effects and clears the replay error callback before the base close
    /// runs.
    /// </summary>
    public override void OnClose()
    {
        DestoryEffect();
        Replay.replayErrorCallBack = null;
        base.OnClose();
    }

    /// <summary>
    /// Each tracked effect gets a destroy time of 0 and its field is nulled, so later null checks
    /// treat it as gone and ArrawEffectCreate builds its effects again only if the holder objects
    /// are missing.
    /// </summary>
    void DestoryEffect()
    {
        if (m_AttackEffect != null)
        {
            m_AttackEffect.SetDestroyTime(0f);
            m_AttackEffect = null;
        }

        if (m_StartEffect != null)
        {
            m_StartEffect.SetDestroyTime(0f);
            m_StartEffect = null;
        }

        if(m_AtttackDieEffect != null)
        {
            m_AtttackDieEffect.SetDestroyTime(0f);
            m_AtttackDieEffect = null;
        }

        if (m_DefendDieEffect != null)
        {
            m_DefendDieEffect.SetDestroyTime(0f);
            m_DefendDieEffect = null;
        }

        if(_createdEffect1 != null)
        {
            _createdEffect1.SetDestroyTime(0f);
            _createdEffect1 = null;
        }

        if(_createdEffect2 != null)
        {
            _createdEffect2.SetDestroyTime(0f);
            _createdEffect2 = null;
        }
    }

    /// <summary>
    /// Runs when the attack effect finishes loading and applies the same shader re-lookup as the
    /// cutscene.
    /// </summary>
    void AttackEffectLoadEnd()
    {
        var attackEffect = m_AttackEffect.GetEffect();
        if (attackEffect == null)
        {
            return;
        }

        ParticleShaderReimport(attackEffect);
    }

    /// <summary>
    /// Runs once per frame. The reservation timer advances even while playback is paused; the pause
    /// check then returns early; only after that does the battle mode advance.
    /// </summary>
    public override void Update()
    {
        if (m_CurrentReplay == null)
            return;

        if (m_bReservation == true)
        {
            m_ReservationTime += Time.deltaTime;
            if (m_ReservationTime > m_ReservationCheckTime)
            {
                m_ReservationTime = 0.0f;
                m_bReservation = false;
                // Both flags are reset before the call, so the callback may set a new reservation;
                // DefendAnimationEnd and AttackAnimationEnd chain their next step this way.
                OnReservation(m_ReservationKind);
            }
        }

        if (m_bActionStart == false)
        {
            m_ActionCheckTime += Time.deltaTime;
            if(m_ActionCheckTime > m_LimitTime)
            {                
                m_bActionStart = true;
                m_ActionCheckTime = 0.0f;
            }            
            return;
        }

        switch (m_BattleMode)
        {
            // Shows the start effect for 10 seconds and pauses. Because the timer starts at -0.5,
            // the first action comes after 2.0 seconds instead of 1.5.
            case BATTLEMODE.START:
                Vector3 Pos = m_DT_LeftTower.transform.localPosition;

                m_StartEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_LeftTower.gameObject,
                    "fx_battle_start", 10f);
                if (m_StartEffect != null)
                    m_StartEffect.SetPositionLocal(new Vector3((-650.0f) + m_Top_X, 120.0f, -210.0f));                

                m_bActionStart = false;
                m_ActionCheckTime = -0.5f;
                m_BattleMode = BATTLEMODE.BATTLE;
                break;
            // SetCurTurnInfo has already paused playback, so this state only lasts one frame once
            // the pause ends.
            case BATTLEMODE.TURNCHANGE:
                m_BattleMode = BATTLEMODE.BATTLE;
                break;
            // Runs messages from m_ActionIndex until one clears m_bActionStart. m_ActionIndex is
            // advanced before the break so the pausing message is not run again, and once the list
            // is used up every frame does nothing.
            case BATTLEMODE.BATTLE:
                for (int i = m_ActionIndex; i < m_CurrentReplay.Count;i++)
                {
                    m_CurrentReplay[i].Action(this);
                    m_ActionIndex = i + 1;
                    if (m_bActionStart == false)
                        break;
                }
                break;
            case BATTLEMODE.END:

                break;
        }

        base.Update();
    }

    /// <summary>
    /// A turn count of 1 skips the reset. For later turns, whichever soldier panel has left its
    /// home x is sent back over 0.5 seconds, the attacker being checked first, and playback pauses
    /// in TURNCHANGE.
    /// </summary>
    public void SetCurTurnInfo(ReplayParser.Turn _turn)
    {        
        if (_turn.Count != 1)
        {
            if (m_DT_AttSol.transform.localPosition.x != m_DT_AttSol.BoxStartPosition.x)
            {
                m_DT_AttSol.ScaleSize = 1.0f;
                m_DT_AttSol.ScaleDownTime = 0.5f;

                m_DT_AttSol.MovePos = m_DT_AttSol.BoxStartPosition;
                m_DT_AttSol.ReturnObject();
                m_DT_AttSol.OnComplete = null;
            }
            else if (m_DT_DefSol.transform.localPosition.x != m_DT_DefSol.BoxStartPosition.x)
            {
                m_DT_DefSol.ScaleSize = 1.0f;
                m_DT_DefSol.ScaleDownTime = 0.5f;

                m_DT_DefSol.MovePos = m_DT_DefSol.BoxStartPosition;
                m_DT_DefSol.ReturnObject();
                m_DT_DefSol.OnComplete = null;
            }            
            
            m_bActionStart = false;
            m_BattleMode = BATTLEMODE.TURNCHANGE;
        }

        // Turn digits and m_CurTurn are updated for every turn, including the first.
        SetTimeElapse(_turn.Count);
        m_CurTurn = _turn.Count;
    }

    /// <summary>
    /// Pauses playback before the attack is shown; the non-counter branches of DefaultVerSion later
    /// shorten that pause.
    /// </summary>
    public void SetCurAttackInfo(ReplayParser.Attack _attack)
    {
        m_bActionStart = false;

        DefaultVerSion(_attack);
    }

    /// <summary>
    /// Shows one attack. Tower bullets and die effects are hidden first. The attack is then handled
    /// in one of three branches: attacker-side unit, tower, or defender-side unit. Each branch
    /// refreshes the panels and lists, applies losses to the rosters and posts one chat line.
    /// </summary>
    void DefaultVerSion(ReplayParser.Attack _attack)
    {
        if (_playEffect1 != null)
        {
            _playEffect1.SetActive(false);
        }

        if (_playEffect2 != null)
        {
            _playEffect2.SetActive(false);
        }

        if (m_DefendSolDieObject != null)
        {
            m_DefendSolDieObject.SetActive(false);
        }

        if (m_AttackSolDieObject != null)
        {
            m_AttackSolDieObject.SetActive(false);
        }

        string space = string.Empty;
        string turnInfo = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref turnInfo, NrTSingleton<TableText>.Instance.GetTextByInterface("2464"), "turnNum", m_CurTurn);

        // DefNum holds the defender's count before and after the hit; each branch turns AfterNum
        // into the loss, so {120, 95} gives a loss of 25.
        int BeforeNum = _attack.DefNum[0];
        int AfterNum = _attack.DefNum[1];

        m_DT_AttSol.Visible = true;
        m_DT_DefSol.Visible = true;

        m_La_DefSolNum1.Visible = true;
        m_La_DefSolName.Visible = true;
        m_La_DefSquad.Visible = true;

        // An attacker-side unit hits a defender-side unit: the defender panel shows DefCID's unit
        // and the attacker panel shows AtkCID's unit.
        if (m_AttackCids.Contains(_attack.AtkCID))
        {
            AfterNum = BeforeNum - AfterNum;
            m_AttackChangeSolNum = AfterNum;            

            SetDefendSoldierInfo();
            SetAttackSoldierInfo();

            SetDefUIInfo(_attack.DefCID, _attack.DefKind, _attack.DefSquad);
            SetAtkUIInfo(_attack.AtkCID, _attack.AtkKind, _attack.AtkSquad);

            // On a counter, the exchange is recorded for the callbacks and the attacker panel is
            // tweened with a completion handler. This counter's loss is applied to the defender,
            // and the stored m_BeforeSol* loss to the attacker.
            if (_attack.TYPE == "Counter")
            {
                m_CurDefendCID = _attack.DefCID;
                m_CurAttackCID = _attack.AtkCID;

                m_CurAttackSolKind = _attack.AtkKind;
                m_CurAttackSquad = _attack.AtkSquad;

                m_CurDefendSolKind = _attack.DefKind;
                m_CurDefendSquad = _attack.DefSquad;

                // Completion triggers AttackAnimationEnd, and the reservation moves the defender
                // panel after m_ScaleUpTime.
                SetDefaultAttackSoldier(_attack.DefKind, true, true);

                SetDefSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, AfterNum);
                SetAtkSolNum(_attack.AtkCID, m_BeforeSolKind, m_BeforeSquad, m_BeforeSolNum);                

                // Read after SetDefSolNum has subtracted the loss, so this is the real remaining
                // count.
                int afterNum = GetSoldierNumByKind(_attack.DefCID,_attack.DefKind, _attack.DefSquad, false);
                
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2732"),
                    "armynum", Plugin_Common.Number_Format(_attack.AtkSquad),
                    "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                    "afterunitnum", Plugin_Common.Number_Format(afterNum));
            }
            else
            {
                // Shortens the pause to about 0.4 seconds, since a plain attack only posts text
                // and possibly a tween.
                m_ActionCheckTime = m_LimitTime - m_ScaleUpTime - 0.1f;

                // Losses are held here and applied when the next Counter message arrives.
                m_BeforeSolKind = _attack.DefKind;
                m_BeforeSolNum = AfterNum;
                m_BeforeSquad = _attack.DefSquad;

                // The roster is not yet reduced, so the loss is subtracted by hand for the text
                // and clamped at 0; with 40 remaining and a stored loss of 55 the text shows 0.
                int afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, false);
                afterNum -= m_BeforeSolNum;

                if (afterNum < 0)
                    afterNum = 0;
                    
                // Only the first plain attack of a turn animates the panel and uses text 2730;
                // later attacks in the same turn use text 2708 without animation.
                if (m_CurTurn != m_ExTurn)
                {
                    m_ExTurn = m_CurTurn;

                    SetDefaultAttackSoldier(_attack.DefKind, false, false);
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2730"),
                        "armynum", Plugin_Common.Number_Format(_attack.AtkSquad),
                        "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                        "afterunitnum", Plugin_Common.Number_Format(afterNum));
                }
                else
                {
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2708"),
                    "armynum", Plugin_Common.Number_Format(_attack.AtkSquad),
                    "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                    "afterunitnum", Plugin_Common.Number_Format(afterNum));
                }
                   
                // The turn prefix is added only in plain attacks; counter lines are posted without
                // it.
                space = turnInfo + space;
            }
        }
        else
        {
            // The attacker is a tower or a defender-side unit, and the loss falls on an
            // attacker-side unit.
            AfterNum = BeforeNum - AfterNum;
            m_DefendChangeSolNum = AfterNum;
            
            SetAttackSoldierInfo();
            
            // Tower attacks have no defending unit, so the defender panel and labels are hidden;
            // the unit that was hit is shown on the attacker panel.
            if(_attack.TYPE == "Tower")
            {
                m_DT_DefSol.Visible = false;
                m_La_DefSolNum1.Visible = false;
                m_La_DefSolName.Visible = false;
                m_La_DefSquad.Visible = false;

                // Kind 2400 counts down the left tower and any other kind the right tower, with
                // both counters clamped at 0.
                if (_attack.AtkKind == 2400)
                {
                    m_LeftTowerTurn--;
                    if (m_LeftTowerTurn < 0)
                        m_LeftTowerTurn = 0;

                    m_La_TowerTurn2.SetText(m_LeftTowerTurn.ToString());
                }
                else
                {
                    m_RightTowerTurn--;
                    if (m_RightTowerTurn < 0)
                        m_RightTowerTurn = 0;

                    m_La_TowerTurn1.SetText(m_RightTowerTurn.ToString());
                }                

                SetAtkUIInfo(_attack.DefCID,_attack.DefKind,_attack.DefSquad);

                ArrawEffectCreate();

                // Tower losses are applied at once, and the text reads the reduced count from the
                // attack roster.
                SetAtkSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, AfterNum);

                int afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, true);
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2463"),
                    "attunitname", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(_attack.AtkKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                    "afterunitnum", Plugin_Common.Number_Format(afterNum));

                space = turnInfo + space;

                // After 0.72 seconds DefendInfoChange shows the floating loss and, when needed,
                // the die effect for the unit that was hit.
                m_bReservation = true;
                m_ReservationKind = _attack.DefKind;
                m_ReservationCheckTime = 0.72f;
                OnReservation = DefendInfoChange;

                m_CurAttackCID = _attack.DefCID;
                m_CurAttackSolKind = _attack.DefKind;
                m_CurAttackSquad = _attack.DefSquad;

                // -1 tells DefendInfoChange to skip the defender-side half, since a tower has no
                // roster entry.
                m_CurDefendCID = -1;
            }
            else
            {
                // A defender-side unit hits an attacker-side unit, so the panels are filled the
                // other way round: AtkCID on the defender panel, DefCID on the attacker panel.
                SetDefendSoldierInfo();

                SetDefUIInfo(_attack.AtkCID, _attack.AtkKind, _attack.AtkSquad);
                SetAtkUIInfo(_attack.DefCID, _attack.DefKind, _attack.DefSquad);

                // Mirror of the attacker counter: the defender panel is tweened, this counter's
                // loss goes to the attacker-side unit, and the stored loss to the defender-side
                // unit.
                if (_attack.TYPE == "Counter")
                {
                    m_CurDefendCID = _attack.AtkCID;
                    m_CurAttackCID = _attack.DefCID;

                    m_CurAttackSolKind = _attack.DefKind;
                    m_CurAttackSquad = _attack.DefSquad;

                    m_CurDefendSolKind = _attack.AtkKind;
                    m_CurDefendSquad = _attack.AtkSquad;                    

                    // Completion triggers DefendAnimationEnd, and the reservation moves the
                    // attacker panel after m_ScaleUpTime.
                    SetDefaultDefendSoldier(_attack.AtkKind, true, true);

                    SetAtkSolNum(_attack.DefCID, _attack.DefKind, _attack.DefSquad, AfterNum);
                    SetDefSolNum(_attack.AtkCID, m_BeforeSolKind, m_BeforeSquad, m_BeforeSolNum);

                    int afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, true);
                    NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2733"),
                        "armynum", Plugin_Common.Number_Format(_attack.AtkSquad),
                        "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                        "afterunitnum", Plugin_Common.Number_Format(afterNum));                    
                }
                else
                {
                    // Same shortened pause and stored losses as the attacker branch, with the
                    // remaining count read from the attack roster.
                    m_ActionCheckTime = m_LimitTime - m_ScaleUpTime - 0.1f;
                 
                    m_BeforeSolKind = _attack.DefKind;
                    m_BeforeSolNum = AfterNum;
                    m_BeforeSquad = _attack.DefSquad;

                    int afterNum = GetSoldierNumByKind(_attack.DefCID, _attack.DefKind, _attack.DefSquad, true);
                    afterNum -= m_BeforeSolNum;

                    if (afterNum < 0)
                        afterNum = 0;

                    // First plain attack of the turn animates the defender panel with text 2731;
                    // later ones only post text 2735.
                    if (m_CurTurn != m_ExTurn)
                    {
                        m_ExTurn = m_CurTurn;
                        SetDefaultDefendSoldier(_attack.AtkKind, false, false);
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2731"),
                            "armynum", Plugin_Common.Number_Format(_attack.AtkSquad),
                            "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                            "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                            "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                            "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                            "afterunitnum", Plugin_Common.Number_Format(afterNum));
                    }
                    else
                    {
                        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2735"),
                        "armynum", Plugin_Common.Number_Format(_attack.AtkSquad),
                        "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "beforeunitnum", Plugin_Common.Number_Format(AfterNum),
                        "afterunitnum", Plugin_Common.Number_Format(afterNum));
                    }
                    
                    space = turnInfo + space;
                }
            }
        }

        // The chat label is cleared each time, so it only ever holds the latest attack line.
        m_La_Text.ClearList(true);
        m_La_Text.PushText(space, null);
    }

    /// <summary>
    /// Shows a defending unit on the defender panel: image and name come from the kind, and the
    /// count is the Num of the first entry matching both kind and squad, or 0 when none matches.
    /// CID must already be a key in m_DefendSoldier.
    /// </summary>
    void SetDefUIInfo(long CID, int solKind, int squad)
    {
        m_DT_DefSol.SetTexture(Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_512_Texture(solKind));

        int solnum = 0;
        for (int i = 0; i < m_DefendSoldier[CID].Count; i++)
        {
            if (m_DefendSoldier[CID][i].Kind == solKind && m_DefendSoldier[CID][i].squad == squad)
            {
                solnum = m_DefendSoldier[CID][i].Num;
                break;
            }
        }

        string solNum = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2748"), "solnum", Plugin_Common.Number_Format(solnum));

        m_La_DefSolNum1.SetText(solNum);
        m_La_DefSolName.SetText(Base_Soldier_Manager.Get_Instance().Get_SolName(solKind));
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2749"), "solgroup", Plugin_Common.Number_Format(squad));
        m_La_DefSquad.SetText(solNum);
    }

    /// <summary>
    /// Mirror of SetDefUIInfo for the attacker panel, reading m_AttackSoldier.
    /// </summary>
    void SetAtkUIInfo(long CID, int solKind,int squad)
    {
        m_DT_AttSol.SetTexture(Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_512_Texture(solKind));
        int solnum = 0;
        for (int i = 0; i < m_AttackSoldier[CID].Count; i++)
        {
            if (m_AttackSoldier[CID][i].Kind == solKind && m_AttackSoldier[CID][i].squad == squad)
            {
                solnum = m_AttackSoldier[CID][i].Num;
                break;
            }
        }

        string solNum = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2748"), "solnum", Plugin_Common.Number_Format(solnum));

        m_La_AttSolNum1.SetText(solNum);
        m_La_AttSolName.SetText(Base_Soldier_Manager.Get_Instance().Get_SolName(solKind));
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2749"), "solgroup", Plugin_Common.Number_Format(squad));
        m_La_AttSquad.SetText(solNum);
    }

    /// <summary>
    /// Floats text 2670 next to one of the panels, and does nothing while the buff or chat dialog
    /// is open. In the positions, "- -m_Top_Y" subtracts a negation, so the y offset is y + 40 +
    /// m_Top_Y.
    /// </summary>
    void SetCounterText(bool bCouterAttack)
    {
        Soldier_BuffInfo_Dlg Buff = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
        BattleChat_Dlg Chat = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG) as BattleChat_Dlg;

        if (Buff != null || Chat != null)
            return;

        if (bCouterAttack)
        {
            Vector3 StartPos = new Vector3(m_DT_AttSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_AttSol.transform.localPosition.y + 40.0f  - -m_Top_Y, this.InteractivePanel.transform.position.z - 10.0f);
            Vector3 TextPos = new Vector3(m_DT_AttSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_AttSol.transform.localPosition.y + 40.0f - -m_Top_Y, this.InteractivePanel.transform.position.z - 10.0f);
            
            m_DefendSoldierText.Init(m_DT_NumericOrig, m_LB_TextOrig);
            m_DefendSoldierText.ShowNumeric(TextPos, StartPos, 0, NrTSingleton<TableText>.Instance.GetTextByInterface("2670"), eTextEffectFormat.TEXT);
        }
        else
        {
            Vector3 StartPos = new Vector3(m_DT_DefSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 40.0f - -m_Top_Y, this.InteractivePanel.transform.position.z);
            Vector3 TextPos = new Vector3(m_DT_DefSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 40.0f - -m_Top_Y, this.InteractivePanel.transform.position.z);

            m_DefendSoldierText.Init(m_DT_NumericOrig, m_LB_TextOrig);
            m_DefendSoldierText.ShowNumeric(TextPos, StartPos, 0, NrTSingleton<TableText>.Instance.GetTextByInterface("2670"), eTextEffectFormat.TEXT);
        }
    }

    /// <summary>
    /// Scales the defender panel up to 1.2 over 0.3 seconds and down over 0.7, targeting 255 units
    /// left plus m_Top_X and 50 up. With bComplete, the completion handler is set and the attacker
    /// panel is nudged after m_ScaleUpTime.
    /// </summary>
    void SetDefaultDefendSoldier(int defSolkind, bool bStopScale, bool bComplete)
    {
        m_DT_DefSol.ScaleSize = m_ScaleUpSize;
        m_DT_DefSol.ScaleUpTime = m_ScaleUpTime;
        m_DT_DefSol.ScaleDownTime = 0.7f;
        m_DT_DefSol.MovePos = new Vector3(m_DT_DefSol.transform.localPosition.x - 255.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 50.0f, m_DT_DefSol.transform.localPosition.z);
        m_DT_DefSol.TweenAttackAnimation(bStopScale);
        m_DT_DefSol.CompeteNum = defSolkind;
        if (bComplete)
        {
            m_DT_DefSol.OnComplete = DefendAnimationEnd;

            m_bReservation = true;
            m_ReservationCheckTime = m_ScaleUpTime;
            OnReservation = SetAttackSoldierMove;
        }
        else
        {
            m_DT_DefSol.OnComplete = null;
        }
    }
    /// <summary>
    /// Moves the defender panel 80 units left over 0.1 seconds from where it stands now.
    /// </summary>
    void SetDefendSoldierMove(int solNum)
    {
        m_DT_DefSol.CurPos = new Vector3(m_DT_DefSol.transform.localPosition.x, m_DT_DefSol.transform.localPosition.y, m_DT_DefSol.transform.localPosition.z);
        m_DT_DefSol.MovePos = new Vector3(m_DT_DefSol.transform.localPosition.x - 80.0f, m_DT_DefSol.transform.localPosition.y, m_DT_DefSol.transform.localPosition.z);
        m_DT_DefSol.MoveTime = 0.1f;
        m_DT_DefSol.ControlMove();
    }

    /// <summary>
    /// End of the defender tween. It skips everything while the buff or chat dialog is open,
    /// replaces the attack effect with a one-second effect on the attacker panel, and schedules
    /// DefendInfoChange after 0.3 seconds.
    /// </summary>
    void DefendAnimationEnd(int solKind)
    {
        Soldier_BuffInfo_Dlg Buff = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
        BattleChat_Dlg Chat = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG) as BattleChat_Dlg;

        if (Buff != null || Chat != null)
            return;

        if (m_AttackEffect != null)
        {
            m_AttackEffect.SetDestroyTime(0f);
            m_AttackEffect = null;
        }

        m_AttackEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_AttSol.gameObject,
                "fx_battle_attack", 1f);

        m_AttackEffect.LoadInstant = AttackEffectLoadEnd;

        if (m_AttackEffect != null)
            m_AttackEffect.SetPositionLocal(new Vector3(0.0f + m_Top_X, -160.0f, m_DT_AttSol.transform.localPosition.z));

        m_bReservation = true;
        m_ReservationCheckTime = 0.3f;
        OnReservation = DefendInfoChange;        
    }

    /// <summary>
    /// Shows the results of a defender-side or tower hit: the floating loss left of the attacker
    /// panel, the attacker unit's remaining count, and the die effect at zero. Unless it is a tower
    /// attack, the same is done for the defender side.
    /// </summary>
    void DefendInfoChange(int solKind)
    {
        Vector3 StartPos = new Vector3(m_DT_AttSol.transform.localPosition.x - 170.0f + m_Top_X, m_DT_AttSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);
        Vector3 TextPos = new Vector3(m_DT_AttSol.transform.localPosition.x - 170.0f + m_Top_X, m_DT_AttSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);
        // When the text would start right of the panel's home x, it is moved a further 50 units
        // left.
        if (m_DT_AttSol.BoxStartPosition.x < StartPos.x)
        {
            StartPos.x -= 50.0f;
            TextPos.x -= 50.0f;
        }

        m_DefendSoldierText.Init(m_DT_NumericOrig, m_LB_TextOrig);
        m_DefendSoldierText.ShowNumeric(TextPos, StartPos, m_DefendChangeSolNum, string.Empty, eTextEffectFormat.NUMERIC);

        int Num = 0;
        for (int i = 0; i < m_AttackSoldier[m_CurAttackCID].Count; i++)
        {
            if (m_AttackSoldier[m_CurAttackCID][i].Kind == m_CurAttackSolKind && m_AttackSoldier[m_CurAttackCID][i].squad == m_CurAttackSquad)
            {
                Num = m_AttackSoldier[m_CurAttackCID][i].Num;
                break;
            }
        }
        // A count of zero hides the panel and shows the die effect in its place.
        if (Num == 0)
        {
            m_DT_AttSol.Visible = false;
            if (m_AttackSolDieObject != null)
                m_AttackSolDieObject.SetActive(true);
        }

        string solNum = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2748"), "solnum", Plugin_Common.Number_Format(Num));
        m_La_AttSolNum1.SetText(solNum);

        // For a tower attack the attacker die effect sits at x -170; in an exchange it sits at
        // -50, and the defender die effect at +170.
        if (m_CurDefendCID == -1)
        {
            m_AttackSolDieObject.transform.localPosition = new Vector3(-170 + m_Top_X, -200, 0f);
        }
        else
        {
            m_AttackSolDieObject.transform.localPosition = new Vector3(-50 + m_Top_X, -200, 0f);

            StartPos = new Vector3(m_DT_DefSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);
            TextPos = new Vector3(m_DT_DefSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);

            m_DefendSoldierText.Init(m_DT_NumericOrig, m_LB_TextOrig);
            m_DefendSoldierText.ShowNumeric(TextPos, StartPos, m_AttackChangeSolNum, string.Empty, eTextEffectFormat.NUMERIC);

            for (int i = 0; i < m_DefendSoldier[m_CurDefendCID].Count; i++)
            {
                if (m_DefendSoldier[m_CurDefendCID][i].Kind == m_CurDefendSolKind && m_DefendSoldier[m_CurDefendCID][i].squad == m_CurDefendSquad)
                {
                    Num = m_DefendSoldier[m_CurDefendCID][i].Num;
                    break;
                }
            }
            if (Num == 0)
            { 
                m_DT_DefSol.Visible = false;

                if (m_DefendSolDieObject != null)
                {
                    m_DefendSolDieObject.SetActive(true);
                    m_DefendSolDieObject.transform.localPosition = new Vector3(170 + m_Top_X, -200, 0f);
                }
            }

            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2748"), "solnum", Plugin_Common.Number_Format(Num));
            m_La_DefSolNum1.SetText(solNum);
        }
    }

    /// <summary>
    /// Attacker counterpart of SetDefaultDefendSoldier, with the tween target fixed at (700 +
    /// m_Top_X, -149). With bComplete, AttackAnimationEnd is attached and the defender panel is
    /// nudged after m_ScaleUpTime.
    /// </summary>
    void SetDefaultAttackSoldier(int defSolKind,bool bStopScale, bool bComplete)
    {
        m_DT_AttSol.ScaleSize = m_ScaleUpSize;
        m_DT_AttSol.ScaleUpTime = m_ScaleUpTime;
        m_DT_AttSol.ScaleDownTime = 0.7f;
        m_DT_AttSol.MovePos = new Vector3(700.0f+ m_Top_X, -149f, m_DT_AttSol.transform.localPosition.z);
        m_DT_AttSol.TweenAttackAnimation(bStopScale);
        m_DT_AttSol.CompeteNum = defSolKind;
        if (bComplete)
        {
            m_DT_AttSol.OnComplete = AttackAnimationEnd;

            m_bReservation = true;
            m_ReservationCheckTime = m_ScaleUpTime;
            OnReservation = SetDefendSoldierMove;
        }
        else
        {
            m_DT_AttSol.OnComplete = null;   
        }
    }
    /// <summary>
    /// Moves the attacker panel 80 units right over 0.1 seconds from where it stands now.
    /// </summary>
    void SetAttackSoldierMove(int solNum)
    {
        m_DT_AttSol.CurPos = new Vector3(m_DT_AttSol.transform.localPosition.x, m_DT_AttSol.transform.localPosition.y, m_DT_AttSol.transform.localPosition.z);
        m_DT_AttSol.MovePos = new Vector3(m_DT_AttSol.transform.localPosition.x + 80.0f, m_DT_AttSol.transform.localPosition.y, m_DT_AttSol.transform.localPosition.z);
        m_DT_AttSol.MoveTime = 0.1f;
        m_DT_AttSol.ControlMove();
    }

    /// <summary>
    /// End of the attacker tween. It skips while the buff or chat dialog is open, replaces the
    /// attack effect and schedules AttackInfoChange after 0.3 seconds.
    /// </summary>
    void AttackAnimationEnd(int solKind)
    {
        Soldier_BuffInfo_Dlg Buff = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
        BattleChat_Dlg Chat = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG) as BattleChat_Dlg;

        if (Buff != null || Chat != null)
            return;

        if (m_AttackEffect != null)
        {
            m_AttackEffect.SetDestroyTime(0f);
            m_AttackEffect = null;
        }

        m_AttackEffect = BaseEffectManager.GetInstance().CreateUnit(m_DT_AttSol.gameObject,
                "fx_battle_attack", 1f);

        m_AttackEffect.LoadInstant = AttackEffectLoadEnd;

        if (m_AttackEffect != null)
            m_AttackEffect.SetPositionLocal(new Vector3(m_Top_X, -160.0f, m_DT_DefSol.transform.localPosition.z));

        m_bReservation = true;
        m_ReservationCheckTime = 0.3f;
        OnReservation = AttackInfoChange;        
    }

    /// <summary>
    /// Shows both sides after an attacker-side counter exchange: floating losses next to each
    /// panel, refreshed counts, and die effects for any unit left with zero.
    /// </summary>
    void AttackInfoChange(int solKind)
    {
        Vector3 StartPos = new Vector3(m_DT_DefSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);
        Vector3 TextPos = new Vector3(m_DT_DefSol.transform.localPosition.x + 170.0f + m_Top_X, m_DT_DefSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);
        
        m_DefendSoldierText.Init(m_DT_NumericOrig, m_LB_TextOrig);
        m_DefendSoldierText.ShowNumeric(TextPos, StartPos, m_AttackChangeSolNum, string.Empty, eTextEffectFormat.NUMERIC);

        // The second number uses another pooled line from m_DefendSoldierText, because the first
        // one is still moving and not idle.
        StartPos = new Vector3(m_DT_AttSol.transform.localPosition.x - 170.0f + m_Top_X, m_DT_AttSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);
        TextPos = new Vector3(m_DT_AttSol.transform.localPosition.x - 170.0f + m_Top_X, m_DT_AttSol.transform.localPosition.y + 40.0f - m_Top_Y, this.InteractivePanel.transform.position.z);

        m_DefendSoldierText.Init(m_DT_NumericOrig, m_LB_TextOrig);
        m_DefendSoldierText.ShowNumeric(TextPos, StartPos, m_DefendChangeSolNum, string.Empty, eTextEffectFormat.NUMERIC);
        
        int Num = 0;
        for (int i = 0; i < m_DefendSoldier[m_CurDefendCID].Count; i++)
        {
            if (m_DefendSoldier[m_CurDefendCID][i].Kind == m_CurDefendSolKind && m_DefendSoldier[m_CurDefendCID][i].squad == m_CurDefendSquad)
            {
                Num = m_DefendSoldier[m_CurDefendCID][i].Num;
                break;
            }
        }
        if(Num == 0)
        {
            m_DT_DefSol.Visible = false;

            if (m_DefendSolDieObject != null)
            {
                m_DefendSolDieObject.SetActive(true);
                m_DefendSolDieObject.transform.localPosition = new Vector3(-50 + m_Top_X, -200, 0f);
            }
        }

        string solNum = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2748"), "solnum", Plugin_Common.Number_Format(Num));
        m_La_DefSolNum1.SetText(solNum);

        for (int i = 0; i < m_AttackSoldier[m_CurAttackCID].Count; i++)
        {
            if (m_AttackSoldier[m_CurAttackCID][i].Kind == m_CurAttackSolKind && m_AttackSoldier[m_CurAttackCID][i].squad == m_CurAttackSquad)
            {
                Num = m_AttackSoldier[m_CurAttackCID][i].Num;
                break;
            }
        }
        if (Num == 0)
        {
            m_DT_AttSol.Visible = false;

            if (m_AttackSolDieObject != null)
            {
                m_AttackSolDieObject.SetActive(true);
                m_AttackSolDieObject.transform.localPosition = new Vector3(-170 + m_Top_X, -200, 0f);
            }
        }

        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref solNum, NrTSingleton<TableText>.Instance.GetTextByInterface("2748"), "solnum", Plugin_Common.Number_Format(Num));
        m_La_AttSolNum1.SetText(solNum);
    }

    /// <summary>
    /// Shows the tower bullet effects, and does nothing while the buff or chat dialog is open. The
    /// holder objects and infinite-lifetime effects are created on first use, at each tower's local
    /// position shifted by (-50 + m_Top_X, +70 - m_Top_Y).
    /// </summary>
    void ArrawEffectCreate()
    {
        Soldier_BuffInfo_Dlg Buff = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
        BattleChat_Dlg Chat = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.BATTLECHAT_DLG) as BattleChat_Dlg;

        if (Buff != null || Chat != null)
            return;

        // Both holders are created again if either is missing, so they always exist as a pair.
        if(_playEffect1 == null || _playEffect2 == null)
        {
            _playEffect1 = new GameObject(_effectKind1);
            _playEffect2 = new GameObject(_effectKind1);

            _playEffect1.transform.parent = m_DT_LeftTower.transform;
            _playEffect2.transform.parent = m_DT_RightTower.transform;

            Vector3 localpos = m_DT_LeftTower.transform.localPosition;
            localpos.x = localpos.x - 50.0f + m_Top_X;
            localpos.y = localpos.y + 70.0f - m_Top_Y;
            _createdEffect1 = BaseEffectManager.GetInstance().CreateUnit(_playEffect1, null, _effectKind1, float.PositiveInfinity, localpos);

            localpos = m_DT_RightTower.transform.localPosition;
            localpos.x = localpos.x - 50.0f + m_Top_X;
            localpos.y = localpos.y + 70.0f - m_Top_Y;
            _createdEffect2 = BaseEffectManager.GetInstance().CreateUnit(_playEffect2, null, _effectKind1, float.PositiveInfinity, localpos);
        }

        _playEffect1.SetActive(true);
        _playEffect2.SetActive(true);        
    }

    /// <summary>
    /// Creates the two die effect holders once under the background, at the panels' positions when
    /// this runs, and always leaves them inactive.
    /// </summary>
    void DieEffectCreate()
    {
        if(m_AttackSolDieObject == null || m_DefendSolDieObject == null)
        {
            m_AttackSolDieObject = new GameObject("fx_battle_dieattack");
            m_DefendSolDieObject = new GameObject("fx_battle_diedefend");

            m_AttackSolDieObject.transform.parent = m_DT_BattleBG.transform;
            m_DefendSolDieObject.transform.parent = m_DT_BattleBG.transform;

            Vector3 pos = m_DT_AttSol.transform.localPosition;
            m_AtttackDieEffect = BaseEffectManager.GetInstance().CreateUnit(m_AttackSolDieObject, null,
                "fx_battle_die", float.PositiveInfinity, pos);

            pos = m_DT_DefSol.transform.localPosition;
            m_DefendDieEffect = BaseEffectManager.GetInstance().CreateUnit(m_DefendSolDieObject, null,
                "fx_battle_die", float.PositiveInfinity, pos);
        }
        
        m_AttackSolDieObject.SetActive(false);
        m_DefendSolDieObject.SetActive(false);
    }

    /// <summary>
    /// Shows a turn count on three digit textures. Negative values and values over three digits are
    /// ignored, leaving the previous digits. Unused higher digits get Number0, so 7 shows as 0 0 7.
    /// </summary>
    void SetTimeElapse(int time)
    {
        if (time < 0)
            return;

        string timeElapse = time.ToString();

        if (timeElapse.Length > 3)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            if (i >= timeElapse.Length)
            {
                if (m_DT_BattleTime[i] != null)
                    m_DT_BattleTime[i].SetTexture("Number0");
            }
            else
            {
                // Index i reads the i-th character from the right: for "47", i = 0 gives "7" and i
                // = 1 gives "4".
                string stIndex = timeElapse.Substring(timeElapse.Length - i - 1, 1);

                int Index = 0;
                if (!string.IsNullOrEmpty(stIndex))
                {
                    try
                    {
                        Index = int.Parse(stIndex);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e);
                    }
                }

                string ImagePath = string.Format("Number{0}", Index);

                if (m_DT_BattleTime[i] != null)
                    m_DT_BattleTime[i].SetTexture(ImagePath);
            }
        }
    }

    /// <summary>
    /// Rebuilds the defender list box from m_Def_AttackSoldier. Consecutive duplicates are skipped,
    /// and the loop stops after three positive kinds, so [5, 5, 7, 5, 9] shows 5, 7, 5.
    /// </summary>
    void SetDefendSoldierInfo()
    {
        m_NLB_DefSolNum.Clear();
        int[] solKind = new int[3];
        int n = 0;
        int exValue = 0;
        for (int i = 0; i < m_Def_AttackSoldier.Count; i++)
        {
            // Checked at the top of each pass, so the third positive kind is still added before
            // the loop stops.
            if (solKind[2] > 0)
                break;

            if (exValue == m_Def_AttackSoldier[i])
                continue;

            NewListItem item = new NewListItem(m_NLB_DefSolNum);

            // Zero or negative entries add an item with layer 1 hidden and do not count toward the
            // three kinds; a leading 0 is skipped because exValue starts at 0.
            if (m_Def_AttackSoldier[i] > 0)
            {
                solKind[n] = m_Def_AttackSoldier[i];
                n++;

                exValue = m_Def_AttackSoldier[i];
                item.SetListItemData(DT_Sol, Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(m_Def_AttackSoldier[i]));
                item.SetListItemData(La_Solname, Base_Soldier_Manager.Get_Instance().Get_SolName(m_Def_AttackSoldier[i]));
                item.SetListItemData(La_Tier, Base_Soldier_Manager.Get_Instance().Get_Tier(m_Def_AttackSoldier[i]).ToString());
            }
            else
            {
                m_NLB_DefSolNum.SetVisibleLayer(ref item, 1, false);
            }

            m_NLB_DefSolNum.Add(item);
        }

        m_NLB_DefSolNum.RepositionItems();

        // When the front kind changes after the first build, the new front icon slides over 0.4
        // seconds to the main panel position while the main panel is hidden at alpha 0;
        // SetMainImageAlpha restores it when the slide completes.
        if (m_ExDefendSolKind != solKind[0] && m_ExDefendSolKind != 0)
        {
            DrawTexture draw = m_NLB_DefSolNum.Get_Element<DrawTexture>(0, DT_Sol);
            if (draw != null)
            {
                draw.BoxStartPosition = draw.transform.localPosition;
                draw.MovePos = new Vector3((-571f + 312.0f) + m_Top_X, -171f, draw.transform.localPosition.z);
                draw.MoveTime = 0.4f;
                draw.ObjectMove();
                draw.OnComplete = SetMainImageAlpha;
                m_DT_DefSol.SetAlpha(0f);
            }
        }

        m_ExDefendSolKind = solKind[0];
    }

    /// <summary>
    /// Mirror of SetDefendSoldierInfo for the attacker list, using m_Atk_AttackSoldier and a slide
    /// target of (270 + m_Top_X, -201).
    /// </summary>
    void SetAttackSoldierInfo()
    {
        m_NLB_AttSolnum.Clear();
        int[] solKind = new int[3];
        int n = 0;
        int exValue = 0;
        for (int i = 0; i < m_Atk_AttackSoldier.Count; i++)
        {
            if (solKind[2] > 0)
                break;

            if (exValue == m_Atk_AttackSoldier[i])
                continue;

            NewListItem item = new NewListItem(m_NLB_AttSolnum);

            if (m_Atk_AttackSoldier[i] > 0)
            {
                solKind[n] = m_Atk_AttackSoldier[i];
                n++;

                exValue = m_Atk_AttackSoldier[i];
                item.SetListItemData(DT_Sol, Base_Soldier_Manager.Get_Instance().Get_Sol_ImagePath_128_Texture(m_Atk_AttackSoldier[i]));
                item.SetListItemData(La_Solname, Base_Soldier_Manager.Get_Instance().Get_SolName(m_Atk_AttackSoldier[i]));
                item.SetListItemData(La_Tier, Base_Soldier_Manager.Get_Instance().Get_Tier(m_Atk_AttackSoldier[i]).ToString());
            }
            else
            {
                m_NLB_AttSolnum.SetVisibleLayer(ref item, 1, false);
            }

            m_NLB_AttSolnum.Add(item);
        }

        m_NLB_AttSolnum.RepositionItems();

        if (m_ExAttackSolKind != solKind[0] && m_ExAttackSolKind != 0)
        {
            DrawTexture draw = m_NLB_AttSolnum.Get_Element<DrawTexture>(0, DT_Sol);
            if (draw != null)
            {
                draw.BoxStartPosition = draw.transform.localPosition;
                draw.MovePos = new Vector3(270.0f + m_Top_X, -201f, draw.transform.localPosition.z);
                draw.MoveTime = 0.4f;

                draw.ObjectMove();
                draw.OnComplete = SetMainImageAlpha;
                m_DT_AttSol.SetAlpha(0f);
            }
        }

        m_ExAttackSolKind = solKind[0];
    }

    /// <summary>
    /// Completion handler for both list slides; it restores both main panels, whichever one was
    /// hidden.
    /// </summary>
    void SetMainImageAlpha(int num)
    {
        m_DT_DefSol.SetAlpha(1f);
        m_DT_AttSol.SetAlpha(1f);
    }

    /// <summary>
    /// Subtracts solNum from the first entry matching kind and squad, clamped at 0, and removes one
    /// queued occurrence of that kind. It then lowers current HP by Hp times solNum and refreshes
    /// the bar and the current/max label. With no matching entry, only the bar and label are
    /// refreshed.
    /// </summary>
    void SetAtkSolNum(long cid, int solKind,int squad, int solNum)
    {
        for (int i = 0; i < m_AttackSoldier[cid].Count; i++)
        {
            if (m_AttackSoldier[cid][i].Kind == solKind && m_AttackSoldier[cid][i].squad == squad)
            {
                m_AttackSoldier[cid][i].Num -= solNum;
                if (m_AttackSoldier[cid][i].Num < 0)
                    m_AttackSoldier[cid][i].Num = 0;

                SetAttackSoldierDelete(solKind);

                m_AttackCurSolHp -= (m_AttackSoldier[cid][i].Hp * solNum);
                m_AttackCurrentSolnum -= solNum;
                break;
            }
        }

        // The bar is current HP over total HP capped at 1; for example 1500 / 2000 gives 0.75.
        float v = (float)((double)m_AttackCurSolHp / (double)m_AttackSolHp);
        m_PB_UserHP1.Value = Math.Min(1.0f, v);            

        // Only the displayed count is clamped; m_AttackCurSolHp is not.
        if (m_AttackCurrentSolnum < 0)
            m_AttackCurrentSolnum = 0;

        string strSolNum = string.Format("{0}/{1}", Plugin_Common.Number_Format(m_AttackCurrentSolnum), Plugin_Common.Number_Format(m_AttackMaxSolNum));
        m_La_AttSolNum2.SetText(strSolNum);
    }

    /// <summary>
    /// Mirror of SetAtkSolNum for the defender roster, bar and label.
    /// </summary>
    void SetDefSolNum(long cid, int solKind,int squad, int solNum)
    {
        for (int i = 0; i < m_DefendSoldier[cid].Count; i++)
        {
            if (m_DefendSoldier[cid][i].Kind == solKind && m_DefendSoldier[cid][i].squad == squad)
            {
                m_DefendSoldier[cid][i].Num -= solNum;
                if (m_DefendSoldier[cid][i].Num < 0)
                    m_DefendSoldier[cid][i].Num = 0;

                SetDefendSoldierDelete(solKind);

                m_DefendCurrentHp -= (m_DefendSoldier[cid][i].Hp * solNum);
                m_DefendCurrentSolnum -= solNum;
                
                break;
            }
        }

        float v = (float)((double)m_DefendCurrentHp / (double)m_DefendSolHp);
        m_PB_UserHP2.Value = Math.Min(1.0f,v);

        if (m_DefendCurrentSolnum < 0)
            m_DefendCurrentSolnum = 0;

        string strSolNum = string.Format("{0}/{1}", Plugin_Common.Number_Format(m_DefendCurrentSolnum), Plugin_Common.Number_Format(m_DefendMaxSolNum));
        m_La_DefSolNum2.SetText(strSolNum);
    }

    /// <summary>
    /// Returns the Num of the first entry matching kind and squad in the chosen side's roster, or 0
    /// when none matches; the CID must be a key of that roster.
    /// </summary>
    int GetSoldierNumByKind(long cid, int solKind,int squad, bool bAttackSoldier)
    {
        int curnum = 0;

        if (bAttackSoldier)
        {
            for (int i = 0; i < m_AttackSoldier[cid].Count; i++)
            {
                if (m_AttackSoldier[cid][i].Kind == solKind && m_AttackSoldier[cid][i].squad == squad)
                {
                    curnum = m_AttackSoldier[cid][i].Num;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_DefendSoldier[cid].Count; i++)
            {
                if (m_DefendSoldier[cid][i].Kind == solKind && m_DefendSoldier[cid][i].squad == squad)
                {
                    curnum = m_DefendSoldier[cid][i].Num;
                    break;
                }
            }
        }        
        return curnum;
    }

    /// <summary>
    /// Removes the first queued occurrence of the kind, and at most one per call, so a kind queued
    /// twice needs two losses to leave the list.
    /// </summary>
    void SetDefendSoldierDelete(int solKind)
    {
        for (int i = 0; i < m_Def_AttackSoldier.Count; i++)
        {
            if (m_Def_AttackSoldier[i] == solKind)
            {
                m_Def_AttackSoldier.Remove(m_Def_AttackSoldier[i]);
                break;
            }
        }
    }

    void SetAttackSoldierDelete(int solKind)
    {
        for (int i = 0; i < m_Atk_AttackSoldier.Count; i++)
        {
            if (m_Atk_AttackSoldier[i] == solKind)
            {
                m_Atk_AttackSoldier.Remove(m_Atk_AttackSoldier[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the final turn count, posts the winner line (the attacker's name when Win is 1,
    /// otherwise the defender's), clears effects and opens the result dialog with the values from
    /// SetResultUserInfo.
    /// </summary>
    public void SetResult(ReplayParser.Result resullt)
    {
        SetTimeElapse(m_BattleTurn);
        m_La_Text.ClearList(true);

        string WinOrLose = string.Empty;
        if (resullt.Win == 1)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref WinOrLose, NrTSingleton<TableText>.Instance.GetTextByInterface("2667"), "username", m_AttackUser.Name);
        }
        else
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref WinOrLose, NrTSingleton<TableText>.Instance.GetTextByInterface("2668"), "username", m_DefendUser.Name);
        }

        m_La_Text.PushText(WinOrLose, null);
        DestoryEffect();
        Replay_Result_Dlg result = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.REPLAY_RESULT_DLG) as Replay_Result_Dlg;
        if (result != null)
        {
            result.SetInfo(m_bWin, m_EnemyName);
        }
    }

    /// <summary>
    /// Sprite-based presentation of an attack using tk2dManager. Four enemy sprites are created at
    /// the defender panel's x on first use, and the attack is shown either as a defender or tower
    /// hit or as four attacker sprites marching right.
    /// </summary>
    void MyVersion(ReplayParser.Attack _attack)
    {
        if (_playEffect1 != null)
        {
            _playEffect1.SetActive(false);
        }

        if (_playEffect2 != null)
        {
            _playEffect2.SetActive(false);
        }

        string space = string.Empty;
        string turnInfo = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref turnInfo, NrTSingleton<TableText>.Instance.GetTextByInterface("2464"), "turnNum", m_CurTurn);

        int BeforeNum = _attack.DefNum[0];
        int AfterNum = _attack.DefNum[1];

        // Enemy sprite offsets alternate around the center: i = 0, 1, 2, 3 give y = 0, +50, -100,
        // +150, and each is scaled 1.3 facing west.
        for (int i = 0; i < 4; i++)
        {
            NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(unitID[i], false);
            if (defUnitID[i] == 0)
            {
                Vector3 zero = Vector3.zero;
                if (i % 2 == 0)
                {
                    zero.y -= i * 50;
                }
                else
                {
                    zero.y += i * 50;
                }

                zero.x = m_DT_DefSol.transform.localPosition.x;

                defUnitID[i] = NrTSingleton<tk2dManager>.Instance.AddTk2dObj(
                        Base_Soldier_Manager.Get_Instance().Get_Sol_SpriteName(_attack.DefKind),
                        tk2dManager.Tk2dObject.eType.Unit,
                        zero,
                        tk2dManager.Tk2dObject.eOwner.Enemy,
                        true,
                        0f);

                NrTSingleton<tk2dManager>.Instance.SetDirection(defUnitID[i], tk2dManager.Tk2dObject.eDirection.West);
                NrTSingleton<tk2dManager>.Instance.SetState(defUnitID[i], tk2dManager.Tk2dObject.eState.idle, true, null);
                NrTSingleton<tk2dManager>.Instance.SetScale(defUnitID[i], 1.3f);
            }
            else
            {
                NrTSingleton<tk2dManager>.Instance.SetState(defUnitID[i], tk2dManager.Tk2dObject.eState.idle, true, null);
            }
        }

        // 지키는 사람
        if (_attack.AtkCID == m_DefendCID)
        {
            // The defender-side case compares AtkCID with the displayed defender CID only, not
            // with the whole defender roster.
            AfterNum = BeforeNum - AfterNum;
            if (_attack.TYPE == "Tower")
            {
                if (_attack.AtkKind == 2400)
                {
                    m_LeftTowerTurn--;
                    m_La_TowerTurn2.SetText(m_LeftTowerTurn.ToString());
                }
                else
                {
                    m_RightTowerTurn--;
                    m_La_TowerTurn1.SetText(m_RightTowerTurn.ToString());
                }

                ArrawEffectCreate();
                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2463"),
                    "attunitname", Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(_attack.AtkKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                    "beforeunitnum", AfterNum,
                    "afterunitnum", _attack.DefNum[1]);
            }
            else
            {           
                SetDefendSoldierInfo();

                int solnum = 0;
                for (int i = 0; i < m_DefendSoldier[m_DefendCID].Count; i++)
                {
                    if (m_DefendSoldier[m_DefendCID][i].Kind == _attack.AtkKind)
                    {
                        solnum = m_DefendSoldier[m_DefendCID][i].Num;
                        break;
                    }
                }

                m_La_DefSolNum1.SetText(solnum.ToString());
                m_La_DefSolName.SetText(Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind));

                NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2463"),
                        "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                        "beforeunitnum", AfterNum,
                        "afterunitnum", _attack.DefNum[1]);

                for (int i = 0; i < 4; i++)
                {
                    NrTSingleton<tk2dManager>.Instance.SetState(defUnitID[i], tk2dManager.Tk2dObject.eState.attack, true, null);
                }
            }

            Vector3 pos = Vector3.zero;
            pos.z -= 60;
            Vector3 dest = new Vector3(465.0f, pos.y, pos.z);
            dest.x /= 2;

            unitID[0] = 0;

            NrTSingleton<tk2dManager>.Instance.SetDirection(unitID[0], tk2dManager.Tk2dObject.eDirection.East);
            NrTSingleton<tk2dManager>.Instance.SetState(unitID[0], tk2dManager.Tk2dObject.eState.die, true, null);
        }
        // The Attacker
        else
        {
            // Attacker case: shows the hit defender's count and name, then spawns four sprites at
            // y = 0, +60, -120, +180 and z -60, moving them to x 465 at speed 550.
            SetDefendSoldierInfo();

            int solnum = 0;
            for (int i = 0; i < m_DefendSoldier[m_DefendCID].Count; i++)
            {
                if (m_DefendSoldier[m_DefendCID][i].Kind == _attack.DefKind)
                {
                    solnum = m_DefendSoldier[m_DefendCID][i].Num;
                    break;
                }
            }

            m_La_DefSolNum1.SetText(solnum.ToString());
            m_La_DefSolName.SetText(Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind));

            AfterNum = BeforeNum - AfterNum;
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref space, NrTSingleton<TableText>.Instance.GetTextByInterface("2462"),
                "attunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.AtkKind),
                "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                "defunitname", Base_Soldier_Manager.Get_Instance().Get_SolName(_attack.DefKind),
                "beforeunitnum", AfterNum,
                "afterunitnum", _attack.DefNum[1]);

            for (int i = 0; i < 4; i++)
            {
                Vector3 pos = Vector3.zero;
                if (i % 2 == 0)
                {
                    pos.y -= i * 60;
                }
                else
                {
                    pos.y += i * 60;
                }

                pos.z -= 60;
                unitID[i] = NrTSingleton<tk2dManager>.Instance.AddTk2dObj(
                        Base_Soldier_Manager.Get_Instance().Get_Sol_SpriteName(_attack.AtkKind),
                        tk2dManager.Tk2dObject.eType.Unit,
                        pos,
                        tk2dManager.Tk2dObject.eOwner.Owner,
                        true,
                        0f);

                NrTSingleton<tk2dManager>.Instance.SetDirection(unitID[i], tk2dManager.Tk2dObject.eDirection.East);
                NrTSingleton<tk2dManager>.Instance.SetState(unitID[i], tk2dManager.Tk2dObject.eState.idle, true, null);
                NrTSingleton<tk2dManager>.Instance.SetScale(unitID[i], 1.3f);

                Vector3 dest = new Vector3(465.0f, pos.y, pos.z);
                // OnUnitMoveFinish switches each sprite to its attack state when it arrives.
                NrTSingleton<tk2dManager>.Instance.MoveTo(unitID[i], dest, 550f, OnUnitMoveFinish);
            }
        }

        m_La_Text.ClearList(true);
        space = turnInfo + space;
        m_La_Text.PushText(space, null);
    }

    public void OnUnitMoveFinish(long unitID)
    {
        NrTSingleton<tk2dManager>.Instance.SetState(unitID, tk2dManager.Tk2dObject.eState.attack, true, null);
    }

    /// <summary>
    /// Replay loaded: the spinner is hidden, every message's Init runs with this form, both bars
    /// are set full, the digits show 1 and the mode becomes START. Init runs for all messages
    /// before Update starts running actions, because the mode only changes afterwards.
    /// </summary>
    void SetReplay(List<ReplayParser.MSG> replayList)
    {
        LoadingSpin_Dlg.Show_LoadingSpin(false);
        m_CurrentReplay = replayList;

        for (int i = 0; i < replayList.Count; i++)
        {
            replayList[i].Init(this);
        }
        m_PB_UserHP1.Value = 1;
        m_PB_UserHP2.Value = 1;

        SetTimeElapse(1);

        m_BattleMode = BATTLEMODE.START;
    }

    /// <summary>
    /// Plain battles clear the leader, so every attacker-type user passes the leader check in
    /// SetUserInfo.
    /// </summary>
    public void SetBattleOpen(BattleOpen battleOpen)
    {
        m_BattleOpen = battleOpen.Type;
        m_Season = battleOpen.Season;
        m_LeaderCID = 0;
    }

    /// <summary>
    /// Alliance battles keep the leader CID, so only that attacker fills the portrait, while other
    /// attackers still get roster entries.
    /// </summary>
    public void SetAllyBattleOpen(AllyBattleOpen allyBattleOpen)
    {
        m_BattleOpen = allyBattleOpen.Type;
        m_Season = allyBattleOpen.Season;
        m_LeaderCID = allyBattleOpen.Leader;
    }

    /// <summary>
    /// Registers one participant. Users on the attacking side get roster keys and join
    /// m_AttackCids; the leader, or any attacker when there is no leader, fills the left portrait.
    /// Every other user gets a defender roster key, and only Type Defender fills the right
    /// portrait.
    /// </summary>
    public void SetUserInfo(User user)
    {
        // 장수 정보 표시
        string GenInfo = string.Empty;

        // General stats text is built only for users with a positive GenKind; an empty result
        // later makes the defender show text 2775.
        if(user.GenKind > 0)
        {
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref GenInfo, NrTSingleton<TableText>.Instance.GetTextByInterface("2653"),
                        "cmd", user.Cmd,
                        "str", user.Str,
                        "int", user.Int);
        }

        Texture2D tempImage = null;
        if (m_bMonster)
        {
            tempImage = m_MonsterImage;
        }
        else
        {
            tempImage = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(user.GenKind, eCHAR_IMG_TYPE.SMALL);
        }

        // 공격자
        if ((m_BattleOpen == "Castle" && user.Type == Attacker) || (m_BattleOpen == "Castle" && user.Type == Monster) || (m_BattleOpen == "NpcCastle" && user.Type == Attacker))
        {
            // The portrait and m_AttackCID go to the leader, or with no leader to every attacker
            // in turn, so the last one processed stays displayed.
            if ((m_LeaderCID > 0 && m_LeaderCID == user.CID) || m_LeaderCID == 0)
            {
                m_AttackUser = user;
                m_MainTex = tempImage;

                if (tempImage != null)
                {
                    m_DT_User1.SetTexture(tempImage);
                }
                else
                {
                    m_DT_User1.SetTexture("Win_I_UnknownGeneral");
                }

                if (m_bMonster)
                {
                    m_La_UserName1.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("2353"));
                    m_La_GName1.SetText(m_MonsterName);
                }
                else
                {
                    // The name label shows m_MyName when the CID is the viewer's and m_EnemyName
                    // otherwise, and the same name is copied into m_AttackUser for the result
                    // text.
                    if (m_MyCid == user.CID)
                    {
                        m_La_UserName1.SetText(m_MyName);
                        m_AttackUser.Name = m_MyName;
                    }
                    else
                    {
                        m_La_UserName1.SetText(m_EnemyName);
                        m_AttackUser.Name = m_EnemyName;
                    }

                    m_La_GName1.SetText(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(user.GenKind));
                }

                m_La_GenInfo1.SetText(GenInfo);
                m_AttackCID = user.CID;
            }

            // Roster key and CID set entry are added for every attacker-side user, leader or not,
            // and duplicates are ignored.
            if (m_AttackSoldier.ContainsKey(user.CID) == false)
            {
                m_AttackSoldier[user.CID] = new List<Soldier>();
            }

            if (m_AttackCids.Contains(user.CID) == false)
            {
                m_AttackCids.Add(user.CID);
            }
        }
        // 수비자
        else
        {
            // Only Type Defender fills the right portrait; DefSupport and other types on this side
            // only get a roster key.
            if (user.Type == Defender)
            {
                m_DefendUser = user;

                if (tempImage != null)
                {
                    m_DT_User2.SetTexture(tempImage);
                    m_La_GName2.SetText(NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(user.GenKind));
                }
                else
                {
                    m_DT_User2.SetTexture("Win_I_UnknownGeneral");
                    m_La_GName2.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("2669"));
                }

                if (m_MyCid == user.CID)
                {
                    m_La_UserName2.SetText(m_MyName);
                    m_DefendUser.Name = m_MyName;
                }
                else
                {
                    m_La_UserName2.SetText(m_EnemyName);
                    m_DefendUser.Name = m_EnemyName;

                }

                if (GenInfo == string.Empty)
                {
                    GenInfo = NrTSingleton<TableText>.Instance.GetTextByInterface("2775");
                }
                  
                m_La_GenInfo2.SetText(GenInfo);
                m_DefendCID = user.CID;
            }

            if (m_DefendSoldier.ContainsKey(user.CID) == false)
            {
                m_DefendSoldier[user.CID] = new List<Soldier>();
            }            
        }
    }

    /// <summary>
    /// Adds a soldier entry to the side whose roster has its CID, checking the attack side first,
    /// and adds Hp times Num to that side's current and total HP and Num to its counts. A CID
    /// registered on neither side is dropped.
    /// </summary>
    public void SetSoldier(Soldier soldier)
    {
        if(m_AttackSoldier.ContainsKey(soldier.CID))
        {
            AddAttackSoldier(soldier);

            m_AttackCurSolHp += (soldier.Hp * soldier.Num);
            m_AttackSolHp += (soldier.Hp * soldier.Num);
            m_AttackCurrentSolnum += soldier.Num;
            m_AttackMaxSolNum += soldier.Num;
        }
        else if(m_DefendSoldier.ContainsKey(soldier.CID))
        {
            AddDefendSoldier(soldier);

            m_DefendCurrentHp += (soldier.Hp * soldier.Num);
            m_DefendCurrentSolnum +=  soldier.Num;

            m_DefendSolHp += (soldier.Hp * soldier.Num);
            m_DefendMaxSolNum += soldier.Num;
        }
    }

    void AddAttackSoldier(Soldier soldier)
    {
        m_AttackSoldier[soldier.CID].Add(soldier);
    }

    void AddDefendSoldier(Soldier soldier)
    {
        m_DefendSoldier[soldier.CID].Add(soldier);
    }

    /// <summary>
    /// Queues the kind taking part in an attack. Kinds 2400 and 2600 queue the DefKind when the
    /// target is attacker side. Other attacks queue the AtkKind on the queue of the attacker's
    /// side.
    /// </summary>
    public void SetDefInfo(ReplayParser.Attack attack)
    {
        // In turn 1 a bundle path is built for kinds 2400 and 2600 with a season suffix, "_3" in
        // season 4 and "_0" otherwise; an image path of "0" or empty returns early and also skips
        // the queueing below.
        if (m_BattleTurn == 1)
        {
            if ((attack.AtkKind == 2400) || (attack.AtkKind == 2600))
            {
                string strParent = string.Empty;
                string strImgPath = string.Empty;

                strImgPath = Territory_Total_Manager.Get_Instance().Get_Building_ImagePath(attack.AtkKind, attack.AtkLv);
                if (strImgPath == "0" || strImgPath == string.Empty)
                {
                    return;
                }

                if (NrTSingleton<SeasonManager>.Instance.GetSeason() == 4)
                {
                    strImgPath = string.Format("{0}{1}", strImgPath, "_3");
                }
                else
                {
                    strImgPath = string.Format("{0}{1}", strImgPath, "_0");
                }
                if (TsPlatform.IsAndroid == true)
                    strParent = string.Format("bundle/{0}_mobile_and.assetbundle", strImgPath);
                else
                    strParent = string.Format("bundle/{0}_mobile_ios.assetbundle", strImgPath);
            }
        }

        // These kinds never reach the general queueing below, and a target outside m_AttackCids
        // queues nothing.
        if ((attack.AtkKind == 2400) || (attack.AtkKind == 2600))
        {
            if (m_AttackCids.Contains(attack.DefCID))
            {
                m_Atk_AttackSoldier.Add(attack.DefKind);
            }

            return;
        }

        if (m_AttackCids.Contains(attack.AtkCID))
        {
            m_Atk_AttackSoldier.Add(attack.AtkKind);
        }
        else
        {
            m_Def_AttackSoldier.Add(attack.AtkKind);
        }
    }


    /// <summary>
    /// Overwrites the count, so after loading it holds the last turn message seen.
    /// </summary>
    public void SetTurn(ReplayParser.Turn turn)
    {
        m_BattleTurn = turn.Count;
    }

    /// <summary>
    /// Buffs go to the attacker table when the CID is in m_AttackCids and to the defender table
    /// otherwise, with each CID's list created on first use.
    /// </summary>
    public void SetBuff(Buff buff)
    {
        if (m_AttackCids.Contains(buff.CID))
        {
            if (m_AttackBuff.ContainsKey(buff.CID) == false)
                m_AttackBuff[buff.CID] = new List<Buff>();

            m_AttackBuff[buff.CID].Add(buff);
        }
        else
        {
            if(m_DefendBuff.ContainsKey(buff.CID) == false)
                m_DefendBuff[buff.CID] = new List<Buff>();

            m_DefendBuff[buff.CID].Add(buff);
        }
    }

    /// <summary>
    /// Only buffs for the two displayed CIDs are kept; guild buffs for any other CID are dropped.
    /// </summary>
    public void SetGuildBuff(GuildBuff guildBuff)
    {
        if(m_AttackCID == guildBuff.CID)
        {
            m_AttackGuildBuff.Add(guildBuff);
        }
        else if(m_DefendCID == guildBuff.CID)
        {
            m_DefendGuildBuff.Add(guildBuff);
        }
    }

    void OnClickExit(IUIObject obj)
    {
        this.Close();
    }

    /// <summary>
    /// Toggles background and label together, so they stay in the same visibility state.
    /// </summary>
    void OnClickGenInfo_1(IUIObject obj)
    {
        m_DT_GenInfoBG1.Visible = !m_DT_GenInfoBG1.Visible;
        m_La_GenInfo1.Visible = !m_La_GenInfo1.Visible;
    }

    void OnClickGenInfo_2(IUIObject obj)
    {
        m_DT_GenInfoBG2.Visible = !m_DT_GenInfoBG2.Visible;
        m_La_GenInfo2.Visible = !m_La_GenInfo2.Visible;
    }

    /// <summary>
    /// Opens the chat dialog, hides the tower effects and destroys the current attack effect; the
    /// animation callbacks skip their effects while this dialog is open. It then passes the
    /// rosters, the message list, the attacker CID set and both names.
    /// </summary>
    public void OnClickBattleChat(IUIObject obj)
    {
        BattleChat_Dlg dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.BATTLECHAT_DLG) as BattleChat_Dlg;
        if(dlg != null)
        {
            if (_playEffect1 != null)
            {
                _playEffect1.SetActive(false);
            }

            if (_playEffect2 != null)
            {
                _playEffect2.SetActive(false);
            }

            if (m_AttackEffect != null)
            {
                m_AttackEffect.SetDestroyTime(0f);
                m_AttackEffect = null;
            }

            dlg.SetSoldier(m_AttackSoldier, m_DefendSoldier);
            dlg.SetReplayInfo(m_CurrentReplay, m_AttackCids, m_AttackUser.Name, m_DefendUser.Name);
        }
    }

    void OnClickSoldierBuffInfo(IUIObject obj)
    {
        // Reads the 0 or 1 stored in the button data by SetComponent through its string form; 0
        // selects the attacker and anything else the defender.
        int buffType = int.Parse(((IEZDragDrop)obj).Data.ToString());
        Soldier_BuffInfo_Dlg dlg = NrTSingleton<FormsManager>.Instance.ShowForm(G_ID.SOLDIER_BUFFINFO_DLG) as Soldier_BuffInfo_Dlg;
        if(dlg != null)
        {
            if (_playEffect1 != null)
            {
                _playEffect1.SetActive(false);
            }

            if (_playEffect2 != null)
            {
                _playEffect2.SetActive(false);
            }

            if (m_AttackEffect != null)
            {
                m_AttackEffect.SetDestroyTime(0f);
                m_AttackEffect = null;
            }

            // 공격자
            if (buffType == 0)
            {
                // The attacker path indexes m_AttackSoldier with m_AttackCID directly, so
                // SetUserInfo must have registered that CID.
                dlg.SetGeneralInfo(m_AttackUser, m_DefendUser, m_Season, false);
                        
                if (m_AttackBuff.ContainsKey(m_AttackCID))
                {
                    dlg.SetInfo(m_AttackSoldier[m_AttackCID], m_AttackBuff[m_AttackCID], m_AttackGuildBuff);
                }
                else
                {
                    dlg.SetInfo(m_AttackSoldier[m_AttackCID],null, m_AttackGuildBuff);
                }
            }
            // 수비자
            else
            {
                // The defender path passes null soldiers when the defender CID has no roster, and
                // null buffs when it has none.
                dlg.SetGeneralInfo(m_DefendUser, m_AttackUser, m_Season, true);

                List<Buff> tempBuffList = null;

                if(m_DefendBuff.ContainsKey(m_DefendCID))
                {
                    tempBuffList = m_DefendBuff[m_DefendCID];
                }
                
                if(m_DefendSoldier.ContainsKey(m_DefendCID) == false)
                {
                    dlg.SetInfo(null, tempBuffList, m_DefendGuildBuff);
                }
                else
                {
                    
                    dlg.SetInfo(m_DefendSoldier[m_DefendCID], tempBuffList, m_DefendGuildBuff);
                }
            }
        }
    }

    /// <summary>
    /// ShowNumeric handles only TEXT and NUMERIC; TEXT_N_NUMERIC reaches its default branch and
    /// shows nothing.
    /// </summary>
    private enum eTextEffectFormat
    {
        TEXT = 0,
        NUMERIC,
        TEXT_N_NUMERIC,
    }

    /// <summary>
    /// Pools floating lines by type and reuses a line only when its movement has finished. Init
    /// must be called before ShowNumeric, which logs and returns while no template is set.
    /// </summary>
    class SoldierTextEffect
    {
        AutoSpriteControlBase dtOrig = null;
        AutoSpriteControlBase lbOrig = null;
        Dictionary<MovableText.eTextType, List<TextLineSet>> textListSets = new Dictionary<MovableText.eTextType, List<TextLineSet>>();

        public SoldierTextEffect()
        {
        }

        public void Init(AutoSpriteControlBase _dtOrig, AutoSpriteControlBase _lbOrig)
        {
            this.dtOrig = _dtOrig;
            this.lbOrig = _lbOrig;
        }

        /// <summary>
        /// NUMERIC lines start at numericPosition and TEXT lines at textPosition; the other
        /// position is ignored.
        /// </summary>
        public void ShowNumeric(Vector3 numericPosition, Vector3 textPosition, int number, string text, eTextEffectFormat _format)
        {
            if(dtOrig == null)
            {
                TsLog.LogError("리플레이: DrawTexture is null");
                return;
            }

            switch (_format)
            {
                case eTextEffectFormat.NUMERIC:
                    TextLineSet setNumeric = GetLazyLineSet(dtOrig, MovableText.eTextType.NUMERIC);
                    setNumeric.ShowNumeric(numericPosition, number.ToString());
					break;

                case eTextEffectFormat.TEXT:
                    TextLineSet setText = GetLazyLineSet(dtOrig, MovableText.eTextType.TEXT);
                    setText.ShowNumeric(textPosition, text);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns the first idle set of the given type, or creates and appends a new one. The pool
        /// grows to the largest number of lines in flight at once; two numbers shown together with
        /// none idle create two sets.
        /// </summary>
        TextLineSet GetLazyLineSet(AutoSpriteControlBase controlOrig, MovableText.eTextType textType)
        {
            TextLineSet lineSet = null;

            if(textListSets.ContainsKey(textType) == false)
            {
                textListSets[textType] = new List<TextLineSet>();
            }

            List<TextLineSet> lineSetList = textListSets[textType];
            for (int i = 0; i < lineSetList.Count; i++)
            {
                if (lineSetList[i].IsLazy() == true)
                {
                    lineSet = lineSetList[i];
                    break;
                }
            }

            if (lineSet == null)
            {
                TextLineSet newLineSet = new TextLineSet();
                newLineSet.Init(controlOrig, textType);
                lineSetList.Add(newLineSet);

                // 마지막에 추가한 세트 리턴
                lineSet = newLineSet;
            }

            return lineSet;
        }

        /// <summary>
        /// Pairs one MovableText with the EffectMover that animates it; the pair stays together for
        /// the life of the pool.
        /// </summary>
        private class TextLineSet
        {
            public MovableText line = null;
            public EffectMover mover = null;

            public TextLineSet()
            {
            }

            /// <summary>
            /// NUMERIC gets a NumericLine and every other type a TextLine; the mover is reset
            /// before it is given its target.
            /// </summary>
            public void Init(AutoSpriteControlBase controlOrig, MovableText.eTextType textType)
            {
                if (textType == MovableText.eTextType.NUMERIC)
                {
                    line = new NumericLine();
                }
                else
                {
                    line = new TextLine();
                }

                mover = new EffectMover();
                mover.Init();
                mover.SetTarget(line);
            }

            public void ShowNumeric(Vector3 startPosition, string text)
            {
                if (this.line == null || mover == null)
                {
                    return;
                }

                this.line.SetText(text);
                mover.MoveStart(startPosition);
            }

            /// <summary>
            /// A set is idle when its mover exists and is not moving; a set without a mover is
            /// never picked for reuse.
            /// </summary>
            public bool IsLazy()
            {
                if (mover == null)
                {
                    return false;
                }
                else
                {
                    return (mover.OnActive == false);
                }
            }
        }
    }

    /// <summary>
    /// onActive is true from MoveStart until the move-up effect calls OnMoveEnd, which is what
    /// IsLazy reads.
    /// </summary>
    private class EffectMover
    {
        MovableText target = null;

        public bool OnActive
        {
            get { return this.onActive; }
        }
        private bool onActive = false;

        public EffectMover()
        {
        }

        public void Init()
        {
            this.onActive = false;
            this.target = null;
        }

        public void SetTarget(MovableText _target)
        {
            this.target = _target;
        }

        /// <summary>
        /// Hides the text and marks the mover idle so the pool can hand the set out again.
        /// </summary>
        void OnMoveEnd()
        {
            if (target == null)
            {
                return;
            }
            
            this.onActive = false;
            target._Transform.gameObject.SetActive(false);
        }

        /// <summary>
        /// Resets position, scale and start position, and sets _Alpha to 1 on every MeshRenderer
        /// underneath so a reused line starts fully visible.
        /// </summary>
        private void TargetInit(Vector3 _startPosition)
        {
            target._Transform.gameObject.SetActive(true);
            target._Transform.localPosition = _startPosition;
            target._Transform.localScale = Vector3.one;
            target.StartPosition = _startPosition;

            var mrs = target._Transform.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < mrs.Length; i++)
            {
                mrs[i].material.SetFloat("_Alpha", 1.0f);
            }
        }

        /// <summary>
        /// Starts the float. Existing FontEffect components are destroyed immediately so a reused
        /// line does not run two sets of effects; then pivot, bounce and move-up effects are added,
        /// and only the move-up effect reports the end.
        /// </summary>
        public void MoveStart(Vector3 _startPosition)
        {
            if (target == null || target._Transform == null)
            {
                return;
            }

            this.onActive = true;
            TargetInit(_startPosition);

            FontEffect[] existingEffects = target._Transform.gameObject.GetComponents<FontEffect>();
            foreach (var existingEffect in existingEffects)
            {
                GameObject.DestroyImmediate(existingEffect);
            }

            FontEffect newEffect = null;
            newEffect = target._Transform.gameObject.AddComponent<FontEffectPivotCenter>();
            newEffect.Init(target, null);

            newEffect = target._Transform.gameObject.AddComponent<FontEffectBounce>();
            newEffect.Init(target, null);

            newEffect = target._Transform.gameObject.AddComponent<FontEffectMoveUp>();
            (newEffect as FontEffectMoveUp).Set(0.5f, 3.3f);
            newEffect.Init(target, OnMoveEnd);
        }
    }

    /// <summary>
    /// Builds a number from one cloned widget per digit, each textured from the atlas and tinted
    /// through a hue-shift shader.
    /// </summary>
    private class NumericLine : MovableText
    {
        List<UIWidget> numbers = new List<UIWidget>();
        /// <summary>
        /// Hues are in degrees; SetColor divides by 360 before passing them to the shader.
        /// </summary>
        private static readonly float HUE_RED = 0f;
        private static readonly float HUE_GREEN = 128f;
        private static readonly float HUE_PURPLE = 288f;
        private static readonly float HUE_YELLOW = 44f;
        private static readonly float HUE_BLUE = 212.4f;
        /// <summary>
        /// Atlas sprite name for a single digit character.
        /// </summary>
        private static readonly string STYLE_FONT = "RNum{0}";

        public NumericLine()
        {
        }

        public override void Init(UIPanel effectPanel, UIWidget orig)
        {
            base.Init(effectPanel, orig);
            numbers.Clear();
        }

        /// <summary>
        /// A text that does not parse logs the exception and displays 0. The steps run in order:
        /// widget count, width, digit textures, then color.
        /// </summary>
        public override void SetText(string text)
        {
            int number = 0;

            try
            {
                number = int.Parse(text);
            }
            catch(Exception e)
            {
                TsLog.Log("TextEffct: " + e);
            }

            eColor color = GetColor();
            int cipher = GetCipher(number);
            
            SetNumberCount(cipher);
            SetSize(cipher);
            SetNumberStyle(color, number);
            SetColor(color);
        }

        /// <summary>
        /// Digit count from the string length: 250 gives 3, and a negative number counts its sign
        /// as well.
        /// </summary>
        int GetCipher(int number)
        {
            return number.ToString().Length;
        }

        eColor GetColor()
        {
            return eColor.RED;
        }

        /// <summary>
        /// WHITE sets saturation 0 and keeps hue 0; the other colors keep saturation 1 and set a
        /// hue. GREEN, for example, gives 128 / 360, about 0.356. All widgets are tinted, hidden
        /// ones included.
        /// </summary>
        void SetColor(eColor color)
        {
            float hue = 0.0f;
            float saturation = 1.0f;

            switch (color)
            {
                case eColor.WHITE:
                    saturation = 0.0f;
                    break;
                case eColor.RED:
                    hue = HUE_RED;
                    break;
                case eColor.GREEN:
                    hue = HUE_GREEN;
                    break;
                case eColor.PURPLE:
                    hue = HUE_PURPLE;
                    break;
                case eColor.YELLOW:
                    hue = HUE_YELLOW;
                    break;
                case eColor.BLUE:
                    hue = HUE_BLUE;
                    break;
            }

            hue /= 360.0f;

            for (int i = 0; i < numbers.Count; i++)
            {
                SetShaderFloat(numbers[i].gameObject, hue, "_HueShift");
                SetShaderFloat(numbers[i].gameObject, saturation, "_SaturationShift");
            }
        }

        /// <summary>
        /// Negative values are ignored. The value is written to the renderer's shared material, so
        /// every renderer using that material changes too.
        /// </summary>
        void SetShaderFloat(GameObject targetObject, float value, string propertyName)
        {
            if (targetObject == null || value < 0.0f)
            {
                return;
            }

            var targetMeshRenderer = targetObject.GetComponent<MeshRenderer>();
            targetMeshRenderer.sharedMaterial.SetFloat(propertyName, value);
        }

        /// <summary>
        /// Grows the widget list by cloning at the next position, or hides the extras, then shows
        /// the first cipher widgets. With 4 widgets and cipher 2, widgets 2 and 3 are hidden and 0
        /// and 1 shown; a failed clone logs and returns without showing any.
        /// </summary>
        void SetNumberCount(int cipher)
        {
            if (numbers.Count < cipher)
            {
                int gap = cipher - numbers.Count;
                for (int i = 0; i < gap; i++)
                {
                    UIWidget newNumber = CloneControl(GetNextLocalPosition());
                    if (newNumber == null)
                    {
                        Debug.LogError("리플레이 숫자 복사 실패");
                        return;
                    }

                    numbers.Add(newNumber);
                }
            }
            else if (numbers.Count > cipher)
            {
                ShowNumber(cipher, numbers.Count - 1, false);
            }

            ShowNumber(0, cipher - 1, true);
        }

        /// <summary>
        /// The line's width is the template width times the digit count, so a 30-wide template with
        /// 3 digits gives 90.
        /// </summary>
        void SetSize(int cipher)
        {
            if (IUI_Orig == null)
            {
                return;
            }

            float number_sizex = IUI_Orig.width;
            this.Width = number_sizex * cipher;
        }

        enum eColor
        {
            WHITE = 0,
            RED,
            GREEN,
            PURPLE,
            YELLOW,
            BLUE,
        }

        /// <summary>
        /// Assigns each digit's atlas texture left to right, starting at widget 0, and switches the
        /// renderer to TKMobile/TKUI_Hue when needed, which SetColor's hue and saturation
        /// properties rely on.
        /// </summary>
        void SetNumberStyle(eColor color, int number)
        {
            string numString = number.ToString();
            if (numString.Length > numbers.Count)
            {
                TsLog.LogError("리플레이: 자릿수와 레벨의 수가 일치하지 않습니다.");
                return;
            }

            for (int i = 0; i < numString.Length; i++)
            {
                string oneNum = numString.Substring(i, 1);
                string style = string.Format(STYLE_FONT, oneNum);

                numbers[i].mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(style);
                var render = numbers[i].GetComponent<MeshRenderer>();
                if (render != null)
                {
                    if (!render.material.shader.name.Equals("TKMobile/TKUI_Hue"))
                    {
                        render.material.shader = Shader.Find("TKMobile/TKUI_Hue");
                    }
                }
            }
        }

        /// <summary>
        /// Both ends are inclusive, so a start index greater than the end changes nothing.
        /// </summary>
        void ShowNumber(int startIndex, int endIndex, bool show)
        {
            for (int i = startIndex; i <= endIndex; i++)
            {
                numbers[i].gameObject.SetActive(show);
            }
        }

        /// <summary>
        /// The next digit goes one template width right of the previous one, at z -10; with 2
        /// widgets and width 30 that is (60, 0, -10).
        /// </summary>
        Vector3 GetNextLocalPosition()
        {
            if (IUI_Orig == null)
            {
                return Vector3.zero;
            }

            int nextIndex = numbers.Count;
            float orig_width = IUI_Orig.width;
            float localX = nextIndex * orig_width;
            Vector3 result = Vector3.zero;

            result.x = localX;
            result.z = -10.0f;

            return result;
        }
    }

    /// <summary>
    /// Shows plain text through one label, cloned at the origin on first SetText and reused
    /// afterwards.
    /// </summary>
    private class TextLine : MovableText
    {
        public static readonly float TEXT_WIDTH = 42.0f;

        private UILabel lb;

        public TextLine()
        {
        }
        public override void Init(UIPanel effectPanel, UIWidget orig)
        {
            base.Init(effectPanel, orig);
             
        }

        /// <summary>
        /// The label is cloned lazily here, so a line becomes usable only after its first SetText;
        /// GetColor's prefix is placed in front of the text.
        /// </summary>
        public override void SetText(string text)
        {
            if(lb == null)
                lb = (UILabel)CloneControl(Vector3.zero);

            string textColor = GetColor();
            text = string.Format("{0}{1}", textColor, text);

            lb.fontSize = (int)TEXT_WIDTH;
            lb.text = text;
        }

        string GetColor()
        {
            return string.Empty;
        }
    }
}
