/*
 * Shows an enthrone building's three reward slots, each with up to five items, and lets the king
 * character pick one reward. InitializeComponent loads the layout, and SetComponent then creates
 * the per-slot RewardUI objects and binds their controls. SetBuildingKind maps mail reward indices
 * to slots and sends the reward and target requests. Callers then fill data through
 * InitEnthroneReward, AddEnthroneReward and SetEnthroneReward. A click runs through several guards
 * before it opens the selection dialog. Reward targets are kept in a static dictionary that all
 * instances share, so IsRewardGet works without an instance.
 */
using UnityEngine;

using Teldetec.Framework.Stage;
using Teldetec.Memory;

using UnityForms;

using PROTOCOL.GAME;
using PROTOCOL.GAME.ID;
using Protocol.Plugin.Define;
using System.Collections.Generic;

public class DLG_Enthrone_Reward : EzForm
{

	/// <summary>
	/// Number of reward slots, 0 to 2. The ui array and SetEnthroneReward's three calls match it,
	/// while AddEnthroneReward checks the literal 3.
	/// </summary>
	public const int REWARD_MAX = 3;


	/// <summary>
	/// Controls of one reward slot. Each array holds five item columns, matching the five-step loop
	/// in SetEnthroneRewardUI.
	/// </summary>
	public class RewardUI
	{
		public DrawTexture DT_BtnBG;
		public Button BT_Btn;
		public DrawTexture DT_LabelBG;
		public DrawTexture DT_CntBG;
		public DrawTexture[] DT_ItemSlot = new DrawTexture[5];
		public DrawTexture[] DT_Reward = new DrawTexture[5];
		public DrawTexture[] DT_ItemOpBG = new DrawTexture[5];
		public Label La_Cnt;
		public Label[] La_ItemOp = new Label[5];
		public Label[] La_Itemnum = new Label[5];
	}


	private Button BT_Close;
	private DrawTexture DT_GeneralImage01;
	private DrawTexture DT_GeneralImage02;
	private DrawTexture DT_GeneralImage03;


	long kingCharID;
	/// <summary>
	/// Entries stay null until SetComponent creates them, so any slot access before that throws a
	/// NullReferenceException.
	/// </summary>
	RewardUI[] ui = new RewardUI[REWARD_MAX];


	/// <summary>
	/// Maps a reward index to its slot index and is filled by SetBuildingKind. uiIdx returns -1 for
	/// an unknown index, which SubEnthroneRewardNum's range check treats as no slot to update.
	/// </summary>
	Dictionary<int, int> uiMap = new Dictionary<int, int>();
	public int uiIdx(int rewardIdx)
	{
		if (uiMap.ContainsKey(rewardIdx))
		{
			return uiMap[rewardIdx];
		}

		return -1;
	}


	/// <summary>
	/// SetBackGround must run after LoadFileAll because it looks up the DT_PubBG control that the
	/// layout creates.
	/// </summary>
	public override void InitializeComponent()
	{
		EzForm form = this;
		NrTSingleton<UIBaseFileManager>.Instance.LoadFileAll( eUIOsType.eType_All, ref form, "Enthrone/dlg_Enthrone_Reward_mobile", G_ID.ENTHRONE_REWARD_DLG, false );

		SetScreenCenter();

		ShowBlackBG();

		SetBackGround();
	}

	/// <summary>
	/// If the texture fails to load, the control keeps whatever texture it had and only a warning
	/// is logged.
	/// </summary>
	private void SetBackGround()
	{
		string m_strPatch = "Texture/Territory/";

		Texture2D tex_first = ResourceCache.LoadFromResources( m_strPatch + "territory_general_bg") as Texture2D;

		DrawTexture bgFirst = GetControl( "DT_PubBG") as DrawTexture;

		if(tex_first != null)
		{
			bgFirst.SetTexture(tex_first);
		}
		else
		{
			Debug.LogWarning( "Texture/Territory/territory_general_bg.png load fail~~!!!" );
		}
	}



