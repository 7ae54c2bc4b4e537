/*
 * Shows a store-style dialog that lists buyable jobs for the seller picked on a tab bar, explains
 * each job's buy condition, remaining stock, price and buff, and lets the user confirm a purchase
 * that is sent to the server as a request packet. OnInitComponent wires the controls, fills the
 * gold label and asks the server for job counts; SetJobCountList stores the reply and rebuilds the
 * list, and the scroll view calls SetJobListItem to fill each card. The shared state is
 * selectedSeller, jobcountList and userMGMGInfo. OnInitData must cache userMGMGInfo before any
 * card is bound, because item binding, GetCurrentSeller and IsBuyCondition dereference it. A
 * purchase runs OnClickJobBuy, then a message box, then OnClickBuyOK, which sends the packet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PROTOCOL;
using UnityEngine;
using TsLibs;
using PROTOCOL.GAME;
using ID = PROTOCOL.GAME.ID;

public class DLG_MGMG_Buy : Form
{
	#region private attributes

	private string DT_ItemBG 		= "DT_ITEMBG";
	private string DT_MG 			= "DT_MG";
	private string LB_Name 			= "La_Name";
	private string LB_Time		 	= "La_Time";
	private string LB_BuyCondition 	= "La_BuyCondition";
	private string LB_JobNum 		= "La_JobNum";
	private string LB_Price 		= "La_Price";
	private string LB_Buff 			= "La_Buff";
	private string LB_PriceFS 		= "La_PriceFS";
	private string BT_Purchase 		= "BT_Purchase";

	/// <summary>
	/// Tab index of the chosen seller. GetCurrentSeller treats the value 0 specially, and the
	/// result also decides which seller's friendship and rank are checked and which sellerKind is
	/// sent when buying.
	/// </summary>
	private int selectedSeller		= MGMG_InfoTable.SELLER_COMMON_INDEX;

	#endregion

	private static readonly int TAB_MAX_NUM = MGMG_InfoTable.SELLER_MAX_NUM + 1;
	/// <summary>
	/// Indexed by tab position in OnInitComponent and by seller value in SetJobListItem and
	/// OnClickJobBuy. Any tab count or seller value of 6 or more throws IndexOutOfRangeException.
	/// </summary>
	private static readonly string[] TAB_TEXT_KEIES	= new string[]{ "1875", "1907", "1908", "1909", "1910", "1911" };

	
	private UITextButton	BT_Close;
	private UITexture		DT_MainBG;
	private UITabBar		TB_ToolBar;

	private UILabel			LB_GoldRemain;
	private UITextButton	BT_GoldBuy;

	private BindScrollView	NLB_JobList;

	private UserMGMGInfo					userMGMGInfo;
	/// <summary>
	/// Starts empty, so GetRemainJobCount returns the table maximum until SetJobCountList replaces
	/// the dictionary with the server's counts.
	/// </summary>
	private Dictionary<int, MGMG_JOBCOUNT>	jobcountList = new Dictionary<int, MGMG_JOBCOUNT>();

	/// <summary>
	/// Set once a buy request is sent. While it stays true, OnClickBuyOK returns early, so a second
	/// confirmation sends nothing.
	/// </summary>
	public bool		isBusyToBuy;


	public override void OnInitComponent()
	{
		BT_Close = GetControl<UITextButton>("BT_Close");
		DT_MainBG = GetControl<UITexture>("DT_PubBG");
		TB_ToolBar = GetControl<UITabBar>("TB_ToolBar");

		LB_GoldRemain = GetControl<UILabel>("La_GoldRemain");
		BT_GoldBuy = GetControl< UITextButton>("BT_GoldBuy");

		NLB_JobList = GetControl< BindScrollView>("NLB_JobList");

		// BT_Close
		BT_Close.Click = (UITextButton obj) =>
		{
			Close();
		};

		// TB_ToolBar
		if(TB_ToolBar != null)
		{
			// Each tab gets its label from the same index in TAB_TEXT_KEIES and shares the
			// OnClickToolBar callback, which receives the tab index as the seller.
			for(int i = 0; i < TB_ToolBar.tabInfo_List.Count; i++)
			{
				string tempText		= NrTSingleton<TableText>.Instance.GetTextByInterface(TAB_TEXT_KEIES[i]);
				TB_ToolBar.GetTabInfo((uint)i).tabName = tempText;
				TB_ToolBar.GetTabInfo((uint)i).callback = OnClickToolBar;
			}
			TB_ToolBar.UpdateTabMenu();
		}

		// DT_MainBG
		if(DT_MainBG != null)
			DT_MainBG.mainTexture = GetBGImg("storymode_bg_0");

		// BT_GoldBuy
		if(BT_GoldBuy != null)
		{
			BT_GoldBuy.Click = OnClickGoldBuy;
		}

		// Cards scroll sideways. OnChange hands each visible card plus the MGMG_InfoTable added in
		// RefreshJobList to SetJobListItem.
		NLB_JobList.scrollDirection	= UIScrollView.Movement.Horizontal;
		NLB_JobList.Init((int)container.depth, (int)UnityDefine.TsLayer.GUI);
		NLB_JobList.OnChange += SetJobListItem;

		// 나의 메른 갱신
		SetGoldRemain();

		// 잡 카운트 리스트 요청
		SendJobCountListREQ();
	}

	public override void OnInitData()
	{
		// If the character or its info is missing, userMGMGInfo keeps its previous value, which is
		// null on a fresh form; later card binding would then fail.
		NrMyCharInfo myCharinfo = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
		if(myCharinfo == null)
			return;

		userMGMGInfo = myCharinfo.GetUserMGMGInfo();
		if(userMGMGInfo == null)
			return;
	}

	public override void OnShow()
	{
		// 그려줄 리스트가 생성된 후에 container가 설정되므로 여기서 초기화
		NLB_JobList.depth	= container.depth;

		// Starts on tab 0, or on the common seller while the tutorial is active, since SetSeller
		// overrides the argument.
		SetSeller(0);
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



	public Texture2D GetBGImg( string imgKey )
	{
		// A null or empty key returns null with no file access.
		if( string.IsNullOrEmpty(imgKey) )
			return null;
		
		string	filePath			= string.Empty;
		string	extName			= string.Empty;
		
		// Any platform other than Android or iPhone gets no suffix. For example, "Card_Basic" on
		// Android resolves to "bundle/ui_image/Card_Basic_mobile_and.assetbundle".
		if( TsPlatform.IsAndroid )
			extName			= "_mobile_and.assetbundle";
		else if(TsPlatform.IsIPhone)
			extName			= "_mobile_ios.assetbundle";
		
		filePath			= string.Format("bundle/ui_image/{0}{1}", imgKey, extName);
		
		return TsPlatform.Operator.GetTextureAtFile( filePath );
	}

	/// <summary>
	/// JobList를 갱신합니다.
	/// </summary>
	public void RefreshJobList()
	{
		if(NLB_JobList == null)
			return;

		// Clearing first means a null or empty table for the seller leaves an empty list rather
		// than the previous tab's cards.
		NLB_JobList.Clear();


		List<MGMG_InfoTable> jobList	= NrTSingleton<MGMGManager>.Instance.GetMGMGInfoTables((short)selectedSeller);
		if(jobList == null || jobList.Count <= 0)
			return;

		// Tutorial-only jobs are shown only while the tutorial runs. Each kept entry becomes the
		// _data that SetJobListItem later receives.
		for(int i = 0; i < jobList.Count; i++)
		{
			// 튜토리얼용 걸러내기
			if(!TUTORIAL_MODE.onTutorial && jobList[i].forTutorial)
				continue;

			MGMG_InfoTable currInfo	= jobList[i];
			if(currInfo == null)
				continue;

			NLB_JobList.AddItem(currInfo);
		}

		// Called once after all items are added so the layout is computed over the full set.
		NLB_JobList.Repostiion();
	}

	/// <summary>
	/// Job 리스트의 아이템을 설정
	/// </summary>
	/// <param name="_item">Item.</param>
	/// <param name="_data">Data.</param>
	private	void SetJobListItem(LoopBaseItem _item, object _data)
	{
		// _data is always an MGMG_InfoTable here, because RefreshJobList adds only those.
		MGMG_InfoTable jobInfo			= (MGMG_InfoTable)_data;

		// Name
		string jobNameText		= NrTSingleton<MGMGManager>.Instance.GetJobName(jobInfo.unique);
		// Grade (tex)
		string jobGradeTexName	= NrTSingleton<MGMGManager>.Instance.GetJobGradeTextureNameByUnique(jobInfo.unique);
		// Buff/Time
		string jobTimeText		= NrTSingleton<TableText>.Instance.GetTextByInterface("1913");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobTimeText, jobTimeText, "day", jobInfo.buffTime_Day);

		// BuyCondition
		string jobBuyCondText	= string.Empty;
		// Four templates are possible. No ranking needed uses friendship grade and amount. With a
		// ranking and a grade, the template includes the amount only when it is nonzero. With a
		// ranking and no grade, it names the seller. For example, needRanking 3 with grade 0 gives
		// the seller-name template with fsRank 3.
		if(jobInfo.needRanking	== 0)
		{
			jobBuyCondText		= NrTSingleton<TableText>.Instance.GetTextByInterface("1914");
			string friendShipText	= NrTSingleton<MGMGManager>.Instance.GetFriendShipGradeName(jobInfo.needFriendShipGrade);
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobBuyCondText, jobBuyCondText,
															"friendshipgrade",	friendShipText,
															"friendshipnum",	jobInfo.needFriendShip);
		}
		else
		{
			if(jobInfo.needFriendShipGrade != 0)
			{
				if(jobInfo.needFriendShip != 0)
				{
					string friendShipText	= NrTSingleton<MGMGManager>.Instance.GetFriendShipGradeName(jobInfo.needFriendShipGrade);
					jobBuyCondText		= NrTSingleton<TableText>.Instance.GetTextByInterface("1515");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobBuyCondText, jobBuyCondText,
																	"friendshipgrade",	friendShipText,
																	"friendshipnum",	jobInfo.needFriendShip,
																	"fsRank",			jobInfo.needRanking);
				}
				else
				{
					string friendShipText	= NrTSingleton<MGMGManager>.Instance.GetFriendShipGradeName(jobInfo.needFriendShipGrade);
					jobBuyCondText		= NrTSingleton<TableText>.Instance.GetTextByInterface("1500");
					NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobBuyCondText, jobBuyCondText,
																	"friendshipgrade",	friendShipText,
																	"fsRank",			jobInfo.needRanking);
				}
			}
			else
			{
				// 컨셉별 판매상인 이름이름(숫자)위
				int tabIndex		= GetCurrentSeller();
				// On the common tab, GetCurrentSeller substitutes the user's best seller, so that
				// seller's value picks the name key.
				string sellerName	= NrTSingleton<TableText>.Instance.GetTextByInterface(TAB_TEXT_KEIES[tabIndex]);
				jobBuyCondText		= NrTSingleton<TableText>.Instance.GetTextByInterface("1934");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobBuyCondText, jobBuyCondText,
																"NPCname",	sellerName,
																"fsRank",	jobInfo.needRanking);
			}
		}

		// JobNum
		int remainJobCount	= GetRemainJobCount(jobInfo.unique);

		// A jobNum of 0 means no stock limit, so only IsBuyCondition decides. Otherwise stock must
		// be above 0 as well; for example, jobNum 5 with 5 already taken gives remain 0 and a
		// disabled button.
		bool isEnableBuy	= false;
		// 직업 형식
		string jobNumText	= NrTSingleton<TableText>.Instance.GetTextByInterface("1915");
		// 제한이 있으면
		if(jobInfo.jobNum != 0)
		{
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobNumText, jobNumText,
															"nownum",	remainJobCount,
															"maxnum",	jobInfo.jobNum);
			isEnableBuy		= (remainJobCount > 0 && IsBuyCondition(jobInfo.unique));
		}
		// 제한이 없으면
		else
		{
			jobNumText	= NrTSingleton<TableText>.Instance.GetTextByInterface("1991");
			isEnableBuy		= IsBuyCondition(jobInfo.unique);
		}

		// Price
		string priceText	= jobInfo.cost.ToString("n0");
		// 메른 부모자리 안맞으면
		if(!isEnableBuy)
		{
		}
		// 해당 직업이 내가 가진 직업이면
		if(jobInfo.unique == userMGMGInfo.MyJobID)
		{
			// 이미착용중 표시
			priceText		= NrTSingleton<TableText>.Instance.GetTextByInterface("2058");
			isEnableBuy		= false;
		}

		// Buff
		string buffText		= NrTSingleton<MGMGManager>.Instance.GetBuffText(jobInfo.unique);

		// PriceFS
		string jobPriceText	= NrTSingleton<MGMGManager>.Instance.GetJobCostFirendshipText(jobInfo.unique);

		// set
		UITexture DT_ItemBG		= _item.Get<UITexture>("DT_ITEMBG");
		// The background texture is loaded again from file each time a card is rebound.
		DT_ItemBG.mainTexture	= GetBGImg("Card_Basic");
		_item.Get<UILabel>("La_Name").text			= jobNameText;
		_item.Get<UISprite>("DT_MG").spriteName		= jobGradeTexName;
		_item.Get<UILabel>("La_Time").text			= jobTimeText;
		_item.Get<UILabel>("La_BuyCondition").text	= jobBuyCondText;
		_item.Get<UILabel>("La_JobNum").text		= jobNumText;
		_item.Get<UILabel>("La_Price").text			= priceText;
		_item.Get<UILabel>("La_Buff").text			= buffText;
		_item.Get<UILabel>("La_PriceFS").text		= jobPriceText;
		UITextButton purchaseBTN					= _item.Get<UITextButton>("BT_Purchase");
		purchaseBTN.isEnabled						= isEnableBuy;
		// The job unique is stored boxed, and OnClickJobBuy casts it back to int.
		purchaseBTN.data							= jobInfo.unique;	// 데이터 세팅
		purchaseBTN.Click							= OnClickJobBuy;
	}


	/// <summary>
	/// 잡 개수 리스트 요청
	/// </summary>
	private void SendJobCountListREQ()
	{
		// 잡 개수 요청
		var sendPacket		= new GS_MGMG_JOBCOUNT_REQ();
		// The request carries no fields. The counts come back through SetJobCountList, which then
		// rebuilds the list.
		PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_MGMG_JOBCOUNT_REQ, sendPacket);
	}

	public void SetSeller(short _seller)
	{
		// The tutorial always pins the common seller, ignoring _seller.
		if(TUTORIAL_MODE.onTutorial)
			selectedSeller = MGMG_InfoTable.SELLER_COMMON_INDEX;
		else
			selectedSeller = _seller;

		// 툴바 선택 인덱스 및 이미지 갱신
		// 다른 탭으로 변경될 때까지 갱신됨
		if(TB_ToolBar != null)
		{
			// selectedSeller is assigned before the tab click. If the tab callback OnClickToolBar
			// runs for this index, it sees no change and skips both RefreshJobList and its
			// trigger.
			TB_ToolBar.selectIndex	= (uint)selectedSeller;
			TB_ToolBar.Clk_TabBtn(TB_ToolBar.selectIndex);
		}
	}

	public void SetJobCountList(Dictionary<int, MGMG_JOBCOUNT> _jobCountList)
	{
		// A null dictionary is ignored and the old counts stay. Otherwise the caller's dictionary
		// is kept by reference, not copied.
		if(_jobCountList == null)
			return;

		jobcountList      = _jobCountList;

		// 직업 목록 갱신
		RefreshJobList();
	}

	public void SetGoldRemain()
	{
		if(LB_GoldRemain == null)
			return;

		// The item count is cast to long and formatted with digit grouping for the gold label.
		string goldText	= Plugin_Common.Decimal_Number_Format((long)Common_Item.GetItemNum(700001L));
		LB_GoldRemain.text	= goldText;
	}

	public short GetCurrentSeller()
	{
		// Returns selectedSeller, except that 0 is replaced by the user's best seller. Both buy
		// checks and the buy packet rely on this.
		short tmpSeller	= (short)selectedSeller;

		// 공용일 때는 내가 가진 판매상 최고 컨셉의 레벨에 따라 간다
		if(selectedSeller == 0)
		{
			tmpSeller = userMGMGInfo.GetMyBestSeller();
		}

		return tmpSeller;
	}


	#region Utilites
	/// <summary>
	/// 해당 일을 할 수 있는 최대 수 조회
	/// </summary>
	/// <returns>The remain job count.</returns>
	/// <param name="jobID">Job I.</param>
	private int GetRemainJobCount(int jobID)
	{
		// Remaining equals the table maximum minus the server's count for this job. For example, a
		// maximum of 10 with jobCount 3 gives 7, and a missing key gives 10. A count above the
		// maximum yields a negative value, which still fails the "> 0" test in SetJobListItem.
		int tmpJobCount		= NrTSingleton<MGMGManager>.Instance.GetJobNum(jobID);

		if(!jobcountList.ContainsKey(jobID))
			return tmpJobCount;

		return tmpJobCount - jobcountList[jobID].jobCount; ;
	}

	/// <summary>
	/// 해당 직업을 구매할 수 있는지
	/// </summary>
	/// <returns><c>true</c>, if buy condition was ised, <c>false</c> otherwise.</returns>
	/// <param name="jobID">Job I.</param>
	private bool IsBuyCondition(int jobID)
	{
		// Two stages. First, every seller listed for the job with a value above 0 must have total
		// friendship at least equal to the job's friendship cost; for example, cost 100 with
		// totals 150 and 80 fails on the second seller. Then the current seller's grade, in-grade
		// friendship and rank go to CanBuyJob.
		MGMG_InfoTable jobInfo		= NrTSingleton<MGMGManager>.Instance.GetMGMGInfoTable(jobID);
		if(jobInfo == null)
			return false;

		short[] sellerArray			= NrTSingleton<MGMGManager>.Instance.GetJobSellers(jobID);
		int jobCostFS				= NrTSingleton<MGMGManager>.Instance.GetJobCostFirendship(jobID);

		// 일에 딸린 전체 컨셉의 필요 친밀도를 누적합산
		for(int i = 0; i < sellerArray.Length; i++)
		{
			long currFriendShip		= 0;

			// 등록되지 않은 산 경우
			if(sellerArray[i] <= 0)
				continue;

			currFriendShip		= userMGMGInfo.GetSellerTotalFriendship(sellerArray[i]);

			// 누적합산된 친밀도가 부족하면 구매시도할 수 없다.
			if(currFriendShip < jobCostFS)
				return false;
		}

		// The second stage looks only at the current seller, not at each seller listed for the
		// job.
		short sellerType		= GetCurrentSeller();
		long totalFriendShip	= userMGMGInfo.GetSellerTotalFriendship(sellerType);
		int currGradeFriendShip = NrTSingleton<MGMGManager>.Instance.GetCurrentGradeFriendship(totalFriendShip);
		short jobGrade			= NrTSingleton<MGMGManager>.Instance.GetGrade(totalFriendShip);

		int myRank					= userMGMGInfo.GetMyRank(sellerType);

		return NrTSingleton<MGMGManager>.Instance.CanBuyJob(jobInfo.unique, jobGrade, currGradeFriendShip, myRank);
	}
	#endregion

	#region Click Callback
	private void OnClickToolBar(uint _index)
	{
		// The trigger fires only after an actual tab change. Clicking the same tab, or a cast
		// failure that is logged, returns before it.
		short tmpSeller	= 0;
		try
		{
			tmpSeller	= (short)_index;

			if(tmpSeller == selectedSeller)
				return;

			selectedSeller	= tmpSeller;
			RefreshJobList();
		}
		catch(Exception e)
		{
			TsLog.LogError(e);
			return;
		}

		// 트리거
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.MGMG_BUY_DLG, "TB_ToolBar", null);
	}

	// 캐시 상점 창
	private void OnClickGoldBuy(UITextButton obj)
	{
		// The store opens only when the cash tab is allowed, and then switches straight to the
		// cash tab.
		if( NrTSingleton<ContentLimitManager>.Instance.Get_IsShow_Cash_Tap() )
		{
			Store_Dlg store_dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<Store_Dlg>(G_ID.STORE_DLG,"");
			if(store_dlg != null)
			{
				store_dlg.Set_UserInfo(Store_Dlg.TB_INDEX.CASHINDEX);
			}
		}
	}

	/// <summary>
	/// With the warning flag set, a dedicated box gets only the unique and cost. Otherwise the
	/// generic box calls OnClickBuyOK or OnCancel with the job unique.
	/// </summary>
	private void OnClickJobBuy(UITextButton obj)
	{
		if(obj == null)
			return;

		// If the button data isn't an int, the cast throws; the error is logged and no box or
		// trigger follows.
		int jobID	= -1;
		try
		{
			// 해당 버튼 데이터를 구해서
			jobID	= (int)obj.data;
		}
		catch(Exception e)
		{
			TsLog.LogError(e);
			return;
		}

		MGMG_InfoTable jobInfo	= NrTSingleton<MGMGManager>.Instance.GetMGMGInfoTable(jobID);
		if(jobInfo == null)
			return;


		// MsgBox 세팅
		string titleText	= NrTSingleton<TableText>.Instance.GetTextByMessageBox("641");
		string descText		= string.Empty;
		// Buff/Time
		string jobNameText	= NrTSingleton<TableText>.Instance.GetTextByCharInfo(jobInfo.jobNameKey);
		string jobTimeText	= NrTSingleton<TableText>.Instance.GetTextByInterface("1913");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref jobTimeText, jobTimeText, "day", jobInfo.buffTime_Day);

		// 해당 직업의 판매상
		short[] sellerArray		= NrTSingleton<MGMGManager>.Instance.GetJobSellers(jobInfo.unique);
		// A job with no sellers logs an error and stops before any box opens.
		if(sellerArray == null || sellerArray.Length <= 0)
		{
			TsLog.LogError("OnClickJobBuy - need seller.");
			return;
		}

		// Only the first seller's name is shown, even when several sellers offer the job; its
		// value indexes TAB_TEXT_KEIES directly, as in SetJobListItem.
		string sellerName		= NrTSingleton<TableText>.Instance.GetTextByInterface(TAB_TEXT_KEIES[sellerArray[0]]);


		int jobCost			= NrTSingleton<MGMGManager>.Instance.GetJobCost(jobInfo.unique);
		int jobCostFS		= NrTSingleton<MGMGManager>.Instance.GetJobCostFirendship(jobInfo.unique);

		// 범용 (판매상이 모든 컨셉)
		if(sellerArray.Length == MGMG_InfoTable.SELLER_MAX_NUM || sellerArray[0] == 0)
		{
			// 모든 컨셉에서 판매, 해당 컨셉에 추가 연구비 소모
			descText		= NrTSingleton<TableText>.Instance.GetTextByMessageBox("645");
		}
		// 컨셉 하나
		else
		{
			// 컨셉 하나가 착 구매처리
			descText		= NrTSingleton<TableText>.Instance.GetTextByMessageBox("642");
		}

		// Both templates receive the same five parameters, so each fills whichever ones it
		// contains.
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref descText, descText,
														"jobname",		jobNameText,
														"jobtime",		jobTimeText,
														"costgold",		jobCost,
														"costfs",		jobCostFS,
														"seller",		sellerName);


		// 경고창 여부에 따라
		if(jobInfo.warning)
		{
			DLG_MsgBox_MGMG msgBoxForm	= MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_MGMG>(G_ID.DLG_MsgBox_MGMG, "");
			msgBoxForm.ShowJobBuy(jobInfo.unique, jobInfo.cost);
		}
		else
		{
			MsgBox_Dlg.SetMsg(titleText,
							descText,
							OnClickBuyOK,
							jobInfo.unique,
							OnCancel,
							jobInfo.unique);
		}

		// 트리거
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.MGMG_BUY_DLG, "BT_Purchase", jobInfo.unique);
	}


	/// <summary>
	/// 구매 패킷 송신
	/// </summary>
	/// <param name="obj"></param>
	private void OnClickBuyOK(object obj)
	{
		// The busy check comes before anything else, so repeated OK clicks after a send are
		// dropped without logging.
		if(isBusyToBuy)
			return;

		if(obj == null)
			return;

		int jobID	= 0;

		try
		{
			jobID				= (int)obj;
			
		}
		catch(Exception e)
		{
			TsLog.LogError(e);
			return;
		}



		GS_MGMG_BUY_JOB_REQ sendPacket	= new GS_MGMG_BUY_JOB_REQ();
		sendPacket.jobID				= jobID;
		// The seller kind is read at confirm time, so it follows the tab selected when OK is
		// pressed.
		sendPacket.sellerKind			= GetCurrentSeller();
		PROTOCOL.SendPacket.GetInstance().SendObject(ID.ePACKET_ID.GS_MGMG_BUY_JOB_REQ, sendPacket);
		// The flag is set only after the send call, so a cast failure above leaves it false and
		// buying can be retried.
		isBusyToBuy						= true;

		// 트리거
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.MSGBOX_DLG, "Button_ok", null);
	}

	private void OnCancel(object obj)
	{
		// Closes the generic box only if it is still open, then fires the cancel trigger either
		// way.
		MsgBox_Dlg msgBoxForm	= MonoBehaviour_Singleton<UIMgr>.Instance.Get<MsgBox_Dlg>(G_ID.MSGBOX_DLG, "");
		if(msgBoxForm != null)
			msgBoxForm.Close();

		// 트리거
		NrTSingleton<EventConditionHandler>.Instance.FormButtonClick.OnTrigger(G_ID.MSGBOX_DLG, "Button_cancel", null);
	}
	#endregion
}
