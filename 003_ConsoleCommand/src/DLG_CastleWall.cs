/*
 * Drives the castle-wall dialog: it binds its widgets by name, shows the general assigned to the
 * wall, the wall's durability after fire damage, the repair cooldown and the firefighting cost,
 * and sends repair or firefight requests to the server. OnInitComponent must run before
 * SetBuilding, because InitUI writes to the bound widgets. After that, the per-frame Update
 * refreshes durability and fire state at most every 0.1 seconds. The Init methods set
 * canWallRepair, canFireFight, fireCost and isInDeathLand, and the click handlers read those
 * fields to decide whether to act.
 */
using UnityEngine;
using Protocol;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;

public class DLG_CastleWall : Form, IUpdateable
{
	/// <summary>
	/// Holds the five star sprites that are filled from the general's grade. DT_Grade5 and
	/// DT_Grade6 are kept separately because they only get the index-0 star sprite.
	/// </summary>
	private UISprite[] DT_Grade = new UISprite[5];

	/// <summary>
	/// Lets the first InitHpUI call set the durability bar directly; every later call animates the
	/// bar instead.
	/// </summary>
	private bool firstSetting = true;
	private UITextButton BT_Close;
	private UITexture DT_GenPortrait;
	private UISprite DT_Grade5;
	private UISprite DT_Grade6;
	private UISprite DT_Icon_Awakening;
	private UISprite DT_GenStat_BG;
	private UISprite DT_GeneralNameBG;
	private UILabel La_GeneralName;
	private UILabel La_BP;
	private UILabel La_GeneralSName;
	private UITexture DT_Country;
	private UITextButton BT_GenSelect;
	private UILabel Label_CMD01;
	private UILabel Label_CMD02;
	private UILabel Label_STR01;
	private UILabel Label_STR02;
	private UILabel Label_INT01;
	private UILabel Label_INT02;
	private UILabel La_EmptyGen;
	private UISprite DT_BP;
	private UILabel La_BP1;
	private UISlider PB_DurRemain;
	private UILabel La_DurRemain;
	private UITextButton BT_FixWall;
	private UILabel La_CoolTime2;
	private UILabel La_FixWall1;
	private UILabel La_Fireinfo;
	private UITextButton BT_firefighting;
	private UILabel La_FireTime2;
	private UILabel La_firefightinggold;

	private Building building;
	/// <summary>
	/// Set only by SetFixableWallButton and never cleared afterwards. Once it is true, later
	/// InitHpUI and InitFireUI passes keep the repair button disabled and show a firefighting cost
	/// of 0.
	/// </summary>
	private bool isInDeathLand = false;
	private bool canWallRepair = false;
	private bool canFireFight = false;
	private int fireCost;

	/// <summary>
	/// Stores the next Time.time at which UpdateHpFire may refresh, not the time of the last
	/// refresh.
	/// </summary>
	private float lastUpdateHpFireTime = 0;
	private const float UpdateHpFireTimeInterval = 0.1f;

	public DLG_CastleWall()
	{
	}

