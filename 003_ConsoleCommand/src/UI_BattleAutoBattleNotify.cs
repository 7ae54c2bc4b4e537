/*
 * Slides a notification panel down from above the screen when auto battle turns on, and slides it
 * back up and closes it when auto battle turns off. SetAutoBattle or SetObserver arms a 1.5-second
 * wait, and Update calls StartShow once that wait passes. StartHide sets a 3-second deadline, and
 * HideDlg closes the form after it. Each timer holds a Time.time deadline, with 0 meaning idle.
 */
using UnityForms;
using Protocol;

public class UI_BattleAutoBattleNotify : EzForm
{
    private const float SHOWTIME = 3f;
    private const float AUTOWAITTIME = 1.5f;

    private const float MOVEHEIGHT_NORMAL = 120f;
    private const float MOVEHEIGHT_OBSERVER = 170f;

    private DrawTexture m_dtTexture = null;

    private Label m_lbText = null;

    private float m_fShowTime = 0f;
    private float m_fHideTime = 0f;
    private float m_fWaitTime = 0f;

    /// <summary>
    /// Holds an E_BF_AUTO_TYPE as an int. The starting value of -1 matches no type, so the first
    /// normal call always arms the wait.
    /// </summary>
    private int m_iBFAutoType = -1;


    public UI_BattleAutoBattleNotify()
    {
    }

    public override void InitData()
    {
        base.InitData();

        SetPositionByScreenX();
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "Battle/DLG_BattleAutoBattleNotify", G_ID.BATTLE_AUTOBATTLE_NOTIFY, true);

        SetNonClickALL();
        SetPosition();
    }

    public override void SetComponent()
    {
        m_dtTexture = GetControl("DrawTexture_Bg") as DrawTexture;
        m_dtTexture.SetAlpha(0.6f);

        m_lbText = GetControl("Label_Message") as Label;
    }

    public override void Update()
    {
        if (0f < m_fShowTime)
        {
            ShowDlg();
        }
        if (0f < m_fHideTime)
        {
            HideDlg();
        }

        // The show fires only while the mode is still normal, so switching to off during the wait
        // cancels it.
        if (0f == m_fShowTime && E_BF_AUTO_TYPE.BAT_AUTO_NORMAL == (E_BF_AUTO_TYPE)m_iBFAutoType)
        {
            if (0f < m_fWaitTime)
            {
                float fTime = UnityEngine.Time.time;

                if (fTime > m_fWaitTime)
                {
                    StartShow();
                    m_fWaitTime = 0f;
                }
            }
        }
    }

    public void StartShow()
    {
        // For example, at Time.time 10 the show deadline is 13.
        m_fShowTime = 3f + UnityEngine.Time.time;
        m_fWaitTime = 0f;

        float fMoveHeight = GetMoveHeight();
        // Slides down by the panel's height over 1 second, starting from the off-screen Y of minus
        // that height set by SetPosition.
        iTween.MoveBy(InteractivePanel.gameObject, new UnityEngine.Vector3(0f, -fMoveHeight), 1f);
    }

    public void StartHide()
    {
        float fMoveHeight = GetMoveHeight();

        m_fHideTime = 3f + UnityEngine.Time.time;
        iTween.MoveBy(InteractivePanel.gameObject, new UnityEngine.Vector3(0f, fMoveHeight), 1f);
    }

    private void ShowDlg()
    {
        float fTime = UnityEngine.Time.time;

        if (fTime < m_fShowTime)
        {
            m_fShowTime = 0f;
        }
    }

    private void HideDlg()
    {
        float fTime = UnityEngine.Time.time;

        if (fTime > m_fHideTime)
        {
            m_fHideTime = 0f;
            // Puts the panel back above the screen, so the next StartShow slides in from the same
            // place.
            SetPosition();
            Close();
        }
    }

    public void SetAutoBattle(E_BF_AUTO_TYPE eType)
    {
        if (E_BF_AUTO_TYPE.BAT_AUTO_NORMAL == eType)
        {
            // A repeated normal call is ignored, so the wait is not restarted.
            if (m_iBFAutoType != (int)eType)
            {
                m_iBFAutoType = (int)eType;
                m_fWaitTime = AUTOWAITTIME + UnityEngine.Time.time;

                // Cancels a pending hide and resets the panel off-screen before the next show.
                if (0f < m_fHideTime)
                {
                    SetPosition();
                    m_fHideTime = 0f;
                }
            }
        }
        else if (E_BF_AUTO_TYPE.BAT_AUTO_OFF == eType)
        {
            m_iBFAutoType = (int)eType;
            StartHide();
            m_fWaitTime = 0f;
        }
    }

    public void SetPosition()
    {
        // Centres the panel horizontally, one panel height above the top edge and one depth step
        // in front of the battle UI.
        SetLocation((NrScreen.width - GetSize().x) / 2f, (-GetSize().y), NrTSingleton<FormsManager>.Instance.GetBattleUIDepth((G_ID)WindowID) - 1f);
    }

    public void SetPositionByScreenX()
    {
        SetLocation((NrScreen.width - GetSize().x) / 2f, GetLocationY(), NrTSingleton<FormsManager>.Instance.GetBattleUIDepth((G_ID)WindowID) - 1f);
    }

    public void SetObserver()
    {
        // Unlike SetAutoBattle, this re-arms the wait even when the mode is already normal.
        m_lbText.SetText(NrTSingleton<TableText>.Instance.GetTextByInterface("1177"));
        m_iBFAutoType = (int)E_BF_AUTO_TYPE.BAT_AUTO_NORMAL;
        m_fWaitTime = AUTOWAITTIME + UnityEngine.Time.time;

        if (0f < m_fHideTime)
        {
            SetPosition();
            m_fHideTime = 0f;
        }
    }

    public float GetMoveHeight()
    {
        return GetSize().y;
    }
}
