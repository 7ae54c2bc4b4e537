using UnityEngine;

/// <summary>
/// Moves the scene's one audio listener onto an object (the camera, or the player's character):
/// Switch takes the listener off every other object and puts it on this one.
/// </summary>
public class TsAudioListenerSwitcher
{
	/// <summary>Keeps the listener turned as the main camera is, while it sits on a character.</summary>
	public class ListenerRotator : MonoBehaviour
	{
		void LateUpdate()
		{
			if (Camera.main != null)
				transform.rotation = Camera.main.transform.rotation;
		}
	}

	private readonly GameObject m_Target;

	public TsAudioListenerSwitcher(GameObject target)
	{
		m_Target = target;
	}

	public void Switch()
	{
		if (m_Target == null)
			return;

		foreach (AudioListener listener in Object.FindObjectsOfType<AudioListener>())
		{
			if (listener.gameObject != m_Target)
				Object.Destroy(listener);
		}
		if (m_Target.GetComponent<AudioListener>() == null)
			m_Target.AddComponent<AudioListener>();
	}

	public void ApplyListenerRotator()
	{
		if (m_Target != null && m_Target.GetComponent<ListenerRotator>() == null)
			m_Target.AddComponent<ListenerRotator>();
	}
}