	/// <summary>
	/// Static, so it is shared by every instance and outlives the dialog. Only InitRewardTarget
	/// clears it.
	/// </summary>
	private static Dictionary<long, ENTHRONE_REWARD_TARGET> rewardTargetDic = new Dictionary<long, ENTHRONE_REWARD_TARGET>();


	/// <summary>
	/// Binds controls by name from the slot number and the column, both one-based and two digits,
	/// e.g. ui[1].DT_Reward[2] gets "DT_Reward02_03". All three buttons share OnClickReward, which
	/// tells them apart by the button data that AddEnthroneReward sets.
	/// </summary>
	public override void SetComponent()
	{
		TsLog.Log( "Dlg_Enthrone_Reward SetComponent" );

		// 컨트롤 생성
		for (int i = 0; i < REWARD_MAX; i++)
		{
			ui[i] = new RewardUI();
		}

		BT_Close = GetControl("BT_Close") as Button;
		BT_Close.Click = OnClickClose;


		// 리워드 컨트롤 조정 및 컨트롤 생성
		// 버튼 배경
		ui[0].DT_BtnBG = GetControl("DT_BtnBG01") as DrawTexture;
		ui[1].DT_BtnBG = GetControl("DT_BtnBG02") as DrawTexture;
		ui[2].DT_BtnBG = GetControl("DT_BtnBG03") as DrawTexture;

		ui[0].BT_Btn = GetControl("BT_Btn01") as Button;
		ui[0].BT_Btn.Click = OnClickReward;			//< 버튼

		ui[1].BT_Btn = GetControl("BT_Btn02") as Button;
		ui[1].BT_Btn.Click = OnClickReward;			//< 버튼

		ui[2].BT_Btn = GetControl("BT_Btn03") as Button;
		ui[2].BT_Btn.Click = OnClickReward;			//< 버튼

		// 분수 텍스트 배경
		ui[0].DT_LabelBG = GetControl("DT_LabelBG01") as DrawTexture;
		ui[1].DT_LabelBG = GetControl("DT_LabelBG02") as DrawTexture;
		ui[2].DT_LabelBG = GetControl("DT_LabelBG03") as DrawTexture;
		
		ui[0].DT_CntBG = GetControl("DT_Cnt01BG") as DrawTexture;
		ui[1].DT_CntBG = GetControl("DT_Cnt02BG") as DrawTexture;
		ui[2].DT_CntBG = GetControl("DT_Cnt03BG") as DrawTexture;

		ui[0].La_Cnt = GetControl("La_Cnt01") as Label;
		ui[1].La_Cnt = GetControl("La_Cnt02") as Label;
		ui[2].La_Cnt = GetControl("La_Cnt03") as Label;

		// 아이템 슬롯
		ui[0].DT_ItemSlot[0] = GetControl("DT_ItemSlot01_01") as DrawTexture;
		ui[0].DT_ItemSlot[1] = GetControl("DT_ItemSlot01_02") as DrawTexture;
		ui[0].DT_ItemSlot[2] = GetControl("DT_ItemSlot01_03") as DrawTexture;
		ui[0].DT_ItemSlot[3] = GetControl("DT_ItemSlot01_04") as DrawTexture;
		ui[0].DT_ItemSlot[4] = GetControl("DT_ItemSlot01_05") as DrawTexture;
		ui[0].DT_Reward[0] = GetControl("DT_Reward01_01") as DrawTexture;
		ui[0].DT_Reward[1] = GetControl("DT_Reward01_02") as DrawTexture;
		ui[0].DT_Reward[2] = GetControl("DT_Reward01_03") as DrawTexture;
		ui[0].DT_Reward[3] = GetControl("DT_Reward01_04") as DrawTexture;
		ui[0].DT_Reward[4] = GetControl("DT_Reward01_05") as DrawTexture;
		ui[0].DT_ItemOpBG[0] = GetControl("DT_ItemOpBG01_01") as DrawTexture;
		ui[0].DT_ItemOpBG[1] = GetControl("DT_ItemOpBG01_02") as DrawTexture;
		ui[0].DT_ItemOpBG[2] = GetControl("DT_ItemOpBG01_03") as DrawTexture;
		ui[0].DT_ItemOpBG[3] = GetControl("DT_ItemOpBG01_04") as DrawTexture;
		ui[0].DT_ItemOpBG[4] = GetControl("DT_ItemOpBG01_05") as DrawTexture;
		ui[0].La_ItemOp[0] = GetControl("La_ItemOp01_01") as Label;
		ui[0].La_ItemOp[1] = GetControl("La_ItemOp01_02") as Label;
		ui[0].La_ItemOp[2] = GetControl("La_ItemOp01_03") as Label;
		ui[0].La_ItemOp[3] = GetControl("La_ItemOp01_04") as Label;
		ui[0].La_ItemOp[4] = GetControl("La_ItemOp01_05") as Label;
		ui[0].La_Itemnum[0] = GetControl("La_Itemnum01_01") as Label;
		ui[0].La_Itemnum[1] = GetControl("La_Itemnum01_02") as Label;
		ui[0].La_Itemnum[2] = GetControl("La_Itemnum01_03") as Label;
		ui[0].La_Itemnum[3] = GetControl("La_Itemnum01_04") as Label;
		ui[0].La_Itemnum[4] = GetControl("La_Itemnum01_05") as Label;

		ui[1].DT_ItemSlot[0] = GetControl("DT_ItemSlot02_01") as DrawTexture;
		ui[1].DT_ItemSlot[1] = GetControl("DT_ItemSlot02_02") as DrawTexture;
		ui[1].DT_ItemSlot[2] = GetControl("DT_ItemSlot02_03") as DrawTexture;
		ui[1].DT_ItemSlot[3] = GetControl("DT_ItemSlot02_04") as DrawTexture;
		ui[1].DT_ItemSlot[4] = GetControl("DT_ItemSlot02_05") as DrawTexture;
		ui[1].DT_Reward[0] = GetControl("DT_Reward02_01") as DrawTexture;
		ui[1].DT_Reward[1] = GetControl("DT_Reward02_02") as DrawTexture;
		ui[1].DT_Reward[2] = GetControl("DT_Reward02_03") as DrawTexture;
		ui[1].DT_Reward[3] = GetControl("DT_Reward02_04") as DrawTexture;
		ui[1].DT_Reward[4] = GetControl("DT_Reward02_05") as DrawTexture;
		ui[1].DT_ItemOpBG[0] = GetControl("DT_ItemOpBG02_01") as DrawTexture;
		ui[1].DT_ItemOpBG[1] = GetControl("DT_ItemOpBG02_02") as DrawTexture;
		ui[1].DT_ItemOpBG[2] = GetControl("DT_ItemOpBG02_03") as DrawTexture;
		ui[1].DT_ItemOpBG[3] = GetControl("DT_ItemOpBG02_04") as DrawTexture;
		ui[1].DT_ItemOpBG[4] = GetControl("DT_ItemOpBG02_05") as DrawTexture;
		ui[1].La_ItemOp[0] = GetControl("La_ItemOp02_01") as Label;
		ui[1].La_ItemOp[1] = GetControl("La_ItemOp02_02") as Label;
		ui[1].La_ItemOp[2] = GetControl("La_ItemOp02_03") as Label;
		ui[1].La_ItemOp[3] = GetControl("La_ItemOp02_04") as Label;
		ui[1].La_ItemOp[4] = GetControl("La_ItemOp02_05") as Label;
		ui[1].La_Itemnum[0] = GetControl("La_Itemnum02_01") as Label;
		ui[1].La_Itemnum[1] = GetControl("La_Itemnum02_02") as Label;
		ui[1].La_Itemnum[2] = GetControl("La_Itemnum02_03") as Label;
		ui[1].La_Itemnum[3] = GetControl("La_Itemnum02_04") as Label;
		ui[1].La_Itemnum[4] = GetControl("La_Itemnum02_05") as Label;

		ui[2].DT_ItemSlot[0] = GetControl("DT_ItemSlot03_01") as DrawTexture;
		ui[2].DT_ItemSlot[1] = GetControl("DT_ItemSlot03_02") as DrawTexture;
		ui[2].DT_ItemSlot[2] = GetControl("DT_ItemSlot03_03") as DrawTexture;
		ui[2].DT_ItemSlot[3] = GetControl("DT_ItemSlot03_04") as DrawTexture;
		ui[2].DT_ItemSlot[4] = GetControl("DT_ItemSlot03_05") as DrawTexture;
		ui[2].DT_Reward[0] = GetControl("DT_Reward03_01") as DrawTexture;
		ui[2].DT_Reward[1] = GetControl("DT_Reward03_02") as DrawTexture;
		ui[2].DT_Reward[2] = GetControl("DT_Reward03_03") as DrawTexture;
		ui[2].DT_Reward[3] = GetControl("DT_Reward03_04") as DrawTexture;
		ui[2].DT_Reward[4] = GetControl("DT_Reward03_05") as DrawTexture;
		ui[2].DT_ItemOpBG[0] = GetControl("DT_ItemOpBG03_01") as DrawTexture;
		ui[2].DT_ItemOpBG[1] = GetControl("DT_ItemOpBG03_02") as DrawTexture;
		ui[2].DT_ItemOpBG[2] = GetControl("DT_ItemOpBG03_03") as DrawTexture;
		ui[2].DT_ItemOpBG[3] = GetControl("DT_ItemOpBG03_04") as DrawTexture;
		ui[2].DT_ItemOpBG[4] = GetControl("DT_ItemOpBG03_05") as DrawTexture;
		ui[2].La_ItemOp[0] = GetControl("La_ItemOp03_01") as Label;
		ui[2].La_ItemOp[1] = GetControl("La_ItemOp03_02") as Label;
		ui[2].La_ItemOp[2] = GetControl("La_ItemOp03_03") as Label;
		ui[2].La_ItemOp[3] = GetControl("La_ItemOp03_04") as Label;
		ui[2].La_ItemOp[4] = GetControl("La_ItemOp03_05") as Label;
		ui[2].La_Itemnum[0] = GetControl("La_Itemnum03_01") as Label;
		ui[2].La_Itemnum[1] = GetControl("La_Itemnum03_02") as Label;
		ui[2].La_Itemnum[2] = GetControl("La_Itemnum03_03") as Label;
		ui[2].La_Itemnum[3] = GetControl("La_Itemnum03_04") as Label;
		ui[2].La_Itemnum[4] = GetControl("La_Itemnum03_05") as Label;

		// 버튼 이펙트 제거
		ui[0].BT_Btn.EffectAni = false;
		ui[1].BT_Btn.EffectAni = false;
		ui[2].BT_Btn.EffectAni = false;

		// 초상화.
		DT_GeneralImage01 = GetControl("DT_GeneralImage01") as DrawTexture;
		DT_GeneralImage02 = GetControl("DT_GeneralImage02") as DrawTexture;
		DT_GeneralImage03 = GetControl("DT_GeneralImage03") as DrawTexture;
		
		// These IDs are fixed, so the three portraits do not depend on the building kind or the
		// reward data.
		int designationID01 = 255;
		int designationID02 = 254;
		int designationID03 = 84;

		DT_GeneralImage01.SetTexture( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large(designationID01));
		DT_GeneralImage02.SetTexture( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large(designationID02));
		DT_GeneralImage03.SetTexture( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait_Large(designationID03));
	}


