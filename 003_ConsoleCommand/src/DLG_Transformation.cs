/*
 * Runs a timed transformation dialog. StartGauge sets a deadline CHECK_TIME seconds ahead and a
 * close time, and Update grows a gauge bar toward full each frame until that deadline. When the
 * deadline passes, SetTransformation clears it, turns mobile movement back on and destroys the
 * stored effect. Once the close time passes, the form closes itself, and OnClose runs
 * SetTransformation once more. In random mode a disc also turns and a buff icon cycles on a
 * millisecond timer. Effects load through a bundle download whose callback creates the instance
 * and schedules its destruction.
 */
using GAME;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityForms;


public class DLG_Transformation : EzForm
{
    /// <summary>
    /// Mode of the dialog. Update animates only NORMAL and RANDOM, and SelectLayer also casts these
    /// values to layer numbers.
    /// </summary>
    public enum eTYPE
    {
        eTYPE_NORMAL = 1,
        eTYPE_SELECT = 2,
        eTYPE_RANDOM = 3,
        eTYPE_OTHERUSER = 4,
    }

    /// <summary>
    /// Seconds from StartGauge to the deadline. It is also the scale of the gauge fraction in
    /// UdpateGauge and the lifetime of each spawned effect.
    /// </summary>
    const float CHECK_TIME = 3.0f;                                          //체크 시간
    const float CHANGE_TIME = 1.5f;                                         //랜덤 아이템 애니메이션 시간
    const int N_ROTATE = -15;                                               //도는 각도
    /// <summary>
    /// Milliseconds of Environment.TickCount that must pass before UpdateRandom takes a step. The
    /// check runs once per call, so a slow frame still gives only one step.
    /// </summary>
    const int N_ITEM_ICON_CHANGE = 60;
    /// <summary>
    /// Extra seconds that random mode keeps the dialog open after the gauge fills.
    /// </summary>
    const float DELEAY_TIME = 2.0f;

    /// <summary>
    /// Holds the effect instance that SetTransformation destroys. It stays null until
    /// funcDownloadedEffect stores an instance in it.
    /// </summary>
    DLG_Transformation.CEffectInfo m_Effect_1 = new DLG_Transformation.CEffectInfo();


    Box m_boxGauge;
    Box m_boxRandomGauge;
    DrawTexture m_dtRandomAni;
    /// <summary>
    /// StartGauge sets this to the time the gauge ends, Time.time plus CHECK_TIME, not the time it
    /// starts; zero means no gauge is running.
    /// </summary>
    float m_fStartTime;                                                     //체크 시작 시간
    float m_fGaugeWidthNoram;                                               //최대 길이
    float m_fTime;
    /// <summary>
    /// Environment.TickCount, in milliseconds, at the last random step.
    /// </summary>
    int m_iRotateTime;                                                      //틱
    float m_fGaugeWidthRandom;
    /// <summary>
    /// Zero means no close is pending.
    /// </summary>
    float m_fCloseTime;                                                     //닫는 시간
    /// <summary>
    /// Index into m_RandomBuffUnique of the icon last shown.
    /// </summary>
    int m_iRandCount;
    eTYPE m_eTYPE = eTYPE.eTYPE_NORMAL;
    List<int> m_RandomBuffUnique = new List<int>();

    /// <summary>
    /// Position, scale and resulting instance of one downloaded effect, passed to the download
    /// callback as its state object.
    /// </summary>
    public class CEffectInfo
    {
        public GameObject m_Effect;
        public Vector3 m_vPos = new Vector3();
        public Vector3 m_vScale = new Vector3();
    }

    public override void InitializeComponent()
    {
        UIBaseFileManager uiBaseFileManager = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm form = this;
        uiBaseFileManager.LoadFileAllPlatform(ref form, "Transformation/DLG_Transformation", G_ID.TRANSFORMATION, true);
        SetPosition();

        Draggable = false;
    }

