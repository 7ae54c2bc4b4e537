/*
 * Holds one soldier record: kind, position type and count. It is filled from another NrSoldierInfo
 * or from a protocol SOLDIER_INFO, whose kind is widened to int, and SetCnt overwrites only the
 * count.
 */
using PROTOCOL;
using Protocol.Plugin.Define;
using TsBundle;
using UnityEngine;

public class NrSoldierInfo
{
    public int		SOLKind;			// 병사 종류 
    public byte		PosType;            // 병사 위치  ( 대기 , 전투 , 치료)
    public int		Sol_Cnt;			// 병력 숫자

    public NrSoldierInfo()
	{
		this.SOLKind = 0;
		this.PosType = 0;
		this.Sol_Cnt = 0;
	}

	public void Set(NrSoldierInfo pkInfo)
	{
		this.SOLKind = pkInfo.SOLKind;
		this.PosType = pkInfo.PosType;
		this.Sol_Cnt = pkInfo.Sol_Cnt;
	}

	public void Set(SOLDIER_INFO pkInfo)
	{
		this.SOLKind = (int)pkInfo.Sol_Kind;
		this.PosType = pkInfo.PosType;
		this.Sol_Cnt = pkInfo.Sol_Cnt;
	}

	public void SetCnt(int _cnt)
	{
		this.Sol_Cnt = _cnt;
	}
}
