/*
 * Compares a new item against a current one and shows the change in two stats for each. Set_Item
 * stores both items and closes the form at once if the new item is null. InitData calls Init,
 * which calls Init_Dlg. Init_Dlg fills both icons, chooses the stat pair from the new item's area,
 * writes the differences as coloured signed text, and centres the form. Init_Dlg dereferences
 * m_cNewItem, so a non-null new item must be set before it runs.
 */
using UnityForms;

public class Item_Recommend_Dlg : EzForm
{
    ImageView m_ivCurrItemIcon = null;
    ImageView m_ivNewItemIcon = null;
    Label m_laItemStat_Text = null;
    Label m_laItemStat_Text2 = null;
    Label m_laChangeItemStat = null;
    Label m_laChangeItemStat2 = null;

    /// <summary>
    /// May be null; the stats then show the new item's raw values instead of differences.
    /// </summary>
    Plugin_Item.GameItem m_cCurrItem = null;
    Plugin_Item.GameItem m_cNewItem = null;

    // UI컴포넌트 초기화
    public override void InitializeComponent()
    {
        EzForm form = this;
        NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll(eUIOsType.Mobile, ref form, "NPCTalk/DLG_Recommend_Item_mobile", G_ID.ITEM_RECOMMEND_DLG, false);
    }

    // UI컴포넌트 파일 Parsing 및 컴포넌트 변수에 할당
    public override void SetComponent()
    {
        m_ivCurrItemIcon = GetControl("ImageView_ItemIcon_0") as ImageView;
        // Each image view is set up from its control's current width and height.
        m_ivCurrItemIcon.SetImageView(1, 1, (int)m_ivCurrItemIcon.GetSize().x, (int)m_ivCurrItemIcon.GetSize().y, 0, 0, (int)m_ivCurrItemIcon.GetSize().x);
        m_ivNewItemIcon = GetControl("ImageView_ItemIcon_1") as ImageView;
        m_ivNewItemIcon.SetImageView(1, 1, (int)m_ivNewItemIcon.GetSize().x, (int)m_ivNewItemIcon.GetSize().y, 0, 0, (int)m_ivNewItemIcon.GetSize().x);

        m_laItemStat_Text = GetControl("Label_ItemStat_Text_0") as Label;
        m_laItemStat_Text2 = GetControl("Label_ItemStat_Text_1") as Label;
        m_laChangeItemStat = GetControl("Label_ItemStat_0") as Label;
        m_laChangeItemStat2 = GetControl("Label_ItemStat_1") as Label;
    }

    // 넘어온 인자들을 사용하는 UI 변수들 초기화
    public override void InitData()
    {
        base.InitData();

        // UI Interface Init
        Init();
    }

    // 넘어온 인자 Binding
    public void Set_Item(Plugin_Item.GameItem a_cNewItem, Plugin_Item.GameItem a_cCurrItem)
    {
        m_cNewItem = a_cNewItem;
        m_cCurrItem = a_cCurrItem;

        // Only the new item is required; a null current item is allowed.
        if (m_cNewItem == null)
        {
            UnityEngine.Debug.Log("Item_Recommend_Dlg 의 m_cNewItem 이 널값입니다.");

            Close();
        }
    }

    // UI Interface 초기화
    private void Init()
    {
        Init_Dlg();
    }

    // 증감치 stat 을 텍스트 컬러 처리해준다.
    private string Get_Gap_Stat(int a_nValue)
    {
        // Positive and zero values use colour 1304, and negative values use colour 1112. Examples:
        // -7 gives "-7", 5 gives "+5", and 0 gives "0" with no sign. The cast to long lets
        // Math.Abs handle int.MinValue, which would overflow as an int.
        string sTextColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1304");
        string sMinusPlus = string.Empty;
        if (a_nValue < 0)
        {
            sTextColor = NrTSingleton<CTextParser>.Instance.GetTextColor("1112");
            sMinusPlus = "-";
        }
        else if (a_nValue > 0)
            sMinusPlus = "+";

        return string.Format("{0}{1}{2}", sTextColor, sMinusPlus, System.Math.Abs((long)a_nValue));
    }

    public void Init_Dlg()
    {
        // CurrItemIcon Image 셋팅
        m_ivCurrItemIcon.Clear();

        ImageSlot cImageSlot = Common_Item.Get_Image_Slot(m_cCurrItem, 0);
        // Each slot is tagged with this form's WindowID.
        cImageSlot.WindowID = WindowID;
        m_ivCurrItemIcon.SetImageSlot(0, cImageSlot);
        m_ivCurrItemIcon.RepositionItems();

        // NewItemIcon Image 셋팅
        m_ivNewItemIcon.Clear();

        cImageSlot = Common_Item.Get_Image_Slot(m_cNewItem, 0);
        cImageSlot.WindowID = WindowID;
        m_ivNewItemIcon.SetImageSlot(0, cImageSlot);
        m_ivNewItemIcon.RepositionItems();

        // 레드치, 블루치 증감치를 계산해야한다.
        int nChange1 = 0;
        int nChange2 = 0;

        // Only four areas set values. For any other area, both changes stay 0 and the two stat
        // title labels keep their previous text.
        switch (Plugin_Item.Get_Item_Area(m_cNewItem.m_lUnique))
        {
            case Plugin_Item.E_ITEM_AREA.ITEM_AREA_WEAPON:
            case Plugin_Item.E_ITEM_AREA.ITEM_AREA_JEWELRY:
                m_laItemStat_Text.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3674");
                m_laItemStat_Text2.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "3675");

                if (m_cCurrItem != null)
                {
                    // Shows new minus current, e.g. a new min damage of 30 against 25 shows "+5".
                    nChange1 = Common_Item.Get_Min_Damage(m_cNewItem) - Common_Item.Get_Min_Damage(m_cCurrItem);
                    nChange2 = Common_Item.Get_Max_Damage(m_cNewItem) - Common_Item.Get_Max_Damage(m_cCurrItem);
                }
                else
                {
                    nChange1 = Common_Item.Get_Min_Damage(m_cNewItem);
                    nChange2 = Common_Item.Get_Max_Damage(m_cNewItem);
                }
                break;

            case Plugin_Item.E_ITEM_AREA.ITEM_AREA_ARMOR:
            case Plugin_Item.E_ITEM_AREA.ITEM_AREA_BOOTS:
                m_laItemStat_Text.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "243");
                m_laItemStat_Text2.Text = NrTSingleton<TableText>.Instance.GetText("Interface", "253");

                if (m_cCurrItem != null)
                {
                    nChange1 = Common_Item.Get_Defense(m_cNewItem) - Common_Item.Get_Defense(m_cCurrItem);
                    nChange2 = Common_Item.Get_Magic_Defense(m_cNewItem) - Common_Item.Get_Magic_Defense(m_cCurrItem);
                }
                else
                {
                    nChange1 = Common_Item.Get_Defense(m_cNewItem);
                    nChange2 = Common_Item.Get_Magic_Defense(m_cNewItem);
                }
                break;
        }

        m_laChangeItemStat.Text = Get_Gap_Stat(nChange1);
        m_laChangeItemStat2.Text = Get_Gap_Stat(nChange2);

        // The form is centred, then moved by -150 on y.
        float fY = -150;

        // 화면 중앙에 출력
        SetScreenCenter(0.0f, fY);

        // form 배경 블록
        ShowInvisibleBG();
    }
}
