using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 현재 누가, 어떤 점령직업인지 관리
/// </summary>
public partial class EnthorneOccupyManager : NrTSingleton<EnthorneOccupyManager>
{
	public struct ENTHRONE_OCCUPY_LITE
	{
		public int buildingKind;			// 건물 종류 동일한 성 기준
		public long occupyCharID;			// 누가 점령했는지
	}

	/// <summary>
	/// Keyed by occupying character ID, so one character holds at most one entry and a later add
	/// replaces it.
	/// </summary>
	private Dictionary<long, ENTHRONE_OCCUPY_LITE> occupyByMaster = new Dictionary<long, ENTHRONE_OCCUPY_LITE>();
	
	public enum eOCCUPY_TYPE
	{
		NONE = 0,
		MAIN,
		SUB
	}

	private EnthorneOccupyManager()
	{
	}

	public void Clear()
	{
		occupyByMaster.Clear();
	}

	public void Init()
	{

	}

	/// <summary>
	/// 점령 정보 등록
	/// </summary>
	/// <param name="occupy"></param>
	public void AddOccpyInfo( ENTHRONE_OCCUPY_LITE occupy )
	{
		// Non-castle buildings are ignored.
		if (IsCastleBuilding(occupy.buildingKind) == false)
			return;

		occupyByMaster[occupy.occupyCharID] = occupy;
	}

	/// <summary>
	/// 성주 이름 리턴
	/// </summary>
	/// <param name="charID"></param>
	public string GetJobName( long charID )
	{
		int buildingKind = GetOccupyBuildingKind(charID);
		return GetJobName(buildingKind);
	}

	public int GetOccupyBuildingKind(long charID)
	{
		// Non-positive IDs and unknown characters both yield -1.
		if (charID <= 0)
			return -1;

		if (occupyByMaster.ContainsKey(charID))
			return occupyByMaster[charID].buildingKind;

		return -1;
	}

	/// <summary>
	/// 성주 이름 리턴(건물 인덱스 기준)
	/// </summary>
	/// <param name="buildingKind"></param>
	public string GetJobName( int buildingKind )
	{
		NrDataEnthroneCastleInfo eutheInfo = NrTSingleton<NrTableEnthroneCastleInfo>.Instance.GetData(buildingKind);
		if (eutheInfo == null)
			return string.Empty;

		// Building kind 1 gets its own fixed text; all others are table name plus a suffix.
		if( buildingKind == 1 ) 
		{
			return NrTSingleton<TableText>.Instance.GetTextByInterface( "2488" );
		}
		
		string jobName = string.Empty;
		jobName = NrTSingleton<TableText>.Instance.GetText(eutheInfo.langType, eutheInfo.langIdx);
		jobName += NrTSingleton<TableText>.Instance.GetTextByInterface("2683");
		
		return jobName;
	}

	/// <summary>
	/// 타입 리턴
	/// </summary>
	/// <param name="charID"></param>
	public eOCCUPY_TYPE GetOccupyType( long charID )
	{
		int buildingKind = GetOccupyBuildingKind(charID);
		// Kinds 0 and below, including the -1 for unknown, count as no occupation.
		if( buildingKind <= 0 )
			return eOCCUPY_TYPE.NONE;

		if( buildingKind == 1 )
			return eOCCUPY_TYPE.MAIN;
		else
			return eOCCUPY_TYPE.SUB;
	}
}