	public override void OnInitComponent()
	{
		BT_Close = dataBindContext.Get<UITextButton>("BT_Close");
		BT_Close.Click = (UITextButton obj) =>
		{
			Close();
		};

		DT_GenPortrait = dataBindContext.Get<UITexture>("DT_GenPortrait");

		DT_Grade[0] = dataBindContext.Get<UISprite>("DT_Grade0");
		DT_Grade[1] = dataBindContext.Get<UISprite>("DT_Grade1");
		DT_Grade[2] = dataBindContext.Get<UISprite>("DT_Grade2");
		DT_Grade[3] = dataBindContext.Get<UISprite>("DT_Grade3");
		DT_Grade[4] = dataBindContext.Get<UISprite>("DT_Grade4");
		DT_Grade5 = dataBindContext.Get<UISprite>("DT_Grade5");
		DT_Grade6 = dataBindContext.Get<UISprite>("DT_Grade6");

		DT_Icon_Awakening = dataBindContext.Get<UISprite>("DT_Icon_Awakening");

		DT_GenStat_BG = dataBindContext.Get<UISprite>("DT_GenStat_BG");
		DT_GeneralNameBG = dataBindContext.Get<UISprite>("DT_GeneralNameBG");

		La_GeneralName = dataBindContext.Get<UILabel>("La_GeneralName");
		La_BP = dataBindContext.Get<UILabel>("La_BP");
		La_GeneralSName = dataBindContext.Get<UILabel>("La_GeneralSName");

		DT_Country = dataBindContext.Get<UITexture>("DT_Country");

		BT_GenSelect = dataBindContext.Get<UITextButton>("BT_GenSelect");
		BT_GenSelect.Click = OnClickGeneralSelect;

		Label_CMD01 = dataBindContext.Get<UILabel>("Label_CMD01");
		Label_CMD02 = dataBindContext.Get<UILabel>("Label_CMD02");
		Label_STR01 = dataBindContext.Get<UILabel>("Label_STR01");
		Label_STR02 = dataBindContext.Get<UILabel>("Label_STR02");
		Label_INT01 = dataBindContext.Get<UILabel>("Label_INT01");
		Label_INT02 = dataBindContext.Get<UILabel>("Label_INT02");

		La_EmptyGen = dataBindContext.Get<UILabel>("La_EmptyGen");

		DT_BP = dataBindContext.Get<UISprite>("DT_BP");
		La_BP1 = dataBindContext.Get<UILabel>("La_BP1");

		PB_DurRemain = dataBindContext.Get<UISlider>("PB_DurRemain");

		La_DurRemain = dataBindContext.Get<UILabel>("La_DurRemain");
		BT_FixWall = dataBindContext.Get<UITextButton>("BT_FixWall");
		BT_FixWall.Click = OnClickFixWall;

		La_CoolTime2 = dataBindContext.Get<UILabel>("La_CoolTime2");
		La_FixWall1 = dataBindContext.Get<UILabel>("La_FixWall1");

		La_Fireinfo = dataBindContext.Get<UILabel>("La_Fireinfo");

		BT_firefighting = dataBindContext.Get<UITextButton>("BT_firefighting");
		BT_firefighting.Click = OnClickFireFighting;

		La_FireTime2 = dataBindContext.Get<UILabel>("La_FireTime2");
		La_firefightinggold = dataBindContext.Get<UILabel>("La_firefightinggold");

		// Runs after every widget lookup. If the background texture is not found, it is simply
		// skipped.
		SetBackGround();
	}

	public override void OnInitData()
	{
	}

