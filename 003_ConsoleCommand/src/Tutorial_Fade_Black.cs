/*
 * Shows a fade form that fades its single texture to black or fades it in over a set time. init
 * stores the direction and duration, and Show starts the fade at once, so init must come before
 * Show; the default direction is to black.
 */
using UnityEngine;
using UnityForms;

public class Tutorial_Fade_Black : EzForm
{
    private DrawTexture m_dtFade;

    private float m_fWaitTime;

    private bool m_bFade_Black = true;


    public Tutorial_Fade_Black()
    {
    }

    public override void InitializeComponent()
    {
        UIBaseFileManager instance = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm form = this;
        instance.LoadFileAll(eUIOsType.UIOS_AND, ref form, "Tutorial/dlg_Tutorial_Fade", G_ID.TUTORIAL_FADE_BLACK_DLG, false);
        base.SetScreenCenter();
    }

    public override void SetComponent()
    {
        m_dtFade = base.GetControl("DrawTexture_DrawTexture0") as DrawTexture;
    }

    /// <summary>
    /// These values are read only when Start runs.
    /// </summary>
    public void init(bool a_bTrue, float a_fTime)
    {
        m_bFade_Black = a_bTrue;
        m_fWaitTime = a_fTime;
    }

    public override void Update()
    {
    }

    public override void Show()
    {
        base.Show();
        Start();
    }

    public void Start()
    {
        if (m_bFade_Black)
        {
            m_dtFade.SetFadeToBlack(m_fWaitTime);
        }
        else
        {
            m_dtFade.SetFadeIn(m_fWaitTime);
        }
    }
}
