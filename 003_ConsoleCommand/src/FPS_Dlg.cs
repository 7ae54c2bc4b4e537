/*
 * Shows a frames-per-second label that stays open across scene changes, but only when the GM level
 * is 220 or higher. SetComponentAsync turns counting on and then calls SetComponent, which turns
 * it off again if the label is missing or the level is too low. Update counts frames only while
 * counting is on.
 */
using UnityEngine;
using System.Collections;
using UnityForms;

public class FPS_Dlg : EzForm
{
    Label m_lbFPS;

    int frameCount = 0;
    float elapsedTime = 0;
    int framePerSecond = 0;

    bool loadComplete = false;

    #region base method override

    public FPS_Dlg() { }

    public override void InitializeComponent()
    {
        UIBaseFileManager fileManager = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm form = this;
		TopMost = true;
        fileManager.LoadFileAll(eUIOsType.IPAD, ref form, "Main/dlg_fps_mobile", G_ID.FPS_DLG, false);
        this.ChangeSceneDestory = false;
    }

    public override IEnumerator SetComponentAsync()
    {
        // This is set before SetComponent runs, so SetComponent gets the final say and can still
        // clear it.
        loadComplete = true;
        this.SetComponent();
        yield return true;
    }

    public override void SetComponent()
    {
        m_lbFPS = GetControl("La_FPS") as Label;
        if (m_lbFPS == null)
        {
            loadComplete = false;
            return;
        }

        if (NrGlobalReference.Instance.GetGMLevel() < 220)
        {
            m_lbFPS.Visible = false;
            loadComplete = false;
            return;
        }
        else
        {
            m_lbFPS.Visible = true;
            m_lbFPS.Text = "POSITION_TEST";
        }
    }

    public override void Update()
    {
        base.Update();

        if (loadComplete == false)
        {
            return;
        }

        elapsedTime += Time.deltaTime;
        // Once per second the count is published and restarted. The frame that crosses the
        // boundary is not counted, and any time past one second is dropped.
        if (elapsedTime >= 1.0f)
        {
            elapsedTime = 0;
            framePerSecond = frameCount;
            frameCount = 0;
        }
        else
        {
            ++frameCount;
        }

        m_lbFPS.Text = string.Format("FPS: {0}", framePerSecond);
    }
    
    #endregion
}
