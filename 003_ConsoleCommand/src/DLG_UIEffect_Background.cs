/*
 * Shows a full-screen background image on the fade effect layer, then closes itself after a timed
 * tween. SetComponent stretches the form and its texture control to the screen, and SetBGTexture
 * swaps the image. SetLifeTime starts a value tween on the panel whose completion calls
 * OnDestroyForm, which closes the form.
 */
using System;
using UnityEngine;
using UnityForms;

/*
    indun, territory loading 용.
 */
public class DLG_UIEffect_Background : EzForm
{
    DrawTexture m_BGTexture;

    //====================================================================================
    public override void InitializeComponent() 
    {
        EzForm form = this;
        TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "DLG_learntraningEffect", G_ID.UI_FADE_BLACK_DLG, false);
    }

    //====================================================================================
    public override void SetComponent() 
    {
        m_BGTexture						= GetControl( "DrawTexture_BundleBG" ) as DrawTexture;

        // The form and its texture are both sized to the current screen, so the background covers
        // it at any resolution.
        SetSize(NrScreen.width, NrScreen.height);
        SetLocation(0, 0, G_UI_LAYER.EFFECT_FADE);

        m_BGTexture.SetLocation(0, 0);
        m_BGTexture.SetSize(NrScreen.width, NrScreen.height);
    }
    //====================================================================================
    public void SetBGTexture(Texture2D _tex2d)
    {
        m_BGTexture.SetTexture(_tex2d);
    }
    //====================================================================================
    public void SetLifeTime(float lifetime)
    {
        // The value runs 0 to 1 with cubic easing over lifetime seconds and is passed to OnUpdate
        // each frame; when the tween ends, oncomplete closes the form.
        iTween.ValueTo(InteractivePanel.gameObject, iTween.Hash(
            "from", (float)0,
            "to", (float)1,
            "time", lifetime,
            "easetype", iTween.EaseType.easeInCubic,
            "onupdate", (Action<object>)((newVal) =>
            {
                OnUpdate((float)newVal);
            }),
            "oncomplete", (Action<object>)((newVal) =>
            {
                OnDestroyForm();
            })
        ));
    }
    //====================================================================================
    public void OnUpdate(float _Values)
    {

    }
    //====================================================================================
    public void OnDestroyForm()
    {
        Close();
    }
}
