using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Protocol.Plugin;
using Protocol.Plugin.Define;

//===============================================================
// The arena's main window: the player's rank and record, the player's defence team, the enemies
// to pick from (the rankers above and some at random) and the team of the enemy picked. Everything
// shown is what the arena manager (ColosseumManager) keeps from the server's answers; the manager
// calls the Update_ methods when an answer has come.
//===============================================================
public class Colosseum_Main_DLG : Form
{
	const int GENERAL_SLOT_NUM = 5;
	const int ENEMY_SLOT_NUM = 5;

	private UILabel m_La_MyRanking;
	private UILabel m_La_WeeklyRanking;
	private UILabel m_La_WinLoseCount;
	private UILabel m_La_BattleCount;
	private UILabel m_La_WorshipCount;
	private UILabel m_La_MyGeneralBP;
	private UILabel m_La_EnemyName;
	private UILabel m_La_EnemyRanking;
	private UITextButton m_BT_Battle;
	private UITextButton m_BT_GenSetting;
	private UITextButton m_BT_History;
	private UITextButton m_BT_RankingReward;

	// The battle window's effects, loaded once here and lent to it for each fight (as the story
	// window lends its own).
	private StoryModeEffectManager m_EffectManager = new StoryModeEffectManager();
	private UIPanel m_PL_EffectPanel;

	private cGeneralSlot[] m_MyGenerals = new cGeneralSlot[GENERAL_SLOT_NUM];
	private cGeneralSlot[] m_EnemyGenerals = new cGeneralSlot[GENERAL_SLOT_NUM];
	private cEnemySlot[] m_EnemySlots = new cEnemySlot[ENEMY_SLOT_NUM];

	/// <summary>
	/// One general of a team, bound to the controls named with the team's prefix and the slot:
	/// for "My" and slot 2, "La_MyGenName_2", "La_MyGenLevel_2", "DT_MyGen_2" and the stars
	/// "DT_MyGen_Star_2_0" to "DT_MyGen_Star_2_4".
	/// </summary>
	private class cGeneralSlot
	{
		public UILabel La_GeneralName;
		public UILabel La_GeneralLevel;
		public UITexture DT_GeneralPot;
		public UISprite[] DT_GeneralStar = new UISprite[5];

		public cGeneralSlot(Colosseum_Main_DLG a_dlg, string a_strPrefix, int index)
		{
			La_GeneralName = a_dlg.GetControl<UILabel>(string.Format("La_{0}GenName_{1}", a_strPrefix, index));
			La_GeneralLevel = a_dlg.GetControl<UILabel>(string.Format("La_{0}GenLevel_{1}", a_strPrefix, index));
			DT_GeneralPot = a_dlg.GetControl<UITexture>(string.Format("DT_{0}Gen_{1}", a_strPrefix, index));
			for (int i = 0; i < DT_GeneralStar.Length; ++i)
			{
				DT_GeneralStar[i] = a_dlg.GetControl<UISprite>(string.Format("DT_{0}Gen_Star_{1}_{2}", a_strPrefix, index, i));
			}
		}

		/// <summary>
		/// A null entry or a kind of 0 or less is an empty slot, shown as nothing. Returns the
		/// general's BP (0 for an empty slot).
		/// </summary>
		public int SetInfo(COLOSSEUM_GENERAL_DETAIL_INFO a_Info)
		{
			bool bShow = (a_Info != null && a_Info.i32GeneralKind > 0);
			SetVisible(bShow);
			if (!bShow)
			{
				return 0;
			}

			if (La_GeneralName != null)
				La_GeneralName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(a_Info.i32GeneralKind);
			if (La_GeneralLevel != null)
				La_GeneralLevel.text = Plugin_Common.Get_Lv(a_Info.i32GeneralLevel);
			if (DT_GeneralPot != null)
				DT_GeneralPot.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(a_Info.i32GeneralKind, eCHAR_IMG_TYPE.CROP_IMG);
			for (int i = 0; i < DT_GeneralStar.Length; ++i)
			{
				if (DT_GeneralStar[i] != null)
					DT_GeneralStar[i].spriteName = Common_General.GetGeneralStarKey(i, a_Info.i32GeneralGrade);
			}
			return a_Info.i32GeneralBP;
		}

