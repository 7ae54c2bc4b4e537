/*
 * Shows a tabbed guide in which each tab displays its own layer and image, and each image is
 * loaded the first time its tab is shown. The tab bar counts from 0, while eGUIDE_TYPE, layer
 * numbers, control names and texture names count from 1. OnClickToolBar converts between the two
 * and ignores a click on the tab that is already selected.
 */
using System;
using Protocol;
using UnityEngine;

public class DLG_World_Guide : Form
{

    public enum eGUIDE_TYPE
    {
        RESOURCE = 1,
        MONSTER = 2,
        OTHER_PLAYER = 3,        
        GUILD = 4,
        UNION_ATTACK = 5,
        MONSTER_UNION = 6,        
    }

    
    private static readonly int TAB_MAX_NUM = 6;
    /// <summary>
    /// Indexed by tab position in OnInitComponent, so it needs at least as many keys as the tab bar
    /// has tabs.
    /// </summary>
    private static readonly string[] TAB_TEXT_KEIES = new string[]
    {
        "1826",
        "1827",
        "1828",
        "1829",
        "1830",
        "1831",
    };
    /// <summary>
    /// Tab 3 gives "GuideImg03". The literal "0" prefix gives two digits only for tabs 1 to 9.
    /// </summary>
    private static readonly string GUIDE_IMG_KEY = "GuideImg0{0}";

    private UITextButton BT_Close;
    private UITabBar TB_Tab;
    /// <summary>
    /// Holds one cached texture control per tab, stored at index tab - 1.
    /// </summary>
    private UITexture[] DT_GuideImg = new UITexture[TAB_MAX_NUM];
    /// <summary>
    /// Holds the 1-based tab last opened through OnClickToolBar, or 0 before any click.
    /// </summary>
    int selectedTab;

    public override void OnInitComponent()
    {
        BT_Close = GetControl<UITextButton>("Button_Close");
        BT_Close.Click = (obj) =>
        {
            Close();
        };

        TB_Tab = GetControl<UITabBar>("ToolBar_Tab");

        for(int i = 0 ; i< TB_Tab.tabInfo_List.Count; ++i)
        {
            var tabMenuText = NrTSingleton<TableText>.Instance.GetTextByInterface(TAB_TEXT_KEIES[i]);
            TB_Tab.GetTabInfo((uint)i).tabName = tabMenuText;
            TB_Tab.GetTabInfo((uint)i).callback = OnClickToolBar;
        }
       
        TB_Tab.selectIndex = 0;
        TB_Tab.UpdateTabMenu();                
    }

    public override void OnInitData()
    {   
    }

    public override void OnShow()
    {
        //첫 가이드 오픈
        ShowGuide(1);
    }

    public override void OnHide()
    {
    }

    public override void OnEnter()
    {       
        // A click on index 0 arrives as tab 1, which differs from the initial selectedTab of 0, so
        // it is shown and recorded.
        TB_Tab.Clk_TabBtn(0);
    }

    public override void OnClose()
    {
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Only moves the tab bar's selection and does not call ShowTabLayer. For example, MONSTER (2)
    /// selects index 1.
    /// </summary>
    public void ShowGuide(eGUIDE_TYPE guideType)
    {
        //eGUIDE_TYPE의 값과 탭의 인덱스+1이 같기 때문에
        int tabIndex = (int)guideType;

        TB_Tab.selectIndex = (uint)( tabIndex - 1);
    }

    private void ShowGuide(int tab)
    {
        ShowTabLayer(tab);        
        SetGuideDrawTexture(tab);
    }
    
    /// <summary>
    /// Turns on the layer for the given 1-based tab and turns off every other layer.
    /// </summary>
    private void ShowTabLayer(int tab)
    {
        for(int i = 0; i < TB_Tab.tabInfo_List.Count; i++)
        {
            //컨트롤 활성 비활성화
            int tabIndex = i + 1;

            if(tab == tabIndex)
            {
                SetShowLayer(tabIndex, true);
            }
            else
            {
                SetShowLayer(tabIndex, false);
            }
        }    
    }

    /// <summary>
    /// Binds and fills a tab's image once. If the control lookup fails, the slot stays null and the
    /// lookup is tried again on the next visit.
    /// </summary>
    private void SetGuideDrawTexture(int tab)
    {
        int idx = tab - 1;
        
        //세팅 되어있는 곳은  처리 하지 않기로...
        if (this.DT_GuideImg[idx] != null) return;


        var strName = string.Format("DrawTexture_Img0{0}",tab);
        this.DT_GuideImg[idx] = GetControl<UITexture>(strName);

        if (this.DT_GuideImg[idx] == null)
        {
            TsLog.LogError("world guild: control is not binded - " + strName);
            return;
        }

        this.DT_GuideImg[idx].mainTexture = GetGuideImg(tab);
    }

    private Texture2D GetGuideImg(int tab)
    {
        // Tabs outside 1 to TAB_MAX_NUM return null, so the image control is left without a
        // texture.
        if ( tab <= 0 || tab > TAB_MAX_NUM )
        {
            return null;
        }

        string fullPath = string.Empty;
        string texKeyName = string.Format(GUIDE_IMG_KEY, tab);
        string platformName = string.Empty;
        // On a platform that is neither Android nor iPhone, the suffix stays empty.
        if (TsPlatform.IsAndroid)
        {
            platformName = "_mobile_and.assetbundle";
        }
        else if (TsPlatform.IsIPhone)
        {
            platformName = "_mobile_ios.assetbundle";
        }

        fullPath = string.Format("bundle/ui_image/{0}{1}", texKeyName, platformName);
        return TsPlatform.Operator.GetTextureAtFile(fullPath);
    }

    /// <summary>
    /// Converts the bar's 0-based index to a tab number, so index 0 becomes tab 1. Any exception is
    /// logged instead of passed on.
    /// </summary>
    public void OnClickToolBar(uint _idx)
    {
        int tabIndex = 0;
        
        try
        {
            tabIndex = (int)_idx + 1;
            
            //같은 탭 클릭시
            if (tabIndex == selectedTab) { return; }

            selectedTab = tabIndex;
            ShowGuide(tabIndex);
        }
        catch(Exception e)
        {
            TsLog.LogError(e);
        }
    }

}
