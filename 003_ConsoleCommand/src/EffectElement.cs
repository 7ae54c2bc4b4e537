using UnityEngine;

public class EffectElement
{
	public int						EF_ID;						// 이펙트 아이디...
	public EffectPFUnit				DelayUnit;					// Delay Unit
	public EffectPFUnit				BaseUnit;					// Base Unit
	public EffectPFUnit				HitUnit;					// Hit Unit
	public EffectPFUnit				LoopUnit;					// 이펙트 Loop Unit
	public EffectPFUnit				FinishUnit;					// 이펙트 종료시 발생되는 유니트

	public float					fDelayTime;					// 이펙트 이동전까지 Delay Time
	public float					fDestroyTime = 5;			// 이펙트 파괴 Time...
	public float					fGravity;					// 이펙트 Gravity

	public E_EFECT_TACK				Track;						// 이펙트 트레킹
	public GameObject				Parent;						// 어디에 붙어 있어야 하는가
	public GameObject				Target;						// 캐스팅이든 샷이든 그 이펙트에 타겟 지점...

	public EffectElement() { }

	/// <summary>
	/// Builds a one-line debug summary: track, ID, delay and destroy times, then each stage unit
	/// that is set.
	/// </summary>
	public string DebugOut()
	{
		string str = string.Empty;

		str += ":" + Track;
		str += ":E:" + EF_ID;
		str += " DelayT:" + fDelayTime;
		str += " DestroyT:" + fDestroyTime;

		// Null stage units are skipped, so an effect with no units prints only the header fields.
		if ( null != DelayUnit )
		{
			str += ", [Delay-]" + DelayUnit.DebugOut();
		}
		if ( null != BaseUnit )
		{
			str += ", [BaseUnit-]" + BaseUnit.DebugOut();
		}
		if ( null != HitUnit )
		{
			str += ", [HitUnit-]" + HitUnit.DebugOut();
		}
		if ( null != LoopUnit )
		{
			str += ", [LoopUnit-]" + LoopUnit.DebugOut();
		}

		return str;
	}
}
