/*
 * Keeps task-bonus conditions and level rewards loaded from tables, and builds the player's
 * current view of them. Conditions go into a list with no duplicate key and grade pairs; rewards
 * go into a dictionary keyed by level. SetViewData filters the list down to the character's
 * current task grade. GetText reads that view, so SetViewData must run first. CheckAllClear
 * refreshes the view itself before judging whether every visible condition is done and rewarded.
 */
using System.Collections.Generic;
using Protocol.Plugin.Define;
using UnityForms;
using System;

public class NrTaskBonusMgr : NrTSingleton<NrTaskBonusMgr>
{	
	/// <summary>
	/// Every loaded condition across all grades; the pair of task key and grade identifies each
	/// entry.
	/// </summary>
	List<TaskBonusInfo>						m_TaskInfoList = new List<TaskBonusInfo>();
	/// <summary>
	/// Conditions of the current grade only, one per task key, rebuilt by SetViewData.
	/// </summary>
	Dictionary<string, TaskBonusInfo>		m_ViewDic = new Dictionary<string, TaskBonusInfo>();					// 데이터 
	Dictionary<short, TaskBonusReward>		m_rewardDic = new Dictionary<short, TaskBonusReward>();					// 보상 데이터

	public Dictionary<string, TaskBonusInfo>	ViewDic
	{
		get { return m_ViewDic; }
	}

	NrTaskBonusMgr()
	{
	}

	/// <summary>
	/// 데이터 초기화
	/// </summary>
	public bool Initialize()
	{
		// Like Clear, this leaves m_rewardDic untouched, so reward rows survive a reset.
		m_TaskInfoList.Clear();
		m_ViewDic.Clear();

        return true;
	}

	public void Clear()
	{
		m_TaskInfoList.Clear();
		m_ViewDic.Clear();
	}

	/// <summary>
	/// TaskInfo 추가
	/// </summary>
	/// <param name="taskInfo"></param>
	public bool AddTaskInfo(TaskBonusInfo taskInfo)
	{
		bool bRet = false;
		
		foreach( TaskBonusInfo info in m_TaskInfoList)
		{
            // If a condition with the same key and grade already exists, the new one is not added
            // and false is returned.
            if(taskInfo.strTaskKey.Equals(info.strTaskKey) && taskInfo.bGrade == info.bGrade)
			{
				bRet = true;
				break;
			}
		}
		
		if( false == bRet )
		{
			m_TaskInfoList.Add( taskInfo );
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// 보상 정보 추가
	/// </summary>
	/// <param name="reward"></param>
	public void AddTaskRewardInfo(TaskBonusReward reward)
	{
		// The first reward for a level is kept; later rows for that level are ignored.
		if (false == m_rewardDic.ContainsKey(reward.i16Level))
		{
			m_rewardDic.Add(reward.i16Level, reward);
		}
	}

	/// <summary>
	/// 특정레벨 보상정보 얻기
	/// </summary>
	/// <param name="i16Level"></param>
	public TaskBonusReward GetReward(short i16Level)
	{
		if (true == m_rewardDic.ContainsKey(i16Level))
		{
			return m_rewardDic[i16Level];
		}

		return null;
	}

	public void SetViewData()
	{
		m_ViewDic.Clear();

		byte bGrade = NrTSingleton<FormsManager>.Instance.iCreater.MyCharInfo_GetTaskGrade();

		foreach( TaskBonusInfo info in m_TaskInfoList)
		{
			if (info.bGrade != bGrade)
			{
				continue;
			}

			// If two conditions of the grade share a key, the earlier one in the list is kept.
			if( false == m_ViewDic.ContainsKey(info.strTaskKey) )
			{
				m_ViewDic.Add( info.strTaskKey, info );
			}
		}
	}
	
	public string GetText( string strKey, int i32Count, long i64Exp)
	{		
		if( m_ViewDic.ContainsKey(strKey) == false )
		{
			return string.Empty;
		}

		TaskBonusInfo tbi = m_ViewDic[ strKey ];

		string strReturn = string.Empty;

		if( tbi == null )
		{
			return strReturn;
		}
		
		// Once the count reaches the target, the "_2" text shows only the experience. Otherwise
		// the "_1" text also shows how many remain; for example, target 10 and count 7 gives 3.
		if ( tbi.i32TaskCount <= i32Count )
		{
			string strParam = NrTSingleton<TableText>.Instance.GetTextByNotify(tbi.strTaskKey + "_2");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strReturn, strParam, "count1", i64Exp);
		}
		else 
		{
			string strParam = NrTSingleton<TableText>.Instance.GetTextByNotify(tbi.strTaskKey + "_1");
			NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strReturn, strParam, "count1", i64Exp, "count2", tbi.i32TaskCount - i32Count);
		}
		
		return strReturn;
	}

	public string GetText( long i64Exp)
	{
		string strReturn = string.Empty;
		string strParam = NrTSingleton<TableText>.Instance.GetTextByNotify("669");
		NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strReturn, strParam, "count1", i64Exp);
		return strReturn;
	}

	/// <summary>
	/// 특정조건을 모두 수행했는지 여부
	/// </summary>
	public bool CheckAllClear()
	{
		// 현재 가능한 보상 조건을 갖고온다.
		NrTSingleton<NrTaskBonusMgr>.Instance.SetViewData();
		Dictionary<string, TaskBonusInfo> idic = NrTSingleton<NrTaskBonusMgr>.Instance.ViewDic;
		
		// 현재 완료한 Task 갯수.
		int iTaskCount = NrTSingleton<FormsManager>.Instance.iCreater.MyCharInfo_GetTaskCount();
		// 로그인한 캐릭터 레벨.
		int iMyLevel = NrTSingleton<FormsManager>.Instance.iCreater.NrCharacterManager_Get_User_Level();
		// 현재 Task 등급.
		byte iTaskGrade = NrTSingleton<FormsManager>.Instance.iCreater.MyCharInfo_GetTaskGrade();
		
		bool noChk = true;
		
		// If the completed-task count equals the number of conditions in view, the method returns
		// false at once.
		if( iTaskCount == idic.Count )
		{
			return false;	
		}
		foreach (TaskBonusInfo tbi in idic.Values)
		{
			if (tbi.bGrade != iTaskGrade)
			{
				continue;
			}
			// A condition above the character's level returns true at once, whatever later entries
			// hold.
			if (tbi.i16Level > iMyLevel)
			{
				return true;
			}
			
			// A condition with no user record, a count below target, or a met count whose IsReward
			// is not 1 ends the scan and gives false.
			USER_TASK_INFO UserTask = NrTSingleton<FormsManager>.Instance.iCreater.MyCharInfo_GetUserTask(tbi.strTaskKey);
			if( UserTask != null )
			{
				if( UserTask.i32Count >= tbi.i32TaskCount )
				{
					if(UserTask.IsReward != 1)
					{
						noChk = false;
						break;
					}
				}
				else
				{
					noChk = false;
					break;
				}
			}
			else
			{
				noChk = false;
				break;
			}
		}
		
		if( noChk )
		{
			return true;
		}
		
		return false;
	}
}
