/*
 * Blinks the browser window title while unchecked messages exist. At most once per second, Update
 * sums the unchecked counts and moves a state value: 0 is the original title, 1 means the count is
 * shown next, 2 means the count is showing, 3 means restore. ShowExploerTitle then alternates the
 * title between the count text and the original, and restores it once the count drops to zero.
 */
using UnityEngine;
using UnityForms;

public class clMessageAlarmExploerTitle : NrTSingleton<clMessageAlarmExploerTitle>
{
	byte	byState;		// 0 : 원래 타이틀	
	
	int	i32CheckTime;		// 검사하는 시간
	
	
	clMessageAlarmExploerTitle()
	{
		i32CheckTime = System.Environment.TickCount;
	}
	
	public void Clear()
	{
	}
	
	public void Update()
	{
		int i32NewTime = System.Environment.TickCount;
		// Update does work at most once every 1000 ms of TickCount.
		if(i32CheckTime+1000>i32NewTime)
		{
			return;
		}
		int i32CheckResult = MsgBoxNum() + WhisperMsgNum();
		if(i32CheckResult <= 0)
		{
			// Only a title that has been changed (any state other than 0) needs a restore step.
			if(byState != 0)
			{
				byState = 3;
			}
		}
		else
		{
			// Blinking starts only from the original-title state, so a blink already running is
			// not restarted.
			if(byState == 0)
			{
				byState = 1;
			}
		}
		i32CheckTime = i32NewTime;
		
		ShowExploerTitle(i32CheckResult);
	}
	
	public void ShowExploerTitle(int _i32MessageNum)
	{
		if(byState == 1)
		{
			string strTempString = string.Empty;;
            // The count replaces the "count" parameter in the interface text before it becomes the
            // window title.
            NrTSingleton<CTextParser>.Instance.ReplaceParam(ref strTempString, NrTSingleton<TableText>.Instance.GetText("Interface", "2048"), "count", _i32MessageNum.ToString());
            
            NrUtil.SetExplorerTitle(strTempString);
			
            byState = 2;
		}
		else if(byState == 2)
		{
			NrUtil.RestoreExplorerTitle();
			byState = 1;
		}
		else if(byState == 3)
		{
			NrUtil.RestoreExplorerTitle();
			byState = 0;
		}
	}

	#region 확인하지 않은 메시지 박스 타입 갯수 구하기
	public int MsgBoxNum()
	{
		int iTotalCount = 0;

		for(int i = 0 ; i<=500; i++ )
		{
			if (!NrTSingleton<FormsManager>.Instance.pOnesFomeList.ContainsKey(i))
				continue;
		}

		return iTotalCount;
	}
	#endregion

	#region 귓속말 오면 안된 갯수 리턴
	public int WhisperMsgNum()
	{
		return NrTSingleton<WhisperManager>.Instance.NotCheckMSG_NUM();
	}
	#endregion
}
