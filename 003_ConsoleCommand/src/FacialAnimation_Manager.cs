using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a one-piece model's face animations: the clip named after the animation type on each
/// Animation of the model that has it, until it is stopped.
/// </summary>
public class FacialAnimation_Manager : NrTSingleton<FacialAnimation_Manager>
{
	private Dictionary<Animation, string> m_kPlaying = new Dictionary<Animation, string>();

	private FacialAnimation_Manager()
	{
	}

	public void Play_FacialAnimation(NrCharDefine.eCharAnimationType a_eType, Nr3DCharNonePart a_kChar)
	{
		if (a_kChar == null || a_kChar.GetActorObject() == null)
			return;
		string strClip = a_eType.ToString();
		foreach (Animation kAnimation in a_kChar.GetActorObject().GetComponentsInChildren<Animation>(true))
		{
			if (kAnimation[strClip] == null)
				continue;
			kAnimation.Play(strClip);
			m_kPlaying[kAnimation] = strClip;
		}
	}

	/// <summary>
	/// Stops the face animations playing on the object and its children.
	/// </summary>
	public void Stop_FacialAnimation(GameObject a_kObject)
	{
		if (a_kObject == null)
			return;
		foreach (Animation kAnimation in a_kObject.GetComponentsInChildren<Animation>(true))
		{
			string strClip;
			if (!m_kPlaying.TryGetValue(kAnimation, out strClip))
				continue;
			kAnimation.Stop(strClip);
			m_kPlaying.Remove(kAnimation);
		}
	}
}