		private void SetVisible(bool a_bShow)
		{
			if (La_GeneralName != null) La_GeneralName.gameObject.SetActive(a_bShow);
			if (La_GeneralLevel != null) La_GeneralLevel.gameObject.SetActive(a_bShow);
			if (DT_GeneralPot != null) DT_GeneralPot.gameObject.SetActive(a_bShow);
			for (int i = 0; i < DT_GeneralStar.Length; ++i)
			{
				if (DT_GeneralStar[i] != null) DT_GeneralStar[i].gameObject.SetActive(a_bShow);
			}
		}
	}

	/// <summary>
	/// One enemy to pick ("BT_Enemy_{i}", "La_EnemyName_{i}", "La_EnemyRank_{i}",
	/// "DT_EnemyPortrait_{i}"); tapping it asks the server for that enemy's team.
	/// </summary>
	private class cEnemySlot
	{
		public UITextButton BT_Select;
		public UILabel La_Name;
		public UILabel La_Rank;
		public UITexture DT_Portrait;
		public COLOSSEUM_ENEMY_INFO Info;

		public cEnemySlot(Colosseum_Main_DLG a_dlg, int index)
		{
			BT_Select = a_dlg.GetControl<UITextButton>(string.Format("BT_Enemy_{0}", index));
			La_Name = a_dlg.GetControl<UILabel>(string.Format("La_EnemyName_{0}", index));
			La_Rank = a_dlg.GetControl<UILabel>(string.Format("La_EnemyRank_{0}", index));
			DT_Portrait = a_dlg.GetControl<UITexture>(string.Format("DT_EnemyPortrait_{0}", index));
		}

		public void SetInfo(COLOSSEUM_ENEMY_INFO a_Info)
		{
			Info = a_Info;
			bool bShow = (a_Info != null);
			if (BT_Select != null) BT_Select.gameObject.SetActive(bShow);
			if (La_Name != null) La_Name.gameObject.SetActive(bShow);
			if (La_Rank != null) La_Rank.gameObject.SetActive(bShow);
			if (DT_Portrait != null) DT_Portrait.gameObject.SetActive(bShow);
			if (!bShow)
			{
				return;
			}

			if (La_Name != null)
				La_Name.text = TKString.NEWString(a_Info.szCharName);
			if (La_Rank != null)
				La_Rank.text = GetRankingText(a_Info.i32Ranking);
			if (DT_Portrait != null)
				DT_Portrait.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(a_Info.i32PortraitKind);
		}
	}

