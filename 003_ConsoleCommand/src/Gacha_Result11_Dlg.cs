/*
 * Shows the results of a multi-card draw and holds off closing until a timed reveal has run.
 * Set_Data stores the generals and their compose IDs, then builds one card record per general. The
 * first six records go to the upper scroll row and the rest go to the lower row. Each scroll view
 * calls SetCardItem to fill its items, choosing background and talent text by grade. Update plays
 * a sound every tenth of a second and counts up to the number of generals, so Set_Data must run
 * before Update. After that it shows the touch prompt and lets ClickClose close the dialog.
 */
using UnityEngine;

public class Gacha_Result11_Dlg : Form, IUpdateable
{
	/// <summary>
	/// Data bound to one scroll item; cardIdx indexes back into m_GeneralList for the background.
	/// </summary>
	private class cardItemInfo
	{
		public int cardIdx;

		public NrGeneral.DB_General generals;

		public long composeGID;

		public bool isVisiable;
	}

	private const int m_ONEROWMAX = 6;

	/// <summary>
	/// Seconds of real time between reveal ticks in Update.
	/// </summary>
	private const float m_OPENTIME = 0.1f;

	private UITexture DT_Back;

	private BindScrollView m_NLB_CardArea1;

	private BindScrollView m_NLB_CardArea2;

	private UITextButton m_BT_TouchArea;

	private UILabel m_La_Touch;

	private NrGeneral.DB_General[] m_GeneralList;

	private long[] m_CompseGID;

	/// <summary>
	/// Time of the last tick; m_NowIndex counts ticks, not card positions.
	/// </summary>
	private float m_NowTime;

	private int m_NowIndex;

	/// <summary>
	/// Set only when the reveal ends; ClickClose closes only while it is true.
	/// </summary>
	private bool m_IsCloseTouch;

	/// <summary>
	/// Cleared when the reveal ends so Update stops ticking.
	/// </summary>
	private bool m_bShow = true;

	private string GunAssetPath = string.Empty;

	private string BronzeCardAssetPath = string.Empty;

	private string SilverCardAssetPath = string.Empty;

	private string GoldCardAssetPath = string.Empty;

	private string DragonGodCardAssetPath = string.Empty;

	public Gacha_Result11_Dlg()
	{
	}