    public override void SetComponent()
    {
        m_boxGauge = this.GetControl("ProgressBar_bar") as Box;
        // Full widths are captured here from the layout, because UdpateGauge later resizes these
        // same boxes as a fraction of them.
        m_fGaugeWidthNoram = m_boxGauge.GetSize().x;

        m_boxRandomGauge = this.GetControl("ProgressBar_randombar") as Box;
        m_dtRandomAni = this.GetControl("DrawTexture_Ani") as DrawTexture;

        m_fGaugeWidthRandom = m_boxRandomGauge.GetSize().x;
    }
    //---------------------------------------------------------------------------------------------------
    public override void Update()
    {
        // A zero value skips the gauge, so this block only runs between StartGauge and
        // SetTransformation.
        if (0f < m_fStartTime)
        {
            if (m_fStartTime > Time.time)
            {
                switch (m_eTYPE)
                {
                    case eTYPE.eTYPE_NORMAL: UpdateNormal(); break;
                    case eTYPE.eTYPE_RANDOM: UpdateRandom(); break;
                }
            }
            else
            {
                // Runs only once, because SetTransformation zeroes m_fStartTime and so turns this
                // branch off on later frames.
                SetTransformation();
            }
        }

        // Checked apart from the gauge, so in random mode the form stays open DELEAY_TIME seconds
        // after the gauge ends. Zeroing first keeps CloseForm from being requested twice.
        if (0f < m_fCloseTime && m_fCloseTime < Time.time)
        {
            m_fCloseTime = 0f;
            NrTSingleton<FormsManager>.Instance.CloseForm(G_ID.TRANSFORMATION);
        }
    }
    //---------------------------------------------------------------------------------------------------
    public void SetPosition()
    {
    }
    //---------------------------------------------------------------------------------------------------
    public override void InitData()
    {
        SetPosition();
    }
    //---------------------------------------------------------------------------------------------------
    public void StartGauge()
    {
        // Example: at Time.time 10 the gauge ends at 13, and the close time is 13 in normal mode
        // or 15 in random mode.
        m_fStartTime = Time.time + CHECK_TIME;
        m_iRotateTime = Environment.TickCount;

        switch (m_eTYPE)
        {
            case eTYPE.eTYPE_RANDOM: m_fCloseTime = Time.time + CHECK_TIME + DELEAY_TIME; break;
            default: m_fCloseTime = Time.time + CHECK_TIME; break;
        }
    }
    //---------------------------------------------------------------------------------------------------
    void ShowEffect(string strEffectKey, CEffectInfo EffectInfo)
    {
        NrCharBase pkActor = NrTSingleton<NrCharacterManager>.Instance.GetChar((int)NrCharKindType.CHAR_TYPE_PLAYER);
        GameObject ObjectRoot = pkActor.Get3DGraphicData().GetRootGameObject();
        // Without a player root object, no effect is loaded.
        if(ObjectRoot == null)
        {
            return;
        }

        // An unknown key gives no base, so nothing is downloaded.
        EffectPFUnit pkBase = NrTSingleton<NrEffectPFUnitManager>.Instance.GetBase(strEffectKey);
        if (pkBase != null)
        {
            TsBundle.WWWItem newItem = TsBundle.Holder.TryGetOrCreateBundle("BUNDLE/" + pkBase.Res + TsBundle.Option.extAsset, TBSUTIL.EffectBundleStackName);
            // 콜백 함수 연결
            newItem.SetCallback(funcDownloadedEffect, EffectInfo);

            // 번들 타입 지정.
            newItem.SetItemType(TsBundle.ItemType.EFFECT);

            // 위에서 지정한 정보를 사용해서 다운로드 시작.
            TsImmortal.bundleService.RequestDownloadCoroutine(newItem, TsBundle.DownGroup._UNSET_, false);
        }
    }
    private void funcDownloadedEffect(TsBundle.IDownloadedItem wItem, object obj)
    {
      CEffectInfo EffectInfo = obj as CEffectInfo;

      // A failed load only logs a warning and leaves EffectInfo.m_Effect unchanged.
      if(wItem.mainAsset == null)
      {
        TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
      }
      else
      {
        GameObject Effect = wItem.mainAsset as GameObject;
        // The instance is created at the origin, and SetEffectGameObject then applies the stored
        // position and scale.
        EffectInfo.m_Effect = Instantiate(Effect, Vector3.zero, Quaternion.identity) as GameObject;
        SetEffectGameObject(EffectInfo.m_Effect as GameObject, EffectInfo);

        // 현재 사용하는 참조는 오브젝트를 지운다.
        wItem.unloadImmediate = true;
      }
    }
    
