using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityEngine;

/// <summary>
/// The HUD's top bar: the ruler's portrait, nation, name, level, gold and the four resources (rice,
/// wood, copper and iron, items as gold is), the season's icon and effect, the war caution (its
/// effect and the beacon music) and a ticker of world chat.
/// </summary>
public class MainTop_Dlg : Form, IUpdateable
{
    public const long GOLD_ITEM_UNIQUE = 700001L;
    public const int WORLD_CHAT_MAX = 10;
    public const float WORLD_CHAT_SHOW_TIME = 5f;
    public const string CAUTION_EFFECT = "Fx_Caution";
    /// <summary>The resource items the bar counts, each shown by the label of RESOURCE_LABELS at its index.</summary>
    public static readonly long[] RESOURCE_ITEM_UNIQUES = { (long)E_ITEMKIND.ITEMKIND_RES_RICE, (long)E_ITEMKIND.ITEMKIND_RES_WOOD, (long)E_ITEMKIND.ITEMKIND_RES_COPPER, (long)E_ITEMKIND.ITEMKIND_RES_IRON };
    public static readonly string[] RESOURCE_LABELS = { "La_Rice", "La_Wood", "La_Copper", "La_Iron" };

    /// <summary>
    /// The beacon music playing while an enemy approaches (0 when none); season music waits for
    /// it to end.
    /// </summary>
    public static long beaconBgmID;

    private static Queue<string> s_WorldChat = new Queue<string>();

    private UITexture m_DT_Portrait;
    private UISprite m_DT_Nation;
    private UISprite m_DT_Season;
    private UILabel m_La_Name;
    private UILabel m_La_Level;
    private UILabel m_La_Gold;
    private UILabel m_La_WorldChat;
    private UILabel[] m_La_Resources = new UILabel[RESOURCE_LABELS.Length];

    private BaseEffect m_SeasonEffect;
    private BaseEffect m_CautionEffect;
    private float m_fWorldChatEnd;
    private float m_fOrigLocationY;

    public BaseEffect SEASONEFFECT
    {
        get { return m_SeasonEffect; }
    }

    /// <summary>
    /// Queues a world chat line for the top bar's ticker; the oldest drop past WORLD_CHAT_MAX.
    /// </summary>
    public static void EnqueueWorldChat(string name, string msg)
    {
        s_WorldChat.Enqueue(string.Format("{0} : {1}", name, msg));
        while (s_WorldChat.Count > WORLD_CHAT_MAX)
        {
            s_WorldChat.Dequeue();
        }
    }

    public override void OnInitComponent()
    {
        base.container.isFormBg = false;
        m_DT_Portrait = GetControl<UITexture>("DT_Portrait");
        m_DT_Nation = GetControl<UISprite>("DT_Nation");
        m_DT_Season = GetControl<UISprite>("DT_Season");
        m_La_Name = GetControl<UILabel>("La_Name");
        m_La_Level = GetControl<UILabel>("La_Level");
        m_La_Gold = GetControl<UILabel>("La_Gold");
        m_La_WorldChat = GetControl<UILabel>("La_WorldChat");
        for (int i = 0; i < RESOURCE_LABELS.Length; i++)
        {
            m_La_Resources[i] = GetControl<UILabel>(RESOURCE_LABELS[i]);
        }
        m_La_WorldChat.text = string.Empty;
        m_fOrigLocationY = container.formUI.transform.localPosition.y;
    }

    /// <summary>
    /// The bar's y where the HUD first placed it, whatever moved it since; the world map keeps
    /// its scroll range clear of it on 16:10 screens.
    /// </summary>
    public float GetOrigLocationY()
    {
        return m_fOrigLocationY;
    }

    public override void OnInitData()
    {
        RefreshBaseInfo();
        RefreshPortrait();
        SeasonIconchange();
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
        DestroyCautionEffect();
        if (m_SeasonEffect != null)
        {
            BaseEffectManager.GetInstance().RemoveInstantEffect(m_SeasonEffect);
            m_SeasonEffect = null;
        }
    }

    public override void OnRefresh()
    {
        RefreshBaseInfo();
    }

    /// <summary>
    /// Shows the next world chat line once the last one was shown long enough.
    /// </summary>
    public void Update()
    {
        if (Time.time < m_fWorldChatEnd)
        {
            return;
        }
        if (s_WorldChat.Count > 0)
        {
            m_La_WorldChat.text = s_WorldChat.Dequeue();
            m_fWorldChatEnd = Time.time + WORLD_CHAT_SHOW_TIME;
        }
        else if (m_La_WorldChat.text.Length > 0)
        {
            m_La_WorldChat.text = string.Empty;
        }
    }

    public void RefreshBaseInfo()
    {
        NrCharacterManager charManager = NrTSingleton<NrCharacterManager>.Instance;
        m_La_Name.text = charManager.Get_Name();
        m_La_Level.text = charManager.MyCharInfo.GetLevel().ToString();
        m_La_Gold.text = Plugin_Common.Number_Format((long)Common_Item.GetItemNum(GOLD_ITEM_UNIQUE));
        for (int i = 0; i < RESOURCE_ITEM_UNIQUES.Length; i++)
        {
            m_La_Resources[i].text = Plugin_Common.Number_Format((long)Common_Item.GetItemNum(RESOURCE_ITEM_UNIQUES[i]));
        }
    }

    public void RefreshPortrait()
    {
        NrCharBase myChar = NrTSingleton<NrCharacterManager>.Instance.GetChar(1);
        if (myChar != null)
        {
            m_DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(myChar.GetCharKind());
        }
    }

    public void SetCharacterImage(eCOUNTRY country)
    {
        m_DT_Nation.spriteName = string.Format("Main_I_Nation{0}", (int)country);
    }

    public void SeasonIconchange()
    {
        m_DT_Season.spriteName = NrTSingleton<SeasonManager>.Instance.GetIconPath();
    }

    /// <summary>
    /// Replaces the season effect on the bar with the current season's.
    /// </summary>
    public void SeasonEffectChange()
    {
        if (m_SeasonEffect != null)
        {
            BaseEffectManager.GetInstance().RemoveInstantEffect(m_SeasonEffect);
            m_SeasonEffect = null;
        }
        string effectName = NrTSingleton<SeasonManager>.Instance.GetSeasonEffectName();
        if (!string.IsNullOrEmpty(effectName))
        {
            m_SeasonEffect = BaseEffectManager.GetInstance().CreateUnit(base.gameobject, effectName);
        }
    }

    /// <summary>
    /// An enemy approaches: the caution effect shows and the beacon music plays, once.
    /// </summary>
    public void SetCautionEffect()
    {
        if (m_CautionEffect == null)
        {
            m_CautionEffect = BaseEffectManager.GetInstance().CreateUnit(base.gameobject, CAUTION_EFFECT);
        }
        if (beaconBgmID == 0)
        {
            beaconBgmID = NrTSingleton<BGM_Register>.Instance.RegisterBGM("BGM", "ETC", "BEACON");
        }
    }

    public void DestroyCautionEffect()
    {
        if (m_CautionEffect != null)
        {
            BaseEffectManager.GetInstance().RemoveInstantEffect(m_CautionEffect);
            m_CautionEffect = null;
        }
        if (beaconBgmID != 0)
        {
            NrTSingleton<BGM_Register>.Instance.ReleaseBGM(beaconBgmID);
            beaconBgmID = 0;
        }
    }
}