	private void OnClickClose( IUIObject obj )
    {
		Close();

		TsLog.Log("OnClickClose");
	}



	#region Over write Method
	
	public override void OnLoad()
	{
		base.OnLoad();
	}

	#endregion


	/// <summary>
	/// Stays 1 until SetBuildingKind runs. OnClickReward passes it on to the selection dialog.
	/// </summary>
	int buildingKind = 1;


	/// <summary>
	/// Maps the first three mailReward entries of the castle data to slots 0 to 2, e.g. {101, 102,
	/// 103} gives uiMap[102] = 1. If two entries are equal, the later slot wins. It then sends the
	/// reward and reward-target requests and shows the loading spinner.
	/// </summary>
	public void SetBuildingKind(int buildingKind)
	{
		this.buildingKind = buildingKind;

		NrDataEnthroneCastleInfo data = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
		uiMap[data.mailReward[0]] = 0;
		uiMap[data.mailReward[1]] = 1;
		uiMap[data.mailReward[2]] = 2;

		// 보상 관련 데이터를 받아 오기 위해
		GS_ENTHRONE_REWARD_GET_REQ sendPacket = new GS_ENTHRONE_REWARD_GET_REQ();
		sendPacket.buildingKind = buildingKind;		// 왕관 시스템 건물(왕성 + 시전 + .... ), 중립 시전의 요청은 홀수 이상 숫자 설정. 
		PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.ENTHRONE_REWARD_GET_REQ, sendPacket );


