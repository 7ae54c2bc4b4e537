/*
 * Builds the item lists for the main menu's sub-menus and sends a few requests triggered from that
 * menu. GetMainMenuSubList picks a builder by menu type; each builder fills the shared
 * m_listMainMenuSub, which is returned directly. Most builders append to the list, while the
 * territory builder replaces it with a new one, so earlier entries stay until Release clears the
 * list. Entries are NrMainMenuSub objects with a text-table name, an optional hot key, a window id
 * in m_gid and an enabled flag. Entries named "-" with m_gid 0 act as separators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using Protocol.Plugin.Define;
using PROTOCOL;
using PROTOCOL.GAME;
using Global;
using GAME;
using HIVE;
using ID = PROTOCOL.GAME.ID;

public class NrMainMenuSubManager : NrTSingleton<NrMainMenuSubManager>
{
	/// <summary>
	/// Shared result list returned by GetMainMenuSubList; callers receive this same reference, not
	/// a copy.
	/// </summary>
	List<NrMainMenuSub> m_listMainMenuSub = new List<NrMainMenuSub>();
	/// <summary>
	/// Filled by TerritoryList with every territory except the current one.
	/// </summary>
	List<TERRITORY_INFO> m_listTerritoryInfo	= new List<TERRITORY_INFO>();

	public bool IsShowMoreViewMenu { get; set; }
	/// <summary>
	/// MaxType has no builder, so asking for it returns the list unchanged.
	/// </summary>
	public enum E_SUB_MENU_TYPE
	{
		GameInformation,
		Community,
		AOS,
		Territory,
		CashItem,
		System,

		MaxType,
	}

	NrMainMenuSubManager()
	{
	}

	/// <summary>
	/// Clear and Init do nothing; the menu list is emptied only by Release.
	/// </summary>
	public void Clear()
	{
	}

	public void Init()
	{
	}

	//--------------------------------------------------------------------------------------------
	// 게임 정보
	void InitGameInfoMenu()
	{
		NrMainMenuSub cModel = new NrMainMenuSub();
		cModel.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "204");
		cModel.m_eAccelType		= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel.HotKey			= NrTSingleton<TableText>.Instance.GetText("Interface" , "933");
		// Some entries store raw numeric window ids in m_gid instead of G_ID values.
		cModel.m_gid			= 91;
		cModel.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel);

		NrMainMenuSub cModel0 = new NrMainMenuSub();
		cModel0.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "1260");
		cModel0.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel0.HotKey			= NrTSingleton<TableText>.Instance.GetText("Interface" , "1261");
		cModel0.m_gid			= 35;
		cModel0.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel0);

		// separator
		NrMainMenuSub cModel1 = new NrMainMenuSub();
		// A "-" name with m_gid 0 and no hot key marks a separator entry.
		cModel1.m_strName		= "-";
		cModel1.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel1.HotKey			= string.Empty;
		cModel1.m_gid			= 0;
		cModel1.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel1);

		// 동영상 보기
		NrMainMenuSub cModel2 = new NrMainMenuSub();
		cModel2.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "205");
		cModel2.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel2.HotKey			= NrTSingleton<TableText>.Instance.GetText("Interface" , "934");
		cModel2.m_gid			= (long)G_ID.MOVIE_WND;
		cModel2.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel2);

		// separator
		NrMainMenuSub cModel3 = new NrMainMenuSub();
		cModel3.m_strName		= "-";
		cModel3.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel3.HotKey			= string.Empty;
		cModel3.m_gid			= 0;
		cModel3.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel3);

		// 채팅창 제어
		NrMainMenuSub cModel4 = new NrMainMenuSub();
		cModel4.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "220");
		cModel4.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel4.HotKey			= NrTSingleton<TableText>.Instance.GetText("Interface" , "936");
		cModel4.m_gid			= (long)G_ID.CHATTING_SETTING_WND;
		// Disabled while the character is in a territory; IsBattle currently always returns false,
		// so only the territory check matters.
		cModel4.m_bEnable		= !IsTerritory() && !IsBattle();
		m_listMainMenuSub.Add(cModel4);

		// separator
		NrMainMenuSub cModel5 = new NrMainMenuSub();
		cModel5.m_strName		= "-";
		cModel5.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel5.HotKey			= string.Empty;
		cModel5.m_gid			= 0;
		cModel5.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel5);
	} // InitGameInfoMenu()

	//--------------------------------------------------------------------------------------------
	// 커뮤니티
	void InitCommunityMenu()
	{
		NrMainMenuSub cModel = new NrMainMenuSub();
		cModel.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "210");
		cModel.m_eAccelType		= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel.HotKey			= NrTSingleton<TableText>.Instance.GetText("Interface" , "1591");
		cModel.m_gid			= 78;
		cModel.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel);
	}

	//--------------------------------------------------------------------------------------------
	// aos 라운지
	void InitAOSMenu()
	{
	}

	//--------------------------------------------------------------------------------------------
	void InitTerritoryMenu()
	{
		// Assigns a new list rather than appending, so anything built earlier is dropped from the
		// shared list.
		m_listMainMenuSub = TerritoryList(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
	}

	//--------------------------------------------------------------------------------------------
	// 시스템
	void InitSystemMenu()
	{
		NrMainMenuSub cModel = new NrMainMenuSub();
		cModel.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "214");
		cModel.m_eAccelType		= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel.HotKey			= string.Empty;
		cModel.m_gid			= (long)G_ID.SYSTEM_CHANGECHARACTER_WND;
		cModel.m_bEnable		= !IsTerritory() && !IsBattle();
		m_listMainMenuSub.Add(cModel);

		// The server-move entry is added only when Is_System reports WS_SELECT as false.
		if( NrTSingleton<NrContentsDisableManager>.Instance.Is_System(Plugin_Common.E_SYSTEM_ON_OFF_TYPE.WS_SELECT) == false )
		{
			// 서버이동
			NrMainMenuSub cModel_WS = new NrMainMenuSub();
			// On a union world server the entry shows the name of the player's origin world
			// server; otherwise it uses interface text 771.
			if(Client.GetInstance().IsUnionWorldServer(Client.m_MyWS) == true)
			{
				cModel_WS.m_strName		= Client.GetInstance().Get_WorldServerName_InfoFromID(Client.m_MyOriginWS);
			}
			else
			{
				cModel_WS.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "771");
			}
			cModel_WS.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
			cModel_WS.HotKey		= string.Empty;
			cModel_WS.m_gid			= (long)G_ID.SYSTEM_GAMESERVERGROUP_WND;
			cModel_WS.m_bEnable		= !IsTerritory() && !IsBattle();
			m_listMainMenuSub.Add(cModel_WS);
		}

		// 야간보안모드
		NrMainMenuSub cModel1 = new NrMainMenuSub();
		cModel1.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "215");
		cModel1.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel1.HotKey			= NrTSingleton<TableText>.Instance.GetText("Interface" , "1614");
		cModel1.m_gid			= (long)G_ID.SYSTEM_PART_LOCK_WND;
		cModel1.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel1);

		NrMainMenuSub cModel10 = new NrMainMenuSub();
		cModel10.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "1168");
		cModel10.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel10.HotKey			= "";
		cModel10.m_gid			= (long)G_ID.OPTIONLAYOUT_WND;
		cModel10.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel10);
	}

	void InitCashItemMenu()
	{
		// 캐쉬 상점
		NrMainMenuSub cModel5 = new NrMainMenuSub();
		cModel5.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "226");
		cModel5.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel5.HotKey			= string.Empty;
		// This entry and the one after the separator both open CASHSHOPLAYOUT_WND and differ only
		// in their text.
		cModel5.m_gid			= (long)G_ID.CASHSHOPLAYOUT_WND;
		cModel5.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel5);

		// separator
		NrMainMenuSub cModel1 = new NrMainMenuSub();
		cModel1.m_strName		= "-";
		cModel1.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel1.HotKey			= string.Empty;
		cModel1.m_gid			= 0;
		cModel1.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel1);

		NrMainMenuSub cModel6 = new NrMainMenuSub();
		cModel6.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "213");
		cModel6.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel6.HotKey			= string.Empty;
		cModel6.m_gid			= (long)G_ID.CASHSHOPLAYOUT_WND;
		cModel6.m_bEnable		= true;
		m_listMainMenuSub.Add(cModel6);
	} // InitCashItemMenu()

	//--------------------------------------------------------------------------------------------
	List<NrMainMenuSub> TerritoryList(long currentTerritory)
	{
		var list = TerritoryInfoManager.GetInstance().GetList();

		var result = new List<NrMainMenuSub>();

		// Rebuilt on each call so territories from an earlier call do not pile up.
		m_listTerritoryInfo.Clear();
		foreach(var pair in list)
		{
			if(pair.Key == currentTerritory)
				continue;

			m_listTerritoryInfo.Add(pair.Value);
		}

		// Sorted with CompareExtendDate; the menu returned below is not built from this list.
		m_listTerritoryInfo.Sort(CompareExtendDate);

		// 마을로 이동
		if (currentTerritory != 0)
		{
			// The village entry appears only when the character is in a territory, so with
			// territory 0 the result holds just the separator.
			NrMainMenuSub cModel3 = new NrMainMenuSub();
			cModel3.m_strName		= NrTSingleton<TableText>.Instance.GetText("Interface" , "222");
			cModel3.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
			cModel3.HotKey			= string.Empty;
			// m_gid -1 marks this entry apart from separators (0) and window ids.
			cModel3.m_gid			= -1;
			// Disabled during battle or inside a user dungeon.
			if(NrTSingleton<NrMainMenuSubManager>.Instance.IsBattle() == false && Common_User_Dungeon.Is_User_Dungeon() == false)
				cModel3.m_bEnable	= true;
			else
				cModel3.m_bEnable   = false;

			result.Add(cModel3);
		}

		NrMainMenuSub cModel4 = new NrMainMenuSub();
		cModel4.m_strName		= "-";
		cModel4.m_eAccelType	= NrMainMenuSub.E_ACCELERATOR_TYPE.NONE;
		cModel4.HotKey			= string.Empty;
		cModel4.m_gid			= 0;
		cModel4.m_bEnable		= true;
		result.Add(cModel4);

		return result;
	}

	//--------------------------------------------------------------------------------------------
	public List<NrMainMenuSub> GetMainMenuSubList(E_SUB_MENU_TYPE eSubMenuType)
	{
		// Types with no matching case build nothing and return the current list.
		switch (eSubMenuType)
		{
		case E_SUB_MENU_TYPE.GameInformation:
			InitGameInfoMenu();
			break;
		case E_SUB_MENU_TYPE.Community:
			InitCommunityMenu();
			break;
		case E_SUB_MENU_TYPE.AOS:
			InitAOSMenu();
			break;
		case E_SUB_MENU_TYPE.Territory:
			InitTerritoryMenu();
			break;
		case E_SUB_MENU_TYPE.System:
			InitSystemMenu();
			break;
		case E_SUB_MENU_TYPE.CashItem:
			InitCashItemMenu();
			break;
		}

		return m_listMainMenuSub;
	} // GetMainMenuSubList()

	//--------------------------------------------------------------------------------------------
	public void Release()
	{
		// Empties the shared list so the next GetMainMenuSubList call starts fresh, except for the
		// territory menu, which replaces the list anyway.
		m_listMainMenuSub.Clear();
	}

	//--------------------------------------------------------------------------------------------
	bool IsTerritory()
	{
		// A non-zero TID on the player's character info means it is in a territory.
		if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID != 0)
		{
			return true;
		}
		return false;
	}

	// 전투 여부를 물어.
	public bool IsBattle()
	{
		// Always false, so every enable check that uses it depends only on the other condition.
		return false;
	}

	//--------------------------------------------------------------------------------------------
	bool IsLevel(byte byLevel)
	{
		bool bRtn = false;

		return bRtn;
	}

	//--------------------------------------------------------------------------------------------
	static int CompareExtendDate(TERRITORY_INFO x, TERRITORY_INFO y)
	{
		int iRtn;

		iRtn = -1;

		return iRtn;
	}

	public void OnEventUI(string strName, G_ID g_id)
	{
	}

	//--------------------------------------------------------------------------------------------
	void On_World_Move_Request(MsgBoxUI a_cthis, object a_oObject)
	{
		// Waits 10 ms and logs the tick count before acting on the message box result.
		System.Threading.Thread.Sleep(10);

		TsLog.Log("On_World_Move_Request --" + System.Environment.TickCount);

		// Anything other than a boxed bool is ignored; the bool chooses whether to move to the
		// union world.
		if (a_oObject is bool)
		{
			World_Move_Request((bool)a_oObject);
		}
	}

	//--------------------------------------------------------------------------------------------
	public static void World_Move_Request(bool bMoveToUnionWorld)
	{
	}

	//--------------------------------------------------------------------------------------------
	public void OnEventUIItemGet()
	{
		GS_CASHINVEN_REQ itemGetRequest = new GS_CASHINVEN_REQ();
		// Asks for page 1 of the cash inventory.
		itemGetRequest.i32CurPage = 1;

		SendPacket.GetInstance().SendObject(100059, itemGetRequest);
	}

	//--------------------------------------------------------------------------------------------
	void OnOkBilling(MsgBoxUI a_cthis, object a_oObject)
	{
		// Sends a billing stage-in request with default field values.
		GS_BILLING_STAGE_IN_REQ BillindReq = new GS_BILLING_STAGE_IN_REQ();
		SendPacket.GetInstance().SendObject(ID.ePACKET_ID.R2_GS_BILLING_STAGE_IN_REQ, BillindReq);
	}

	//--------------------------------------------------------------------------------------------
	public void OnEventUIAOS()
	{
	}

	//--------------------------------------------------------------------------------------------
	public void OnEventUIHomepage()
	{
	}
}
