/*
 * Carries the unique id of a completed challenge for event listeners.
 */
using System;
using UnityEngine;
using Protocol.Plugin.Define;

public class EventArgs_ChallengeComplete : EventArgs
{
	public int m_ChallengeUnique;
	
	public void Set(int challengeUnique)
	{
		m_ChallengeUnique = challengeUnique;
	}
}
