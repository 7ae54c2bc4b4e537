/*
 * Caches the player's VIP state received from the server and answers VIP queries from it.
 * SetVipData derives the level from exp through NrTableVipInfo, and the parameter getters look up
 * the table entry for that level and a function type.
 */
using UnityEngine;

public class UserVip
{
	private long beforeExp = 0;
	private Protocol.Plugin.Define.COMMON_VIP_DATA vipData = new Protocol.Plugin.Define.COMMON_VIP_DATA();

	public UserVip()
	{

	}

	public void Clear()
	{
		vipData.exp = 0;
		vipData.level = 0;
		vipData.buffTime = 0;
		vipData.nextCheckTime = 0;
		vipData.daily = 0;
	}

	public void SetVipData(long exp, long buffTime, long nextCheckTime, int daily)
	{
	    vipData.exp = exp;
        // The level is recomputed only here; Clear sets it to 0 and leaves beforeExp untouched.
        vipData.level = NrTSingleton<NrTableVipInfo>.Instance.GetLevel(exp);
        vipData.buffTime = buffTime;
        vipData.nextCheckTime = nextCheckTime;
        vipData.daily = daily;
	}

	public long GetExp ()
	{
		return vipData.exp;
    }

	public int GetLevel()
	{
		return vipData.level;
	}

	public int GetBeforeLevel()
	{
		return NrTSingleton<NrTableVipInfo>.Instance.GetLevel(beforeExp);
    }

	public long GetBuffTime ()
	{
		return vipData.buffTime;
	}

	public long GetNextCheckTime ()
	{
		return vipData.nextCheckTime;
	}

	public int GetDaily()
	{
		return vipData.daily;
    }

	public void SetBeforeExp(long exp)
	{
		beforeExp = exp;
	}

	public long GetBeforeExp()
	{
		return beforeExp;
	}

	public bool IsVipBuffActive()
	{
		// Active only while buffTime is strictly later than the current time.
		return (vipData.buffTime > Plugin_Common.GetCurTime());
	}

	public void GetVipParam(Protocol.Plugin.Define.eVipFunc buffType, out int[] param)
	{
		param = new int[(int)Protocol.Plugin.Define.VIPCONTROL_COUNT.VIP_PARAM_COUNT];
		for (int i = 0; i < param.Length; ++i)
			param[i] = 0;

		NrDataVipDetail vipFuncInfo = NrTSingleton<NrTableVipInfo>.Instance.GetVipFuncInfo(GetLevel(), (int)buffType);

		// With no table entry for this level and function, every parameter stays 0.
		if (vipFuncInfo == null)
			return;

		for (int i = 0; i < param.Length; ++i)
			param[i] = vipFuncInfo.vipParam[i];
	}

	public int GetVipParam(Protocol.Plugin.Define.eVipFunc buffType, int paramNum)
	{
		// An out-of-range index yields 0 instead of reading the array.
		if (paramNum < 0 || paramNum >= (int)Protocol.Plugin.Define.VIPCONTROL_COUNT.VIP_PARAM_COUNT)
		{
			return 0;
		}

		NrDataVipDetail vipFuncInfo = NrTSingleton<NrTableVipInfo>.Instance.GetVipFuncInfo(GetLevel(), (int)buffType);

		if (vipFuncInfo == null)
			return 0;

		return vipFuncInfo.vipParam[paramNum];
	}

	public double GetVipParamPer(Protocol.Plugin.Define.eVipFunc buffType, int paramNum)
	{
		// Parameters are stored in units of 0.0001, so a stored 250 returns 0.025.
		return GetVipParam(buffType, paramNum) * 0.0001;
	}
}