	public override void OnInitComponent()
	{
		GunAssetPath = "bundle/ui_image/NationGun_BG";
		BronzeCardAssetPath = "bundle/ui_image/Card_Bronze";
		SilverCardAssetPath = "bundle/ui_image/Card_Silver";
		GoldCardAssetPath = "bundle/ui_image/Card_Gold";
		DragonGodCardAssetPath = "bundle/ui_image/Card_DragonGod";
		// Each base path gets the platform postfix and bundle extension appended, and this has to
		// happen before SetBackGround reads GunAssetPath.
		DragonGodCardAssetPath = string.Format("{0}{1}{2}", DragonGodCardAssetPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		GunAssetPath = string.Format("{0}{1}{2}", GunAssetPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		BronzeCardAssetPath = string.Format("{0}{1}{2}", BronzeCardAssetPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		SilverCardAssetPath = string.Format("{0}{1}{2}", SilverCardAssetPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		GoldCardAssetPath = string.Format("{0}{1}{2}", GoldCardAssetPath, TsPlatform.GetPlatformPostfix(), TsBundle.Option.extAsset);
		DT_Back = GetControl<UITexture>("DT_Back");
		SetBackGround();
		m_NLB_CardArea1 = GetControl<BindScrollView>("NLB_CardArea1");
		m_NLB_CardArea1.scrollDirection = UIScrollView.Movement.Horizontal;
		// Both rows start at the form's depth on the GUI layer, and OnShow copies the depth again
		// each time the form is shown.
		m_NLB_CardArea1.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		// The scroll view calls SetCardItem with each item's record whenever it binds data to an
		// item.
		m_NLB_CardArea1.OnChange += SetCardItem;
		m_NLB_CardArea2 = GetControl<BindScrollView>("NLB_CardArea2");
		m_NLB_CardArea2.scrollDirection = UIScrollView.Movement.Horizontal;
		m_NLB_CardArea2.Init(base.container.depth, (int)UnityDefine.TsLayer.GUI);
		m_NLB_CardArea2.OnChange += SetCardItem;
		m_BT_TouchArea = GetControl<UITextButton>("BT_TouchArea");
		m_BT_TouchArea.Click = ClickClose;
		m_La_Touch = GetControl<UILabel>("La_Touch");
		SetMessageBlink();
		// The prompt text and blink tween are set up now, but the label stays hidden until Update
		// finishes the reveal.
		m_La_Touch.gameObject.SetActive(false);
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		m_NLB_CardArea1.depth = base.container.depth;
		m_NLB_CardArea2.depth = base.container.depth;
	}

	public override void OnHide()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
		if (m_IsCloseTouch)
		{
			m_IsCloseTouch = false;
		}
		// Closing re-enables the store dialog's list button, just as a tap does.
		Store_Dlg storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
		if (storeDlg != null)
		{
			storeDlg.SetNewListBoxButtonEnable(true);
		}
	}

	public override void OnRefresh()
	{
	}

	private void SetBackGround()
	{
		BundleLoadManager.Load(DT_Back, GunAssetPath, this, true);
	}

	private void SetGeneralCard()
	{
		m_NLB_CardArea1.Clear();
		m_NLB_CardArea2.Clear();
		for (int i = 0; i < m_GeneralList.Length; i++)
		{
			NrGeneral.DB_General generals = m_GeneralList[i];
			// A null entry returns at once, so later generals are not added and neither row is
			// repositioned.
			if (generals == null)
			{
				return;
			}
			cardItemInfo cardItemInfo = new cardItemInfo();
			cardItemInfo.cardIdx = i;
			cardItemInfo.generals = generals;
			// The compose IDs are read in parallel by index, so composeGID needs at least as many
			// entries as the generals.
			cardItemInfo.composeGID = m_CompseGID[i];
			cardItemInfo.isVisiable = false;
			// Indices 0–5 go to the first row and the rest to the second, so 11 generals split
			// into rows of 6 and 5.
			if (i < 6)
			{
				m_NLB_CardArea1.AddItem(cardItemInfo);
			}
			else
			{
				m_NLB_CardArea2.AddItem(cardItemInfo);
			}
		}
		m_NLB_CardArea1.Repostiion();
		m_NLB_CardArea2.Repostiion();
	}

	public void SetTextColorChange(float new_value)
	{
		m_La_Touch.alpha = new_value;
	}

	public void SetMessageBlink()
	{
		m_La_Touch.text = NrTSingleton<TableTextBeforePatch>.Instance.GetText("108");
		float time = 1f;
		float fromAlpha = 1f;
		float toAlpha = 0.2f;
		// Fades the label's alpha from 1 to 0.2 and back over one second per leg, looping
		// linearly, and calls the "ITweenCompleteCallback" handler on each update.
		iTween.ValueTo(m_La_Touch.gameObject, iTween.Hash("from", fromAlpha, "to", toAlpha, "time", time, "onupdate", "ITweenCompleteCallback", "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}

	public void Set_Data(NrGeneral.DB_General[] _generals, int _recruit_count, long[] composeGID)
	{
		// The rows are cleared here and again in SetGeneralCard; the recruit count is not read.
		m_NLB_CardArea1.Clear();
		m_NLB_CardArea2.Clear();
		m_GeneralList = _generals;
		m_CompseGID = composeGID;
		SetGeneralCard();
	}

	private void SetCardItem(LoopBaseItem _item, object _data)
	{
		cardItemInfo cardItemInfo = (cardItemInfo)_data;
		UITexture cardBG = _item.Get<UITexture>("DT_CardBG");
		SetCardBG(ref cardBG, cardItemInfo.cardIdx);
		UITexture portraitTexture = _item.Get<UITexture>("DT_GImage512");
		portraitTexture.mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(cardItemInfo.generals.m_cGeneral.m_nCharKind);
		CHARKIND_INFO charKindInfo = NrTSingleton<NrCharKindInfoManager>.Instance.GetCHARKIND_INFO(cardItemInfo.generals.m_cGeneral.m_nCharKind);
		UILabel talentLabel = _item.Get<UILabel>("La_talent");
		// Grade bands are ≤10, 11–20, 21–30 and 31–39, matching SetCardBG; a grade above 39 sets
		// no talent text.
		if (cardItemInfo.generals.m_cStats.m_nGrade <= 10)
		{
			talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("290");
		}
		else if (11 <= cardItemInfo.generals.m_cStats.m_nGrade && cardItemInfo.generals.m_cStats.m_nGrade <= 20)
		{
			talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("291");
		}
		else if (21 <= cardItemInfo.generals.m_cStats.m_nGrade && cardItemInfo.generals.m_cStats.m_nGrade <= 30)
		{
			talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("292");
		}
		else if (31 <= cardItemInfo.generals.m_cStats.m_nGrade && cardItemInfo.generals.m_cStats.m_nGrade <= 39)
		{
			talentLabel.text = NrTSingleton<TableText>.Instance.GetTextByInterface("3274");
		}
		_item.Get<UILabel>("La_GName").text = NrTSingleton<TableText>.Instance.GetText(charKindInfo.LANG_TYPE, charKindInfo.LANG_IDX);
		// Stars 1–5 use the star index to pick each sprite by grade.
		for (int i = 0; i < 5; i++)
		{
			UISprite starSprite = _item.Get<UISprite>("DT_RankNormal", i + 1);
			starSprite.spriteName = Common_General.GetGeneralStarSpriteName(i, cardItemInfo.generals.m_cStats.m_nGrade);
		}
		// Stars 6 and 7 may be missing from an item, so a missing one is logged and skipped; the
		// ones present use index 0.
		for (int j = 5; j < 7; j++)
		{
			UISprite starSprite = _item.Get<UISprite>("DT_RankNormal", j + 1);
			if (starSprite != null)
			{
				starSprite.spriteName = Common_General.GetGeneralStarSpriteName(0, cardItemInfo.generals.m_cStats.m_nGrade);
			}
			else
			{
				Debug.Log("Can not find DT_RankNormal" + (j + 1));
			}
		}
		// A compose ID of -1 hides the upgrade marker.
		_item.Get<UISprite>("DT_Upgrade").gameObject.SetActive(cardItemInfo.composeGID != -1);
	}

	public void Update()
	{
		if (Time.realtimeSinceStartup - m_NowTime >= m_OPENTIME && m_bShow)
		{
			TsAudioManager.Instance.AudioContainer.RequestAudioClip("UI_SFX", "DIRECTION", "GENERAL-GACHA", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
			m_NowTime = Time.realtimeSinceStartup;
			m_NowIndex++;
			// With 11 generals the reveal ends after 11 ticks, about 1.1 seconds, and only then is
			// the close tap accepted.
			if (m_NowIndex >= m_GeneralList.Length)
			{
				m_bShow = false;
				m_IsCloseTouch = true;
				m_La_Touch.gameObject.SetActive(true);
			}
		}
	}

	private void SetCardBG(ref UITexture _cardBG, int _index)
	{
		// The background is picked by grade band; e.g. grade 25 loads the gold card, and a grade
		// above 39 loads nothing.
		if (m_GeneralList[_index].m_cStats.m_nGrade <= 10)
		{
			BundleLoadManager.Load(_cardBG, BronzeCardAssetPath, this, true);
		}
		else if (11 <= m_GeneralList[_index].m_cStats.m_nGrade && m_GeneralList[_index].m_cStats.m_nGrade <= 20)
		{
			BundleLoadManager.Load(_cardBG, SilverCardAssetPath, this, true);
		}
		else if (21 <= m_GeneralList[_index].m_cStats.m_nGrade && m_GeneralList[_index].m_cStats.m_nGrade <= 30)
		{
			BundleLoadManager.Load(_cardBG, GoldCardAssetPath, this, true);
		}
		else if (31 <= m_GeneralList[_index].m_cStats.m_nGrade && m_GeneralList[_index].m_cStats.m_nGrade <= 39)
		{
			BundleLoadManager.Load(_cardBG, DragonGodCardAssetPath, this, true);
		}
	}

	private void ClickClose(UITextButton obj)
	{
		// Before the reveal ends a tap does not close, though it still re-enables the store list
		// button.
		if (m_IsCloseTouch)
		{
			m_IsCloseTouch = false;
			Close();
		}
		Store_Dlg storeDlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<Store_Dlg>(G_ID.STORE_DLG, string.Empty);
		if (storeDlg != null)
		{
			storeDlg.SetNewListBoxButtonEnable(true);
		}
	}
}
