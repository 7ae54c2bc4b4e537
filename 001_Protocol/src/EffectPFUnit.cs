/*
 * Holds the settings for one effect (resource path, sound resource, attach type, lifetime and a
 * numeric ID) plus references to the spawned instance and its parent. Constructors and setters
 * fill the settings. Clone copies only the settings and leaves the instance and parent null.
 * Release drops those two references.
 */
using UnityEngine;

public class EffectPFUnit
{
	public const float INSTANCE_DELETE_TIME = 10f;

	public E_EFECT_ATTACH_TYPE AttachType;
	public string EffectKey = string.Empty;
	/// <summary>
	/// This 5-second default applies only to the parameterless constructor. The one-argument
	/// constructor replaces it with INSTANCE_DELETE_TIME.
	/// </summary>
	public float DestroyTime = 5f;
	public string Res = string.Empty;
	public string SoundRes = string.Empty;
	public GameObject InstanteEffect;
	public GameObject Parent;
	public int m_iEffectUnitID;

	public EffectPFUnit()
	{
	}

	public EffectPFUnit(string _Res)
	{
		Res = _Res;
		DestroyTime = INSTANCE_DELETE_TIME;
	}

	public EffectPFUnit(string _Res, float _Time)
	{
		Res = _Res;
		DestroyTime = _Time;
	}

	public EffectPFUnit(string _Res, string _SoundRes, float _Time)
	{
		SetRes(_Res);
		SetSoundRes(_SoundRes);
		SetTime(_Time);
	}

	public EffectPFUnit Clone()
	{
		return new EffectPFUnit
		{
			EffectKey = EffectKey,
			Res = Res,
			SoundRes = SoundRes,
			AttachType = AttachType,
			DestroyTime = DestroyTime,
			m_iEffectUnitID = m_iEffectUnitID
		};
	}

	public void Release()
	{
		InstanteEffect = null;
		Parent = null;
	}

	public string DebugOut()
	{
		return string.Format("Res:[{0}], At:[{1}]", Res, AttachType);
	}

	public void SetEffectKey(string _EffectKey)
	{
		EffectKey = _EffectKey;
	}

	public void SetRes(string _Res)
	{
		Res = _Res;
	}

	public void SetTime(float _Time)
	{
		DestroyTime = _Time;
	}

	public void SetSoundRes(string _SoundRes)
	{
		SoundRes = _SoundRes;
	}

	public void SetAttachType(E_EFECT_ATTACH_TYPE _AttachT)
	{
		AttachType = _AttachT;
	}

	public void SetEffectUnitID(int iEffectUnitID)
	{
		m_iEffectUnitID = iEffectUnitID;
	}

	public int GetEffectUnitID()
	{
		return m_iEffectUnitID;
	}
}
