/*
 * Minimal framework sample: Awake turns off vSync and fixes the target frame rate at 60, and Start
 * registers and loads the interface text group from the working directory, logging success or
 * failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using _2D;

// Sample View 를 구현하기 위헤서 게임 프레임워크 클래스에 적용해야하는 예제 입니다.
public class NmMainFrameWork_SampleView : MonoBehaviour
{
	void Awake()
	{		
		QualitySettings.vSyncCount = 0;
		// 프레임수 60으로 고정
		Application.targetFrameRate = 60;
	}
	
	IEnumerator Start()
	{
		// 텍스트 파일을 로딩.
		ValtaNix.NTextManager tsTxtMgr = NrTSingleton<NrTextMgr>.Instance.TsTxtMgrInstance;
		string[] strGroups = { "interface" };
		foreach (string strGroup in strGroups)
		{
			tsTxtMgr.RegistTextGroup(strGroup, false);
			string strFileName = "Text_" + strGroup + ".valdatec";
			// The file name is built as Text_ plus the group name plus the .valdatec extension.
			bool bLoad = tsTxtMgr.LoadTextGroup(strGroup, strFileName, "./", false);
			if (bLoad == false)
			{
				TsLog.LogError("Error! g_tsTxtMgr.LoadTextGroup Failed! - " + strFileName);
			}
			else
			{
				TsLog.Log("Success! g_tsTxtMgr.LoadTextGroup! - " + strFileName);
			}
		}

		yield return null;
	}
	
	void Update()
	{		
	}
	
	void OnGUI()
	{
	}
	
	void OnApplicationQuit()
	{
	}
}
