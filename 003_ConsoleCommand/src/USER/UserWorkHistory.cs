/*
 * Tracks in-progress work orders (building, teardown, restoration, dispensation, extraction,
 * manufacturing, recruiting, training) in static dictionaries and lists shared by every instance,
 * reached through a lazily created singleton. Add turns the server's remaining time into an
 * absolute tick deadline, marks the target building's work type and stores the entry by index.
 * Completion notifications are applied at once, or queued while prework is unfinished, a message
 * box is visible or a PVP login scene is current. WorkUpdate then applies those queued
 * notifications on each call. Applying a completion clears the building's head-up marker, runs a
 * per-command handler, removes the entry and refreshes UI panels.
 */
#define USE_HEAP_DEBUG_BAD_ALLOC

using UnityEngine;
using System;

using System.Collections.Generic;

using PROTOCOL.GAME;
using Protocol.Plugin.Define;
using UnityForms;

namespace	USER
{
	public	class UserWorkHistory
	{
		public UserWorkHistory() { }

		private static UserWorkHistory Instance = null;
		/// <summary>
		/// Creates the instance on the first call only; because every collection below is static,
		/// any instance made through the public constructor sees the same data.
		/// </summary>
		public static UserWorkHistory GetInstance()
		{
			if( Instance == null )
				Instance = new UserWorkHistory();
			
			return Instance;
		}

		/// <summary>
		/// Main store of active work, keyed by the index passed to Add; the one-argument Add uses
		/// the work's GID as that key.
		/// </summary>
		static Dictionary< int, WORKS_EXTEND >	m_dList = new Dictionary<int, WORKS_EXTEND>();
		static Dictionary< int, WORKS_EXTEND >	StartList = new Dictionary< int, WORKS_EXTEND >(); 	// Work Start list
		static List< GS_WORK_COMPLETE_NFY >		CompleteList = new List< GS_WORK_COMPLETE_NFY >(); 	// Work Complete list
		static List< GS_COMMAND_TRICK_COMPLETE_NFY >		TrickCompleteList = new List< GS_COMMAND_TRICK_COMPLETE_NFY >(); 	// Work Complete list
		static List< GS_COMMAND_TRICK_CANCEL_ACK >	TrickCancleList = new List< GS_COMMAND_TRICK_CANCEL_ACK >(); // Work Cancle list

		public WORKS_EXTEND GetIdx(int _idx)
		{
			if (!m_dList.ContainsKey(_idx))
				return null;

			return m_dList[_idx];
		}
		
		/// <summary>
		/// Matches only entries owned by the local character's TID, so another user's work on the
		/// same cell position returns false.
		/// </summary>
		public bool IsContainsCellPos(int _pos)
		{
			foreach (var nKey in m_dList.Keys)
			{
				if (m_dList[nKey].BuildCellPos == _pos && m_dList[nKey].TID == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID)
					return true;
			}
			
			return false;
		}
			
		/// <summary>
		/// Scans in dictionary order and returns the first local-character entry at that cell
		/// position, or null when none matches.
		/// </summary>
		public WORKS_EXTEND GetBuildPos(int _pos)
		{
			int KEY = -1;
			foreach( int nKey in m_dList.Keys )
			{
				if( m_dList[nKey].BuildCellPos == _pos && m_dList[nKey].TID == NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID)
				{
					KEY = nKey;
					break;
				}
			}
			if (KEY == -1)
					return null;
			
			return m_dList[KEY];
		}

		/// <summary>
		/// Same scan as the overload above, but for any owner TID given by the caller.
		/// </summary>
		public WORKS_EXTEND GetBuildPos( long _tid, int _pos)
		{
			int KEY = -1;
			foreach( int nKey in m_dList.Keys )
			{
				if( m_dList[nKey].BuildCellPos == _pos && m_dList[nKey].TID == _tid )
				{
					KEY = nKey;
					break;
				}
			}
			if (KEY == -1)
				return null;
			
			return m_dList[KEY];
		}

