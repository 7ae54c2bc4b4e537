/*
 * Confirms using the item from the list dialog on one castle. SetMessageBox stores the item and
 * castle unique and fills the explanation and score labels; it must run first, because ClickOK
 * sends nothing while no item is held. ClickOK sends a request with use count 1 for that castle
 * and closes; cancel only closes.
 */
using UnityForms;

using PROTOCOL;
using PROTOCOL.GAME;
using Protocol;

using TsGame;

public class DLG_UnityPointGetCheck : EzForm
{
    public override void InitializeComponent()
    {
        // 파일 로딩.
        UIBaseFileManager kFileManager = NrTSingleton<UIBaseFileManager>.Instance;
        EzForm kForm = this;
        TopMost = true;
        kFileManager.LoadFileAll(eUIOsType.UIOS_MOBILE, ref kForm, "DLG_UnityPointGetCheck_mobile", G_ID.DLG_UNITYPOINTGET_CHECK, true);

        Draggable = false;
        SetScreenCenter();
        ShowBlackBG();
    }

    public override void SetComponent()
    {
        // ===============================================
        // 컨트롤 컴포넌트.
        m_UnityPointGet_cancel = GetControl("UnityPointGet_cancel") as UnityForms.Button; 
        m_UnityPointGet_cancel.Click += ClickCancel;

        m_UnityPointGet_get = GetControl("UnityPointGet_get") as UnityForms.Button; 
        m_UnityPointGet_get.Click += ClickOK;
        
        m_UnityPointGet_explain = GetControl("UnityPointGet_explain") as UnityForms.Label; 

        m_UnityPointGet_score = GetControl("UnityPointGet_score") as UnityForms.Label; 
        
    }

    public void SetMessageBox(Plugin_Item.GameItem item, int castleunique)
    {
        // A null item or a castle unique of zero or less leaves the labels and stored values
        // unchanged.
        if (item == null || castleunique <= 0)
            return;

        m_item = item;
        m_castleunique = castleunique;


        System.String strMessage = string.Empty;
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, new System.Object[] { 
            NrTSingleton<TableText>.Instance.GetTextByMessageBox("575"),
            "castlename", DUNGEON_Manager.Get_Instance().Get_Name(castleunique)
            });
        m_UnityPointGet_explain.Text = strMessage;

        // The score label changes only when the castle has a unit; otherwise it keeps whatever
        // text it had.
        PROTOCOL.GAME.MYMILITARYUNITY pkMilitaryUnity = NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnity_CastleUnique(castleunique);
        if( null != pkMilitaryUnity)
        {
            // strMessage is reused here; ReplaceParam writes the filled score template into it for
            // the second label.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strMessage, new System.Object[] { 
                NrTSingleton<TableText>.Instance.GetTextByInterface("3258"),
                "nowcastlepoint", ANNUALIZED.Convert(pkMilitaryUnity.m_i64Point),
                "maxcastlepoint", ANNUALIZED.Convert(pkMilitaryUnity.m_i64ConQuestPoint)
                });
            m_UnityPointGet_score.Text = strMessage;
        }
       
    }

    public void ClickOK(IUIObject obj)
    {
        // An item with no count left returns without closing the dialog.
        if (m_item == null || m_item.m_nNum <= 0)
            return;

        // The unit is looked up again at click time; if none is found no request is sent, though
        // the dialog still closes.
        PROTOCOL.GAME.MYMILITARYUNITY pkMilitaryUnity = NrTSingleton<MilitaryUnitySystem>.Instance.GetMyMilitaryUnity_CastleUnique(m_castleunique);
        if (null != pkMilitaryUnity)
        {
            PROTOCOL.GAME.GS_ITEM_MILITARY_UNITY_POINT_SET_REQ msg = new PROTOCOL.GAME.GS_ITEM_MILITARY_UNITY_POINT_SET_REQ();
            msg.castle_unique = pkMilitaryUnity.m_i32CastleUnique;
            // Each confirmation asks for exactly one item to be used.
            msg.use_num = 1;
            msg.item.Set_Item(m_item);

            PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GAME_ITEM_MILITARY_UNITY_POINT_SET_REQ, msg);
        }

        Close();
    }
    public void ClickCancel(IUIObject obj)
    {
        Close();
    }


    private UnityForms.Button m_UnityPointGet_cancel = null;
    private UnityForms.Button m_UnityPointGet_get = null;

    private UnityForms.Label m_UnityPointGet_explain = null;
    private UnityForms.Label m_UnityPointGet_score = null;

    private Plugin_Item.GameItem m_item = null;
    private int m_castleunique = 0;
}