    void SetEffectGameObject(GameObject Effect, CEffectInfo EffectInfo)
    {
      Effect.transform.localPosition = EffectInfo.m_vPos;
      Effect.transform.localRotation = Quaternion.identity;
      Effect.transform.localScale = EffectInfo.m_vScale;
      // The effect removes itself after CHECK_TIME seconds, the same length as the gauge.
      Destroy(Effect, CHECK_TIME);
    }
    //---------------------------------------------------------------------------------------------------
    void SelectLayer()
    {
        // Each mode picks its layer by casting an eTYPE value to a layer number. The other-user
        // mode hides every layer first.
        switch (m_eTYPE)
        {
            case eTYPE.eTYPE_NORMAL:
                ShowLayer((int)eTYPE.eTYPE_RANDOM);
                ShowLayerNormal();
                break;
            case eTYPE.eTYPE_SELECT:
                ShowLayer((int)m_eTYPE);
                ShowLayerSelect();
                break;
            case eTYPE.eTYPE_RANDOM:
                ShowLayer((int)m_eTYPE);
                ShowLayerRandom();
                break;
            case eTYPE.eTYPE_OTHERUSER:
                AllHideLayer();
                ShowLayerOther();
                break;
        }
    }
    //---------------------------------------------------------------------------------------------------
    void ShowLayerNormal()
    {
    }
    //---------------------------------------------------------------------------------------------------
    void ShowLayerSelect()
    {
    }
    //---------------------------------------------------------------------------------------------------
    void ShowLayerRandom()
    {
    }
    //---------------------------------------------------------------------------------------------------
    void ShowLayerOther()
    {
    }
    //---------------------------------------------------------------------------------------------------
    void AllHideLayer()
    {
        // The layers of the layout are the eTYPE numbers, 1 to 4.
        for (int i = (int)eTYPE.eTYPE_NORMAL; i <= (int)eTYPE.eTYPE_OTHERUSER; ++i)
            SetShowLayer(i, false);
    }
    //---------------------------------------------------------------------------------------------------
    void UpdateNormal()
    {
        UdpateGauge(m_boxRandomGauge, m_fGaugeWidthNoram);
    }
    //---------------------------------------------------------------------------------------------------
    void UdpateGauge(Box box, float fBoxWidth)
    {
        // Example: with CHECK_TIME 3 and 1.2 s elapsed, the remaining time is 1.8, the elapsed
        // time 1.2 and the fraction 0.4, so a box 200 wide becomes 80 wide.
        m_fTime = m_fStartTime - Time.time;
        m_fTime = CHECK_TIME - m_fTime;
        m_fTime /= CHECK_TIME;      //0.0 - 1.0

        float fW = fBoxWidth * m_fTime;

        box.SetSize(fW, box.GetSize().y);
    }
    //---------------------------------------------------------------------------------------------------
    void UpdateRandom()
    {
        if (Environment.TickCount - m_iRotateTime > N_ITEM_ICON_CHANGE)
        {
            m_iRotateTime = Environment.TickCount;
            // Each step turns the disc by N_ROTATE degrees.
            m_dtRandomAni.Rotate(N_ROTATE);

            ShowRandomBuffIcon();
        }

        UdpateGauge(m_boxRandomGauge, m_fGaugeWidthRandom);
    }
    //---------------------------------------------------------------------------------------------------
    void ShowRandomBuffIcon()
    {

        // Advances, then wraps. With three entries and index 2, the index becomes 3 and is reset
        // to 0. An empty list wraps to 0, and the guard below then returns without showing
        // anything.
        m_iRandCount++;
        if (m_iRandCount >= m_RandomBuffUnique.Count)
            m_iRandCount = 0;

        if (m_RandomBuffUnique.Count <= m_iRandCount)
            return;

        ShowBuffIcon(m_RandomBuffUnique[m_iRandCount]);
    }
    //---------------------------------------------------------------------------------------------------
    void OnClickGetItem(IUIObject obj)
    {

    }
    void ShowBuffIcon(int iBuffUnique)
    {
    }
    //---------------------------------------------------------------------------------------------------
    public override void OnClose()
    {
        // Closing always ends the transformation state, even while the gauge is still running.
        SetTransformation();

        base.OnClose();
    }
    //---------------------------------------------------------------------------------------------------
    //---------------------------------------------------------------------------------------------------
    public void SetTransformation()
    {
        m_fStartTime = 0f;
        NrTSingleton<EvraVexLogic>.Instance.SetMobileMove(true);

        Destroy(m_Effect_1.m_Effect);
    }
    //---------------------------------------------------------------------------------------------------
}
