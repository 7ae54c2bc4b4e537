using UnityEngine;

/// <summary>
/// Put on an effect's root: once the animator it is told to watch has played its state to the
/// end, the root is hidden again, so a one-shot effect (a cut-scene, a hit, a skill) that is shown
/// to fire goes away by itself and can be fired again later (RePlaymode_Battle_Dlg, the story-mode
/// effects).
/// </summary>
public class AnimatorWatcher : MonoBehaviour
{
	private Animator m_WatchAnimator = null;

	/// <summary>
	/// Starts watching; a second call watches the new animator instead, from its new start. The
	/// object is hidden on the first frame the state has run its whole length (normalized time 1).
	/// </summary>
	public void WatchAnimatorPlayEnd(Animator targetAnimator)
	{
		m_WatchAnimator = targetAnimator;
		enabled = (targetAnimator != null);
	}

	public bool IsWatching
	{
		get { return m_WatchAnimator != null; }
	}

	private void Update()
	{
		// Nothing watched, or the watched animator went away with its object: nothing to hide.
		if (m_WatchAnimator == null)
		{
			return;
		}

		if (m_WatchAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
		{
			return;
		}

		m_WatchAnimator = null;
		gameObject.SetActive(false);
	}
}
