/*
 * Shows the guild's open assist requests in a scroll list, where the player can give to a request
 * or cancel a gift. Each row shows the requester's portrait and name, the building's image, name
 * and level digits, and up to four requested resources. _assistCtrlIdx maps each request's
 * i64InfoID to its position in the list data. Call InitAssistNlb first, then AddAssistNlb for each
 * request, then SetAssistNlb to lay out the list and show the count. After that, UpdateAssistNlb
 * adds, removes or refreshes single rows and keeps the map in step. The row button opens
 * DLG_Guild_Assist_Give or a cancel message box, depending on whether NewGuildAssistManager holds
 * the player's own entry for that request.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using PROTOCOL;

public class DLG_Guild_Assist_Info : Form
{
	private string DT_UserIMG = "DT_UserIMG"; //머리 이미지
	private string DT_BDIMG = "DT_BDIMG"; //건물 이미지
	private string La_UserName = "La_UserName"; //유저 이름
	private string La_BuildName = "La_BuildName"; //건물 이름
	private string BT_Assist = "BT_Assist"; //도움주기
	private string BT_ViewMember = "BT_ViewMember"; //도움 리스트


	private string DT_LvPanel = "DT_LvPanel"; //레벨 Panel
	private string DT_LvC = "DT_LvC"; //레벨 visible
	private string DT_LvL = "DT_LvL"; //10레벨 시
	private string DT_LvR = "DT_LvR"; //10레벨 시


	private UITextButton							_BT_Close;

	//도움줄수 있는 리스트와 도움줄수없는 리스트를 나누는 탭
	private UITabBar								_TB_ToolBar1;
	//도움줄수있는 리스트
	private BindScrollView							_NLB_AssistList;
	private UIBox									_DT_ACIcn_0;				// 도움횟수 아이콘
	private UILabel									_La_AssistCount;			// 도움횟수
	private UILabel									_La_ListEmpty;				// 조건에 해당하는 목록이 없음
	private System.Text.StringBuilder				_sbTemp = new System.Text.StringBuilder();

	/// <summary>
	/// Item unique IDs of the four resources. Index i matches slot i of i32LeakResource and
	/// ui8IsReq in each request.
	/// </summary>
	private int[]									_i32LeakResourceUnique = new int[4];
	/// <summary>
	/// Maps a request's i64InfoID to its index in _NLB_AssistList.loopManager.itemDatas.
	/// UpdateAssistNlb relies on it to find, refresh and remove rows.
	/// </summary>
	private Dictionary<long, int>					_assistCtrlIdx = new Dictionary<long, int>();
	/// <summary>
	/// Position given to the next added request. AddAssistNlb and UpdateAssistNlb keep it equal to
	/// the number of entries in _assistCtrlIdx.
	/// </summary>
	private int										_i32CtrlIdx = 0;
	

	#region Init
	public override void OnInitComponent()
	{
		//닫기
		_BT_Close = GetControl<UITextButton>("BT_Close");
		
		_BT_Close.Click = (obj) =>
		{
			Close();
		};

		_TB_ToolBar1 = GetControl<UITabBar>("TB_ToolBar1");
		// Only the first tab is set up here.
		_TB_ToolBar1.GetTabInfo(0).tabName = NrTSingleton<TableText>.Instance.GetTextByInterface("2144"); // 건축 재료
		_TB_ToolBar1.GetTabInfo(0).callback = OnClickToolbar;

		_NLB_AssistList = GetControl<BindScrollView>("NLB_AssistList");
		_NLB_AssistList.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
		// SetScrollItem fills each row when the list binds a request to it.
		_NLB_AssistList.OnChange += SetScrollItem;

		_DT_ACIcn_0 = GetControl<UIBox>("DT_ACIcn_0");
		_La_AssistCount = GetControl<UILabel>("La_AssistCount");
		_La_ListEmpty = GetControl<UILabel>("La_ListEmpty");

		_i32LeakResourceUnique[0] = 600001;
		_i32LeakResourceUnique[1] = 600011;
		_i32LeakResourceUnique[2] = 600021;
		_i32LeakResourceUnique[3] = 600031;
	}

	public override void OnInitData()
	{
		
	}

	#endregion

	public override void OnShow()
	{
		_NLB_AssistList.depth = container.depth;
	}

	public override void OnHide() { }
	public override void OnEnter() { }
	public override void OnClose() { }

	public override void OnRefresh()
	{
	}

	// 길드 자원 도움 요청 정보 탭
	private void OnClickToolbar(uint _idx)
	{
	}


	// 직접 빌드업 - 도움줄 수 있는 리스트
	private void SetScrollItem(LoopBaseItem _item, object _data)
	{
		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO _assist = (Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO)_data;
		
		if (_assist == null)
		{
			return;
		}
		
		// 유저 초상화 이미지
		_item.Get<UITexture>(DT_UserIMG).mainTexture = NrTSingleton<NrCharKindInfoManager>.Instance.Get_Portrait(_assist.i32GoonzuPortrait, eCHAR_IMG_TYPE.IMG_85);
		// 유저명
		_item.Get<UILabel>(La_UserName).text = TKString.NEWString(_assist.CharName);

		// 건물 이미지
		_item.Get<UITexture>(DT_BDIMG).mainTexture = Building_BundleDownload(_assist.i32BuildingUnique, _assist.i32BuildingLevel);
		// 건물명
		_item.Get<UILabel>(La_BuildName).text = Territory_Total_Manager.Get_Instance().Get_Building_Kind_Name(_assist.i32BuildingUnique);
		
		// 건물 레벨 패널
		SetBuildingLevelPanel(ref _item, _assist.i32BuildingLevel);

		// 도움 정보가 길드원 정보 중에 있으면 도움 취소버튼으로 출력
		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO myInfo = NrTSingleton<NewGuildAssistManager>.Instance.GetMyInfo(_assist.i64InfoID);

		// The button keeps only the request ID. Both click handlers cast it back to long and look
		// the request up again in NewGuildAssistManager.
		UITextButton btAssist = _item.Get<UITextButton>(BT_Assist);
		btAssist.data = _assist.i64InfoID;
		// The label and the handler are switched together, so a rebound row never keeps the
		// handler of the other state.
		if (null != myInfo)
		{
			// 도움 취소
			btAssist.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("2847"), 0);
			btAssist.Click = OnClickAssistCancel;
		}
		else
		{
			// 도움주기
			btAssist.Init_Label(NrTSingleton<TableText>.Instance.GetTextByInterface("2144"), 0);
			btAssist.Click = OnClickAssist;
		}

		// 도움주기꺼주기
		UITextButton btViewMem = _item.Get<UITextButton>(BT_ViewMember);
		btViewMem.gameObject.SetActive(false);

		// 자원 셋팅
		for (int i = 0; i < 4; ++i)
		{
			// 요청되는 자원 아이콘
			UITexture leakResourceTexture = _item.Get<UITexture>("DT_NeedResource" + i);
			// 요청되는 자원 수량
			UILabel leakResourceLabel = _item.Get<UILabel>("La_NeedResource" + i);

			// A positive amount shows the icon and the formatted amount. A zero amount with
			// ui8IsReq 1 shows the icon and table text in the NGUI colour tag [99cc00]. Otherwise
			// both are hidden. Example: amounts {100,0,0,0} with IsReq {1,1,0,0} show "100" in
			// slot 0, the icon and coloured text in slot 1, and hide slots 2 and 3.
			if (0 < _assist.i32LeakResource[i])
			{
				leakResourceTexture.gameObject.SetActive(true);
				leakResourceLabel.gameObject.SetActive(true);
				leakResourceTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D((long)_i32LeakResourceUnique[i]);
				leakResourceLabel.text = Plugin_Common.Decimal_Number_Format((long)_assist.i32LeakResource[i]);
			}
			else
			{
				_sbTemp.Length = 0;
				_sbTemp.AppendFormat("DT_NeedResource{0}", i);
				if (1 == _assist.ui8IsReq[i])
				{
					leakResourceTexture.gameObject.SetActive(true);
					leakResourceTexture.mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D((long)_i32LeakResourceUnique[i]);
				}
				else
				{
					leakResourceTexture.gameObject.SetActive(false);
				}

				_sbTemp.Length = 0;
				_sbTemp.AppendFormat("La_NeedResource{0}", i);
				if (1 == _assist.ui8IsReq[i])
				{
					leakResourceLabel.gameObject.SetActive(true);
					leakResourceLabel.text = string.Format("[99cc00]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("2849"));
				}
				else
				{
					leakResourceLabel.gameObject.SetActive(false);
				}
			}
		}
	}

	// ---------------------------------------------------------------------------
	// <summary>
	// 도움 줄 수 있는 리스트 초기화
	// </summary>
	// ---------------------------------------------------------------------------
	public void InitAssistNlb()
	{
		// Empties the list and the map and resets the counter. This must come before a fresh
		// series of AddAssistNlb calls, because Dictionary.Add throws on an i64InfoID that is
		// already present.
		_NLB_AssistList.Clear();
		_assistCtrlIdx.Clear();
		_i32CtrlIdx = 0;
	}

	public void AddAssistNlb(Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO data)
	{
		// Appends the request as the last row and records the counter as its position, so
		// positions run 0, 1, 2 in the order requests are added. It does not re-lay out the list;
		// call SetAssistNlb afterwards.
		_NLB_AssistList.AddItem(data);
		_assistCtrlIdx.Add(data.i64InfoID, _i32CtrlIdx);
		++_i32CtrlIdx;
	}

	// ---------------------------------------------------------------------------
	// <summary>
	// 도움 줄 수 있는 리스트 갱신
	// </summary>
	// ---------------------------------------------------------------------------
	public void UpdateAssistNlb(Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO data)
	{
		// Applies one server update. A request counts as empty when all four amounts are 0 or
		// less, or when it is marked deleted. An unknown empty request is ignored, and an unknown
		// non-empty one is appended and the list re-laid out.
		if (false == _assistCtrlIdx.ContainsKey(data.i64InfoID))
		{
			// 신규 도움 요청
			if ((0 >= data.i32LeakResource[0]
				&& 0 >= data.i32LeakResource[1]
				&& 0 >= data.i32LeakResource[2]
				&& 0 >= data.i32LeakResource[3])
				|| 1 == data.ui8IsDelete)
			{
				return;
			}
			AddAssistNlb(data);
			SetAssistNlb();
			return;
		}

		// For a known request, the stored position picks both the data entry to remove and the row
		// script to refresh.
		int i32ServerIdx = _assistCtrlIdx[data.i64InfoID];
		// 도움요청 삭제
		if ((0 >= data.i32LeakResource[0]
			&& 0 >= data.i32LeakResource[1]
			&& 0 >= data.i32LeakResource[2]
			&& 0 >= data.i32LeakResource[3])
			|| 1 == data.ui8IsDelete)
		{
			_NLB_AssistList.loopManager.itemDatas.RemoveAt(i32ServerIdx);
			_assistCtrlIdx.Remove(data.i64InfoID);
			SetAssistNlb();
			// 삭제된 만큼 인덱스 갱신
			foreach (long key in new List<long>(_assistCtrlIdx.Keys))
			{
				if (i32ServerIdx <= _assistCtrlIdx[key])
				{
					_assistCtrlIdx[key] = _assistCtrlIdx[key] - 1;
				}
			}
			--_i32CtrlIdx;
		}
		// 도움요청 목록 누락 보충
		else
		{
			// A still-open request is refreshed in place on its row script with the same slot
			// rules as SetScrollItem, without rebinding the row.
			LoopBaseItem item = _NLB_AssistList.loopManager.itemScripts[i32ServerIdx];
			if (null == item)
			{
				return;
			}

			UITexture leakTexture = null;
			UILabel leakLabel = null;
			string str = string.Empty;
			for (int i = 0; i < 4; ++i)
			{
				if (0 < data.i32LeakResource[i])
				{
					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("DT_NeedResource{0}", i);
					leakTexture = item.Get<UITexture>("DT_NeedResource" + i);
					if (null != leakTexture)
					{
						leakTexture.gameObject.SetActive(true);
					}
					
					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("La_NeedResource{0}", i);
					leakLabel = item.Get<UILabel>("La_NeedResource" + i);
					if (null != leakLabel)
					{
						leakLabel.gameObject.SetActive(true);
						leakLabel.text = Plugin_Common.Decimal_Number_Format((long)data.i32LeakResource[i]);
					}
				}
				else
				{
					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("DT_NeedResource{0}", i);
					leakTexture = item.Get<UITexture>("DT_NeedResource" + i);
					if (null != leakTexture)
					{
						if(1 == data.ui8IsReq[i])
						{
							leakTexture.gameObject.SetActive(true);
						}
						else
						{
							leakTexture.gameObject.SetActive(false);
						}
					}
					
					_sbTemp.Length = 0;
					_sbTemp.AppendFormat("La_NeedResource{0}", i);
					leakLabel = item.Get<UILabel>("La_NeedResource" + i);
					if (null != leakLabel)
					{
						if(1 == data.ui8IsReq[i])
						{
							leakLabel.gameObject.SetActive(true);
							str = string.Format("[#99cc00]{0}", NrTSingleton<TableText>.Instance.GetTextByInterface("2849"));
							leakLabel.text = str;
						}
						else
						{
							leakLabel.gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	// ---------------------------------------------------------------------------
	/// <summary>
	/// 도움 목록 및 도움 개수 출력
	/// </summary>
	// ---------------------------------------------------------------------------
	public void SetAssistNlb()
	{
		// Re-lays out the list, switches between the empty and body layers, and shows the request
		// count with "N0" grouping, e.g. 1234 as 1,234 in the current culture.
		_NLB_AssistList.Repostiion();
		SetListEmpty();
		_La_AssistCount.text = _assistCtrlIdx.Count.ToString("N0");
	}


	// ---------------------------------------------------------------------------
	// <summary>
	// 조건에 해당하는 항목이 없음 출력
	// </summary>
	// ---------------------------------------------------------------------------
	private void SetListEmpty()
	{
		// With no requests, the empty label and the empty layer are shown and the list body
		// hidden. Otherwise the layers are swapped back.
		if (0 >= _assistCtrlIdx.Count)
		{
			_La_ListEmpty.gameObject.SetActive(true);

			//활성화 계층 전환
			SetShowLayer((int)ETribeDlgShowLayer.LAYER_LIST_EMPTY, true);
			SetShowLayer((int)ETribeDlgShowLayer.LAYER_LIST_BODY, false);
		}
		else
		{
			//활성화 계층 전환
			SetShowLayer((int)ETribeDlgShowLayer.LAYER_LIST_EMPTY, false);
			SetShowLayer((int)ETribeDlgShowLayer.LAYER_LIST_BODY, true);
		}
	}


	// ---------------------------------------------------------------------------
	// <summary>
	// 건물 레벨 패널 설정
	// </summary>
	// ---------------------------------------------------------------------------
	private void SetBuildingLevelPanel(ref LoopBaseItem item, int level)
	{
		// Shows the level as digit sprites named I_Level_ plus a number. Below 1 nothing is shown,
		// 1–9 uses one centre sprite, and 10 or more uses a left sprite for level / 10 and a right
		// sprite for level % 10. Example: level 7 uses I_Level_7, and level 23 uses I_Level_2 and
		// I_Level_3. Each sprite's atlas is found by its sprite name.
		UISprite panel = item.Get<UISprite>(DT_LvPanel);
		UISprite sprC = item.Get<UISprite>(DT_LvC);
		UISprite sprL = item.Get<UISprite>(DT_LvL);
		UISprite sprR = item.Get<UISprite>(DT_LvR);

		if (1 > level)
		{
			panel.gameObject.SetActive(false);
			sprC.gameObject.SetActive(false);
			sprL.gameObject.SetActive(false);
			sprR.gameObject.SetActive(false);
		}
		else
		{
			string spriteName = "I_Level_";

			if (10 > level)
			{
				panel.gameObject.SetActive(true);
				sprC.gameObject.SetActive(true);
				sprL.gameObject.SetActive(false);
				sprR.gameObject.SetActive(false);
				
				string str = string.Format("{0}{1}", spriteName, level);
				sprC.spriteName = str;
				sprC.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(str);
			}
			else
			{
				// 이미지 위치 순방향 맞추기
				panel.gameObject.SetActive(true);
				sprC.gameObject.SetActive(false);
				sprL.gameObject.SetActive(true);
				sprR.gameObject.SetActive(true);

				string str = string.Empty;

				str = string.Format("{0}{1}", spriteName, level / 10);
				sprL.spriteName = str;
				sprL.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(str);

				str = string.Format("{0}{1}", spriteName, level % 10);
				sprR.spriteName = str;
				sprR.atlas = MonoBehaviour_Singleton<AtlasMgr>.Instance.GetAtlasBySpriteName(str);
			}
		}
	}

	/// <summary>
	/// 빌딩의 레벨에 따른 이미지 불러오기
	/// </summary>
	/// <param name="buildingUnique">빌딩의 유니크 번호</param>
	/// <param name="buildingLevel">건물 레벨</param>
	/// <returns>Texture</returns>
	private Texture2D Building_BundleDownload(int buildingUnique, int buildingLevel)
	{
		// 건물의 128x128이미지 경로
		string buildingImg = "";
		
		// 번들 파일 경로
		string filePath = "";

		// 건물의 128x128이미지
		Texture2D rt_texture;

		// 건물 RESOURCE FILE GROUP명
		buildingImg = Territory_Total_Manager.Get_Instance().Get_Building_128ImagePath(buildingUnique, buildingLevel);

		// A path of "0" or an empty path means there is no image, and the row gets a null texture.
		if ("0" == buildingImg || string.IsNullOrEmpty(buildingImg))
		{
			return null;
		}
		else
		{	
			// 플랫폼별 bundle 경로
			if (TsPlatform.IsAndroid)
			{
				filePath = string.Format("bundle/{0}_mobile_and.assetbundle", buildingImg);
			}
			else
			{
				filePath = string.Format("bundle/{0}_mobile_ios.assetbundle", buildingImg);
			}

			rt_texture = TsPlatform.Operator.GetTextureAtFile(filePath);
		}

		return rt_texture;
	}


	// ---------------------------------------------------------------------------
	// <summary>
	// 도움준 길드원 보기
	// </summary>
	// ---------------------------------------------------------------------------
	private void OnClickViewMember(UITextButton obj)
	{
		// The request ID stored on the button feeds both the detail form's data and the history
		// request.
		long key = (long)obj.data;

		DLG_Guild_Assist_Info_Detail dlg = NrTSingleton<UnityForms.FormsManager>.Instance.LoadForm(G_ID.GUILD_ASSIST_INFO_CHILD_DLG) as DLG_Guild_Assist_Info_Detail;

		if (null != dlg)
		{
			dlg.SetData(key);
		}

		// Sends the history list request for that ID, then shows the loading spinner.
		PROTOCOL.GAME.GS_NEWGUILD_ASSIST_HISTORY_LIST_GET_REQ req = new PROTOCOL.GAME.GS_NEWGUILD_ASSIST_HISTORY_LIST_GET_REQ();
		
		req.i64InfoID = key;
		SendPacket.GetInstance().SendObject((ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_ASSIST_HISTORY_LIST_GET_REQ, req);
		LoadingSpin_Dlg.Show_LoadingSpin(true);
	}

	// ---------------------------------------------------------------------------
	// <summary>
	// 도움주기 창 열기
	// </summary>
	// ---------------------------------------------------------------------------
	private void OnClickAssist(UITextButton obj)
	{
		// If the manager no longer holds the other member's request, nothing opens. Otherwise the
		// give dialog opens and its SetData builds the resource rows from this request.
		long key = (long)obj.data;

		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO data = NrTSingleton<NewGuildAssistManager>.Instance.GetOtherInfo(key);

		if (data == null)
			return;

		DLG_Guild_Assist_Give dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Guild_Assist_Give>(G_ID.DLG_GUILD_ASSIST_GIVE, string.Empty);

		if (null != dlg)
			dlg.SetData(data);
	}

	// ---------------------------------------------------------------------------
	// <summary>
	// 도움주기 취소
	// </summary>
	// ---------------------------------------------------------------------------
	private void OnClickAssistCancel(UITextButton obj)
	{
		long key = (long)obj.data;

		// Cancelling needs the player's own entry for the request. The message box receives that
		// entry's i64InfoID.
		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO info = NrTSingleton<NewGuildAssistManager>.Instance.GetMyInfo(key);

		if (info == null)
			return;

		DLG_MsgBox_CureAssistCancel msgBox = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_MsgBox_CureAssistCancel>(G_ID.DLG_MSGBOX_CURE_ASSIST_CANCEL, string.Empty);

		if (null != msgBox)
			msgBox.SetData(info.i64InfoID);
	}
}