		// 보상 타겟 데이터를 받아 오기 위해
		GS_ENTHRONE_REWARD_TARGET_GET_REQ sendPacketTarget = new GS_ENTHRONE_REWARD_TARGET_GET_REQ();
		sendPacketTarget.buildingKind = buildingKind;		// 왕관 시스템 건물(왕성 + 시전), 중립 시전의 요청은 홀수 이상 숫자 설정.
		PROTOCOL.SendPacket.GetInstance().SendObject( ePACKET_ID.ENTHRONE_REWARD_TARGET_GET_REQ, sendPacketTarget );


		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	/// <summary>
	/// Reward info keyed by rewardIdx. AddEnthroneReward fills it and InitEnthroneReward empties
	/// it.
	/// </summary>
	Dictionary<int, ENTHRONE_REWARD> rewardDic = new Dictionary<int, ENTHRONE_REWARD>();

	/// <summary>
	/// Stores the king ID that OnClickReward compares against. It clears rewards but leaves the
	/// button data and uiMap as they were.
	/// </summary>
	public void InitEnthroneReward(long kingCharID)
	{
		this.kingCharID = kingCharID;

		rewardDic.Clear();
	}


	/// <summary>
	/// Inserts or replaces by rewardIdx. The slot check comes after storing, so an out-of-range
	/// slotNum still records the reward but binds no button. The button data is a boxed int, which
	/// later (int) casts unbox.
	/// </summary>
	public void AddEnthroneReward(ENTHRONE_REWARD info, int slotNum)
	{
		if (rewardDic.ContainsKey(info.rewardIdx))
		{
			rewardDic[info.rewardIdx] = info;
		}
		else
		{
			rewardDic.Add(info.rewardIdx, info);
		}

		if (slotNum < 0 || slotNum >= 3)
		{
			return;
		}
		
		ui[slotNum].BT_Btn.data = info.rewardIdx;
	}