	public override void OnShow()
	{
		NrTSingleton<EventConditionHandler>.Instance.FormOpen.OnTrigger(formId);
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

	private void SetBackGround()
	{
		UITexture backField = dataBindContext.Get<UITexture>("DT_staffofficeBG");
		string imgKey = "UI_bg_3";
		if (backField == null) return;
		// For example, on Android this loads "bundle/ui_image/UI_bg_3_mobile_and.assetbundle".
		backField.mainTexture = GetBGImg(imgKey);
	}

	public Texture2D GetBGImg(string imgKey)
	{
		// Returns null for a null or empty key, so the caller would assign a null texture.
		if (string.IsNullOrEmpty(imgKey)) return null;

		string fileName = string.Empty;
		string suffix = string.Empty;
		// Any platform other than Android or iPhone gets no suffix, and the path ends right after
		// the key.
		if (TsPlatform.IsAndroid)
		{
			suffix = "_mobile_and.assetbundle";
		}
		else if (TsPlatform.IsIPhone)
		{
			suffix = "_mobile_ios.assetbundle";
		}
		fileName = string.Format("bundle/ui_image/{0}{1}", imgKey, suffix);

		return TsPlatform.Operator.GetTextureAtFile(fileName);
	}

	/**@brief 매 프레이 Monobehavior Update()를 호출하는 UpdateMgr 에 등록된 Update 함수 */
	public void Update()
	{
		UpdateHpFire();
	}

	/// <summary>
	/// Entry point after the dialog is built. It stores the building and redraws every section, so
	/// the building must not be null: GetHp reads its unique id and level.
	/// </summary>
	public void SetBuilding(Building building)
	{
		this.building = building;
		InitUI();
	}

	/// <summary>
	/// Re-fetches the building at the same cell position but does not redraw. Call InitUI
	/// afterwards if the display should follow.
	/// </summary>
	public void RefreshBuilding()
	{
		if (null != building)
		{
			this.building = Common_Building_Manager.Get_UserBuilding(building.Cellpos);
		}
	}

	public void SetFixableWallButton()
	{
		// 망한 마을에서는 성벽수리 못 함.
		TERRITORY_INFO territory = UserTerritroyManager.Get_UserTerritoryInfo();
		if (territory != null)
		{
			int i32posX = territory.i32PosX;
			int i32posY = territory.i32PosY;
			// When the territory's position is not fixable, both repair and firefighting are
			// disabled, even while a fire is burning.
			if (!NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.CanFixable(i32posX, i32posY))
			{
				// 망한 영지
				isInDeathLand = true;
				BT_FixWall.isEnabled = false;
				BT_firefighting.isEnabled = false;
			}
		}
	}


	/** 장수배치 클릭 */
	private void OnClickGeneralSelect(UITextButton obj)
	{
		TsLog.Log("OnClickGeneralSelect");

		// Without a building there is no cell position to pass, so only the event trigger below
		// fires.
		if (null != building)
		{
			DLG_TerritoryMain dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<DLG_TerritoryMain>(G_ID.TERRITORY_MAIN_DLG);
			if (null != dlg)
			{
				dlg.GeneralSetting(building.Cellpos, GENERAL_SORT_SUBGENRAL.CASTLE);
			}
		}

		// 이벤트 퀘스트
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.CASTLEWALL_DLG, "BT_GenSelect");
	}
	/** 성벽수리 클릭 */
	private void OnClickFixWall(UITextButton obj)
	{
		TsLog.Log("OnClickFixWall");

		// canWallRepair reflects the latest InitHpUI pass: it is false at full durability, during
		// the cooldown, or in a death land. The packet carries only the work type.
		if (canWallRepair)
		{
			GS_CASTLEWALL_WORK_NFY pakcet = new GS_CASTLEWALL_WORK_NFY();
			pakcet.type = (byte)CasttleWallWorkType.CASTLE_WALL_REPAIR;
			SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_CASTLEWALL_WORK_NFY, pakcet);
		}
	}

	/** 불끄기 클릭 */
	private void OnClickFireFighting(UITextButton obj)
	{
		TsLog.Log("OnClickFireFighting");

		// The cost shown in the confirmation is the fireCost computed by the most recent
		// InitFireUI. The packet is sent only from the OK callback.
		if (canFireFight)
		{
			MsgBox_Buy_Dlg dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<MsgBox_Buy_Dlg>(G_ID.MSGBOX_BUY_DLG);
			if (null != dlg)
			{
				string title = NrTSingleton<TableText>.Instance.GetTextByInterface("1379");
				string message = NrTSingleton<TableText>.Instance.GetTextByInterface("1378");

				dlg.Set_TextMessage(title, message, fireCost);
				dlg.Set_BtnOkEvent(SendFireFight);
				dlg.Show();
			}	
		}
	}
	 
	void SendFireFight(object obj)
	{ 
		GS_CASTLEWALL_WORK_NFY pakcet = new GS_CASTLEWALL_WORK_NFY();
		pakcet.type = (byte)CasttleWallWorkType.CASTLE_WALL_FIREFIGHT;
		SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_CASTLEWALL_WORK_NFY, pakcet);
	}

	/// <summary>
	/// The order matters: the HP and fire sections may enable buttons, and SetFixableWallButton
	/// must come after them so a death land can disable those buttons again.
	/// </summary>
	public void InitUI()
	{
		InitGeneralUI();
		InitHpUI();
		InitFireUI();
		SetFixableWallButton();
	}

	public void InitGeneralUI()
	{
		if (null == building)
		{
			return;
		}

		string TextTemp = string.Empty;

		NrGeneral general = NrTSingleton<NrCharacterManager>.Instance.GetGeneral(building.AssignGeneralID);

		// One flag drives every general widget, and La_EmptyGen takes the opposite state. With no
		// general assigned, only the empty-slot label is visible.
		bool isActive = true;

		if (null == general)
		{
			isActive = false;
		}

		DT_GeneralNameBG.gameObject.SetActive(isActive);

		DT_Country.gameObject.SetActive(isActive);
		La_GeneralName.gameObject.SetActive(isActive);
		La_GeneralSName.gameObject.SetActive(isActive);
		DT_GenPortrait.gameObject.SetActive(isActive);
		DT_GenStat_BG.gameObject.SetActive(isActive);


		Label_CMD01.gameObject.SetActive(isActive);
		Label_CMD02.gameObject.SetActive(isActive);												  
		Label_STR01.gameObject.SetActive(isActive);
		Label_STR02.gameObject.SetActive(isActive);
		Label_INT01.gameObject.SetActive(isActive);
		Label_INT02.gameObject.SetActive(isActive);

		DT_Grade[0].gameObject.SetActive(isActive);
		DT_Grade[1].gameObject.SetActive(isActive);
		DT_Grade[2].gameObject.SetActive(isActive);
		DT_Grade[3].gameObject.SetActive(isActive);
		DT_Grade[4].gameObject.SetActive(isActive);
		DT_Grade5.gameObject.SetActive(isActive);
		DT_Grade6.gameObject.SetActive(isActive);
		DT_Icon_Awakening.gameObject.SetActive(isActive);

		DT_BP.gameObject.SetActive(isActive);
		La_BP.gameObject.SetActive(isActive);
		La_BP1.gameObject.SetActive(isActive);

		La_EmptyGen.gameObject.SetActive(!isActive);

		if (true == isActive)
		{
			// Only reached when general is non-null, since isActive is false otherwise.
			eCOUNTRY eCountry = (eCOUNTRY)NrTSingleton<NrCharKindInfoManager>.Instance.Get_Country(general.GetCharKind());
			DT_Country.mainTexture = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetTexture2D(Common_General.GetNationImageName(eCountry));

			// TextTemp is reused: it first holds the level and name line, then is overwritten with
			// the combat power text further down.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref TextTemp, NrTSingleton<TableText>.Instance.GetTextByInterface("378"),
					"GLV", (object)general.GetLevel(),
					"GName", NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Name(general.GetCharKind()));
			La_GeneralName.text = TextTemp;
			La_GeneralSName.text = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Char_Sub_Name(general.GetCharKind());

			// 초상화
			NrTSingleton<NrCharKindInfoManager>.Instance.Set_Portrait(this.container.formId, this.container.createId, ref DT_GenPortrait,
			    general.GetCharKind(), eCHAR_IMG_TYPE.DLG, (int)UnityDefine.TsLayer.EFFECT_MIDDLE);

			for (int i = 0; i < 5; i++)
			{
				// Each star's sprite depends on its slot index and the grade. The atlas is looked
				// up from the chosen sprite name so that sprites from different atlases can mix.
				DT_Grade[i].spriteName = Common_General.GetGeneralStarSpriteName(i, general.GetGrade());
				DT_Grade[i].atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(DT_Grade[i].spriteName);
			}

			// Only the sprite name is set for these two stars; their atlas is left unchanged.
			DT_Grade5.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());
			DT_Grade6.spriteName = Common_General.GetGeneralStarSpriteName(0, general.GetGrade());

			// 각성
			if (Common_General.GetGeneralUnitsDigit(general.GetGrade()) > 5)
			{
				// The awakening level is the grade's units digit minus 5. For example, a units
				// digit of 7 gives "icon_awakening_lv2". This re-enables the icon after the
				// blanket toggle above turned it on or off with the rest.
				DT_Icon_Awakening.gameObject.SetActive(true);
				DT_Icon_Awakening.spriteName = string.Format("icon_awakening_lv{0}", Common_General.GetGeneralUnitsDigit(general.GetGrade()) - 5);
			}
			else
			{
				DT_Icon_Awakening.gameObject.SetActive(false);
			}

			// 능력치 정보
			string sCMD, sSTR, sINT, sLEAD;

			Common_General.GetTextGeneralStat(general, out sCMD, out sSTR, out sINT, out sLEAD);

			// Only the value labels (…02) get text here. The …01 labels are only shown or hidden.
			Label_CMD02.text = sCMD;
			Label_STR02.text = sSTR;
			Label_INT02.text = sINT;

			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref TextTemp, NrTSingleton<TableText>.Instance.GetTextByInterface("156"),
					"BTPoint", Plugin_Common.Number_Format(general.CalcCombatPower()));
			La_BP1.text = TextTemp;
		}
	}

	/// <summary>
	/// Estimates how much durability the current fire has removed. The result is 0 unless a fire
	/// has started, the current time is past its start, and the start is before the end.
	/// </summary>
	public static int GetWallDamage(long fireStartTime, long fireEndTime)
	{
		// 진행시간
		long currTime = Plugin_Common.GetCurTime();
		int damage = 0;

		if (fireStartTime > 0 && currTime > fireStartTime && fireStartTime < fireEndTime)
		{
			long checkTime = currTime;

			// Damage stops growing once the fire has ended. For example, with start 1000, end 1600
			// and current time 2000, the elapsed time used is 600.
			if (currTime > fireEndTime)
			{
				checkTime = fireEndTime;
			}

			// 성벽훼손 공식 COMMON_CONSTANT_ID:129
			int destroyAmt = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WISE_REPLICE);

			TERRITORY_INFO territory = UserTerritroyManager.Get_UserTerritoryInfo();
			if (null != territory)
			{
				int i32posX = territory.i32PosX;
				int i32posY = territory.i32PosY;
				NrDataWorldDeathLandPenalty penalty = NrTSingleton<NrTableWorldDeathLandPenalty>.Instance.GetData(i32posX, i32posY);
				// A penalty row with uniq > 0 scales the rate by the ratio in units of 1/10000.
				// For example, a rate of 10 with a ratio of 5000 becomes 5, and the int cast
				// truncates any fraction.
				if (null != penalty && penalty.uniq > 0)
				{
					destroyAmt = (int)(destroyAmt * (penalty.wallDurabilityDecrementRatio * 0.0001));
				}
			}

			destroyAmt = (int)NrTSingleton<GuildBuildingManager>.Instance.GetBuffApplyValue(destroyAmt, eGuildBuildingBuffType.MAX_DEFENSE);

			// Elapsed time divided by 60, times the per-minute rate. For example, 300 elapsed with
			// a rate of 10 gives (300/60)*10 = 50. The result is truncated to int.
			damage = (int)((checkTime - fireStartTime) / 60.0d * destroyAmt);		// 1분
		}

		return damage;
	}

	// 체력 계산
	public static void GetHp(Building building, out int nowHp, out int maxHp)
	{
		// 화재시간 - 시작시간
		long startTime = NrTSingleton<UserData>.Instance.CastleWall.GetFireStartTime();
		long endTime = NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime();

		// 최대내구도
		maxHp = Territory_Total_Manager.Get_Instance().Get_MakeCount(building.Building_Unique, building.Level);
		// Clamping to at least 1 keeps the rate division in InitHpUI from dividing by zero.
		if (maxHp <= 0)
		{
			// 0으로 나누기 피하자.
			maxHp = 1;
		}

		// 가동내구도 - 전체값.
		nowHp = maxHp - NrTSingleton<UserData>.Instance.CastleWall.GetHp();

		// 현재내구도 = 가동내구도 - 화재로 인해 떨어진 값.
		nowHp = nowHp - GetWallDamage(startTime, endTime);

		// For example, max 1000, stored 200 and fire damage 50 give 750. Larger damage is floored
		// at 0 instead of going negative.
		if (nowHp < 0)
		{
			nowHp = 0;
		}
	}

	public void InitHpUI()
	{
		// 체력 설정
		int nowHp, maxHp;
		GetHp(building, out nowHp, out maxHp);

		float rate = (float)nowHp / (float)maxHp;

		// The "#.##" format keeps up to two decimals and drops trailing zeros, so 66.666 becomes
		// "66.67" and 75 becomes "75". A rate of 0 formats as an empty string.
		string strVal = string.Format("{0:#.##}", rate * 100f);
		string textTemp = NrTSingleton<TableText>.Instance.GetTextByInterface("1189");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textTemp, textTemp, "percent", strVal,
			"remainP", nowHp,
			"maxP", maxHp);
		La_DurRemain.text = textTemp;

		if (firstSetting == true)
		{
			firstSetting = false;
			PB_DurRemain.value = rate;
		}
		else
		{
			// Cancelling first stops an earlier tween from writing stale values. This matters
			// because this method runs about every 0.1 seconds, so a 0.3-second tween is often
			// replaced before it finishes.
			LeanTween.cancel(PB_DurRemain.gameObject);
			LeanTween.value(PB_DurRemain.gameObject, PB_DurRemain.value, rate, 0.30f)
				.setOnComplete(() =>
					{
						PB_DurRemain.value = rate;
					})
				.setOnUpdate(PbSetting)
				.setEase(LeanTweenType.linear);
		}

		// 성벽수리 공식
		int restoreAmt = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.WISE_REPAIR);
		// The repair amount shown is the base constant plus the summed wall-restore buff.
		int addRestoreAmt = (int)NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (short)game.cs.eFigureCategory.SKILL_EFFECT_WALL_RESTORE);
		textTemp = NrTSingleton<TableText>.Instance.GetTextByInterface("1193");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref textTemp, textTemp, "num", restoreAmt + addRestoreAmt);
		La_FixWall1.text = textTemp;

		// 쿨타임
		long lastTime = Plugin_Common.GetCurTime() - NrTSingleton<UserData>.Instance.CastleWall.GetLastRepairTime();
		lastTime = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TIME_FIXING_WALL_AGAIN) - lastTime;
		if (lastTime > 0)
		{
			La_CoolTime2.text = Plugin_Common.TimeToText_Normal(lastTime);
		}
		else
		{
			La_CoolTime2.text = "-";
		}
		
		// 내구도 100%
		// 공식 쿨타임이 남으면
		if (rate >= 1 || lastTime > 0 || isInDeathLand)
		{
			BT_FixWall.isEnabled = false;
			canWallRepair = false;
		}
		else if (!isInDeathLand)
		{
			BT_FixWall.isEnabled = true;
			canWallRepair = true;
		}
	}

	void PbSetting(float val)
	{
		PB_DurRemain.value = val;
	}

	public void InitFireUI()
	{
		// Time left until the fire ends. A positive value means a fire is still active.
		long end = NrTSingleton<UserData>.Instance.CastleWall.GetFireEndTime() - Plugin_Common.GetCurTime();

		if (end > 0)
		{
			string textTemp = NrTSingleton<TableText>.Instance.GetTextByInterface("1191");
			La_Fireinfo.text = textTemp;
			La_FireTime2.text = Plugin_Common.TimeToText_Normal(end);
			if (!isInDeathLand)
			{
				// 진압 비용
				BT_firefighting.isEnabled = true;
				canFireFight = true;
				fireCost = COMMON_CONSTANT_Manager.GetInstance().GetValue(GAME.eCOMMON_CONSTANT.TAKE_COST);

				// The cost is kept at 1 or more, so the purchase dialog never offers firefighting
				// at 0 outside a death land.
				if (fireCost <= 0)
				{
					fireCost = 1;
				}
			}
			else
			{
				fireCost = 0;
			}
			La_firefightinggold.text = Plugin_Common.Number_Format(fireCost);
		}
		else
		{
			string textTemp = NrTSingleton<TableText>.Instance.GetTextByInterface("1200");
			La_Fireinfo.text = textTemp;
			La_FireTime2.text = "-";
			BT_firefighting.isEnabled = false;
			La_firefightinggold.text = "-";
			canFireFight = false;
		}
	}

	private void UpdateHpFire()
	{
		// Returns until the scheduled time is reached. For example, a refresh at Time.time 5.02
		// schedules the next refresh at 5.12.
		if (lastUpdateHpFireTime > Time.time)
		{
			return;
		}

		lastUpdateHpFireTime = UpdateHpFireTimeInterval + Time.time;

		// Only the durability and fire sections are redrawn here. General info and the death-land
		// check are redrawn only through InitUI.
		InitHpUI();
		InitFireUI();
	}
}