		/// <summary>
		/// Reapplies each local-character entry's command type to its building, skipping cells
		/// whose building is not loaded.
		/// </summary>
		public void BuildingState()	// 건설 상태 표시
		{
			BuildingManager pBuildingManager = BuildingManager.GetInstance();

			if( m_dList.Count == 0 )
				return;

			foreach( int nKey in m_dList.Keys )
			{
				if (NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID == m_dList[nKey].TID)
				{
					if (m_dList.ContainsKey(nKey) == false || m_dList[nKey] == null)
						continue;

					Building_Condition pBuilding = pBuildingManager.GetBuilding(m_dList[nKey].BuildCellPos);
					if( pBuilding == null )
					{
						continue;
					}

					pBuilding.SetWorkType(m_dList[nKey].CommandType);
				}
			}
		}

		/// <summary>
		/// Removes only the first entry whose GID matches, together with its progress info under
		/// the same key. The break right after Remove is required, since changing a dictionary
		/// while enumerating it makes the enumerator throw on the next step.
		/// </summary>
		public void RemoveWork(int _GeneralIdx)
		{
			foreach( int nKey in m_dList.Keys )
			{
				if( m_dList[nKey].GID == _GeneralIdx )
				{
					ProgressInfoManager.GetInstance().Remove(nKey);
					m_dList.Remove(nKey);
					break;
				}
			}
		}

		/// <summary>
		/// Applies queued work in a fixed order: start entries first, then queued completions.
		/// </summary>
		public void WorkUpdate()
		{
			StartWorkUpdate();
			CompleteWorkUpdate();
		}

		public void Refresh_UI()
		{
			Refresh_UI(-1);
		}

		/// <summary>
		/// Updates the main info window's people and resource display only while it is visible,
		/// then updates the quest panel if that form exists.
		/// </summary>
		public void Refresh_UI( int BuildPos )
		{
			Main_UI_MonarchInfo		pMainUI_MonarchInfo = NrTSingleton< FormsManager >.Instance.GetForm( G_ID.MAIN_MENU_INFO_WND ) as Main_UI_MonarchInfo;
			if( pMainUI_MonarchInfo != null )
			{
				if( pMainUI_MonarchInfo.Visible )
				{
					pMainUI_MonarchInfo.UpdateMonarchInfo_PeopleNum();
					pMainUI_MonarchInfo.UpdateResourceInfo();
				}
			}
			RightMenuQuestUI pRightMenuQuestUI = NrTSingleton< FormsManager >.Instance.GetForm( G_ID.RIGHTMENU_QUEST_DLG ) as RightMenuQuestUI;
			if( pRightMenuQuestUI != null )
				pRightMenuQuestUI.QuestUpdate();
		}

		public void	Clear()
		{
			m_dList.Clear();
			CompleteList.Clear();
			TrickCancleList.Clear();
		}

		long GetTick()
		{
			return Plugin_Common.GetTick();
		}

		/// <summary>
		/// Updates only the first entry matching owner TID, command type and GID. The new time is
		/// scaled by 1000 and added to the current tick, as in Add, so 20 with tick 5000 becomes
		/// 25000, and the building receives the new LeftTime together with the entry's
		/// CompleteTime.
		/// </summary>
		public void ChangeCompleteTime( long tid, byte commandtype, int charkind, long completetime )     // 작업 완료 시간 변경
        {
            foreach( int nKey in m_dList.Keys )
			{
				if( m_dList[nKey].TID == tid && m_dList[nKey].CommandType == commandtype && m_dList[nKey].GID == charkind )
				{
					m_dList[nKey].LeftTime = completetime * 1000 + GetTick();
					Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(m_dList[nKey].BuildCellPos);
					if( pBuilding != null )
                    {
                        pBuilding.ChangeCoolTime(m_dList[nKey].LeftTime, m_dList[nKey].CompleteTime);
                    }
					break;
				}
			}
        }

		public void Add(WORKS_EXTEND _work)
		{
			Add(_work.GID, _work);
		}