	public override void OnInitComponent()
	{
		m_La_MyRanking = GetControl<UILabel>("La_MyRanking");
		m_La_WeeklyRanking = GetControl<UILabel>("La_WeeklyRanking");
		m_La_WinLoseCount = GetControl<UILabel>("La_WinLoseCount");
		m_La_BattleCount = GetControl<UILabel>("La_BattleCount");
		m_La_WorshipCount = GetControl<UILabel>("La_WorshipCount");
		m_La_MyGeneralBP = GetControl<UILabel>("La_MyBP");
		m_La_EnemyName = GetControl<UILabel>("La_EnemyName");
		m_La_EnemyRanking = GetControl<UILabel>("La_EnemyRanking");

		m_BT_Battle = GetControl<UITextButton>("BT_Battle");
		if (m_BT_Battle != null)
		{
			m_BT_Battle.Click = OnClickBattle;
		}
		m_BT_GenSetting = GetControl<UITextButton>("BT_GenSetting");
		if (m_BT_GenSetting != null)
		{
			m_BT_GenSetting.Click = OnClickGenSetting;
		}
		m_BT_History = GetControl<UITextButton>("BT_History");
		if (m_BT_History != null)
		{
			m_BT_History.Click = OnClickHistory;
		}
		m_BT_RankingReward = GetControl<UITextButton>("BT_RankingReward");
		if (m_BT_RankingReward != null)
		{
			m_BT_RankingReward.Click = OnClickRankingReward;
		}
		SetCloseButton(GetControl<UITextButton>("BT_Close"));

		m_PL_EffectPanel = NGUITools.AddChild<UIPanel>(GetLayer(0));
		m_PL_EffectPanel.gameObject.layer = (int)UnityDefine.TsLayer.EFFECT_MIDDLE;
		m_EffectManager.container = container;
		m_EffectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.HIT);
		m_EffectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.BUFF_EFFECT);
		m_EffectManager.LoadEffects(m_PL_EffectPanel, StoryModeEffectManager.eEffectType.MAGIC_CUTSCENE);
		NrTSingleton<ColosseumManager>.Instance.StoryModeEffectManager(m_EffectManager, m_PL_EffectPanel);

		for (int i = 0; i < GENERAL_SLOT_NUM; ++i)
		{
			m_MyGenerals[i] = new cGeneralSlot(this, "My", i);
			m_EnemyGenerals[i] = new cGeneralSlot(this, "Enemy", i);
		}

		for (int i = 0; i < ENEMY_SLOT_NUM; ++i)
		{
			m_EnemySlots[i] = new cEnemySlot(this, i);
			if (m_EnemySlots[i].BT_Select != null)
			{
				m_EnemySlots[i].BT_Select.Click = OnClickEnemy;
				m_EnemySlots[i].BT_Select.data = i;
			}
		}
	}

	public override void OnInitData()
	{
		// The window opens on what the manager already keeps; the manager's answers refresh it,
		// the enemies to pick among them (asked for once the record that its opener asks for has
		// come: a request sent while the window opens shows the loading spinner inside this
		// window's opening, where the spinner's window would take this one's place on the stack).
		Update_UI();
	}

	public override void OnShow()
	{
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	/// <summary>
	/// Everything again: the player's record and team, the enemies and the enemy picked.
	/// </summary>
	public void Update_UI()
	{
		Update_Mine_UI();
		Update_General_Mine_UI();
		Update_EnemyInfo_UI();
		Update_General_Enemy_UI();
	}

	/// <summary>
	/// The player's rank (and the week's), wins and losses, battles left today and worship count.
	/// </summary>
	public void Update_Mine_UI()
	{
		ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;

		if (m_La_MyRanking != null)
			m_La_MyRanking.text = GetRankingText(manager.GetRanking());
		if (m_La_WeeklyRanking != null)
			m_La_WeeklyRanking.text = GetRankingText(manager.GetWeeklyRanking());
		if (m_La_WinLoseCount != null)
			m_La_WinLoseCount.text = GetWinLoseText(manager.GetWinCnt(), manager.GetStaticBattleCnt());
		if (m_La_BattleCount != null)
		{
			int total = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TOTAL_PVP_BATTLE_CNT);
			int remain = total - manager.GetBattleCnt();
			m_La_BattleCount.text = string.Format("{0}/{1}", (remain < 0) ? 0 : remain, total);
		}
		if (m_La_WorshipCount != null)
			m_La_WorshipCount.text = manager.GetWorshipCountText();
		if (m_BT_Battle != null)
			m_BT_Battle.isEnabled = manager.IsRemainBattleCnt() && manager.GetEnemyCID() > 0;
	}

	/// <summary>
	/// The player's defence team and its summed BP.
	/// </summary>
	public void Update_General_Mine_UI()
	{
		int totalBP = 0;
		for (int i = 0; i < GENERAL_SLOT_NUM; ++i)
		{
			totalBP += m_MyGenerals[i].SetInfo(NrTSingleton<ColosseumManager>.Instance.GetGeneralInfo(i));
		}

		if (m_La_MyGeneralBP != null)
			m_La_MyGeneralBP.text = totalBP.ToString("n0");
	}

	/// <summary>
	/// The enemies to pick: the rankers first, then the random ones, as many as there are slots.
	/// </summary>
	public void Update_EnemyInfo_UI()
	{
		List<COLOSSEUM_ENEMY_INFO> enemies = new List<COLOSSEUM_ENEMY_INFO>();
		List<COLOSSEUM_ENEMY_INFO> rankers = NrTSingleton<ColosseumManager>.Instance.GetRankerEnemyList();
		List<COLOSSEUM_ENEMY_INFO> randoms = NrTSingleton<ColosseumManager>.Instance.GetRandomEnemyList();
		if (rankers != null)
			enemies.AddRange(rankers);
		if (randoms != null)
			enemies.AddRange(randoms);

		for (int i = 0; i < ENEMY_SLOT_NUM; ++i)
		{
			m_EnemySlots[i].SetInfo((i < enemies.Count) ? enemies[i] : null);
		}
	}

	/// <summary>
	/// The enemy picked (its name and rank) and its team.
	/// </summary>
	public void Update_General_Enemy_UI()
	{
		COLOSSEUM_ENEMY_DETAIL_INFO detail = NrTSingleton<ColosseumManager>.Instance.GetEnemyDetailInfo();
		bool bPicked = (detail != null && detail.i64CID > 0);

		if (m_La_EnemyName != null)
			m_La_EnemyName.text = bPicked ? TKString.NEWString(detail.szCharName) : string.Empty;
		if (m_La_EnemyRanking != null)
			m_La_EnemyRanking.text = bPicked ? GetRankingText(detail.i32Ranking) : string.Empty;

		for (int i = 0; i < GENERAL_SLOT_NUM; ++i)
		{
			m_EnemyGenerals[i].SetInfo(bPicked ? NrTSingleton<ColosseumManager>.Instance.GetEnemyGeneralDetailInfo(i) : null);
		}

		if (m_BT_Battle != null)
			m_BT_Battle.isEnabled = bPicked && NrTSingleton<ColosseumManager>.Instance.IsRemainBattleCnt();
	}

	void OnClickEnemy(UITextButton obj)
	{
		if (obj == null || !(obj.data is int))
		{
			return;
		}

		int index = (int)obj.data;
		if (index < 0 || index >= m_EnemySlots.Length || m_EnemySlots[index].Info == null)
		{
			return;
		}

		COLOSSEUM_ENEMY_INFO info = m_EnemySlots[index].Info;
		NrTSingleton<ColosseumManager>.Instance.Send_GS_COLOSSEUM_ENEMYINFO_DETAIL_GET_REQ(info.i64CID, info.i32Ranking);
	}

	/// <summary>
	/// Fights the enemy picked last (the manager sends the picked enemy's CID).
	/// </summary>
	void OnClickBattle(UITextButton obj)
	{
		ColosseumManager manager = NrTSingleton<ColosseumManager>.Instance;
		if (!manager.IsRemainBattleCnt())
		{
			Main_UI_SystemMessage.ADDMessage(NrTSingleton<TableText>.Instance.GetTextByNotify("284"), SYSTEM_MESSAGE_TYPE.CAUTION_TYPE);
			return;
		}

		long enemyCID = manager.GetEnemyCID();
		if (enemyCID <= 0)
		{
			return;
		}

		manager.SetBeforeRanking();
		manager.Send_GS_COLOSSEUM_BATTLE_ENEMYINFO_GET_REQ(enemyCID);
	}

	/// <summary>
	/// The team window, on the team the manager keeps; its choice comes back through the manager.
	/// </summary>
	void OnClickGenSetting(UITextButton obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Colosseum_GeneralSelect_DLG>(G_ID.COLOSSEUM_GENERAL_SELECT_DLG);
	}

	/// <summary>
	/// The history window, which asks for the player's last fights.
	/// </summary>
	void OnClickHistory(UITextButton obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Colosseum_History_DLG>(G_ID.COLOSSEUM_HISTORY_DLG);
	}

	/// <summary>
	/// The rewards of the rank grades (pvp_rankingreward), beside the player's rank.
	/// </summary>
	void OnClickRankingReward(UITextButton obj)
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<Colosseum_RankingReward_DLG>(G_ID.COLOSSEUM_RANKING_REWARD_DLG);
	}

	/// <summary>
	/// A rank of 0 or above 1000 shows the unranked text (as the ranking detail window does).
	/// </summary>
	static string GetRankingText(int i32Ranking)
	{
		string strText = string.Empty;
		if (i32Ranking == 0 || i32Ranking > 1000)
		{
			return NrTSingleton<TableText>.Instance.GetTextByInterface("2084");
		}

		string strRank = NrTSingleton<TableText>.Instance.GetTextByInterface("1933");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new string[] { strRank, "myrank", i32Ranking.ToString() });
		return strText;
	}

	/// <summary>
	/// Wins, losses and the truncated win rate (as the ranking detail window shows them).
	/// </summary>
	static string GetWinLoseText(int i32WinCnt, int i32StaticBattleCnt)
	{
		int i32WinPercent = 0;
		int i32LoseCnt = 0;
		if (i32StaticBattleCnt > 0)
		{
			i32WinPercent = (int)((float)i32WinCnt / (float)i32StaticBattleCnt * 100);
			i32LoseCnt = i32StaticBattleCnt - i32WinCnt;
		}

		string strText = string.Empty;
		string strWinLose = NrTSingleton<TableText>.Instance.GetTextByInterface("2438");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strText, new string[] { strWinLose,
			"WinCount", i32WinCnt.ToString(),
			"LoseCount", i32LoseCnt.ToString(),
			"WinRate", i32WinPercent.ToString() });
		return strText;
	}
}
