/*
 * Shows a top-most, non-draggable notice with a return button whose text names the player's origin
 * world server. The form is placed at the right edge of the screen, below the AutoMove_DLG form
 * when that form exists. Update turns the return button back on once a delay timestamp in
 * m_fDelayTime has passed.
 */
using Global;
using System;
using UnityEngine;
using UnityForms;

public class DLG_ReturnToServer : EzForm
{
    private const float DELAY_TIME = 2f;
    private UnityForms.Button m_btReturn;
    private UnityForms.Label m_lbText;
    /// <summary>
    /// A Time.time value after which Update enables the return button; zero means no pending delay.
    /// </summary>
    private float m_fDelayTime;

    public DLG_ReturnToServer()
    {
    }

    public override void InitializeComponent()
    {
        EzForm form = this;
        base.TopMost = true;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAllPlatform(ref form, "DLG_ReturnToServer", G_ID.MESSAGE_BOX01_DLG, true);
        this.SetPosition();
        this.Draggable = false;
        base.ChangeSceneDestory = false;
    }

    public override void InitData()
    {
        // Moves the form again each time its data is initialised, so it tracks the current screen
        // width and the other form's position.
        this.SetPosition();
    }

    private void OnClickReturn(IUIObject obj)
    {
    }

    public override void SetComponent()
    {
        this.m_btReturn = base.GetControl("Button_Returnsever") as UnityForms.Button;
        this.m_btReturn.Click = (EZValueChangedDelegate)Delegate.Combine(this.m_btReturn.Click, new EZValueChangedDelegate(this.OnClickReturn));

        this.m_lbText = base.GetControl("Label_Returnsever") as UnityForms.Label;
        string text = string.Empty;
        // Looks up the display name of the world server whose ID is held in Client.m_MyOriginWS.
        string sWorldName = Client.GetInstance().Get_WorldServerName_InfoFromID(Client.m_MyOriginWS);

        // Fills the "targetname" parameter of interface text 2626 with that server name.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref text,
            new object[] { NrTSingleton<TableText>.Instance.GetTextByInterface("2626"), "targetname", sWorldName });
        this.m_lbText.SetText(text);
    }

    public override void Update()
    {
        // Runs only while a delay is set and has passed; resetting it to zero makes the enable
        // happen once.
        if (0f < m_fDelayTime && m_fDelayTime < Time.time)
        {
            m_fDelayTime = 0f;
            m_btReturn.SetEnabled(true);
        }
    }

    private void SetPosition()
    {
        // Keeps a 5-pixel margin from the right edge; a 1280-wide screen and a 300-wide form give
        // x = 975.
        var x = NrScreen.width - (GetSize().x + 5f);
        var y = 36f;
        AutoMove_DLG form = NrTSingleton<FormsManager>.Instance.GetForm(G_ID.FIRSTFACILITY_DLG) as AutoMove_DLG;
        if (form != null)
        {
            // Drops this form to just under the AutoMove_DLG form instead of the fixed 36.
            y = form.GetLocationY() + form.GetSize().y;
        }
        base.SetLocation(x, y, G_UI_LAYER.TOPMOST);
    }
}
