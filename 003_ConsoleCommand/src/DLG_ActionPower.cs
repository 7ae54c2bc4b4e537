/*
 * A top-right mobile panel that shows the character's action power, its maximum and a countdown
 * read from the shared NrMyCharInfo. Update refreshes the countdown once per real-time second. It
 * refreshes the number labels every frame and lets the displayed power count up smoothly toward
 * the real value. A one-off effect object, attached by the download callback, lives for
 * m_fEffectAnimationTime seconds before UpdateEffect destroys it. InitData must run before Update,
 * because it fills the cached values and starts the tick timer.
 */
using System;
using UnityEngine;
using UnityForms;
using TsBundle;

public class DLG_ActionPower : EzForm
{
    DrawTexture m_DrawTexture_Bg;
    DrawTexture m_DrawTexture_Gauge;
    Label m_Label_Time;
    Label m_Label_Info1;
    Label m_Label_Info3;

    #region 포션 게이지
    float m_fMaxActionPowerGagueSize = 0f;      // 전체 게이지 사이즈
    /// <summary>
    /// Copied from MyCharInfo on each UpdateTime; UpdateGauge and UpdateGaugeEffect read this
    /// cached copy rather than the character.
    /// </summary>
    long m_nActionPower = 0;
    int m_nMaxActionPower = 0;

    /// <summary>
    /// The value currently shown in Label_Info1, which climbs toward m_nActionPower over several
    /// frames.
    /// </summary>
    float m_fActionPowerEffect = 0;
    #endregion

    #region tickCount
    /// <summary>
    /// Real-time timestamp of the last countdown refresh, used for the one-second throttle in
    /// Update.
    /// </summary>
    float m_fUpdateTickCount = 0f;
    /// <summary>
    /// Real-time timestamp at which the current effect object was created.
    /// </summary>
    float m_fEffectTickCount = 0f;
    #endregion

    GameObject m_goEffect = null;
    float m_fEffectAnimationTime = 2f;

    

