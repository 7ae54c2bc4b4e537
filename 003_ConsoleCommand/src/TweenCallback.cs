/*
 * Forwards a finished tween to OnFinish, when one is assigned.
 */
using System;
using UnityEngine;

public class TweenCallback : MonoBehaviour
{
	public Action<UITweener> OnFinish;

	public void OnFinishedTween(UITweener tween)
	{
		if (this.OnFinish != null)
		{
			this.OnFinish(tween);
		}
	}
}
