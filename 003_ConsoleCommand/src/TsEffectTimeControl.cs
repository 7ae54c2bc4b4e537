using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The time line of an effect object: each particle part is switched on at its start time and off
/// at its end time (0: it stays), counted from when the effect came up, calling the functions set
/// for it; fEffectMaxTime is the length of the whole effect.
/// </summary>
public class TsEffectTimeControl : MonoBehaviour
{
	[Serializable]
	public class ParticleEffect
	{
		public GameObject goParticle;
		public float fStartTime;
		public float fEndTime;

		[NonSerialized] public Action StartFunc;
		[NonSerialized] public Action EndFunc;
		[NonSerialized] public bool bStarted;
		[NonSerialized] public bool bEnded;
	}

	public float fEffectMaxTime = 0f;
	public List<ParticleEffect> listParticleEffect = new List<ParticleEffect>();

	private float _StartTime = 0f;

	void OnEnable()
	{
		_StartTime = Time.time;
		foreach (ParticleEffect particle in listParticleEffect)
		{
			particle.bStarted = false;
			particle.bEnded = false;
			if (particle.goParticle != null)
				particle.goParticle.SetActive(false);
		}
	}

	public void SetParticleFunc(int Index, Action StartFunc, Action EndFunc)
	{
		if (Index < 0 || Index >= listParticleEffect.Count)
			return;

		listParticleEffect[Index].StartFunc = StartFunc;
		listParticleEffect[Index].EndFunc = EndFunc;
	}

	void Update()
	{
		float elapsed = Time.time - _StartTime;
		foreach (ParticleEffect particle in listParticleEffect)
		{
			if (!particle.bStarted && elapsed >= particle.fStartTime)
			{
				particle.bStarted = true;
				if (particle.goParticle != null)
					particle.goParticle.SetActive(true);
				if (particle.StartFunc != null)
					particle.StartFunc();
			}

			if (particle.bStarted && !particle.bEnded && particle.fEndTime > 0f && elapsed >= particle.fEndTime)
			{
				particle.bEnded = true;
				if (particle.goParticle != null)
					particle.goParticle.SetActive(false);
				if (particle.EndFunc != null)
					particle.EndFunc();
			}
		}
	}
}