    #region
    public override void InitializeComponent()
    {
        UIBaseFileManager.EUIBASE_FILE_LIST euiBaseFileList = UIBaseFileManager.EUIBASE_FILE_LIST.DLG_Will_mobile;
        G_ID gID = G_ID.ACTIONPOWER_DLG;
        EzForm ezForm = this as EzForm;


        string assetPath = "Main/DLG_Will_mobile";
        this.TopMost = true;

        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.MOBILE, ref ezForm, assetPath, gID, false);

    }

    public override void SetComponent()
    {
        m_DrawTexture_Bg = GetControl("DrawTexture_Bg") as DrawTexture;
        m_Label_Time = GetControl("Label_Time") as Label;
        m_Label_Info1 = GetControl("Label_Info1") as Label;
        m_Label_Info3 = GetControl("Label_Info3") as Label;
       
    }

    public override void InitData()
    {
        base.InitData();

        m_DrawTexture_Bg.SetAlpha(0.7f);

        NrMyCharInfo myChar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myChar != null)
        {
            m_nMaxActionPower = myChar.m_nMaxActionPower;
        }

        // Starting the timer here makes the first throttled refresh in Update happen one second
        // after opening.
        m_fUpdateTickCount = Time.realtimeSinceStartup;

        SetUIPosition();
        // UpdateTime fills m_nActionPower before UpdateGauge and InitGaugeEffect read it.
        UpdateTime();
        UpdateGauge();

        // Seeding the displayed value with the current power means opening the panel shows no
        // count-up.
        InitGaugeEffect();
    }

    void SetUIPosition()
    {
        // The panel sits flush with the right screen edge, shifted left by the quest-list button
        // dialog's width when that form exists.
        float fPosX = GUICamera.width - GetSize().x;

        MainQuestlist_Btn_DLG mainQuest_Btn_Dlg = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.MAINQUEST_LIST_BTN_DLG) as MainQuestlist_Btn_DLG;
        if (mainQuest_Btn_Dlg != null)
        {
            fPosX -= mainQuest_Btn_Dlg.GetSize().x;
        }

        SetLocation(fPosX, 0f);
    }


    public override void Update()
    {
        base.Update();

        //  1초에 한번 시간 출력
        if (Time.realtimeSinceStartup - m_fUpdateTickCount >= 1f)
        {
            m_fUpdateTickCount = Time.realtimeSinceStartup;

            UpdateTime();
        }

        // This runs every frame. UpdateGaugeEffect may then overwrite Label_Info1 in the same
        // frame while a count-up is in progress.
        UpdateGauge();

        UpdateGaugeEffect();

        UpdateEffect();
    }

    void UpdateTime()
    {
        // 시간 text 
        long tickGap = 0;
        long ActionPowerSec = 0;
        long ActionPowerHour = 0;
        long ActionPowerMin = 0;
        long ActionPowerMinSecGap = 0;

        NrMyCharInfo myChar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
        if (myChar != null)
        {
            m_nActionPower = myChar.m_lActionPower;
            m_nMaxActionPower = myChar.m_nMaxActionPower;

            // GetTick values are milliseconds, and both terms are truncated to whole seconds
            // before subtracting. Example: with m_nActionPowerTick 3600000 and tickGap 65000,
            // ActionPowerSec is 3600 − 65 = 3535, which gives 0 h, 58 min and 55 s, shown as
            // 00:58:55.
            tickGap = Plugin_Common.GetTick() - myChar.m_lTickCountActionPower;
            ActionPowerSec = (long)(myChar.m_nActionPowerTick / 1000) - (long)(tickGap / 1000);
            ActionPowerHour = ActionPowerSec / 3600;
            ActionPowerMin = (ActionPowerSec - (ActionPowerHour * 60 * 60)) / 60;
            ActionPowerMinSecGap = ActionPowerSec - (ActionPowerHour * 60 * 60) - (ActionPowerMin * 60);

            // Once the countdown passes zero, a fresh one-hour countdown is started from now on
            // the shared character info. The next call then computes from the new values.
            if (0 > ActionPowerSec)
            {
                myChar.m_lTickCountActionPower = Plugin_Common.GetTick();     // 현재 틱 저장
                myChar.m_nActionPowerTick = 3600000;                        // 한시간
            }
        }

        // These clamps make the frame where the countdown resets show 00:00:00 rather than
        // negative parts.
        if (ActionPowerHour < 0)
        {
            ActionPowerHour = 0;
        }

        if (ActionPowerMin < 0)
        {
            ActionPowerMin = 0;
        }

        if (ActionPowerMinSecGap < 0)
        {
            ActionPowerMinSecGap = 0;
        }

        m_Label_Time.Text = ActionPowerHour.ToString("00") + ":" + ActionPowerMin.ToString("00") + ":" + ActionPowerMinSecGap.ToString("00");
    }

    void UpdateGauge()
    {
        m_Label_Info1.Text  = m_nActionPower.ToString();
        m_Label_Info3.Text = m_nMaxActionPower.ToString();
    }

    void InitGaugeEffect()
    {
        m_fActionPowerEffect = (float)m_nActionPower;
    }

    void UpdateGaugeEffect()
    {
        // The float is truncated for the comparison, so a value such as 8.02 counts as having
        // reached 8 and stops the animation.
        if ((int)m_fActionPowerEffect == m_nActionPower)
        {
            return;
        }

        if (m_fActionPowerEffect < m_nActionPower)
        {
            // The displayed value rises at 10 units per second. Example: going from 5 to 8 takes
            // about 0.3 seconds.
            m_fActionPowerEffect += Time.deltaTime * 10f;
        }
        else
        {
            // A drop in power is not animated; the display snaps straight down.
            m_fActionPowerEffect = (float)m_nActionPower;
        }

        m_Label_Info1.Text = ((int)m_fActionPowerEffect).ToString();
        m_Label_Info3.Text = m_nMaxActionPower.ToString();
    }

    public void ShowEffect()
    {
        // An effect is only requested while the panel is visible.
        if( Visible == false )
		{
			return;
		}

        RequestEffectResource();
    }

    void RequestEffectResource()
    {
    }


    void OnDownloadedEffectProcessor(IDownloadedItem wItem, object obj)
    {
        if (Visible == false)
        {
            return;
        }

        // Only one effect object exists at a time; a new download is ignored while one is still
        // alive.
        if (null != m_goEffect)
        {
            return;
        }

        // A cancelled download is only logged. Processing continues and stops at the null
        // mainAsset check if nothing arrived.
        if (wItem.isCanceled == true)
        {
            TsLog.LogWarning("OnDownloadedEffectProcessor() url = " + wItem.assetPath);
        }
        try
        {
            if (wItem.mainAsset == null)
            {
                TsLog.LogWarning("wItem.mainAsset is null -> Path = {0}", wItem.assetPath);
                return;
            }



            GameObject goEffect = wItem.mainAsset as GameObject;
            m_goEffect = (GameObject)GameObject.Instantiate(goEffect, Vector3.zero, Quaternion.identity);
            // Moving the whole hierarchy onto the UI layer lets the GUI camera render the effect.
            NrUtil.SetAllChildLayer(m_goEffect, GUICamera.UILayer);


            Vector3 vecPosition = new Vector3();
            // The effect is centred horizontally on the panel and placed half the panel's height
            // from its top.
            vecPosition.x = GetLocation().x + GetSize().x * 0.5f;
            vecPosition.y = GetLocationY() - GetSize().y * 0.5f + 1f; // +1f는 실버 텍스쳐의 아랫부분 잘림때문.
            vecPosition.z = 1.5f;
            m_goEffect.transform.position = vecPosition;

            // Parenting to the interactive panel makes the effect follow the form. The local z set
            // below replaces the world z of 1.5 used before parenting.
            m_goEffect.transform.parent = InteractivePanel.gameObject.transform;

            Vector3 vecAngle = new Vector3();
            vecAngle.x = 0f;
            vecAngle.y = 180f;
            vecAngle.z = 0f;
            m_goEffect.transform.localEulerAngles = vecAngle;

            Vector3 vecScale = new Vector3();
            vecScale.x = 0.475f;
            vecScale.y = 0.475f;
            vecScale.z = 0.475f;
            m_goEffect.transform.localScale = vecScale;

            Vector3 vt3LocalPos = new Vector3();
            vt3LocalPos.x = m_goEffect.transform.localPosition.x;
            vt3LocalPos.y = m_goEffect.transform.localPosition.y;
            vt3LocalPos.z = -1.5f;
            m_goEffect.transform.localPosition = vt3LocalPos;


            // Starts the lifetime that UpdateEffect checks against m_fEffectAnimationTime.
            m_fEffectTickCount = Time.realtimeSinceStartup;


            wItem.unloadImmediate = true;
        }
        catch (Exception exception)
        {
            TsLog.LogWarning(exception);
        }
    }

    void UpdateEffect()
    {
        if (null == m_goEffect)
        {
            return;
        }

        // After m_fEffectAnimationTime seconds (2 by default), the object is destroyed and the
        // slot is cleared so a new effect can be attached.
        if (Time.realtimeSinceStartup - m_fEffectTickCount >= m_fEffectAnimationTime)
        {
            GameObject.Destroy(m_goEffect);

            m_goEffect = null;
        }
    }



    #endregion


    public override void Show()
    {
        base.Show();
        // Showing the panel changes the screen layout, so the mobile icon layout is rearranged
        // afterwards.
        NrTSingleton<IconUIManager>.Instance.Rearrange_Mobile();
    }
}
