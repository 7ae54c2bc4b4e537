using Protocol.Plugin.Define;

/// <summary>
/// Registers a world map place as a bookmark: shows the place's cell coordinates and the name it
/// will be kept under (the place's own name to start with, the player may change it) and sends
/// it on OK.
/// </summary>
public class World_BookMark_Dlg : Form
{
    /// <summary>
    /// Bookmark names hold at most 20 characters.
    /// </summary>
    public const int NAME_MAX = 20;

    private UILabel m_Label_Pos;
    private UIInput m_TF_Name;
    private int m_PosX;
    private int m_PosY;
    private eWORLDMAP_UNIT_TYPE m_UnitType = eWORLDMAP_UNIT_TYPE.HIDE;

    public override void OnInitComponent()
    {
        base.dataBindContext.Get<UITextButton>("BT_Close").Click = (UITextButton obj) => base.Close();
        base.dataBindContext.Get<UITextButton>("BT_OK").Click = OnClickOK;
        m_Label_Pos = GetControl<UILabel>("Label_Pos");
        m_TF_Name = GetControl<UIInput>("TF_Name");
        m_TF_Name.characterLimit = NAME_MAX;
    }

    /// <summary>
    /// An empty place: only its coordinates.
    /// </summary>
    public void SetData(int posX, int posY)
    {
        SetData(posX, posY, string.Empty, eWORLDMAP_UNIT_TYPE.HIDE);
    }

    public void SetData(int posX, int posY, string name, eWORLDMAP_UNIT_TYPE unitType)
    {
        m_PosX = posX;
        m_PosY = posY;
        m_UnitType = unitType;
        m_Label_Pos.text = string.Format("X:{0} Y:{1}", posX, posY);
        m_TF_Name.value = (name.Length > NAME_MAX) ? name.Substring(0, NAME_MAX) : name;
    }

    private void OnClickOK(UITextButton obj)
    {
        NrTSingleton<BookMarkManager>.Instance.Send_GS_BOOKMARK_SET_REQ(m_PosX, m_PosY, m_TF_Name.value, m_UnitType);
        base.Close();
    }
}
