/*
 * Runs Update on every entry of the OthersWarManager list as a coroutine spread over several
 * frames, on one GameObject that is found or created by name. Draw creates that object when no
 * instance exists, and Awake then starts the work; otherwise Draw restarts the existing instance.
 * The static isDoing flag stops a second run from starting while one is active, and isEnd becomes
 * true once a run finishes or stops early.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class OthersWarBehaviour : MonoBehaviour
{
	public static readonly int DrawAsyncWaitCount = 50;

	public static bool isDoing;
	public static bool isEnd;
	public static bool isReset;

	public static OthersWarBehaviour instance = null;

	public static void SetDrawUnitsBehaviour()
	{
		GameObject obj = GameObject.Find("OthersWarBehaviour");
		if (obj == null)
		{
			obj = new GameObject("OthersWarBehaviour");
			isDoing = false;
			isEnd = false;
		}

		if (null == obj.transform.GetComponent<OthersWarBehaviour>())
		{
			obj.AddComponent<OthersWarBehaviour>();
		}
	}

	#region Component Monobehaviour
	void Awake()
	{
		instance = this;
		StartProcess();
	}
	#endregion

	public static void Draw()
	{
		if (instance == null)
		{
			SetDrawUnitsBehaviour();
		}
		else
		{
			// 중복 검사는 StartProcess() 에서 처리함으로 여기서는 따로 확인 필요 없음.
			instance.StartProcess();
		}
	}

	public void StartProcess()
	{
		if (!isDoing)
		{
			isDoing = true;
			isEnd = false;
			StartCoroutine(Process_ASync());
		}
	}

	public IEnumerator Process_ASync()
	{		
		yield return StartCoroutine(DrawAsync());

		isEnd = true;
		isDoing = false;
	}


	private IEnumerator DrawAsync()
	{
		List<OthersWarInfoClient> othersWarList = NrTSingleton<OthersWarManager>.Instance.GetOthersWarList();

		if (othersWarList.Count == 0)
		{
			yield break;
		}

		// If Count/50 is at most 50, the batch size is 50; otherwise it is Count/50. For 120
		// entries the batch is 50, so the coroutine yields after indexes 49 and 99. For 5000
		// entries the batch is 100.
		int divideCount = othersWarList.Count / DrawAsyncWaitCount <= DrawAsyncWaitCount ? DrawAsyncWaitCount : othersWarList.Count / DrawAsyncWaitCount;

		for (int iList = 0; iList < othersWarList.Count; iList++ )
		{
			// The walk stops when World_Main_Dlg.IsStop is false or isReset is set, and it clears
			// isReset so the next run goes ahead.
			if ( !World_Main_Dlg.IsStop || isReset )
			{
				isReset = false;

				yield break;
			}

			othersWarList[iList].Update();
				
			if ( iList % divideCount == divideCount-1 )
				yield return true;

		}

		yield return true;

	}

}
