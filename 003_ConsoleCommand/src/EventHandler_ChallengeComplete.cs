/*
 * Writes the given id into the reused Value, then raises ChallengeComplete; nothing happens when
 * there are no listeners.
 */
using System;

public class EventHandler_ChallengeComplete 
{
	public EventArgs_ChallengeComplete Value = new EventArgs_ChallengeComplete();
	
	public event EventHandler ChallengeComplete;	
	
	public void OnTrigger(int challengeUnique)
	{
		if(ChallengeComplete != null && Value != null)
		{
			Value.Set(challengeUnique);
			ChallengeComplete(this,Value);
		}
	}
}
