/*
 * Shows one time-shop general offer and handles buying it. OnInitComponent binds the widgets and
 * then calls Init_Data, which shows any cached shop list through Set_UserInfo and asks the server
 * for the list again. Set_GeneralInfo fills the labels, stars, portrait, a four-point stat mesh
 * and the skill icons from the first entry of the character's time-shop list. Buying runs from
 * Click_Buy through a confirm box to Request_Buy, and Set_BuyInfo then shows the sold-out state.
 * The shared graph object is hidden while popups are open and shown again when they close. OnClose
 * destroys the graph and undoes the global anti-aliasing change that CreateGraph makes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pub_Dlg : Form, IUpdateable
{
    private UITexture m_DT_PubBG;

    private UILabel m_LB_RemainTime02;

    private UILabel m_LB_DragonJadeRemain;

    private UITextButton m_BT_Refresh_RewardGet;

    private UITextButton m_BT_RewardHelp;

    private UITextButton m_BT_DragonJadeBuy;

    private UILabel m_LB_vip_exp;

    private UILabel m_La_Txt;

    private UITextButton m_BT_Close;

    private UITexture m_DT_COMMANDER;

    private UILabel m_LB_CommanderName;

    /// <summary>
    /// Holds DT_Star01 to DT_Star05 at indices 0 to 4. Set_GeneralInfo sets each one's sprite from
    /// its index and the offer's grade.
    /// </summary>
    private UISprite[] m_DT_Star = new UISprite[5];

    private UISprite m_spGrade6;

    private UISprite m_spGrade7;

    private UITexture m_DT_SoldOut;

    private UITexture m_DT_ITEMBG;

    private UILabel m_LB_Price02;

    private UISprite m_DT_ArrowPrice;

    private UILabel m_LB_Price03;

    private UILabel m_LB_Price;

    private UITextButton m_BT_Purchase;

    private UISprite m_DT_I_DragonJade;

    private UILabel m_La_Soldout;

    private UITexture m_DT_Nation;

    private UILabel m_Label_T1_GName_0;

    private UILabel m_Label_Story;

    private UILabel m_La_Gsubname;

    private UILabel m_La_CMDNUM;

    private UILabel m_La_STRNUM;

    private UILabel m_La_INT;

    private UILabel m_La_POLNUM;

    private UITexture m_DT_Graph;

    private UISprite m_DT_Upgrade;

    private UILabel m_Label_Comment01;

    private UISprite m_DT_Magic;

    private UISprite m_DT_Passive;

    private UITextButton m_BT_Magic;

    private UITextButton m_BT_Passive;

    /// <summary>
    /// Number of unlocked slots, read from the TIMESHOP_LINE constant in every Set_GeneralInfo call
    /// and cast to byte. Click_Buy rejects any index greater than this count minus one.
    /// </summary>
    private byte m_i8SlotCount;

    /// <summary>
    /// Latest NextRefreshTime minus GetCurTime, in the units GetCurTime returns. Update_RemainTime
    /// recomputes it on every call.
    /// </summary>
    private long m_i64RemainTime;

    /// <summary>
    /// Divisor that scales each stat into the mesh's 0..1 range. A stat of 120 becomes 0.8, and 180
    /// becomes 1.2, which CreateGraph clamps to 1.
    /// </summary>
    private float maxStat = 150f;

    /// <summary>
    /// Mesh holder parented under DT_Graph. Set_GeneralInfo creates it, replaces it when the shown
    /// char kind changes, and OnClose destroys it. HideGraph and ShowGraph check it for null;
    /// SetActiveGraph and the click handlers do not, so those run only after Set_GeneralInfo has
    /// created it.
    /// </summary>
    private GameObject graph;

    /// <summary>
    /// Sold-out stamp effect. Set_GeneralInfo creates it only when none exists and removes it when
    /// the offer is no longer bought. OnClose ends it with SetDestroyTime(0).
    /// </summary>
    private BaseEffect m_stamp_effect;

    /// <summary>
    /// Offers keyed by slot index. Set_GeneralInfo clears it and then adds only key 0.
    /// Get_ItemIndex and Request_Buy read it with the indexer, so keys must run from 0 without
    /// gaps.
    /// </summary>
    private Dictionary<int, TIMESHOP_USER_ITEMINFO> m_dicTimeShopItem = new Dictionary<int, TIMESHOP_USER_ITEMINFO>();

    /// <summary>
    /// Char kind info shown last. Set_GeneralInfo compares against it to decide whether the stat
    /// mesh must be rebuilt.
    /// </summary>
    private CHARKIND_INFO m_CharkindInfo;

    private string BronzeCardAssetPath = string.Empty;

    private string SilverCardAssettPath = string.Empty;

    /// <summary>
    /// Set only by Set_BuyInfo. OnClose calls ActionStart on it when it is non-null.
    /// </summary>
    private Pub_Dlg.Tk2dGeneral tk2dGeneral;

    public Pub_Dlg()
    {
    }

    /// <summary>
    /// Teardown order: close the skill popup, start the recruited general's walk, end the stamp,
    /// destroy the graph, then reset anti-aliasing.
    /// </summary>
    public override void OnClose()
    {
        DLG_GenFromInfo dLGGenFromInfo = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_GenFromInfo>(G_ID.DLG_GenFromInfo, string.Empty);
        if (dLGGenFromInfo != null && dLGGenFromInfo.isVisible)
        {
            dLGGenFromInfo.Close();
        }
        if (this.tk2dGeneral != null)
        {
            this.tk2dGeneral.ActionStart();
        }
        if (this.m_stamp_effect != null)
        {
            this.m_stamp_effect.SetDestroyTime(0f);
        }
        UnityEngine.Object.Destroy(this.graph);
        // QualitySettings is global, so this undoes the value of 8 set in CreateGraph for
        // everything drawn after the dialog closes.
        QualitySettings.antiAliasing = 0;
    }

    public override void OnEnter()
    {
    }

    public override void OnHide()
    {
    }

    /// <summary>
    /// Every widget is bound before Init_Data runs last, because Init_Data may call Set_UserInfo,
    /// which writes into these fields.
    /// </summary>
    public override void OnInitComponent()
    {
        this.BronzeCardAssetPath = "bundle/ui_image/Card_Bronze";
        this.SilverCardAssettPath = "bundle/ui_image/Card_Silver";
        // Each card path becomes base path + platform postfix + bundle asset extension.
        this.BronzeCardAssetPath = string.Format("{0}{1}{2}", this.BronzeCardAssetPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
        this.SilverCardAssettPath = string.Format("{0}{1}{2}", this.SilverCardAssettPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);

        m_LB_RemainTime02 = dataBindContext.Get<UILabel>("LB_RemainTime02");
        m_LB_DragonJadeRemain = dataBindContext.Get<UILabel>("LB_DragonJadeRemain");

        m_LB_vip_exp = dataBindContext.Get<UILabel>("LB_vip_exp");

        m_BT_Close = dataBindContext.Get<UITextButton>("BT_Close");
        m_BT_Close.Click = delegate(UITextButton obj)
        {
            Close();
        };

        m_DT_PubBG = dataBindContext.Get<UITexture>("DT_PubBG");
        // Must come after m_DT_PubBG is bound, since SetBackGround assigns its texture.
        SetBackGround();

        m_BT_Refresh_RewardGet = dataBindContext.Get<UITextButton>("BT_Refresh_RewardGet");
        // Both reward buttons share one handler. Set_RewardButton decides which of the two is
        // visible.
        m_BT_Refresh_RewardGet.Click = new System.Action<UITextButton>(Click_RewardHelp);

        m_BT_RewardHelp = dataBindContext.Get<UITextButton>("BT_RewardHelp");
        m_BT_RewardHelp.Click = new System.Action<UITextButton>(Click_RewardHelp);
        // BT_Refresh is not kept in a field. Its click passes null, which Click_Refresh never
        // reads.
        dataBindContext.Get<UITextButton>("BT_Refresh").Click = delegate(UITextButton obj) { Click_Refresh(null); };

        m_BT_DragonJadeBuy = dataBindContext.Get<UITextButton>("BT_DragonJadeBuy");
        m_BT_DragonJadeBuy.Click = new System.Action<UITextButton>(Click_DragonJadeBuy);

        m_La_Txt = dataBindContext.Get<UILabel>("La_Txt");
        m_DT_COMMANDER = dataBindContext.Get<UITexture>("DT_COMMANDER");
        m_LB_CommanderName = dataBindContext.Get<UILabel>("LB_CommanderName");

        // Binding names are DT_Star01 to DT_Star05, made from i + 1.
        for (int i = 0; i < 5; i++)
        {
            string columnName = string.Format("DT_Star0{0}", i + 1);
            m_DT_Star[i] = dataBindContext.Get<UISprite>(columnName);
        }

        // The sixth and seventh star sprites are separate fields. Set_GeneralInfo gives both the
        // index-0 sprite name for the current grade.
        m_spGrade6 = this.dataBindContext.Get<UISprite>("DT_Star06");
        m_spGrade7 = this.dataBindContext.Get<UISprite>("DT_Star07");

        this.m_DT_SoldOut = dataBindContext.Get<UITexture>("DT_SoldOut");

        m_DT_ITEMBG = dataBindContext.Get<UITexture>("DT_ITEMBG");

        m_LB_Price02 = dataBindContext.Get<UILabel>("LB_Price02");
        // The three price-comparison widgets start hidden.
        m_LB_Price02.gameObject.SetActive(false);

        m_DT_ArrowPrice = dataBindContext.Get<UISprite>("DT_ArrowPrice");
        m_DT_ArrowPrice.gameObject.SetActive(false);

        m_LB_Price03 = dataBindContext.Get<UILabel>("LB_Price03");
        m_LB_Price03.gameObject.SetActive(false);

        m_LB_Price = dataBindContext.Get<UILabel>("LB_Price");

        m_BT_Purchase = dataBindContext.Get<UITextButton>("BT_Purchase");
        m_BT_Purchase.Click = new System.Action<UITextButton>(Click_Buy);
                
        m_DT_I_DragonJade = dataBindContext.Get<UISprite>("DT_I_DragonJade");
                
        m_La_Soldout = dataBindContext.Get<UILabel>("La_Soldout");
        // The sold-out label stays hidden until an offer is marked bought, in Set_GeneralInfo or
        // Set_BuyInfo.
        m_La_Soldout.gameObject.SetActive(false);
        
        this.m_La_Gsubname = this.dataBindContext.Get<UILabel>("La_Gsubname");

        m_DT_Nation = dataBindContext.Get<UITexture>("DT_Nation");

        m_La_CMDNUM = dataBindContext.Get<UILabel>("La_CMDNUM");
        m_La_STRNUM = dataBindContext.Get<UILabel>("La_STRNUM");
        m_La_INT = dataBindContext.Get<UILabel>("La_INTNUM");
        m_La_POLNUM = dataBindContext.Get<UILabel>("La_POLNUM");

        m_DT_Graph = dataBindContext.Get<UITexture>("DT_Graph");

        m_Label_T1_GName_0 = dataBindContext.Get<UILabel>("Label_T1_GName_0");
        m_Label_Story = dataBindContext.Get<UILabel>("Label_Story");

        m_DT_Upgrade = dataBindContext.Get<UISprite>("DT_Upgrade");
        // The upgrade badge is shown only by Set_BuyInfo, when ComposeGID is not -1.
        m_DT_Upgrade.gameObject.SetActive(false);

        m_Label_Comment01 = dataBindContext.Get<UILabel>("Label_Comment01");

        m_DT_Magic = dataBindContext.Get<UISprite>("DT_Magic");
        m_DT_Passive = dataBindContext.Get<UISprite>("DT_Passive");

        m_BT_Magic = dataBindContext.Get<UITextButton>("BT_Magic");
        // Each skill button's data holds its category. OnClickDetailPress casts data straight back
        // to eSkillCategory.
        m_BT_Magic.data = DLG_GenFromInfo.eSkillCategory.MAGIC;
        m_BT_Magic.Click = new System.Action<UITextButton>(OnClickDetailPress);

        m_BT_Passive = dataBindContext.Get<UITextButton>("BT_Passive");
        m_BT_Passive.data = DLG_GenFromInfo.eSkillCategory.BUFF;
        m_BT_Passive.Click = new System.Action<UITextButton>(OnClickDetailPress);

        this.Init_Data();
    }
    
    public override void OnInitData()
    {
    }

    public override void OnRefresh()
    {
    }

    public override void OnShow()
    {
    }

    public void Update()
    {
        // While bDoNotRefresh is set, the countdown label keeps its last text.
        if (!NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.bDoNotRefresh)
        {
            this.Update_RemainTime();
        }
    }

    /// <summary>
    /// Clears the slot map and then chooses among three paths. With no character info it does
    /// nothing. With an empty list it only sends a request. Otherwise it shows the cached list
    /// first and then sends a request; both later branches send the same single request.
    /// </summary>
    private void Init_Data()
    {
        if (this.m_dicTimeShopItem != null)
        {
            this.m_dicTimeShopItem.Clear();
        }
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo == null)
        {
            return;
        }
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Get_UserTimeShopItemListCount() <= 0)
        {
            this.Request_TimeShopInfo();
            return;
        }
        this.Set_UserInfo();
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.NextRefreshTime - Plugin_Common.GetCurTime() <= 0L && !NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.bDoNotRefresh)
        {
            this.Request_TimeShopInfo();
            return;
        }
        this.Request_TimeShopInfo();
    }

    /// <summary>
    /// Loads the background from the Resources cache. On failure it logs a warning and keeps
    /// whatever texture the widget already had.
    /// </summary>
    private void SetBackGround()
    {
        string path = "Texture/Territory/";

        Texture2D resource = Teldetec.Memory.ResourceCache.LoadFromResources(path + "territory_pub_bg") as Texture2D;

        if (resource != null)
        {
            this.m_DT_PubBG.mainTexture = resource;
        }
        else
        {
            UnityEngine.Debug.LogWarning("territory_pub_bg.png load fail~~!!!");
        }
    }

    public void Set_UserInfo()
    {
        this.Set_UserItemInfo();
        this.Set_GeneralInfo();
    }

    public void Set_UserItemInfo()
    {
        // Layer 2 follows the same bDoNotRefresh flag that pauses the countdown in Update.
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.bDoNotRefresh)
        {
            base.SetShowLayer(2, false);
        }
        else
        {
            base.SetShowLayer(2, true);
        }
        string dragonBallText = string.Empty;
        // ReplaceParam fills the "dragonball" placeholder in interface text "6" with the formatted
        // held count of item 700072.
        NrTSingleton<CTextParser>.Instance.ReplaceParam(ref dragonBallText, new object[]
        {
            NrTSingleton<TableText>.Instance.GetTextByInterface("6"),
            "dragonball",
            Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700072L))
        });
        this.m_LB_DragonJadeRemain.text = dragonBallText;
    }

    /// <summary>
    /// Everything here is taken from entry 0 of the user's time-shop list. An early return after
    /// the Clear leaves m_dicTimeShopItem empty, and Click_Buy then finds no index and does
    /// nothing.
    /// </summary>
    public void Set_GeneralInfo()
    {
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo == null)
        {
            return;
        }
        // Only timeShopItems[0] is used. An empty non-null list throws on the index below.
        List<TIMESHOP_USER_ITEMINFO> timeShopItems = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Get_UserTimeShopItemList();
        if (timeShopItems == null)
        {
            return;
        }
        this.m_i8SlotCount = (byte)COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TIMESHOP_LINE);
        // Clearing first keeps the later Add(0, ...) from throwing on a duplicate key when this
        // method runs again.
        this.m_dicTimeShopItem.Clear();
        CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(timeShopItems[0].item_info.CharKind);
        if (charKindInfo == null)
        {
            return;
        }
        // The purchase button carries the item object itself. Click_Buy casts it back and looks up
        // its slot.
        m_BT_Purchase.data = timeShopItems[0];
        // Grade picks the card background. For example, grade 7 gets bronze and grade 15 gets
        // silver. Above 20 nothing is loaded, so the previous texture stays.
        if (timeShopItems[0].item_info.Grade <= 10)
        {
            string path = string.Format("bundle/UI_Image/{0}{1}{2}", "card_bronze", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
            BundleLoadManager.Load(m_DT_ITEMBG, path, this, true);
        }
        else if (11 <= timeShopItems[0].item_info.Grade && timeShopItems[0].item_info.Grade <= 20)
        {
            string path = string.Format("bundle/UI_Image/{0}{1}{2}", "card_silver", TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
            BundleLoadManager.Load(m_DT_ITEMBG, path, this, true);
        }

        this.m_LB_CommanderName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(timeShopItems[0].item_info.CharKind);
        this.m_Label_T1_GName_0.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(timeShopItems[0].item_info.CharKind);
        
        this.m_La_Gsubname.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(timeShopItems[0].item_info.CharKind);
        
        NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(base.container.formId, base.container.createId, ref this.m_DT_COMMANDER, timeShopItems[0].item_info.CharKind, eCHAR_IMG_TYPE.ENCYCLOPEDIA_PROFILE, (int)UnityDefine.TsLayer.EFFECT_MIDDLE, true, new SpineObjectImporter.SpineOption(), string.Empty);
        for (int i = 0; i < 5; i++)
        {
            this.m_DT_Star[i].spriteName = Common_General.GetGeneralStarSpriteName(i, timeShopItems[0].item_info.Grade);
        }
        this.m_spGrade6.spriteName = Common_General.GetGeneralStarSpriteName(0, timeShopItems[0].item_info.Grade);
        this.m_spGrade7.spriteName = Common_General.GetGeneralStarSpriteName(0, timeShopItems[0].item_info.Grade);
        Protocol.Plugin.Define.eCOUNTRY country = (Protocol.Plugin.Define.eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(timeShopItems[0].item_info.CharKind);
        this.m_DT_Nation.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(Common_General.GetNationImageName(country));
        
        string recruitStory = NrTSingleton<TableText>.Instance.GetText(charKindInfo.RECRUIT_LANG_TYPE, charKindInfo.RECRUIT_LANG_IDX);
        // Only CRLF pairs become spaces, so the story reads as one line; a lone newline is left as
        // it is.
        recruitStory = recruitStory.Replace("\r\n", " ");
        this.m_Label_Story.text = recruitStory;
        
        // This overwrites the subname set above with a lookup by charKindInfo.CHARKIND instead of
        // the item's CharKind.
        this.m_La_Gsubname.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(charKindInfo.CHARKIND);
        // These stat labels use the same GetCMD, GetSTR, GetINT and GetPOL calls with argument 1
        // as CreateGraph, so the numbers match the mesh.
        this.m_La_CMDNUM.text = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(charKindInfo.CHARKIND, 1).ToString();
        this.m_La_STRNUM.text = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(charKindInfo.CHARKIND, 1).ToString();
        this.m_La_INT.text = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(charKindInfo.CHARKIND, 1).ToString();
        this.m_La_POLNUM.text = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(charKindInfo.CHARKIND, 1).ToString();
        
        // Interface text 1277 is shown when the user lacks this general at this grade, and 1276
        // otherwise.
        if (!NrTSingleton<NrCharacterManager>.Instance.IsHaveGeneral((long)timeShopItems[0].item_info.CharKind, timeShopItems[0].item_info.Grade))
        {
            this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1277");
        }
        else
        {
            this.m_Label_Comment01.text = NrTSingleton<TableText>.Instance.GetTextByInterface("1276");
        }
        
        this.m_LB_Price.text = timeShopItems[0].item_info.Price_Cash.ToString();

        // Created once, with worldPositionStays false so it sits at DT_Graph's local origin.
        if (graph == null)
        {
            graph = new GameObject("general graph");
            graph.transform.SetParent(m_DT_Graph.transform, false);
            graph.transform.localPosition = Vector3.zero;
        }

        // The mesh is built on first use and rebuilt only when the char kind changes. Rebuilding
        // makes a fresh GameObject because CreateGraph adds a MeshFilter and a MeshRenderer to
        // graph. With the same char kind, the existing mesh is kept.
        if (this.m_CharkindInfo == null)
        {
            this.CreateGraph(charKindInfo.CHARKIND);
        }
        else if (this.m_CharkindInfo.CHARKIND != charKindInfo.CHARKIND)
        {
            if (graph != null)
            {
                UnityEngine.Object.Destroy(graph);
                graph = new GameObject("general graph");
                graph.transform.SetParent(this.m_DT_Graph.transform, false);
                graph.transform.localPosition = Vector3.zero;
            }
            this.CreateGraph(charKindInfo.CHARKIND);
        }
        
        this.SetMagicAndPassive(charKindInfo.CHARKIND);
        
        // A bought offer disables the purchase button and hides price, icon and comment. The stamp
        // and its sound are made only if no stamp exists yet, so repeated refreshes do not stack
        // effects.
        if (timeShopItems[0].item_info.i8IsBuy == 1)
        {
            this.m_BT_Purchase.isEnabled = false;
            if (this.m_stamp_effect == null)
            {
                this.m_stamp_effect = BaseEffectManager.GetInstance().CreateUnit(this.formId, base.container.createId,
                    (int)UnityDefine.TsLayer.EFFECT_MIDDLE, this.m_DT_SoldOut.gameObject, "ef_general_recruit_stamp", float.PositiveInfinity);

                TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "CHECK_STAMP", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
            }
            this.m_La_Soldout.gameObject.SetActive(true);
            this.m_LB_Price.gameObject.SetActive(false);
            this.m_DT_I_DragonJade.gameObject.SetActive(false);
            this.m_BT_Purchase.text = string.Empty;
            this.m_Label_Comment01.gameObject.SetActive(false);
        }
        else if (this.m_stamp_effect != null)
        {
            this.m_stamp_effect.SetDestroyTime(0f);
            this.m_stamp_effect = null;
        }
        // Stored under slot 0, the only key this dialog uses.
        this.m_dicTimeShopItem.Add(0, timeShopItems[0]);
        this.m_CharkindInfo = charKindInfo;
    }
    
    /// <summary>
    /// Builds a diamond whose left, top, right and bottom points sit at POL, CMD, STR and INT
    /// divided by maxStat, each clamped to 1 at most.
    /// </summary>
    private void CreateGraph(int charKind)
    {
        MeshFilter meshFilter = graph.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = this.graph.AddComponent<MeshRenderer>();
        meshRenderer.sortingOrder = 1;
        Mesh mesh = new Mesh();

        // Example: CMD 90 gives 90 / 150 = 0.6, so the top vertex is at y = 0.6.
        float cmd = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetCMD(charKind, 1) / maxStat;
        if (cmd >= 1)
        {
            cmd = 1f;
        }

        float str = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetSTR(charKind, 1) / maxStat;
        if (str >= 1)
        {
            str = 1f;
        }

        float i = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetINT(charKind, 1) / maxStat;
        if (i >= 1)
        {
            i = 1f;
        }

        float pol = NrTSingleton<NrTableGeneralInfoManager>.Instance.GetPOL(charKind, 1) / maxStat;
        if (pol >= 1)
        {
            pol = 1f;
        }

        // Vertex order 0 left, 1 top, 2 right, 3 bottom is what the triangle indices and UVs below
        // depend on.
        mesh.vertices = new Vector3[]
        {
            new Vector3(-pol, 0f, 0f),
            new Vector3(0f, cmd, 0f),
            new Vector3(str, 0f, 0f),
            new Vector3(0f, -i, 0f)
        };

        mesh.uv = new Vector2[]
        {
            new Vector2(0f, 1f),
            new Vector2(1f, 1f),
            new Vector2(0f, 0f),
            new Vector2(1f, 0f)
        };

        // Triangle 0-1-2 covers the upper half and 2-0-3 the lower half, sharing the edge from
        // left to right.
        mesh.triangles = new int[]
        {
            0,
            1,
            2,
            2,
            0,
            3
        };

        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;
        // If the material is missing, the method returns before setting the layer, the scale tween
        // and anti-aliasing.
        Material material = Teldetec.Memory.ResourceCache.LoadFromResources("Material/StatGraph") as Material;
        if (material == null)
        {
            return;
        }
        meshRenderer.sharedMaterial = material;
        graph.layer = LayerMask.NameToLayer("GUI");
        this.graph.transform.localPosition = new Vector3(0, 0, 0);
        // Tweens the new object from its default scale of 1 to 88 over 0.5 seconds. A clamped stat
        // of 1 therefore ends 88 local units from the centre.
        iTween.ScaleTo(graph, iTween.Hash(new object[]
        {
            "scale",
            new Vector3(88, 88, 88),
            "time",
            0.5,
            "easeType",
            iTween.EaseType.easeInSine
        }));
        // Raises global anti-aliasing to 8; OnClose sets it back to 0.
        QualitySettings.antiAliasing = 8;
    }
    
    /// <summary>
    /// Uses the first magic's icon. With no magics it returns before setting the passive icon, so
    /// both icons keep their old sprites.
    /// </summary>
    private void SetMagicAndPassive(int charKind)
    {
        List<MagicKindInfoTable> generalMagics = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralMagics(charKind);
        if (generalMagics == null || generalMagics.Count <= 0)
        {
            return;
        }
        MagicKindInfoTable magicKindInfoTable = generalMagics[0];
        m_DT_Magic.spriteName = NrTSingleton<MagicKindInfoManager>.Instance.GetBattleMagicBuffIconSpriteName(magicKindInfoTable.iconPath, magicKindInfoTable.iconIndex);
        PassiveKindInfoTable generalBuffInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralBuffInfo(charKind);
        if (generalBuffInfo == null)
        {
            return;
        }
        m_DT_Passive.spriteName = generalBuffInfo.iconStyle;
    }
    
    /// <summary>
    /// Shows the sold-out state after a purchase. It always makes a new stamp effect and plays the
    /// stamp sound.
    /// </summary>
    public void Set_BuyInfo(long ComposeGID, NrGeneral.DB_General recruitGeneral)
    {
        this.m_stamp_effect = BaseEffectManager.GetInstance().CreateUnit(this.formId, base.container.createId,
                   (int)UnityDefine.TsLayer.EFFECT_MIDDLE, this.m_DT_SoldOut.gameObject, "ef_general_recruit_stamp", float.PositiveInfinity);
        TsAudioManager.Container.RequestAudioClip("UI_SFX", "ETC", "CHECK_STAMP", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);

        // Any ComposeGID other than -1 shows the upgrade badge.
        if (ComposeGID != -1L)
        {
            this.m_DT_Upgrade.gameObject.SetActive(true);
        }
        this.m_La_Soldout.gameObject.SetActive(true);
        this.m_BT_Purchase.isEnabled = false;
        this.m_LB_Price.gameObject.SetActive(false);
        this.m_DT_I_DragonJade.gameObject.SetActive(false);
        this.m_BT_Purchase.text = string.Empty;
        this.m_Label_Comment01.gameObject.SetActive(false);

        // A walking general is prepared only when ComposeGID is -1 and a general is given. OnClose
        // starts it.
        if (ComposeGID == -1L)
        {
            if (recruitGeneral != null)
            {
                this.tk2dGeneral = new Pub_Dlg.Tk2dGeneral();
                this.tk2dGeneral.InitTk2dGeneral(recruitGeneral.m_lID);
            }
        }
    }

    public void Set_VIPInfo()
    {
        // Always shows 0 formatted as a number.
        this.m_LB_vip_exp.text = Plugin_Common.Number_Format(0L);
    }

    /// <summary>
    /// A positive remainder is shown as detailed time. For example, NextRefreshTime 1000 and
    /// current 940 gives 60. Zero or less shows interface text 2242 instead.
    /// </summary>
    private void Update_RemainTime()
    {
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo == null)
        {
            return;
        }
        this.m_i64RemainTime = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.NextRefreshTime - Plugin_Common.GetCurTime();
        if (this.m_i64RemainTime > 0L)
        {
            this.m_LB_RemainTime02.text = Plugin_Common.TimeToText_Detail(this.m_i64RemainTime);
            return;
        }
        this.m_LB_RemainTime02.text = NrTSingleton<TableText>.Instance.GetTextByInterface("2242");
    }

    /// <summary>
    /// Member names match bind keys used in OnInitComponent, such as DT_ITEMBG and
    /// LB_CommanderName.
    /// </summary>
    private enum NLB_Pub_Columns
    {
        DT_ITEMBG,
        DT_COMMANDER,
        BT_Tooltip,
        DT_NameTag,
        DT_NameLine,
        LB_CommanderName,
        BT_Purchase,
        DT_I_DragonJade,
        LB_Price,
        DT_Star01,
        DT_Star02,
        DT_Star03,
        DT_Star04,
        DT_Star05,
        DT_Recommended,
        LB_Price03,
        LB_Price02,
        DT_ArrowPrice,
        DT_SoldOut,
        LA_GsubName,
    }
    
    /// <summary>
    /// Exactly one of the two reward buttons is active at a time.
    /// </summary>
    public void Set_RewardButton()
    {
        bool active = NrTSingleton<NrTableTimeShopManager>.Instance.Is_GetRefreshReward();
        this.m_BT_Refresh_RewardGet.gameObject.SetActive(active);
        this.m_BT_RewardHelp.gameObject.SetActive(!active);
    }

    private void Click_HeartState(IUIObject _obj)
    {
    }

    private void Click_VIPInfo(IUIObject _obj)
    {
    }

    /// <summary>
    /// Checks the refresh cost before confirming. The cost entry is chosen by the character's
    /// RefreshCount.
    /// </summary>
    private void Click_Refresh(IUIObject _obj)
    {
        if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo == null)
        {
            return;
        }
        
        var timeShopRefreshData = NrTSingleton<NrTableTimeShopManager>.Instance.Get_TimeShopRefreshData(
            NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.RefreshCount);

        if (timeShopRefreshData == null)
        {
            return;
        }
        
        // Held amount minus cost. Holding 3 with a cost of 5 gives -2 and fails; holding 5 gives 0
        // and goes on.
        long itemNum = Common_Item.GetItemNum(timeShopRefreshData.m_i32ItemUnique) - timeShopRefreshData.m_i64ItemNum;
        if (itemNum < 0L)
        {
            Main_UI_SystemMessage.ADDMessage(
                NrTSingleton<TableText>.Instance.GetTextByNotify("2448"), SYSTEM_MESSAGE_TYPE.IMPORTANT_1);
            
            NrSound.ImmedatePlay("UI_SFX", "ETC", "FAIL_COMMON");
            return;
        }

        MsgBoxUI msgBoxUI = MonoBehaviour_Singleton<UIMgr>.Instance.Load<MsgBoxUI>(G_ID.MSGBOX_DLG, string.Empty);
        if (msgBoxUI != null)
        {
            string titleText = NrTSingleton<TableText>.Instance.GetTextByMessageBox("4");
            string messageText = string.Empty;
            
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref messageText, new object[]
            {
                NrTSingleton<TableText>.Instance.GetTextByMessageBox("5"), 
                "cost",
                timeShopRefreshData.m_i64ItemNum
            });
            
            // On OK, the message box calls Request_Refresh and passes the refresh data as its
            // object argument.
            msgBoxUI.SetMsg(new System.Action<MsgBoxUI, object>(this.Request_Refresh), timeShopRefreshData, null, 
                null, titleText, messageText, string.Empty, eMsgType.MB_OK_CANCEL);
            
            msgBoxUI.Open<MsgBoxUI>();
        }
    }
    
    /// <summary>
    /// Flow: item from button data, then slot lookup, then lock check, then confirm box. The
    /// form-button event trigger at the end fires whether or not the box opened.
    /// </summary>
    private void Click_Buy(UITextButton _obj)
    {
        TIMESHOP_USER_ITEMINFO itemInfo = _obj.data as TIMESHOP_USER_ITEMINFO;

        if (itemInfo == null)
        {
            return;
        }
        
        int itemIndex = this.Get_ItemIndex(itemInfo.i64IDX);
        if (itemIndex < 0)
        {
            return;
        }

        // The byte count is promoted to int, so a slot count of 0 gives a limit of -1 and even
        // index 0 is refused.
        if (itemIndex > this.m_i8SlotCount - 1)
        {
            string text = "잠겨있는 슬롯 선택함";
            Main_UI_SystemMessage.ADDMessage(text, SYSTEM_MESSAGE_TYPE.IMPORTANT_1);
            return;
        }

        Debug.LogError("구입 메시지창");
        
        // The graph is hidden while the confirm box is open, and the box's CloseEvent shows it
        // again.
        var dlgMsBoxUILackGunball = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_Lack_Gunball>(G_ID.MSGBOX_LACK_GUNBALL, string.Empty);
        if (dlgMsBoxUILackGunball != null)
        {
            graph.gameObject.SetActive(false);

            dlgMsBoxUILackGunball.CloseEvent = (sender) =>
            {
                graph.gameObject.SetActive(true);
            };

            string phrase = NrTSingleton<TableText>.Instance.GetTextByMessageBox("2");
            string format = string.Empty;
            string charName = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(this.m_dicTimeShopItem[itemIndex].item_info.CharKind);

            int price = 0;
            price = this.m_dicTimeShopItem[itemIndex].item_info.Price_Cash;
            
            NrTSingleton<CTextParser>.Instance.ReplaceParam(
                ref format, new object[] { NrTSingleton<TableText>.Instance.GetTextByMessageBox("634"), 
                    "Gname", charName });
            
            dlgMsBoxUILackGunball.Set_TextMessage(phrase, format, price);
            // OK calls Request_Buy with the slot index boxed as an object.
            dlgMsBoxUILackGunball.Set_BtnOkEvent(new DLG_MsgBox_Lack_Gunball.FUNC_ACT(Request_Buy), 
                itemIndex);
            dlgMsBoxUILackGunball.Show();
        }
        
        NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.TIMESHOP_DLG,
            "BT_Purchase", itemInfo);
    }

    public void HideGraph()
    {
        if (graph != null)
        {
            graph.gameObject.SetActive(false);
        }
    }

    public void ShowGraph()
    {
        if (graph != null)
        {
            graph.gameObject.SetActive(true);
        }
    }

    private void Click_Help(UITextButton _obj)
    {
    }
    
    private void Click_RewardHelp(UITextButton _obj)
    {
    }

    /// <summary>
    /// Opens the store on its cash tab and hides the graph. Nothing in this method shows the graph
    /// again.
    /// </summary>
    private void Click_DragonJadeBuy(UITextButton _obj)
    {
        var dlgStore = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
        if (dlgStore != null)
        {
            dlgStore.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
        }
        
        this.SetActiveGraph(false);
    }

    public void SetEnableCloseButton(bool value)
    {
        this.m_BT_Close.gameObject.SetActive(value);
    }

    /// <summary>
    /// Toggles the skill popup. Clicking the category already shown closes it and shows the graph.
    /// Another category switches the popup's contents. When the popup is not visible it opens with
    /// a CloseEvent that shows the graph again.
    /// </summary>
    public void OnClickDetailPress(UITextButton obj)
    {
        if (obj == null)
        {
            return;
        }
        
        // The skill popup always shows timeShopItems[0], the same hero this dialog displays.
        List<TIMESHOP_USER_ITEMINFO> timeShopItems = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.Get_UserTimeShopItemList();

        if (timeShopItems == null)
        {
            return;
        }
        
        DLG_GenFromInfo.eSkillCategory category = (DLG_GenFromInfo.eSkillCategory)obj.data;
        // Fixed popup position, used for both the switch and the open path.
        Vector2 loc = new Vector2(140f, -120f);
        
        var dlgGenFromInfo =
            MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_GenFromInfo>(G_ID.DLG_GenFromInfo, string.Empty);

        if (dlgGenFromInfo != null && dlgGenFromInfo.isVisible)
        {
            if (category == dlgGenFromInfo.m_Category)
            {
                dlgGenFromInfo.Close();
                this.graph.gameObject.SetActive(true);
            }
            else
            {
                dlgGenFromInfo.SetCategory(category, timeShopItems[0].item_info.CharKind);
                dlgGenFromInfo.SetLocation(loc);
                this.graph.gameObject.SetActive(false);
            }
        }
        else
        {
            var genFromInfoDlg =
                MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_GenFromInfo>(G_ID.DLG_GenFromInfo, string.Empty);

            if (genFromInfoDlg != null)
            {
                genFromInfoDlg.CloseEvent = delegate(object sender)
                {
                    if (graph != null)
                    {
                        this.graph.gameObject.SetActive(true);
                    }
                };

                genFromInfoDlg.SetCategory(category, timeShopItems[0].item_info.CharKind);
                genFromInfoDlg.SetLocation(loc);
                this.graph.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sends an empty list request with message id 51013. The reply is handled outside this class.
    /// </summary>
    private void Request_TimeShopInfo()
    {
        PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_INFO_REQ gS_TIMESHOP_ITEMLIST_INFO_REQ = new PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_INFO_REQ();
        PROTOCOL.SendPacket.GetInstance().SendObject(51013, gS_TIMESHOP_ITEMLIST_INFO_REQ);
    }

    /// <summary>
    /// The refresh data is only checked for null. The packet sends bIsCompul = true and no other
    /// fields are set here.
    /// </summary>
    private void Request_Refresh(MsgBoxUI a_cthis, object a_oObject)
    {
        TIMESHOP_REFRESHDATA tIMESHOP_REFRESHDATA = a_oObject as TIMESHOP_REFRESHDATA;
        if (tIMESHOP_REFRESHDATA == null)
        {
            return;
        }
        PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_REFRESH_REQ gS_TIMESHOP_ITEMLIST_REFRESH_REQ = new PROTOCOL.GAME.GS_TIMESHOP_ITEMLIST_REFRESH_REQ();
        gS_TIMESHOP_ITEMLIST_REFRESH_REQ.bIsCompul = true;
        PROTOCOL.SendPacket.GetInstance().SendObject(51015, gS_TIMESHOP_ITEMLIST_REFRESH_REQ);
    }

    /// <summary>
    /// Hides the close button, then builds the buy packet from the chosen slot's stored offer.
    /// </summary>
    private void Request_Buy(object obj)
    {
        this.SetEnableCloseButton(false);
        int num = (int)obj;
        
        if (num < 0)
        {
            return;
        }
        PROTOCOL.GAME.GS_TIMESHOP_ITEM_BUY_REQ gS_TIMESHOP_ITEM_BUY_REQ = new PROTOCOL.GAME.GS_TIMESHOP_ITEM_BUY_REQ();
        // The slot index is cast to byte, and the selected item's fields are copied from
        // m_dicTimeShopItem[num], which throws if that key is missing.
        gS_TIMESHOP_ITEM_BUY_REQ.slot_idx = (byte)num;
        gS_TIMESHOP_ITEM_BUY_REQ.select_item.i64IDX = this.m_dicTimeShopItem[num].i64IDX;
        gS_TIMESHOP_ITEM_BUY_REQ.select_item.CharKind = this.m_dicTimeShopItem[num].item_info.CharKind;
        gS_TIMESHOP_ITEM_BUY_REQ.select_item.Grade = this.m_dicTimeShopItem[num].item_info.Grade;
        gS_TIMESHOP_ITEM_BUY_REQ.select_item.Rate = this.m_dicTimeShopItem[num].item_info.Rate;
        gS_TIMESHOP_ITEM_BUY_REQ.select_item.Price_Cash = this.m_dicTimeShopItem[num].item_info.Price_Cash;
        PROTOCOL.SendPacket.GetInstance().SendObject(51017, gS_TIMESHOP_ITEM_BUY_REQ);
    }

    private void Open_ItemMall(MsgBoxUI a_cthis, object a_oObject)
    {
        Main_UI_SystemMessage.ADDMessage("Open ItemMall DLG", SYSTEM_MESSAGE_TYPE.QUEST);
    }

    /// <summary>
    /// Returns true for every money type and price.
    /// </summary>
    public bool CanBuyItemByMoneyType(GAME.eTIMESHOP_MONEYTYPE _eMoneyType, long _i64Price)
    {
        return true;
    }

    /// <summary>
    /// Scans keys 0 to Count - 1 and returns the first key whose i64IDX matches, or -1. With only
    /// key 0 stored, it checks that entry alone.
    /// </summary>
    private int Get_ItemIndex(long _idx)
    {
        int result = -1;
        for (int i = 0; i < this.m_dicTimeShopItem.Count; i++)
        {
            if (this.m_dicTimeShopItem[i].i64IDX == _idx)
            {
                result = i;
                break;
            }
        }
        return result;
    }

    private void Click_ToolTip(IUIObject _obj)
    {
        if (_obj == null)
        {
            return;
        }
        // The hard cast to IEZDragDrop throws if the object does not implement it. A null or
        // non-matching Data returns before any dialog opens.
        TIMESHOP_USER_ITEMINFO timeshop_USER_ITEMINFO = ((IEZDragDrop)_obj).Data as TIMESHOP_USER_ITEMINFO;
        if (timeshop_USER_ITEMINFO == null)
        {
            return;
        }
        DLG_Gacha_Result dLG_Gacha_Result = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Gacha_Result>(G_ID.DLG_GACHA_RESULT, string.Empty);
        if (dLG_Gacha_Result != null)
        {
            dLG_Gacha_Result.SetGeneralInfo(timeshop_USER_ITEMINFO);
        }
    }
    
    /// <summary>
    /// Unlike HideGraph and ShowGraph, this assumes graph exists.
    /// </summary>
    public void SetActiveGraph(bool value)
    {
        graph.SetActive(value);
    }

    /// <summary>
    /// Walking sprite for a just-recruited general. InitTk2dGeneral resolves its sprite type and
    /// spawns it. ActionStart sets facing and the idle state, whose callback starts the walk; when
    /// the walk ends the object is disabled.
    /// </summary>
    private class Tk2dGeneral
    {
        private tk2dManager.eTK2D_TYPE type;

        private Stack<int> movePath;

        /// <summary>
        /// -1 means no sprite was created. ActionStart returns without acting in that case.
        /// </summary>
        private long tk2dId = -1L;

        public Tk2dGeneral()
        {
        }

        public void InitTk2dGeneral(long gid)
        {
            NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(gid);
            if (general == null)
            {
                return;
            }
            string generalTk2dBundleName = NrTSingleton<NrCharKindInfoManager>.Instance.GetGeneralTk2dBundleName(general.GetCharKind());
            // Turns the bundle name into an enum member name. For example, "sp2_abc_mobile"
            // becomes "ABC".
            generalTk2dBundleName = generalTk2dBundleName.Replace("sp2_", string.Empty);
            generalTk2dBundleName = generalTk2dBundleName.Replace("_mobile", string.Empty);
            generalTk2dBundleName = generalTk2dBundleName.ToUpper();
            // Default type, which also gives Enum.Parse the enum Type to use.
            this.type = tk2dManager.eTK2D_TYPE.GENERALMAN;
            try
            {
                // An unmatched name throws. The catch logs it and returns, so no sprite is created
                // and tk2dId stays -1.
                this.type = (tk2dManager.eTK2D_TYPE)System.Enum.Parse(this.type.GetType(), generalTk2dBundleName);
            }
            catch (Exception ex)
            {
                TsLog.LogError(ex);
                return;
            }
            this.CreateGeneral();
        }

        public void ActionStart()
        {
            if (this.tk2dId < 0L)
            {
                return;
            }
            NrTSingleton<tk2dManager>.Instance.SetDirection(this.tk2dId, tk2dManager.Tk2dObject.eDirection.SouthEast);
            NrTSingleton<tk2dManager>.Instance.SetState(this.tk2dId, tk2dManager.Tk2dObject.eState.idle, false, new System.Action(this.OnFinishWinPose));
        }

        private void CreateGeneral()
        {
            DLG_TerritoryMain dLG_TerritoryMain = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG, string.Empty);
            if (dLG_TerritoryMain == null)
            {
                return;
            }
            // The path runs between fixed nodes 18 and 30. An empty or null path logs an error and
            // creates nothing.
            this.movePath = NrTSingleton<TerritoryPathManager>.Instance.GetPath(18, 30);
            if (this.movePath == null || this.movePath.Count <= 0)
            {
                UnityEngine.Debug.LogError("unconnected path.");
                return;
            }
            // Peek reads the first node without removing it, so the spawn point is the path's
            // start.
            Vector3 position = NrTSingleton<TerritoryPathManager>.Instance.GetPosition(this.movePath.Peek());
            this.tk2dId = NrTSingleton<tk2dManager>.Instance.GetTk2dObjectID(new tk2dManager.Tk2dOption(this.type,
                dLG_TerritoryMain.container.formUI.gameObject.transform, position,
                12), false, false);
        }

        private void OnFinishWinPose()
        {
            // Passes the same stack to MoveTo when the idle callback fires.
            NrTSingleton<tk2dManager>.Instance.MoveTo(this.tk2dId, this.movePath, new tk2dManager.Tk2dObject.DELEGATE_ON_MOVE_FINISH(this.OnUnitMoveFinish));
        }

        private void OnUnitMoveFinish(long id)
        {
            // Disables the sprite once it reaches the end of the path.
            NrTSingleton<tk2dManager>.Instance.DisableTk2dObj(this.tk2dId, false);
        }
    }
}
