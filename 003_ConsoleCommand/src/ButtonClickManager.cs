using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a button (by its index) from sending the same request twice. A lock is taken by the first
/// Check_Button_Lock and holds until the server's answer releases all locks
/// (Release_AllButtonCheck) or BUTTON_LOCK_SECONDS pass; a time check holds a button for the
/// seconds Set_ButtonTimeCheck gives it.
/// </summary>
public class ButtonClickManager : NrTSingleton<ButtonClickManager>
{
	public const float BUTTON_LOCK_SECONDS = 10f;

	// The time each lock or time check ends, by the button's index.
	private Dictionary<int, float> m_ButtonLock = new Dictionary<int, float>();
	private Dictionary<int, float> m_ButtonTime = new Dictionary<int, float>();

	private ButtonClickManager()
	{
	}

	/// <summary>
	/// True when the button is locked (the click is to be dropped); else locks it and answers
	/// false.
	/// </summary>
	public bool Check_Button_Lock(int index)
	{
		float endTime;
		if (m_ButtonLock.TryGetValue(index, out endTime) && Time.realtimeSinceStartup < endTime)
			return true;

		m_ButtonLock[index] = Time.realtimeSinceStartup + BUTTON_LOCK_SECONDS;
		return false;
	}

	public void Release_AllButtonCheck()
	{
		m_ButtonLock.Clear();
	}

	/// <summary>
	/// True when the button may be used: no time check runs on it any more.
	/// </summary>
	public bool Is_ButtonTimeCheck(int index)
	{
		float endTime;
		if (m_ButtonTime.TryGetValue(index, out endTime))
			return Time.realtimeSinceStartup >= endTime;
		return true;
	}

	public void Set_ButtonTimeCheck(int index, long seconds)
	{
		m_ButtonTime[index] = Time.realtimeSinceStartup + seconds;
	}
}
