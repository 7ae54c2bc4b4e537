/*
 * Shows the altar dialog, where the player uses a free count or spends diamonds to receive one of
 * five resources, and animates what was gained. OnInitComponent binds the widgets, gives each
 * altar's buy button and background the same click handler, and builds two pools of floating
 * labels. OnInitData then calls InitResource, which reads UserData.Altar and two building levels
 * to lock altars, compute the boosted amounts, and choose between free-count text and price text.
 * A click passes CheckBuyAltar's checks before SendBuyAltar posts the request and opens a
 * three-second isBusyBuy window. The public ViewAddResource draws a pooled label that returns to
 * its pool when its tween ends, and Update runs the reset countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Teldetec.Memory;
using Protocol.Plugin.Define;
using GAME;
/// <summary>
/// The form's hooks run in this order: OnInitComponent builds widgets and pools once, and
/// OnInitData fills them. Update, from IUpdateable, only drives the countdown, so every other
/// refresh has to go through InitResource.
/// </summary>
public class DLG_Altar : Form, IUpdateable
{
	/// <summary>
	/// Indexed by the eAltarResource value cast to int, so its five slots must line up with RICE
	/// through STEEL.
	/// </summary>
	private UILabel[] LbGetResource = new UILabel[5];			// 증가 수치를 표시하는 라벨
	
	private UILabel LbUserRice;									// 보유 식량 수치
	private UILabel LbUserWood;									// 보유 목재 수치
	private UILabel LbUserCopper;								// 보유 구리 수치
	private UILabel LbUserIron;									// 보유 철 수치
	private UILabel LbUserSteel;								// 보유 강철 수치

	private UILabel LbAlterRice;								// 기본 식량 증가량 수치
	private UILabel LbAlterWood;								// 기본 목재 증가량 수치
	private UILabel LbAlterCopper;								// 기본 구리 증가량 수치
	private UILabel LbAlterIron;								// 기본 철 증가량 수치
	private UILabel LbAlterSteel;								// 기본 강철 증가량 수치

	private UILabel LbBuyRice;									// 식량 초기화 구매금액
	private UILabel LbBuyWood;									// 목재 초기화 구매금액
	private UILabel LbBuyCopper;								// 구리 초기화 구매금액
	private UILabel LbBuyIron;									// 철 초기화 구매금액
	private UILabel LbBuySteel;									// 강철 초기화 구매금액

	private UILabel LbDisRice;									// 식량 초기화 시 감소량 수치
	private UILabel LbDisWood;									// 목재 초기화 시 감소량 수치
	private UILabel LbDisCopper;								// 구리 초기화 시 감소량 수치
	private UILabel LbDisIron;									// 철 초기화 시 감소량 수치
	private UILabel LbDisSteel;									// 강철 초기화 시 감소량 수치
	
	private UILabel LbFreeRice;									// 식량 무료회수 라벨
	private UILabel LbFreeWood;									// 목재 무료회수 라벨
	private UILabel LbFreeCopper;								// 구리 무료회수 라벨
	private UILabel LbFreeIron;									// 철 무료회수 라벨
	private UILabel LbFreeSteel;								// 강철 무료회수 라벨
	
	private UITextButton BtRiceBuy;								// 식량 초기화 버튼
	private UITextButton BtWoodBuy;								// 목재 초기화 버튼
	private UITextButton BtCooperBuy;							// 구리 초기화 버튼
	private UITextButton BtIronBuy;								// 철 초기화 버튼
	private UITextButton BtSteelBuy;							// 강철 초기화 버튼
	private UILabel LbUserGold;									// 보유 금액 수치
	private UILabel LbLeftChance;								// 잔여 가능 횟수
	
	private UITextButton BtnBuyGold;							// 다이아몬드 구매 버튼
	private UITextButton BtnClose;								// 창 닫기 버튼

	private UISprite DtRiceGoldicon;							// 식량 주화아이콘
	private UISprite DtWoodGoldicon;							// 목재 주화아이콘
	private UISprite DtCopperGoldicon;							// 구리 주화아이콘
	private UISprite DtIronGoldicon;							// 철 주화아이콘
	private UISprite DtSteelGoldicon;							// 강철 주화아이콘
	
	private UISprite DtRiceArrow;								// 식량 버튼 화살표 아이콘
	private UISprite DtWoodArrow;								// 목재 버튼 화살표 아이콘
	private UISprite DtCopperArrow;								// 구리 버튼 화살표 아이콘
	private UISprite DtIronArrow;								// 철 버튼 화살표 아이콘
	private UISprite DtSteelArrow;								// 강철 버튼 화살표 아이콘

	private UILabel LbTimeText;									// 남은시간
	private UILabel LbTimeCount;								// 남은시간 -> 올라간다.
	
	private UITextButton BtRiceBG;								// 식량 제단 백그라운드
	private UITextButton BtWoodBG;								// 목재 제단 백그라운드
	private UITextButton BtCopperBG;							// 구리 제단 백그라운드
	private UITextButton BtIronBG;								// 철 제단 백그라운드
	private UITextButton BtSteelBG;								// 강철 제단 백그라운드

	private UISprite DtCopperChainBg;							// 구리제단 체인 백그라운드
	private UISprite DtCopperChain;								// 구리제단 체인 이미지
	private UISprite DtCopperLock;								// 구리제단 자물쇠
	private UISprite DtIronChainBg;								// 철제단 체인 백그라운드
	private UISprite DtIronChain;								// 철제단 체인 이미지 
	private UISprite DtIronLock;								// 철제단 자물쇠
	private UISprite DtSteelChainBg;							// 강철제단 체인 백그라운드
	private UISprite DtSteelChain;								// 강철체인 체인 이미지
	private UISprite DtSteelLock;								// 강철제단 자물쇠

	private UISprite DtRechargeBg;								// 충전하기 백그라운드
	private UILabel LbRecharge;									// 충전하기 라벨

	private UISprite DtTxtBG;									// 텍스트 백그라운드

	private Queue<UILabel> LbGetResourceQue						// 획득 수치 라벨의 오브젝트 풀용 큐
		= new Queue<UILabel>();

	private Queue<UILabel> LbGetBonusQue						// 보너스 획득 표시 라벨의 오브젝트 풀용 큐
		= new Queue<UILabel>();

	private TweenCallback tweenCallback;

	public float isBusyBuy;										// 퀘리문제 : 업데이트 건너뛰기 시간

	private float lastUpdateTimeCount;							// 무료 회수가 0일 시 텍스트를 주기적으로 업데이트하기 위한 시간 최근 스탬프

	private long lastResetTime;									// 무료회수가 0일 시 리셋되는 시간(서버용)

	public DLG_Altar() { }

	// 최초 1회만 호출되며 보통 초기화 코드를 작성하는 게 좋다
	public override void OnInitComponent()
	{
		// Each control is found by its name in the form's layout, so renaming a widget there means
		// changing the matching string here.
		LbUserRice = base.GetControl<UILabel>("La_Rice");			// 보유 식량 수치출력
		LbUserWood = base.GetControl<UILabel>("La_Wood");			// 보유 목재 수치출력
		LbUserCopper = base.GetControl<UILabel>("La_Copper");		// 보유 구리 수치출력
		LbUserIron = base.GetControl<UILabel>("La_Iron");			// 보유 철 수치출력
		LbUserSteel = base.GetControl<UILabel>("La_Steel");			// 보유 강철 수치출력

		// The helper object is parented to the form's UI root, so Unity destroys it together with
		// the form.
		GameObject go = new GameObject("TweenCallback");
		go.transform.parent = base.container.formUI.transform;
		tweenCallback = go.AddComponent<TweenCallback>();

		// The slot index comes from the enum, so changing the enum order moves labels between
		// slots.
		this.LbGetResource[(int)eAltarResource.RICE] = base.GetControl<UILabel>("La_GetRice");	// 식량 증가량 Label객체
		this.LbGetResource[(int)eAltarResource.WOOD] = base.GetControl<UILabel>("La_GetWood");	// 목재 증가량 Label객체
		this.LbGetResource[(int)eAltarResource.COPPER] = base.GetControl<UILabel>("La_GetCopper");	// 구리 증가량 Label 객체
		this.LbGetResource[(int)eAltarResource.IRON] = base.GetControl<UILabel>("La_GetIron");	// 철 증가량 Label 객체
		this.LbGetResource[(int)eAltarResource.STEEL] = base.GetControl<UILabel>("La_GetSteel");	// 강철 증가량 Label객체


		LbAlterRice = base.GetControl<UILabel>("La_RiceText");		// 기본 식량 증가량 수치
		LbAlterWood = base.GetControl<UILabel>("La_WoodText");		// 기본 목재 증가량 수치
		LbAlterCopper = base.GetControl<UILabel>("La_CopperText");		// 기본 구리 증가량 수치
		LbAlterIron = base.GetControl<UILabel>("La_IronText");		// 기본 철 증가량 수치
		LbAlterSteel = base.GetControl<UILabel>("La_SteelText");		// 기본 강철 증가량 수치

		LbBuyRice = base.GetControl<UILabel>("La_RiceBuyText");		// 식량 초기화 구매금액
		LbBuyWood = base.GetControl<UILabel>("La_WoodBuyText");		// 목재 초기화 구매금액
		LbBuyCopper = base.GetControl<UILabel>("La_CopperBuyText");		// 구리 초기화 구매금액
		LbBuyIron = base.GetControl<UILabel>("La_IronBuyText");		// 철 초기화 구매금액
		LbBuySteel = base.GetControl<UILabel>("La_SteelBuyText");		// 강철 초기화 구매금액

		LbDisRice = base.GetControl<UILabel>("La_RiceViewText");		// 식량 초기화 시 감소량 수치
		LbDisWood = base.GetControl<UILabel>("La_WoodViewText");		// 목재 초기화 시 감소량 수치
		LbDisCopper = base.GetControl<UILabel>("La_CopperViewText");	// 구리 초기화 시 감소량 수치
		LbDisIron = base.GetControl<UILabel>("La_IronViewText");		// 철 초기화 시 감소량 수치
		LbDisSteel = base.GetControl<UILabel>("La_SteelViewText");		// 강철 초기화 시 감소량 수치

		LbFreeRice = base.GetControl<UILabel>("La_RiceFreeText");		// 식량 초기화 비용 전환라벨 "무료횟수사용"
		LbFreeWood = base.GetControl<UILabel>("La_WoodFreeText");		// 목재 초기화 비용 전환라벨 "무료횟수사용"
		LbFreeCopper = base.GetControl<UILabel>("La_CopperFreeText");	// 구리 초기화 비용 전환라벨 "무료횟수사용"
		LbFreeIron = base.GetControl<UILabel>("La_IronFreeText");		// 철 초기화 비용 전환라벨 "무료횟수사용"
		LbFreeSteel = base.GetControl<UILabel>("La_SteelFreeText");		// 강철 초기화 비용 전환라벨 "무료횟수사용"

		LbUserGold = base.GetControl<UILabel>("LB_DragonJadeRemain");	// 보유 금액 수치

		LbLeftChance = base.GetControl<UILabel>("La_FreeWishNum");		// 잔여 가능 횟수

		// The buy buttons and the altar backgrounds below share one handler per resource, so
		// tapping either the button or the altar art starts the same purchase check.
		BtRiceBuy = base.GetControl<UITextButton>("BT_RiceBuy");		// 식량 초기화 버튼
		BtWoodBuy = base.GetControl<UITextButton>("BT_WoodBuy");		// 목재 초기화 버튼
		BtCooperBuy = base.GetControl<UITextButton>("BT_CopperBuy");	// 구리 초기화 버튼
		BtIronBuy = base.GetControl<UITextButton>("BT_IronBuy");		// 철 초기화 버튼
		BtSteelBuy = base.GetControl<UITextButton>("BT_SteelBuy");		// 강철 초기화 버튼
		
		BtRiceBG = base.GetControl<UITextButton>("BT_RiceBG");			// 식량 제단 백그라운드
		BtWoodBG = base.GetControl<UITextButton>("BT_WoodBG");			// 목재 제단 백그라운드
		BtCopperBG = base.GetControl<UITextButton>("BT_CooperBG");		// 구리 제단 백그라운드
		BtIronBG = base.GetControl<UITextButton>("BT_IronBG");			// 철 제단 백그라운드
		BtSteelBG = base.GetControl<UITextButton>("BT_SteelBG");		// 강철 제단 백그라운드

		BtnBuyGold = base.GetControl<UITextButton>("BT_DragonJadeBuy");	// 다이아몬드 충전 버튼
		BtnClose = base.GetControl<UITextButton>("BT_Close");			// 창 닫기 버튼

		DtRiceGoldicon = base.GetControl<UISprite>("DT_RiceGoldicon");	// 식량 주화아이콘
		DtWoodGoldicon = base.GetControl<UISprite>("DT_WoodGoldicon");	// 목재 주화아이콘
		DtCopperGoldicon = base.GetControl<UISprite>("DT_CopperGoldicon");// 구리 주화아이콘
		DtIronGoldicon = base.GetControl<UISprite>("DT_IronGoldicon");	// 철 주화아이콘
		DtSteelGoldicon = base.GetControl<UISprite>("DT_SteelGoldicon");// 강철 주화아이콘
		
		DtRiceArrow = base.GetControl<UISprite>("DT_RiceArrow");		// 식량 버튼 화살표 아이콘
		DtWoodArrow = base.GetControl<UISprite>("DT_WoodArrow");		// 목재 버튼 화살표 아이콘
		DtCopperArrow = base.GetControl<UISprite>("DT_CopperArrow");	// 구리 버튼 화살표 아이콘
		DtIronArrow = base.GetControl<UISprite>("DT_IronArrow");		// 철 버튼 화살표 아이콘
		DtSteelArrow = base.GetControl<UISprite>("DT_SteelArrow");		// 강철 버튼 화살표 아이콘

		DtCopperChainBg	 = base.GetControl<UISprite>("DT_CopperChainBG");// 구리제단 체인 백그라운드
		DtCopperChain	 = base.GetControl<UISprite>("DT_CopperChain");	// 구리제단 체인 이미지
		DtCopperLock	 = base.GetControl<UISprite>("DT_CopperLock");	// 구리제단 자물쇠
		DtIronChainBg	 = base.GetControl<UISprite>("DT_IronChainBG");	// 철제단 체인 백그라운드
		DtIronChain	 = base.GetControl<UISprite>("DT_IronChain");	// 철제단 체인 이미지 
		DtIronLock	 = base.GetControl<UISprite>("DT_IronLock");	// 철제단 자물쇠
		DtSteelChainBg 	 = base.GetControl<UISprite>("DT_SteelChainBG");	// 강철제단 체인 백그라운드
		DtSteelChain 	 = base.GetControl<UISprite>("DT_SteelChain");	// 강철제단 체인 이미지
		DtSteelLock 	 = base.GetControl<UISprite>("DT_SteelLock");	// 강철제단 자물쇠

		DtRechargeBg	 = base.GetControl<UISprite>("DT_rechargeBG");	// 충전하기 버튼
		LbRecharge	 = base.GetControl<UILabel>("La_recharge");		// 충전하기 문구

		DtTxtBG		 = base.GetControl<UISprite>("DT_TxtBG");		// 텍스트 백그라운드

		BtRiceBuy.Click = OnClickAltarRice;				
		BtWoodBuy.Click = OnClickAltarWood;
		BtCooperBuy.Click = OnClickAltarCopper;
		BtIronBuy.Click = OnClickAltarIron;
		BtSteelBuy.Click = OnClickAltarSteel;

		BtRiceBG.Click = OnClickAltarRice;				
		BtWoodBG.Click = OnClickAltarWood;
		BtCopperBG.Click = OnClickAltarCopper;
		BtIronBG.Click = OnClickAltarIron;
		BtSteelBG.Click = OnClickAltarSteel;

		BtnBuyGold.Click = OnClickBuyGold;
		// Closing goes through the base form; no altar state is saved here.
		BtnClose.Click = delegate(UITextButton obj)
		{
			base.Close();
		};

		LbTimeText  = base.GetControl<UILabel>("LB_RemainTime01");
		LbTimeCount = base.GetControl<UILabel>("LB_RemainTime02");

		// World-space positions of the marker labels are stored per resource in the five-entry
		// startPos array, which ViewAddResource also uses to bounds-check the resource type.
		startPos[(int)eAltarResource.RICE]   = base.GetControl<UILabel>("La_startRP").gameObject.transform.position;
		startPos[(int)eAltarResource.WOOD]   = base.GetControl<UILabel>("La_startWP").gameObject.transform.position;
		startPos[(int)eAltarResource.COPPER] = base.GetControl<UILabel>("La_startCP").gameObject.transform.position;
		startPos[(int)eAltarResource.IRON]   = base.GetControl<UILabel>("La_startIP").gameObject.transform.position;
		startPos[(int)eAltarResource.STEEL]  = base.GetControl<UILabel>("La_startSP").gameObject.transform.position;

		// NGUI delivers touches only to objects with a collider, and AddWidgetCollider sizes one
		// to the sprite, so without it the recharge background would not react to taps.
		NGUITools.AddWidgetCollider(DtRechargeBg.gameObject); // 이거 있어야 누른다. 왜일까?

		// 기존 풀 정리
		UILabel label;
		// Drains whatever the bonus pool still holds and destroys each remaining label component
		// before the queues are cleared and rebuilt from the layout's template labels.
		while (this.LbGetBonusQue.Count > 0)
		{
			label = this.LbGetBonusQue.Dequeue();
			if (label != null)
			{
				Object.Destroy(label);
				label = null;
			}
		}
		while (this.LbGetBonusQue.Count > 0)
		{
			label = this.LbGetBonusQue.Dequeue();
			if (label != null)
			{
				Object.Destroy(label);
				label = null;
			}
		}

		// 표시량 Que Init
		this.LbGetResourceQue.Clear();
		// Both queues are emptied, so each pool starts from a single template taken from the
		// layout.
		this.LbGetBonusQue.Clear();

		// The template is hidden and enqueued first because IncrementQue clones whatever sits at
		// the front of the queue. The result is the template plus 20 copies under the same parent.
		label = base.GetControl<UILabel>("La_GetResources");
		label.gameObject.SetActive(false);
		this.LbGetResourceQue.Enqueue(label);
		IncrementQue(this.LbGetResourceQue, 20);

		// 보너스 Que Init
		this.sidePos = label.transform.localPosition;
		// Dequeuing here takes the template itself out of the pool and activates it, so only its
		// clones stay queued to be handed out.
		GetLabelQue(this.LbGetResourceQue);

		// The bonus pool follows the same pattern with 10 clones of the La_GetTimes template.
		label = base.GetControl<UILabel>("La_GetTimes");
		label.gameObject.SetActive(false);
		this.LbGetBonusQue.Enqueue(label);
		IncrementQue(this.LbGetBonusQue, 10);

		// sidePos first held the resource template's local position. It now becomes the offset
		// from that template to the bonus template.
		this.sidePos = label.transform.localPosition - this.sidePos;
		GetLabelQue(this.LbGetBonusQue);

		// The background texture is loaded last, after every widget has been bound.
		SetBackGround();
	}

	// 초기화 데이터 코드를 작성하는 곳
	public override void OnInitData()
	{
		// Every data initialization rebuilds all numbers and visibility from UserData, so this is
		// the single refresh path for the dialog.
		InitResource();
	}

	public override void OnShow() { }

	public override void OnHide() { }

	public override void OnEnter() { }

	public override void OnClose() { }

	public override void OnRefresh() { }

	///<summary>
	///창 뒷바닥을 담당합니다
	///</summary>
	void SetBackGround()
	{
		// 조각난 일반 UI 팝업 백그라운드 객체를 조합
		string path = @"Texture/Territory/";
		// Loads the texture through ResourceCache from a path under the Resources folder, then
		// assigns it to the DT_PubBG texture control.
		Texture2D bg = ResourceCache.LoadFromResources((path + "territory_general_bg")) as Texture2D;
		UITexture backgroung = base.GetControl<UITexture>("DT_PubBG");

		// If the DT_PubBG control is not found, only a warning is logged and the background stays
		// as it is.
		if (backgroung != null)
			backgroung.mainTexture = bg;
		else
			Debug.LogWarning("Texture/Territory/territory_general_bg.png load fail~~!!!");
	}

	#region UI Util
	///<summary>
	///식량 보충 버튼 클릭 시 발생하는 이벤트
	///</summary>
	private void OnClickAltarRice(UITextButton obj)
	{
		// Each click handler runs the purchase checks first and plays the common click sound
		// whether or not the request is sent.
		CheckBuyAltar(eAltarResource.RICE);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	///<summary>
	///목재 보충 버튼 클릭 시 발생하는 이벤트
	///</summary>
	private void OnClickAltarWood(UITextButton obj)
	{
		CheckBuyAltar(eAltarResource.WOOD);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	///<summary>
	///구리 보충 버튼 클릭 시 발생하는 이벤트
	///</summary>
	private void OnClickAltarCopper(UITextButton obj)
	{
		CheckBuyAltar(eAltarResource.COPPER);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	///<summary>
	///철 보충 버튼 클릭 시 발생하는 이벤트
	///</summary>
	private void OnClickAltarIron(UITextButton obj)
	{
		CheckBuyAltar(eAltarResource.IRON);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	///<summary>
	///강철 보충 버튼 클릭 시 발생하는 이벤트
	///</summary>
	private void OnClickAltarSteel(UITextButton obj)
	{
		CheckBuyAltar(eAltarResource.STEEL);
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
	}

	///<summary>
	///서버 요청 전 해당되는 보충 서버 요청 전 체크해야 하는 내용을 담당한다.
	///</summary>
	private void CheckBuyAltar(eAltarResource rType)
	{
		// SendBuyAltar sets isBusyBuy to three seconds past the send time. For example, a request
		// at Time.time 10.0 makes clicks return here until 13.0, which stops repeated packets
		// while the reply is pending.
		if (isBusyBuy > Time.time)	// 연속 패킷 요청을 하지 못하도록 시간 체크
		{
			return;
		}

		// All of the checks below read the shared UserData.Altar state, so they reflect whatever
		// the last server reply stored there.
		UserAltar altar = NrTSingleton<UserData>.Instance.Altar;

		// 잔여 횟수가 없을 경우 리턴
		if (altar.LeftFreeCnt <= 0 && altar.GetAltarBuyCnt() == 0)
			return;


		// 무료가 아닌 유료 충전 상황에서 잔여 다이아가 부족할 경우
		if (altar.IsNoBuyYesFreeCnt())
		{
			// Shows notify text 748 in a text-only message dialog, and the purchase stops even
			// when no dialog opens.
			string Msg = NrTSingleton<TableText>.Instance.GetText("Notify","748");			
			DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			
			if (dlg != null)
			{
				dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, Msg);
			}
			return;
		}

		// 유료 무료 전부 불가능한지 테스트
		if (altar.IsNoBuyNoFreeCnt())
		{
			// Same flow as the case above but with notify text 749, for when altar reports
			// IsNoBuyNoFreeCnt.
			string Msg = NrTSingleton<TableText>.Instance.GetText("Notify","749");
			DLG_Notify_Message_mobile dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Notify_Message_mobile>(G_ID.NOTIFY_MESSAGE_DLG, string.Empty);
			
			if (dlg != null)
			{
				dlg.Set_MessageType(eCOMMON_NOTIFY_MESSAGE_TYPE.eONLY_TEXT_MESSAGE, Msg);
			}
			return;
		}

		// 충전하며 금액이 부족하다는 메시지를 출력했을 때
		if (altar.LeftFreeCnt <= 0)
		{
			// 남아야 하는 금액
			int needGold = Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_DIAMOND) - altar.GetNeedGold(rType);
			// A negative difference is the shortage. For example, 30 diamonds against a price of
			// 50 gives -20, so the message shows 20 and passes that number to the box, whose
			// confirm action opens the store.
			if (needGold < 0)
			{
				needGold *= -1;
				string Title = NrTSingleton<TableText>.Instance.GetText("MessageBox", "616"); //"다이아몬드가 부족합니다."
				string Msg = NrTSingleton<TableText>.Instance.GetText("MessageBox", "617"); //[Goldnum]개가 필요합니다.상점에서 다이아몬드를 충전하시겠습니까?
				string strValue = Plugin_Common.Number_Format(needGold);
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref Msg, Msg, "Goldnum", strValue);
				
				// The request is not sent here, so buying diamonds and then retrying needs a new
				// click.
				MsgBox_Dlg.SetMsg(Title, Msg, new MsgBox_Dlg.FUNC_ACT(MsgBoxCheckBuyGold), needGold);
				return;
			}
		}

		// Reached when a free count remains, or when the diamonds cover the price.
		SendBuyAltar(rType);
	}

	private void MsgBoxCheckBuyAltar(MsgBoxUI a_cthis, object a_oObject)
	{
		// 재화 구매를 묻기 위해 다이아몬드 충전 여부를 판단시키지 않도록 Off
		NrTSingleton<UserData>.Instance.Altar.SetAskBuyAltar(true);
	}

	/// <summary>
	/// Matches the MsgBox_Dlg.FUNC_ACT signature used in CheckBuyAltar and ignores its argument.
	/// Like OnClickBuyGold, it opens the store on the cash tab.
	/// </summary>
	public void MsgBoxCheckBuyGold(object obj)
	{
		TsLog.Log ("MsgBoxBuyGold", new object[0]);
		Store_Dlg sdlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty );
		if (sdlg != null)
		{
			sdlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
		}
	}

	///<summary>
	///서버에 패킷으로 자원의 종류와 표시 자원 총 수를 전송한다.
	///</summary>
	private void SendBuyAltar(eAltarResource rType)
	{
		// selectType carries the enum value as an int, and totalCnt sends the altar's total count
		// as the client last knew it.
		PROTOCOL.GAME.GS_ALTAR_BUY_REQ req = new PROTOCOL.GAME.GS_ALTAR_BUY_REQ();
		req.selectType = (int)rType;
		req.totalCnt = NrTSingleton<UserData>.Instance.Altar.GetTotalCnt();		// 총 횟수
		PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ALTAR_BUY_REQ, req);

		// Starts the busy window that CheckBuyAltar checks; it is never cleared early, so it
		// always lasts the full three seconds.
		isBusyBuy = Time.time + 3.0f;
	}

	private void OnClickBuyGold(UITextButton obj)
	{
		TsLog.Log ("OnClickBuyGold", new object[0]);
		// Opens the store dialog and, when it opens, switches it to the cash tab.
		Store_Dlg sdlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG, string.Empty );
		if (sdlg != null)
		{
			sdlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
		}
	}
	#endregion

	///<summary>
	///무료 횟수 가능 구간일 경우 무료회수 라벨을 표시하며 금액과 관련된 위젯은 전부 표시하지 않는다.
	///잠긴 제단의 위젯은 표시하지 않는다.
	///</summary>
	private void ShowFreeVisible(bool isShow)
	{
		// The free-count labels follow isShow, and after the flip below all price widgets take the
		// opposite state, so only one of the two sets is visible.
		this.LbFreeRice.gameObject.SetActive(isShow);	// 식량 무료회수 표시
		this.LbFreeWood.gameObject.SetActive(isShow);	// 목재 무료회수 표시
		this.LbFreeCopper.gameObject.SetActive(isShow);	// 구리 무료회수 표시
		this.LbFreeIron.gameObject.SetActive(isShow);	// 철 무료회수 표시
		this.LbFreeSteel.gameObject.SetActive(isShow);	// 강철 무료회수 표시

		isShow = !isShow;

		// 식량 제단
		this.DtRiceGoldicon.gameObject.SetActive(isShow);		// 식량 주화 아이콘
		this.DtRiceArrow.gameObject.SetActive(isShow);			// 식량 버튼 화살표 아이콘
		this.LbBuyRice.gameObject.SetActive(isShow);			// 식량 초기화 구매금액
		this.LbDisRice.gameObject.SetActive(isShow);			// 식량 초기화 시 감소량 수치

		// 목재 제단
		this.DtWoodGoldicon.gameObject.SetActive(isShow);		// 목재 주화아이콘
		this.DtWoodArrow.gameObject.SetActive(isShow);			// 목재 버튼 화살표 아이콘
		this.LbBuyWood.gameObject.SetActive(isShow);			// 목재 초기화 구매금액
		this.LbDisWood.gameObject.SetActive(isShow);			// 목재 초기화 시 감소량 수치

		// 구리 제단
		this.DtCopperGoldicon.gameObject.SetActive(isShow);		// 구리 주화아이콘
		this.DtCopperArrow.gameObject.SetActive(isShow);		// 구리 버튼 화살표 아이콘
		this.LbBuyCopper.gameObject.SetActive(isShow);			// 구리 초기화 구매금액
		this.LbDisCopper.gameObject.SetActive(isShow);			// 구리 초기화 시 감소량 수치

		// 철 제단
		this.DtIronGoldicon.gameObject.SetActive(isShow);		// 철 주화아이콘
		this.DtIronArrow.gameObject.SetActive(isShow);			// 철 버튼 화살표 아이콘
		this.LbBuyIron.gameObject.SetActive(isShow);			// 철 초기화 구매금액
		this.LbDisIron.gameObject.SetActive(isShow);			// 철 초기화 시 감소량 수치

		// 강철 제단
		this.DtSteelGoldicon.gameObject.SetActive(isShow);		// 강철 주화아이콘
		this.DtSteelArrow.gameObject.SetActive(isShow);			// 강철 버튼 화살표 아이콘
		this.LbBuySteel.gameObject.SetActive(isShow);			// 강철 초기화 구매금액
		this.LbDisSteel.gameObject.SetActive(isShow);			// 강철 초기화 시 감소량 수치

		// 잠긴 제단 숨기기
		int userLevel = 0;
		Building building_main = Common_Building_Manager.Get_UserBuilding_byUnique(100L);	// 본성
		if (null != building_main)
		{
			userLevel = building_main.Level;
		}

		// Locked altars are hidden no matter what isShow was, so this call cannot bring back
		// widgets that InitResource hid for a lock.
		if (userLevel < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.ALTAR_REQ_MAIN_LEVEL_COPPER))
		{
			this.LbFreeCopper.gameObject.SetActive(false);
			this.DtCopperGoldicon.gameObject.SetActive(false);
			this.DtCopperArrow.gameObject.SetActive(false);
			this.LbBuyCopper.gameObject.SetActive(false);
			this.LbDisCopper.gameObject.SetActive(false);
		}

		if (userLevel < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.ALTAR_REQ_MAIN_LEVEL_IRON))
		{
			this.LbFreeIron.gameObject.SetActive(false);
			this.DtIronGoldicon.gameObject.SetActive(false);
			this.DtIronArrow.gameObject.SetActive(false);
			this.LbBuyIron.gameObject.SetActive(false);
			this.LbDisIron.gameObject.SetActive(false);
		}

		if (userLevel < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.ALTAR_REQ_MAIN_LEVEL_STEEL))
		{
			this.LbFreeSteel.gameObject.SetActive(false);
			this.DtSteelGoldicon.gameObject.SetActive(false);
			this.DtSteelArrow.gameObject.SetActive(false);
			this.LbBuySteel.gameObject.SetActive(false);
			this.LbDisSteel.gameObject.SetActive(false);
		}
	}

	///<summary>
	///제단 UI에 표시되는 자원의 양 등을 초기화합니다.
	///</summary>
	public void InitResource()
	{
		UserAltar altar = NrTSingleton<UserData>.Instance.Altar;

		string strName;		// 그냥 자원 이름
		string strValue;	// 그냥 수치

		// Without the building with unique 200, InitResource logs an error and returns before any
		// label is filled, so the dialog keeps its earlier values.
		Building building = Common_Building_Manager.Get_UserBuilding_byUnique(200L);	// 제단
		if (null == building)
		{
			TsLog.LogError("제단 정보가 없습니다.");
			return;
		}
		// Altar_Level is used below as a rate in units of 0.0001. For example, a value of 2000
		// adds 20%.
		int Altar_Level = Territory_Total_Manager.Get_Instance().Get_MakeCount(building.Building_Unique, building.Level);// 제단 레벨 bouns적용값( 식량 +00%, 목재..등등 20%)
		
		int userLevel=0;		
		Building building_main = Common_Building_Manager.Get_UserBuilding_byUnique(100L);	// 본성
		if(null != building_main)
		{
			userLevel = building_main.Level;
		}

		// bIsLockOpen is true when userLevel is below the altar's required level. In that case the
		// chain, its background and the lock are shown, and the button and all price and free
		// widgets are hidden.
		bool bIsLockOpen = false;
		// 구리제단
		if(userLevel < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.ALTAR_REQ_MAIN_LEVEL_COPPER))
		{
			bIsLockOpen = true;			
		}
		this.DtCopperChainBg.gameObject.SetActive(bIsLockOpen);		// 구리제단 체인 백그라운드
		this.DtCopperChain.gameObject.SetActive(bIsLockOpen);		// 구리제단 체인 이미지
		this.DtCopperLock.gameObject.SetActive(bIsLockOpen);		// 구리제단 자물쇠
		this.BtCooperBuy.gameObject.SetActive(!bIsLockOpen);			// 구리 버튼
		this.DtCopperGoldicon.gameObject.SetActive(!bIsLockOpen);		// 구리 주화 아이콘
		this.LbBuyCopper.gameObject.SetActive(!bIsLockOpen);			// 구리 초기화 구매금액
		this.LbDisCopper.gameObject.SetActive(!bIsLockOpen);			// 구리 초기화 시 감소량 수치
		this.DtCopperArrow.gameObject.SetActive(!bIsLockOpen);			// 구리 버튼 화살표 아이콘
		this.LbFreeCopper.gameObject.SetActive(!bIsLockOpen);			// 구리 무료회수 표시

		// 철제단
		bIsLockOpen = false;
		if(userLevel < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.ALTAR_REQ_MAIN_LEVEL_IRON))
		{
			bIsLockOpen = true;
		}
		this.DtIronChainBg.gameObject.SetActive(bIsLockOpen);		// 철제단 체인 백그라운드
		this.DtIronChain.gameObject.SetActive(bIsLockOpen);			// 철제단 체인 이미지 
		this.DtIronLock.gameObject.SetActive(bIsLockOpen);			// 철제단 자물쇠
		this.BtIronBuy.gameObject.SetActive(!bIsLockOpen);			// 철 버튼		
		this.DtIronGoldicon.gameObject.SetActive(!bIsLockOpen);		// 철 주화 아이콘
		this.LbBuyIron.gameObject.SetActive(!bIsLockOpen);			// 철 초기화 구매금액
		this.LbDisIron.gameObject.SetActive(!bIsLockOpen);			// 철 초기화 시 감소량 수치
		this.DtIronArrow.gameObject.SetActive(!bIsLockOpen);		// 철 버튼 화살표 아이콘
		this.LbFreeIron.gameObject.SetActive(!bIsLockOpen);			// 철 무료회수 표시
		

		// 강철제단
		bIsLockOpen = false;
		if(userLevel < COMMON_CONSTANT_Manager.GetInstance().GetValue(eCOMMON_CONSTANT.ALTAR_REQ_MAIN_LEVEL_STEEL))
		{
			bIsLockOpen = true;
		}
		this.DtSteelChainBg.gameObject.SetActive(bIsLockOpen);		// 강철 제단 체인 백그라운드
		this.DtSteelChain.gameObject.SetActive(bIsLockOpen);		// 강철 체인 체인 이미지
		this.DtSteelLock.gameObject.SetActive(bIsLockOpen);			// 강철제단 자물쇠
		this.BtSteelBuy.gameObject.SetActive(!bIsLockOpen);			// 강철 버튼		
		this.DtSteelGoldicon.gameObject.SetActive(!bIsLockOpen);	// 강철 주화 아이콘
		this.LbBuySteel.gameObject.SetActive(!bIsLockOpen);			// 강철 초기화 구매금액
		this.LbDisSteel.gameObject.SetActive(!bIsLockOpen);			// 강철 초기화 시 감소량 수치
		this.DtSteelArrow.gameObject.SetActive(!bIsLockOpen);		// 강철 버튼 화살표 아이콘
		this.LbFreeSteel.gameObject.SetActive(!bIsLockOpen);		// 강철 무료회수 표시



		// Balances come straight from the item counts. The diamond count shown in LbUserGold is
		// the same value that CheckBuyAltar checks against the price.
		this.LbUserRice.text	= Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_RES_RICE));	// 보유 식량수치
		this.LbUserWood.text	= Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_RES_WOOD));	// 보유 목재 수치
		this.LbUserCopper.text	= Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_RES_COPPER));// 보유 구리 수치
		this.LbUserIron.text	= Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_RES_IRON));	// 보유 철 수치
		this.LbUserSteel.text	= Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_RES_STEEL));	// 보유 강철 수치
		this.LbUserGold.text	= Plugin_Common.Decimal_Number_Format(Common_Item.GetItemNum((long)E_ITEMKIND.ITEMKIND_DIAMOND));	// 보유 다이아 수치

		// Sum of every ALTER_HARVEST leader-bonus buff, also in units of 0.0001.
		double nBuff				= 0.0f;
		nBuff						+= NrTSingleton<CharBuffManager>.Instance.GetBuffValueSum(0, (int)eLEADER_BONUS_STAT.ALTER_HARVEST );	// 제단 생산력 증가
	
		int riceQuantity = altar.GetAltarResource(eAltarResource.RICE					, false);
		// The altar bonus is applied first and the buff second, on the already boosted value, so
		// they compound. The int cast truncates at each step: 1000 with Altar_Level 2000 gives
		// 1200, and then a buff of 500 gives 1200 + 60 = 1260.
		riceQuantity += (int)(riceQuantity * ( Altar_Level * 0.0001));									// 영주 영지 제단보너스 적용
		riceQuantity += (int)(riceQuantity * nBuff * 0.0001);											// 영주 보너스이펙트 적용
		strValue = Plugin_Common.Number_Format(riceQuantity);
		// The interface text has a NUM placeholder, which is replaced with the formatted amount.
		strName = NrTSingleton<TableText>.Instance.GetTextByInterface("527");											// 식량 +N space
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "NUM", strValue);						// replace
		this.LbAlterRice.text = strName;																			// set

		// Wood, copper, iron and steel repeat the same two-step boost with their own interface
		// texts 528 to 531.
		int woodQuantity = altar.GetAltarResource(eAltarResource.WOOD					, false);
		woodQuantity += (int)(woodQuantity * ( Altar_Level * 0.0001));
		woodQuantity += (int)(woodQuantity * nBuff * 0.0001);
		strValue = Plugin_Common.Number_Format(woodQuantity);
		strName = NrTSingleton<TableText>.Instance.GetTextByInterface("528");											// 목재 +N
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "NUM", strValue);
		this.LbAlterWood.text = strName;
		int copperQuantity = altar.GetAltarResource(eAltarResource.COPPER				, false);
		copperQuantity += (int)(copperQuantity * ( Altar_Level * 0.0001));
		copperQuantity += (int)(copperQuantity * nBuff * 0.0001);
		strValue = Plugin_Common.Number_Format(copperQuantity);
		strName = NrTSingleton<TableText>.Instance.GetTextByInterface("529");											// 구리 +N
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "NUM", strValue);
		this.LbAlterCopper.text = strName;
		int ironQuantity = altar.GetAltarResource(eAltarResource.IRON					, false);
		ironQuantity += (int)(ironQuantity * ( Altar_Level * 0.0001));
		ironQuantity += (int)(ironQuantity * nBuff * 0.0001);
		strValue = Plugin_Common.Number_Format(ironQuantity);
		strName = NrTSingleton<TableText>.Instance.GetTextByInterface("530");											// 철 +N			
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "NUM", strValue);
		this.LbAlterIron.text = strName;
		int steelQuantity = altar.GetAltarResource(eAltarResource.STEEL				, false);
		steelQuantity += (int)(steelQuantity * ( Altar_Level * 0.0001));
		steelQuantity += (int)(steelQuantity * nBuff * 0.0001);
		strValue = Plugin_Common.Number_Format(steelQuantity);
		strName = NrTSingleton<TableText>.Instance.GetTextByInterface("531");											// 강철 +N			
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "NUM", strValue);
		this.LbAlterSteel.text = strName;
		

		// 금일 추가 가능 횟수 및 표시 객체
		if (NrTSingleton<UserData>.Instance.Altar.LeftFreeCnt > 0 || (NrTSingleton<UserData>.Instance.Altar.LeftFreeCnt == 0 && NrTSingleton<UserData>.Instance.Altar.LeftBuyCnt == 0))
		{
			// The free layout is used while free counts remain, and also when both free and paid
			// counts are zero. Only when paid counts remain after the free ones are gone does the
			// else branch show prices.
			this.ShowFreeVisible(true);

			// Every altar shows the same text, with FreeCNT replaced by the remaining free count.
			strName = NrTSingleton<TableText>.Instance.GetTextByInterface("547");					// [00FF36FF]MIN[-][FF0000FF]+[-] MIN space
			strValue = Plugin_Common.Number_Format(NrTSingleton<UserData>.Instance.Altar.LeftFreeCnt);

			NrTSingleton<CTextParser>.Instance.ReplaceParam( ref strName, strName, "FreeCNT", strValue );	//replace
			LbFreeRice.text		= strName;														// 식량 초기화 비용 전환라벨 "무료횟수사용"
			LbFreeWood.text		= strName;														// 목재 초기화 비용 전환라벨 "무료횟수사용"
			LbFreeCopper.text	= strName;														// 구리 초기화 비용 전환라벨 "무료횟수사용"
			LbFreeIron.text		= strName;														// 철 초기화 비용 전환라벨 "무료횟수사용"
			LbFreeSteel.text	= strName;														// 강철 초기화 비용 전환라벨 "무료횟수사용"
		}
		else
		{
			// ShowFreeVisible(false) is called before the texts are set, so locked altars stay
			// hidden while the others get price and amount values.
			this.ShowFreeVisible(false);

			string strGold;
			
			// The displayed amount is the boosted quantity divided by the per-resource constant
			// and truncated toward zero. For example, 1260 over a constant of 100 shows 12.
			strValue = Plugin_Common.Number_Format( (long)((double)riceQuantity / COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ALTAR_REQ_TO_DIAMOND_RICE ) ) );
			// The price comes from altar.GetNeedGold, which is the same figure CheckBuyAltar
			// compares with the diamond balance.
			strGold = Plugin_Common.Number_Format(altar.GetNeedGold(eAltarResource.RICE));
			this.LbDisRice.text = strValue;	// 식량 초기화 시 감소량 수치
			this.LbBuyRice.text = strGold;	// 식량 초기화 구매금액

			strValue = Plugin_Common.Number_Format( (long)((double)woodQuantity / COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ALTAR_REQ_TO_DIAMOND_WOOD ) ) );
			strGold = Plugin_Common.Number_Format(altar.GetNeedGold(eAltarResource.WOOD));
			this.LbDisWood.text = strValue;	// 목재 초기화 시 감소량 수치
			this.LbBuyWood.text = strGold;	// 목재 초기화 구매금액

			strValue = Plugin_Common.Number_Format( (long)((double)copperQuantity / COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ALTAR_REQ_TO_DIAMOND_COPPER ) ) );
			strGold = Plugin_Common.Number_Format(altar.GetNeedGold(eAltarResource.COPPER));
			this.LbDisCopper.text = strValue;	// 구리 초기화 시 감소량 수치
			this.LbBuyCopper.text = strGold;	// 구리 초기화 구매금액

			strValue = Plugin_Common.Number_Format( (long)((double)ironQuantity / COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ALTAR_REQ_TO_DIAMOND_IRON ) ) );	
			strGold = Plugin_Common.Number_Format(altar.GetNeedGold(eAltarResource.IRON));
			this.LbDisIron.text = strValue;	// 철 초기화 시 감소량 수치
			this.LbBuyIron.text = strGold;	// 철 초기화 구매금액

			strValue = Plugin_Common.Number_Format( (long)((double)steelQuantity / COMMON_CONSTANT_Manager.GetInstance().GetValue( eCOMMON_CONSTANT.ALTAR_REQ_TO_DIAMOND_STEEL ) ) );
			strGold = Plugin_Common.Number_Format(altar.GetNeedGold(eAltarResource.STEEL));
			this.LbDisSteel.text = strValue;	// 강철 초기화 시 감소량 수치
			this.LbBuySteel.text = strGold;	// 강철 초기화 구매금액

		}

		// When counts remain for today, the remaining-count text replaces the countdown labels.
		// Otherwise the countdown labels are shown and UpdateTimeCount fills them.
		int leftReset = altar.GetTodayLeftCnt();
		if (leftReset > 0)// 금일 재화 이용 충전 가능 횟수가 남아있는 상태 
		{
			this.LbLeftChance.gameObject.SetActive(true);
			this.LbTimeText.gameObject.SetActive(false);
			this.LbTimeCount.gameObject.SetActive(false);
			strName = NrTSingleton<TableText>.Instance.GetTextByInterface("928");
			// The num placeholder takes the raw count without number formatting.
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "num", leftReset);
			this.LbLeftChance.text = strName;
		}
		else// 금일 충전 가능 횟수가 남아있지 않은 상태
		{
			this.LbLeftChance.gameObject.SetActive(false);
			this.LbTimeText.gameObject.SetActive(true);
			this.LbTimeCount.gameObject.SetActive(true);
		}

		if (altar.IsNoBuyYesFreeCnt())
		{
			// Recharge banner, first state: message box text 29 with NUM set to the remaining free
			// charge count.
			this.LbRecharge.gameObject.SetActive(true);
			this.DtRechargeBg.gameObject.SetActive(true);
			this.DtTxtBG.gameObject.SetActive(true);

			strName = NrTSingleton<TableText>.Instance.GetTextByMessageBox("29");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strName, strName, "NUM", altar.GetLeftFreeChargeCnt());

			this.LbRecharge.text = strName;
		}
		else if (altar.IsNoBuyNoFreeCnt())
		{
			// Recharge banner, second state: message box text 30 with no placeholder.
			this.LbRecharge.gameObject.SetActive(true);
			this.DtTxtBG.gameObject.SetActive(true);
			this.DtRechargeBg.gameObject.SetActive(true);

			strName = NrTSingleton<TableText>.Instance.GetTextByMessageBox("30");
			this.LbRecharge.text = strName;
		}
		else
		{
			// When neither condition holds, the banner, its background and the text background are
			// all hidden.
			this.LbRecharge.gameObject.SetActive(false);
			this.DtTxtBG.gameObject.SetActive(false);
			this.DtRechargeBg.gameObject.SetActive(false);
		}
	}

	public void Update()
	{
		// The countdown is the only work done each update.
		UpdateTimeCount();
	}

	///<summary>
	///남은 시간을 업데이트 합니다.
	///잔여 횟수가 있을 경우 표시하지 않는다.
	///</summary>
	private void UpdateTimeCount()
	{
		// 잔여 횟수가 있을 시, 타이머 표시 안함
		if (NrTSingleton<UserData>.Instance.Altar.LeftFreeCnt + NrTSingleton<UserData>.Instance.Altar.LeftBuyCnt > 0)
		{
			// Clears the countdown only when it still has text, so the label is not reassigned
			// every frame while counts remain.
			if (!string.IsNullOrEmpty(this.LbTimeCount.text))
				this.LbTimeCount.text = string.Empty;
			return;
		}

		// 0.5초에 한 번만
		if (lastUpdateTimeCount < Time.time)
		{
			// lastUpdateTimeCount starts at 0, so the first call updates at once, and after that
			// the text refreshes at most every half second.
			lastUpdateTimeCount = Time.time + 0.5f;

			// 분확인
			long lastTime = NrTSingleton<UserData>.Instance.Altar.GetResetTime() - Plugin_Common.GetCurTime();

			// 시간을 다했을 경우, 횟수 회복 요청 메시지를 보낸다.
			if (lastTime < 0)
			{
				// The remaining time is clamped so the label shows zero instead of a negative
				// time.
				lastTime = 0;

				// 시차 계산요청이 1회만 전송되도록 처리
				long _resetTime = NrTSingleton<UserData>.Instance.Altar.GetResetTime();
				// lastResetTime starts at 0 and records the last reset time already reported. The
				// notice goes out once per distinct value and again only after the altar's reset
				// time changes.
				if (lastResetTime != _resetTime)
				{
					lastResetTime = _resetTime;

					PROTOCOL.GAME.GS_ALTAR_RESET_CHECK_NFY req = new PROTOCOL.GAME.GS_ALTAR_RESET_CHECK_NFY();
					req.resetTime = _resetTime;
					PROTOCOL.SendPacket.GetInstance().SendObject(PROTOCOL.GAME.ID.ePACKET_ID.GS_ALTAR_RESET_CHECK_NFY, req);
				}
			}

			// CustomConvertTime turns the remaining time, reset time minus current time, into the
			// countdown text.
			this.LbTimeCount.text = Plugin_Common.CustomConvertTime(lastTime);
		}
	}

	/// <summary>
	/// sidePos holds the offset between the two template labels, computed in OnInitComponent.
	/// </summary>
	private Vector3 sidePos = Vector3.zero;
	private Vector3[] startPos = new Vector3[5];
	///<summary>
	///라벨의 오브젝트 풀을 증식시킵니다.
	///</summary>
	private void IncrementQue(Queue<UILabel> targetQue, int count)
	{
		// A null or empty queue has no front label to clone, so nothing is added.
		if (targetQue == null || targetQue.Count == 0)
			return;

		UILabel target;
		Transform parent;

		for (int i = 0; i < count; i++)
		{
			// Always clones the current front of the queue, which keeps its text, look and parent.
			target = targetQue.Peek();		// 원본 객체 따오기
			parent = target.transform.parent; // 부모값 따오기

			target = Object.Instantiate(target);	// 복제
			target.transform.parent = parent; // 부모화

			// ResizeFreely lets each clone grow to fit longer amount strings.
			target.overflowMethod = UILabel.Overflow.ResizeFreely;

			targetQue.Enqueue(target);
		}
	}
	///<summary>
	///targetque에서 하나를 뽑아 그 객체를 반환합니다.
	///</summary>
	private UILabel GetLabelQue(Queue<UILabel> targetQue)
	{
		if (targetQue.Count < 0)
			return null;

		// When one label is left, 10 clones of it are added before it is taken. For example, a
		// count of 1 grows to 11 and drops to 10 after this call, so the Dequeue never empties the
		// pool.
		if (targetQue.Count == 1)
			IncrementQue(targetQue, 10);

		UILabel result = targetQue.Dequeue();

		// 초기화
		result.depth = base.container.depth + 95;
		result.gameObject.SetActive(true);

		return result;
	}
	///<summary>
	///tween 종료 시 라벨을 초기화하여 풀에 되돌립니다.
	///</summary>
	private void PushLabelQue(Queue<UILabel> targetQue, UILabel target)
	{
		// 잔여자원 초기화
		if (target.GetComponent<TweenPosition>())
			GameObject.Destroy(target.GetComponent<TweenPosition>());

		if (target.GetComponent<TweenAlpha>())
			GameObject.Destroy(target.GetComponent<TweenAlpha>());

		if (target.GetComponent<TweenCallback>())
			GameObject.Destroy(target.GetComponent<TweenCallback>());

		// Text, visibility, scale and alpha go back to their defaults, so the next GetLabelQue
		// gets a blank label; its depth and position are set again when it is reused.
		target.text = string.Empty;
		target.gameObject.SetActive(false);
		target.transform.localScale = Vector3.one;
		target.alpha = 1.0f;

		targetQue.Enqueue(target);
	}

	///<summary>
	///타입별로 소리를 재생합니다.
	///</summary>
	public void PlaySound(eAltarResource type)
	{
		// Picks a sound by resource type; any other value plays nothing.
		if (type == eAltarResource.RICE)
		{
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_RICE");
		}
		else if (type == eAltarResource.WOOD)
		{
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_WOOD");
		}
		else if (type == eAltarResource.COPPER)
		{
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_COPPER");
		}
		else if (type == eAltarResource.IRON)
		{
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_IRON");
		}
		else if (type == eAltarResource.STEEL)
		{
			NrSound.ImmedatePlay("UI_SFX", "ETC", "TAKE_IRON");	// 소리 없어서 철로 대체
		}
	}

	///<summary>
	///라벨의 기본값을 설정하고 tween들을 등록합니다.
	///</summary>
	private void SetTweenCallback(TweenPosition tween, TweenAlpha alpha, UILabel label, Queue<UILabel> queue)
	{
		// Missing tweens are added here, so either argument can be null for a new or recycled
		// label.
		if (null == tween)
			tween = label.gameObject.AddComponent<TweenPosition>();

		if (null == alpha)
			alpha = label.gameObject.AddComponent<TweenAlpha>();

		TweenCallback callback = label.gameObject.GetComponent<TweenCallback>();
		// The finish delegate is attached only when the callback component is created, and it
		// returns the label to the queue passed on that first call.
		if (null == callback)
		{
			callback = label.gameObject.AddComponent<TweenCallback>();
			callback.OnFinish = delegate(UITweener sender)
			{
				PushLabelQue(queue, sender.GetComponent<UILabel>());
			};
		}

		// 초기화
		label.transform.localPosition = new Vector3(0, 0, -100.0f);

		// 적용
		tween.from = label.transform.localPosition;
		// The label moves 100 units up over 1.3 seconds while the alpha tween fades it out over
		// the same time, so it disappears as it reaches the top.
		tween.to = new Vector3(0, 100.0f, -100);
		tween.duration = 1.3f;
		tween.eventReceiver = label.gameObject;
		tween.callWhenFinished = "OnFinishedTween";

		tween.PlayForward();

		alpha.from = 1.0f;
		alpha.to = 0.0f;
		alpha.duration = 1.3f;
		alpha.PlayForward();
	}

	///<summary>
	///소리를 재생 + 획득 수치 텍스트를 표시
	///</summary>
	public void ViewAddResource(eAltarResource rType, int addNum, int addBonus)
	{
		// Rejects any resource type whose int value is outside the five startPos slots, before any
		// sound or label.
		if(startPos.Length <= (int)rType)
		{
			TsLog.LogError("ViewAddResource 타입 에러 " + rType);
			return;
		}

		PlaySound(rType);
		float ratio;
		Vector3 pos = Vector3.zero;
		// 텍스트 표시는 변화량이 있을 경우만 되도록
		if (addBonus > 0)
		{
			UILabel label = GetLabelQue(LbGetBonusQue);
			if (null != label)
			{
				// Integer division gives the multiplier shown. For example, addNum 100 and
				// addBonus 200 give 200 / 100 + 1 = 3, shown as "100x3"; a bonus of 150 also gives
				// 2 because the remainder is dropped.
				addBonus = (addBonus / addNum ) + 1;	// 정확한 표시량 구하기. 기본 수치의 +@임
				
				ratio = (float)1.0f;
				// The colour tag at the start of the text is read by the label's markup, so the
				// text shows in yellow.
				label.text = string.Format("[FFFF00FF]{0}x{1}", Plugin_Common.Number_Format(addNum), Plugin_Common.Number_Format(addBonus));
				
				// 초기화
				label.gameObject.SetActive(true);
				label.transform.localPosition = pos;
				label.transform.localScale = new Vector3(ratio, ratio, 1.0f);

				// tween
				TweenPosition _tween = label.gameObject.GetComponent<TweenPosition>();
				TweenAlpha _alpha = label.gameObject.GetComponent<TweenAlpha>();
				// The label is handed back to LbGetBonusQue when its tween ends, which keeps it in
				// the pool it came from.
				SetTweenCallback(_tween, _alpha, label, LbGetBonusQue);
			}
		}
		else if (addNum > 0)
		{
			// A plain gain uses the resource pool and the same tween as the bonus path.
			UILabel label = GetLabelQue(LbGetResourceQue);
			if (null != label)
			{
				if (addBonus > 0)
				{
					ratio = (float)1.0f;
					label.text = string.Format("[FFFF00FF]{0}", Plugin_Common.Number_Format(addNum));
				}
				else
				{
					ratio = (float)1.0f;
					label.text = string.Format("[FFFFFFFF]{0}", Plugin_Common.Number_Format(addNum));
				}

				// 초기화
				label.gameObject.SetActive(true);
				label.transform.localPosition = pos;
				label.transform.localScale = new Vector3(ratio, ratio, 1.0f);

				// tween
				TweenPosition _tween = label.gameObject.GetComponent<TweenPosition>();
				TweenAlpha _alpha = label.gameObject.GetComponent<TweenAlpha>();
				// Like the bonus path, the label returns to LbGetResourceQue through the finish
				// callback, not through this method.
				SetTweenCallback(_tween, _alpha, label, LbGetResourceQue);
			}
		}
	}
}
