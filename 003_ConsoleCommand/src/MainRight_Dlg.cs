using UnityEngine;

/// <summary>
/// The HUD's right menu: buttons with notice badges (the challenges, generals that can grow, the
/// guild's battles and applicants, item pieces ready to combine, other players' wars), and the
/// challenge reward effect. The challenge button opens the challenges at the tab with the most rewards.
/// </summary>
public class MainRight_Dlg : Form
{
    public const int NOTICE_NUM = 6;
    public const int NOTICE_CHALLENGE = 1;
    public const int NOTICE_GENERAL = 2;
    public const int NOTICE_GUILD = 3;
    public const int NOTICE_ITEMPIECE = 4;
    public const int NOTICE_OTHERSWAR = 5;
    public const string REWARD_EFFECT = "Fx_Reward";

    private UILabel[] m_La_Notice = new UILabel[NOTICE_NUM];
    private UISprite[] m_DT_Notice = new UISprite[NOTICE_NUM];
    private UITextButton m_BT_Challenge;
    private UITextButton m_BT_Alliance;
    private BaseEffect m_RewardEffect;

    public override void OnInitComponent()
    {
        base.container.isFormBg = false;
        for (int i = 1; i < NOTICE_NUM; i++)
        {
            m_DT_Notice[i] = GetControl<UISprite>(string.Format("DT_Notice{0}", i));
            m_La_Notice[i] = GetControl<UILabel>(string.Format("La_Notice{0}", i));
            SetNotice(i, 0);
        }
        m_BT_Challenge = GetControl<UITextButton>("BT_Challenge");
        m_BT_Challenge.Click = (UITextButton obj) => NrTSingleton<ChallengeManager>.Instance.GetChallengeOpenReward();
        // The guild button (the one the guild challenges point at), under the guild's badge: the
        // guild as the main menu's guild row opens it.
        m_BT_Alliance = GetControl<UITextButton>("BT_Alliance");
        m_BT_Alliance.Click = (UITextButton obj) => Common_Main_Menu.Menu_Click((int)Common_Main_Menu.E_INDEX.COMMUNITY_NEW);
    }

    public override void OnInitData()
    {
        UpdateOthersWarList();
        // The guild (sent on entering) arrives before the HUD opens: its battles and applicants.
        SetGuildBattleCount(NrTSingleton<GuildWarManager>.Instance.GetGuildWarCount() + NrTSingleton<NewGuildManager>.Instance.GetApplicantCount());
        NrTSingleton<ChallengeManager>.Instance.RefreshMainRightNotice(this);
    }

    public override void OnEnter()
    {
    }

    public override void OnClose()
    {
        SetChallengeCompleteRewardEffect(false);
    }

    public override void OnRefresh()
    {
    }

    /// <summary>
    /// Shows a badge with its count; a count of 0 hides it.
    /// </summary>
    public void SetNotice(int index, int count)
    {
        if (index <= 0 || index >= NOTICE_NUM)
        {
            return;
        }
        m_DT_Notice[index].gameObject.SetActive(count > 0);
        m_La_Notice[index].text = count > 0 ? count.ToString() : string.Empty;
    }

    public void SetChallengeCompleteRewardEffect(bool bShow)
    {
        if (bShow && m_RewardEffect == null)
        {
            m_RewardEffect = BaseEffectManager.GetInstance().CreateUnit(m_BT_Challenge.gameObject, REWARD_EFFECT);
        }
        else if (!bShow && m_RewardEffect != null)
        {
            BaseEffectManager.GetInstance().RemoveInstantEffect(m_RewardEffect);
            m_RewardEffect = null;
        }
        if (bShow)
        {
            SetNotice(NOTICE_CHALLENGE, 0);
        }
    }

    public void SetGeneralUpgradePossibe(int count)
    {
        SetNotice(NOTICE_GENERAL, count);
    }

    public void SetGuildBattleCount(int count)
    {
        SetNotice(NOTICE_GUILD, count);
    }

    public void SetItemPieceMakePossible(bool bPossible)
    {
        SetNotice(NOTICE_ITEMPIECE, bPossible ? 1 : 0);
    }

    /// <summary>
    /// The wars of other players that target the player.
    /// </summary>
    public void UpdateOthersWarList()
    {
        SetNotice(NOTICE_OTHERSWAR, NrTSingleton<OthersWarManager>.Instance.CountMyEnemy());
    }
}
