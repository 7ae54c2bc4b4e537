using System.Collections.Generic;
using static Plugin_Item;
using UnityEngine;

/// <summary>
/// The HUD's bottom menu: the last chat line, the coordinates of the world map's centre, the
/// recommended challenge, and the menu of the territory building picked (its buttons built from
/// the building's menu entries).
/// </summary>
public class MainBottom_Dlg : Form
{
    public const int BUILDING_MENU_MAX = 6;

    public bool isVisableMenu = true;

    private UILabel m_La_Chat;
    private UILabel m_La_Coord;
    private UILabel m_La_Challenge;
    private UITextButton[] m_BT_BuildingMenu = new UITextButton[BUILDING_MENU_MAX];
    private List<BuildingMenuInfo> m_BuildingMenu = new List<BuildingMenuInfo>();
    private GameItem m_ChatLinkItem;

    public override void OnInitComponent()
    {
        base.container.isFormBg = false;
        m_La_Chat = GetControl<UILabel>("La_Chat");
        m_La_Coord = GetControl<UILabel>("La_Coord");
        m_La_Challenge = GetControl<UILabel>("La_Challenge");
        for (int i = 0; i < BUILDING_MENU_MAX; i++)
        {
            m_BT_BuildingMenu[i] = GetControl<UITextButton>(string.Format("BT_BuildingMenu{0}", i));
            m_BT_BuildingMenu[i].gameObject.SetActive(false);
        }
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

    public void Refresh()
    {
        SetRecommendChallenge();
        SetBuildingMenu(m_BuildingMenu);
    }

    public void Set_ChatLabelText(string msg, GameItem linkItem)
    {
        m_La_Chat.text = msg;
        m_ChatLinkItem = linkItem;
    }

    public void Set_ChatLabelText(string name, string text, string color, GameItem linkItem, CHAT_TYPE type)
    {
        m_La_Chat.text = string.Format("{0}{1} : {2}", NrTSingleton<CTextParser>.Instance.GetTextColor(color), name, text);
        m_ChatLinkItem = linkItem;
    }

    public void SetCoord(Vector2 center)
    {
        m_La_Coord.text = string.Format("X {0} Y {1}", (int)center.x, (int)center.y);
    }

    /// <summary>
    /// The title of the challenge the challenge manager recommends now.
    /// </summary>
    public void SetRecommendChallenge()
    {
        int unique = NrTSingleton<ChallengeManager>.Instance.PeekRecommendChallengeTable();
        ChallengeTable table = unique < 0 ? null : NrTSingleton<ChallengeManager>.Instance.GetChallengeTable(unique);
        m_La_Challenge.text = table == null ? string.Empty : NrTSingleton<TableText>.Instance.GetText("challenge", table.m_szTitleTextKey);
    }

    /// <summary>
    /// Builds the building menu's buttons, one for each entry (past BUILDING_MENU_MAX they are not
    /// shown); while the menu is hidden they all stay off.
    /// </summary>
    public void SetBuildingMenu(List<BuildingMenuInfo> menu)
    {
        if (!ReferenceEquals(menu, m_BuildingMenu))
        {
            m_BuildingMenu.Clear();
            m_BuildingMenu.AddRange(menu);
        }
        for (int i = 0; i < BUILDING_MENU_MAX; i++)
        {
            bool bShow = isVisableMenu && i < m_BuildingMenu.Count;
            m_BT_BuildingMenu[i].gameObject.SetActive(bShow);
            if (bShow)
            {
                BuildingMenuInfo info = m_BuildingMenu[i];
                m_BT_BuildingMenu[i].text = info.menuText;
                m_BT_BuildingMenu[i].data = info.data;
                m_BT_BuildingMenu[i].Click = info.onClick;
            }
        }
    }
}