	/// <summary>
	/// Counts one more claim and refreshes that slot's label. E.g. rewardMax 3 with rewardNum going
	/// from 1 to 2 leaves 1, formatted as num1 = 1, num2 = 3. An unknown rewardIdx changes nothing.
	/// The slot is found through uiMap, not through the button data.
	/// </summary>
	public void SubEnthroneRewardNum(int rewardIdx)
	{
		if (rewardDic.ContainsKey(rewardIdx))
		{
			rewardDic[rewardIdx].rewardNum++;
			int rewardMAX = rewardDic[rewardIdx].rewardMax;
			int rewardRetryNum = rewardMAX - rewardDic[rewardIdx].rewardNum;

			string buf = NrTSingleton<TableText>.Instance.GetTextByInterface("4574");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buf, buf, "num1", rewardRetryNum, "num2", rewardMAX);

			int idx = uiIdx(rewardIdx);
			if (idx >= 0 && idx < ui.Length)
			{
				ui[idx].La_Cnt.Text = buf;
			}
		}
	}


	/// <summary>
	/// Run after AddEnthroneReward has bound the buttons. Slots whose button has no data are
	/// skipped.
	/// </summary>
	public void SetEnthroneReward()
	{
		// 보상 UI
		SetEnthroneRewardUI(0);
		SetEnthroneRewardUI(1);
		SetEnthroneRewardUI(2);
	}


	/// <summary>
	/// Finds the mail detail through NrTableEnthroneConstant using rewardIdx and column 0. If the
	/// reward or its mail detail is missing, the slot is left unchanged. Otherwise it writes the
	/// remaining/max label and fills the icon, option text and count for all five item columns.
	/// </summary>
	public void SetEnthroneRewardUI(int slotNum)
	{
		if (ui[slotNum].BT_Btn.data == null)
		{
			return;
		}


		// Requires the data to be a boxed int, as AddEnthroneReward stores it; any other type
		// throws here.
		int rewardIdx = (int)ui[slotNum].BT_Btn.data;

		
		string buf = string.Empty;

		if (rewardDic.ContainsKey(rewardIdx))
		{
			int rewardMAX = rewardDic[rewardIdx].rewardMax;
			int rewardRetryNum = rewardMAX - rewardDic[rewardIdx].rewardNum;

			int mailDetailID = NrTSingleton<NrTableEnthroneConstant>.Instance.GetValue(rewardIdx, 0);
			NrDataMailDetail mailDetailData = NrTSingleton<NrTableMailDetail>.Instance.GetData(mailDetailID);
			if (mailDetailData != null)
			{
				buf = NrTSingleton<TableText>.Instance.GetTextByInterface("4574");
				NrTSingleton<CTextParser>.Instance.ReplaceParam(ref buf, buf, "num1", rewardRetryNum, "num2", rewardMAX);

				ui[slotNum].La_Cnt.Text = buf;

				for (int i = 0; i < 5; i++)
				{
					long itemKind = mailDetailData.itemKind[i];

					// The icon source is chosen in order: function value 27 uses the recruit
					// texture, nation-general items show the small portrait of their unique
					// character kind, and all other items use the plain item texture.
					if (Item_Total_Manager.Get_Instance().Get_Function(itemKind) == 27)
					{
						// 용병모집서는 따로 textrue를 읽어서 처리
						ui[slotNum].DT_Reward[i].SetTexture( Item_Total_Manager.Get_Instance().Get_ItemRecruit_Texture(itemKind) );
					}
					else if (Plugin_Item.Get_Item_Area(itemKind) == Plugin_Item.E_ITEM_AREA.NATION_GENERAL)
					{
						long charKind = Item_Total_Manager.Get_Instance().Get_Complete_Unique(itemKind);
						ui[slotNum].DT_Reward[i].SetTexture( NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait((int)charKind, eCHAR_IMG_TYPE.SMALL) );
					}
					else
					{
						ui[slotNum].DT_Reward[i].SetTexture( Item_Total_Manager.Get_Instance().Get_Item_Texture(itemKind) );
					}

					// buf is reused here for the supply item name. The option background is shown
					// only when that name is non-empty.
					buf = Item_Total_Manager.Get_Instance().GetSupplyItemNameByKind(itemKind);
					bool visibleOp = (string.IsNullOrEmpty(buf)) ? false : true;
					ui[slotNum].DT_ItemOpBG[i].Visible = visibleOp;
					ui[slotNum].La_ItemOp[i].Text = buf;

					// Uses the same column index as itemKind, so the itemKind and itemNum arrays
					// must line up per column.
					ui[slotNum].La_Itemnum[i].Text = Plugin_Common.Number_Format( mailDetailData.itemNum[i] );
				}
			}
		}
	}


	/**
	 * 보상주관
	 * @param obj
	 */
	private void OnClickReward( IUIObject obj )
	{
		// The guards run in order: no button data, content limit, not the king, unknown reward.
		// Each returns silently except the final exhausted case, which shows a message instead.
		if (obj.Data == null)
		{
			return;
		}


		int rewardIdx = (int)obj.Data;
		TsLog.Log("OnClickReward " + rewardIdx);
		
		if( false == NrTSingleton<ContentLimitManager>.Instance.CanUseContent( ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_ENTHRONE_REWARD ) ) 
		{
			return;
		}
		
		// Only the character whose ID equals kingCharID from InitEnthroneReward may choose. If
		// InitEnthroneReward was never called, kingCharID is 0.
		if (kingCharID != NrTSingleton<NrCharacterManager>.Instance.GetCharID())
		{
			return;
		}

		if (rewardDic.ContainsKey(rewardIdx))
		{
			int rewardMAX = rewardDic[rewardIdx].rewardMax;
			int rewardRetryNum = rewardMAX - rewardDic[rewardIdx].rewardNum;

			// E.g. rewardMax 2 and rewardNum 2 give 0, so the notify message is shown instead of
			// the dialog.
			if( rewardRetryNum > 0 )
			{
				DLG_Select_SearchType dignity_Select_Dlg = ( NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm( G_ID.DIGNITY_SELECT_DLG ) as DLG_Select_SearchType );
		
				if( dignity_Select_Dlg != null )
				{
					dignity_Select_Dlg.OpenAnimation( EzForm.eAnimation.Small2Large );
		
					dignity_Select_Dlg.SetRewardIDX(rewardIdx);
					dignity_Select_Dlg.SetBuildingKind(buildingKind);
				}
			}
			else
			{
				string buf = NrTSingleton<TableText>.Instance.GetTextByNotify("250");     //< 더이상 선택할 수 없습니다.

				Main_UI_SystemMessage.ADDMessage(buf, SYSTEM_MESSAGE_TYPE.INFO_1);
			}
		}		
	}



	#region 보상 타겟 매니져 처리


	/// <summary>
	/// Empties the static dictionary, which changes IsRewardGet for every caller.
	/// </summary>
	public void InitRewardTarget()
	{
		rewardTargetDic.Clear();
	}


	/// <summary>
	/// Keyed by charID, so a later entry for the same character replaces the earlier one.
	/// </summary>
	public void AddRewardTarget( ENTHRONE_REWARD_TARGET info )
	{
		if (rewardTargetDic.ContainsKey(info.charID))
		{
			rewardTargetDic[info.charID] = info;
		}
		else
		{
			rewardTargetDic.Add(info.charID, info);
		}
	}


	/// <summary>
	/// True for any character with an entry, whatever that entry contains.
	/// </summary>
	public static bool IsRewardGet(long charID)
	{
		if (rewardTargetDic.ContainsKey(charID))
		{
			return true;
		}

		return false;
	}


	#endregion


	/// <summary>
	/// Same remaining-count rule as OnClickReward, but rewardIdx must already be in rewardDic: the
	/// indexer throws KeyNotFoundException for an unknown index.
	/// </summary>
	public bool IsRewardEnough(int rewardIdx)
	{
		int rewardMAX = rewardDic[rewardIdx].rewardMax;
		int rewardRetryNum = rewardMAX - rewardDic[rewardIdx].rewardNum;

		if (rewardRetryNum > 0)
		{
			return true;
		}

		return false;
	}
}
