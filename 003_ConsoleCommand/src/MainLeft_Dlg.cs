using Teldetec.Framework.Stage;

/// <summary>
/// The HUD's left menu: the way between the territory and the world map, and the war history.
/// </summary>
public class MainLeft_Dlg : Form
{
    private UITextButton m_BT_World;
    private UITextButton m_BT_Territory;
    private UITextButton m_BT_WarList;

    public override void OnInitComponent()
    {
        base.container.isFormBg = false;
        m_BT_World = GetControl<UITextButton>("BT_World");
        m_BT_World.Click = (UITextButton obj) => MoveWorld();
        m_BT_Territory = GetControl<UITextButton>("BT_Territory");
        m_BT_Territory.Click = (UITextButton obj) => MoveTerritory();
        m_BT_WarList = GetControl<UITextButton>("BT_WarList");
        m_BT_WarList.Click = (UITextButton obj) => NrTSingleton<MailBoxManager>.Instance.Open_WarList();
    }

    public override void OnInitData()
    {
        Refresh();
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
    }

    public override void OnRefresh()
    {
        Refresh();
    }

    /// <summary>
    /// Shows the button to the scene the player is not in.
    /// </summary>
    public void Refresh()
    {
        bool bWorld = Scene.IsCurScene(Scene.Type.WORLD);
        m_BT_World.gameObject.SetActive(!bWorld);
        m_BT_Territory.gameObject.SetActive(bWorld);
    }

    public void MoveWorld()
    {
        if (!Scene.IsCurScene(Scene.Type.WORLD))
        {
            GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.WORLD);
        }
    }

    public void MoveTerritory()
    {
        if (!Scene.IsCurScene(Scene.Type.TERRITORY))
        {
            GameMessage.Private.FacadeHandler.MoveStage(Scene.Type.TERRITORY);
        }
    }

    /// <summary>
    /// A march set out or changed (WarManager.Set): the menu is shown again as the scene has it. The war
    /// reports (the mailbox on its war category) open from BT_WarList alone, not at every march.
    /// </summary>
    public void ShowWarList()
    {
        Refresh();
    }
}