		/// <summary>
		/// The incoming LeftTime is relative; it is rewritten in place as an absolute tick. For
		/// example, 30 with a current tick of 5000 becomes 35000.
		/// </summary>
		public	void	Add( int _idx, WORKS_EXTEND _work )
		{
			_work.LeftTime = _work.LeftTime * 1000 + Plugin_Common.GetTick();

            Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(_work.BuildCellPos);
            if (pBuilding != null)
            {
                pBuilding.SetWorkType(_work.CommandType);
            }

            // A duplicate index keeps the existing entry, but the passed object has already had
            // its LeftTime rewritten and its building's work type set.
            if ( !m_dList.ContainsKey( _idx ) )
				m_dList.Add( _idx, _work );

			// Training work is never put in the start list. Other work goes there only under the
			// same deferral conditions used for completions.
			if( _work.CommandType != (byte)eCOMMAND_TYPE.eCommand_Training )
			{
				if( StageHelper.CommonTasks.IsEndOfPrework == false || MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.LEF_MSGBOX) == true 
					|| Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.PVP_LOGIN) == true 
					|| Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD_PVP_LOGIN) == true )
				{
					if (StartList.ContainsKey(_idx) == false)
						StartList.Add(_idx, _work);		
				}
			}
		}

		/// <summary>
		/// Removes at most one start-list entry per call; the break after Remove also keeps the
		/// dictionary enumerator from being used after the change.
		/// </summary>
		void StartWorkUpdate()
		{
			if( StartList.Count != 0 )
			{
				foreach( int nKey in StartList.Keys )
				{
					if (StartList.ContainsKey(nKey) == false)
						continue;
			
					StartList.Remove( nKey );	
					break;
				}
			}
		}

		public void CancleWork( GS_COMMAND_TRICK_CANCEL_ACK _Cancle )
		{
			TrickCancleList.Add( _Cancle );
		}

		/// <summary>
		/// Defers while prework is unfinished, a message box is shown or a PVP login scene is
		/// current, so the completion is applied later by WorkUpdate instead of now.
		/// </summary>
		public void CompleteWorkList( GS_WORK_COMPLETE_NFY complete )
		{
			if( StageHelper.CommonTasks.IsEndOfPrework == false || MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.LEF_MSGBOX) == true
				|| Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.PVP_LOGIN) == true 
				|| Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD_PVP_LOGIN) == true )
			{
				CompleteList.Add( complete );
			}
			else
			{
				CompleteWork( complete );
			}
		}

		public void CompleteWorkList( GS_COMMAND_TRICK_COMPLETE_NFY complete )
		{
			if( StageHelper.CommonTasks.IsEndOfPrework == false || MonoBehaviour_Singleton<UIMgr>.Instance.IsVisible(G_ID.LEF_MSGBOX) == true
				|| Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.PVP_LOGIN) == true 
				|| Teldetec.Framework.Stage.Scene.IsCurScene(Teldetec.Framework.Stage.Scene.Type.WORLD_PVP_LOGIN) == true )
			{
				TrickCompleteList.Add( complete );
			}
			else
			{
				CompleteWork( complete );
			}
		}

		/// <summary>
		/// Does nothing unless the entry is still in the dictionary, so a repeated notification for
		/// the same key is ignored.
		/// </summary>
		void CompleteWork(GS_WORK_COMPLETE_NFY complete)
		{
			if (!m_dList.ContainsKey(complete.i32GenKind))
				return;

			ProgressInfoManager.GetInstance().Remove(complete.i32GenKind);

			int WorkCompleteIndex = -1;
			long TID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID;
			Building_Condition pBuilding = null;
			NrMyCharInfo pkMyChar = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo;
			WORKS_EXTEND pWorkHistory = null;

			pWorkHistory = m_dList[complete.i32GenKind] as WORKS_EXTEND;
			if (pWorkHistory == null)
				return;

			pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);

			if( pBuilding != null )
			{
				pBuilding.DeleteHeadUp(complete.i32GenKind);
			}

			// Only the local character's own buildings are reset to no work; a missing building is
			// logged and processing continues.
			if (pWorkHistory.TID == TID)
			{
				if( pBuilding != null )
				{
					pBuilding.SetWorkType((byte)eCOMMAND_TYPE.eCommand_Nothing);
				}
				else
				{
					TsLog.LogWarning("---- UserWorkHistory.CompleteWork().pBuilding is null... BuildCellPos[{0}]", pWorkHistory.BuildCellPos);
				}
			}

			bool bisComplete = false;

			// Each handler returns false when the local character's building cannot be found. In
			// that case the method returns early, so the entry stays in the dictionary and the UI
			// is not refreshed. Command types without a case, such as training, also leave
			// bisComplete false.
			switch( pWorkHistory.CommandType )
			{
			case (byte)eCOMMAND_TYPE.eCommand_Build:
			case (byte)eCOMMAND_TYPE.eCommand_BulidTearDown:
				bisComplete = WorkCompleteBuild(complete.i32GenKind, pWorkHistory, TID, pkMyChar);
				break;
			case (byte)eCOMMAND_TYPE.eCommand_TearDown:
				bisComplete = WorkCompleteTeardown(complete.i32GenKind, pWorkHistory, TID, pkMyChar);
				break;
			case (byte)eCOMMAND_TYPE.eCommand_BuildingRestoration:
				bisComplete = WorkCompleteBuildingRestoration(complete.i32GenKind, pWorkHistory, TID);
				break;
			case (byte)eCOMMAND_TYPE.eCommand_Dispensation:
				bisComplete = WorkCompleteDispenstation(pWorkHistory, TID, pkMyChar);
				break;
			case (byte)eCOMMAND_TYPE.eCommand_Extraction:
				bisComplete = WorkCompleteExtraction(pWorkHistory, TID);
				break;
			case (byte)eCOMMAND_TYPE.eCommand_Manufacturing:
				bisComplete = WorkCompleteSoldiers(pWorkHistory);
				break;
			case (byte)eCOMMAND_TYPE.eCommand_Recruit:
				bisComplete = true;
				break;
			}

			if( bisComplete == false )
				return ;
			
			// Build completions pass 0, and every other completed type passes the entry's cell
			// position.
			if( pWorkHistory.CommandType == (byte)eCOMMAND_TYPE.eCommand_Build )
				WorkCompleteIndex = 0;
			else
				WorkCompleteIndex = pWorkHistory.BuildCellPos;

			// Removal comes after the handlers because they read the entry back from the
			// dictionary by this key.
			m_dList.Remove( complete.i32GenKind );
			Refresh_UI( WorkCompleteIndex );
		}

		bool WorkCompleteBuild(int i32GenKind, WORKS_EXTEND pWorkHistory, long TID, NrMyCharInfo pkMyChar)
		{
			// Runs while the entry is still in the dictionary; UpdateBuildingWork indexes it
			// directly and would throw on a missing key.
			UpdateBuildingWork(i32GenKind);

			if (TID == pWorkHistory.TID)
			{
				Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);

				if (pBuilding == null)
					return false;
				
				// Other owners' work returns true without touching buildings. For the local
				// character, the building takes the work's ObjIdx and the maximum people count is
				// recomputed from territory data.
				pBuilding.SetIdx(pWorkHistory.ObjIdx, false);
				pkMyChar.MaxPeople = TerritoryBuild.GetInstance().GetMaxPeople(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
			}

			return true;
		}
	
		bool WorkCompleteTeardown(int i32GenKind, WORKS_EXTEND pWorkHistory, long TID, NrMyCharInfo pkMyChar)
		{
			UpdateBuildingWork(i32GenKind);
			
			if (TID == pWorkHistory.TID)
			{
				Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);
				if (pBuilding == null)
					return false;
				
				// Teardown steps the building index down by one, so an ObjIdx of 7 becomes 6.
				pBuilding.SetIdx(pWorkHistory.ObjIdx - 1);
				pkMyChar.MaxPeople = TerritoryBuild.GetInstance().GetMaxPeople(NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID);
			}

			return true;
		}

		bool WorkCompleteBuildingRestoration(int i32GenKind, WORKS_EXTEND pWorkHistory, long TID)
		{
			UpdateBuildingWork(i32GenKind);

			if (TID == pWorkHistory.TID)
			{
				Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);
				if (pBuilding == null)
					return false;
				
				pBuilding.SetStatus(0);
			}
			// Plunder environment is reset for every owner, while the building status is cleared
			// only for the local character's own building.
			BuildingManager.GetInstance().SetPlunderEnv();

			return true;
		}
	
		bool WorkCompleteDispenstation(WORKS_EXTEND pWorkHistory, long TID, NrMyCharInfo pkMyChar)
		{
			// People are added to the territory record of the work's owner before any ownership
			// check. The local character's count also grows, and this happens before a missing
			// building makes the method return false.
			TerritoryInfoManager.GetInstance().AddPeople(pWorkHistory.TID, (int)pWorkHistory.ObjCnt);
			if (TID == pWorkHistory.TID)
			{
				pkMyChar.People += pWorkHistory.ObjCnt;
				
				Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);
				if (pBuilding == null)
					return false;
			}

			return true;
		}

		bool WorkCompleteExtraction(WORKS_EXTEND pWorkHistory, long TID)
		{
			if (TID == pWorkHistory.TID)
			{
				Building_Condition pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);
				if (pBuilding == null)
					return false;
			}

			return true;
		}

		bool WorkCompleteSoldiers(WORKS_EXTEND pWorkHistory)
		{
			NrSoldierList	kSoldierList = null;
			// Without a user character or soldier list the method returns false, so the work entry
			// is kept.
			NrCharUser		pkCharUser = NrTSingleton<NrCharacterManager>.Instance.GetChar(1) as NrCharUser;
			if (pkCharUser != null)
			{
				kSoldierList = pkCharUser.GetPersonInfo().m_kSoldierList;
			}

			SOLDIER_INFO solInfo = new SOLDIER_INFO();
			if (solInfo != null)
			{
				solInfo.Sol_Kind = (short)pWorkHistory.ObjIdx;
				solInfo.Sol_Cnt = pWorkHistory.ObjCnt;
				solInfo.PosType = 0;

				if (kSoldierList == null)
					return false;
				
				// A count of -1 means the soldier kind is not listed yet, so it is added.
				// Otherwise counts are summed, so 5 existing plus ObjCnt 3 gives SetCnt 8.
				int nSol = kSoldierList.GetSolCount(solInfo.Sol_Kind);
				if (nSol == -1)
				{
					kSoldierList.Add(solInfo);
				}
				else
				{
					solInfo.Sol_Cnt += nSol;
					kSoldierList.SetCnt(solInfo.Sol_Kind, solInfo.Sol_Cnt);
				}
			}

			return true;
		}

		/// <summary>
		/// Unlike the other overload, no per-command handler runs here. The entry is always removed
		/// once found, and the UI refresh receives -1.
		/// </summary>
		void CompleteWork(GS_COMMAND_TRICK_COMPLETE_NFY complete)
		{			
			if (!m_dList.ContainsKey(complete.i32GenKind))
				return;

			ProgressInfoManager.GetInstance().Remove(complete.i32GenKind);
			
			int WorkCompleteIndex = -1;
			long TID = NrTSingleton<NrCharacterManager>.Instance.MyCharInfo.TID;
			Building_Condition pBuilding = null;
			WORKS_EXTEND pWorkHistory = null;
			pWorkHistory = m_dList[complete.i32GenKind] as WORKS_EXTEND;
			if (pWorkHistory == null)
				return;

			pBuilding = BuildingManager.GetInstance().GetBuilding(pWorkHistory.BuildCellPos);
			
			if( pBuilding != null )
			{
				pBuilding.DeleteHeadUp(complete.i32GenKind);
			}
			
			if (pWorkHistory.TID == TID)
			{
				if( pBuilding != null )
				{
					pBuilding.SetWorkType((byte)eCOMMAND_TYPE.eCommand_Nothing);
				}
				else
				{
					TsLog.LogWarning("---- UserWorkHistory.CompleteWork().pBuilding is null... BuildCellPos[{0}]", pWorkHistory.BuildCellPos);
				}
			}

			m_dList.Remove( complete.i32GenKind );
			Refresh_UI( WorkCompleteIndex );
		}	

		/// <summary>
		/// The argument is used as a dictionary key, not a cell position. Territory data for the
		/// cell is dropped only when a teardown reaches level 1, as derived from ObjIdx.
		/// </summary>
		public void UpdateBuildingWork(int Pos)
		{
			if (m_dList[Pos].CommandType == (byte)eCOMMAND_TYPE.eCommand_Build || m_dList[Pos].CommandType == (byte)eCOMMAND_TYPE.eCommand_BulidTearDown || m_dList[Pos].CommandType == (byte)eCOMMAND_TYPE.eCommand_TearDown)
			{
				int level = Building_Condition.ConvertToBuildingLevel(m_dList[Pos].ObjIdx);
				
				if (level == 1 && m_dList[Pos].CommandType == (byte)eCOMMAND_TYPE.eCommand_TearDown)
				{
					TerritoryBuild.GetInstance().RemoveData(m_dList[Pos].TID, m_dList[Pos].BuildCellPos);
				}
			}

			if (m_dList[Pos].CommandType == (byte)eCOMMAND_TYPE.eCommand_BuildingRestoration)
			{
				TerritoryBuild.GetInstance().BuildingRestoration(m_dList[Pos].TID, (short)m_dList[Pos].ObjIdx, m_dList[Pos].BuildCellPos, 0);
			}
		}

		/// <summary>
		/// Queued items that are null, or whose key is not in the dictionary, are skipped and stay
		/// in the list for a later call.
		/// </summary>
		void CompleteWorkUpdate()
		{
			if( CompleteList.Count != 0 )
			{
				for( int i = 0; i < CompleteList.Count; i++ )
				{
					if( CompleteList[i] == null )
						continue;

					if( !m_dList.ContainsKey(CompleteList[i].i32GenKind) )
						continue;

					CompleteWork( CompleteList[i] );

					CompleteList.RemoveAt( i );
				}
			}

			if( TrickCompleteList.Count != 0 )
			{
				for( int i = 0; i < TrickCompleteList.Count; i++ )
				{
					if( TrickCompleteList[i] == null )
						continue;

					if( !m_dList.ContainsKey(TrickCompleteList[i].i32GenKind) )
						continue;

					CompleteWork( TrickCompleteList[i] );

					TrickCompleteList.RemoveAt( i );
				}
			}
		}

		/// <summary>
		/// Only extraction, restoration and recruit have a time; every other command type returns
		/// 0.
		/// </summary>
		public long GetCompleteTime(WORKS_EXTEND worksExtend)
		{
			long completetime = 0;
			switch((eCOMMAND_TYPE)worksExtend.CommandType)
			{
			case eCOMMAND_TYPE.eCommand_Extraction:
				{
					completetime = GetCompleteTimeExtraction(worksExtend);
				}
				break;
			case eCOMMAND_TYPE.eCommand_BuildingRestoration:
				{
					completetime = GetCompleteTimeBuildingRestoration(worksExtend);
				}
				break;
			case eCOMMAND_TYPE.eCommand_Recruit:
				{
					completetime = GetCompleteTimeRecruit(worksExtend);
				}
				break;
			}
			
			return completetime;
		}
		
		public long GetCompleteTimeExtraction(WORKS_EXTEND worksExtend)
		{
			long completetime = 0;
			// Returns the building table's resource return time, or 0 when no table row exists for
			// the ObjIdx.
			Building_Info pTBInfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(worksExtend.ObjIdx);
			if (pTBInfo != null)
			{
				completetime = pTBInfo.RETURN_RESOURCE_TIME;
			}
			
			return completetime;
		}
		
		public long GetCompleteTimeBuildingRestoration(WORKS_EXTEND worksExtend)
		{
			long completetime = 0;
			// The table row only decides between a fixed 10 and 0; none of its fields are read.
			Building_Info pTBInfo = NrTable_Building_Info_Manager.GetInstance().GetInfo(worksExtend.ObjIdx);
			if (pTBInfo != null)
			{
				completetime = 10;
			}
			
			return completetime;	
		}
		
		public long GetCompleteTimeRecruit(WORKS_EXTEND worksExtend)
		{
			long completetime = 600;
			BATTLE_CONSTANT pBat = BATTLE_CONSTANT_Manager.GetInstance().GetInfo(173);
			if (pBat != null)
			{
				// long.TryParse sets completetime to 0 when VALUE does not parse, so the 600
				// default survives only when the constant row is missing.
				long.TryParse(pBat.VALUE, out completetime);
			}
			
			return completetime;	
		}
	}
}
