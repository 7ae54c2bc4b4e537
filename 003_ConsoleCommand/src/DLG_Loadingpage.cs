using UnityEngine;

/// <summary>
/// The loading page's cloud: it closes over the screen before a stage is reloaded and opens again
/// once the new one is up. Callers wait until the closing has started and ended.
/// </summary>
public class DLG_Loadingpage : Form
{
	public const string CLOUD_CLOSE = "cloud_close";
	public const string CLOUD_OPEN = "cloud_open";

	/// <summary>
	/// The cloud's animation: whether the last clip asked for started and whether it still plays.
	/// </summary>
	public class CloudEffect
	{
		private Animation m_Animation;
		private bool m_bStart;

		public CloudEffect(Animation animation)
		{
			m_Animation = animation;
		}

		public void Play(string clip)
		{
			m_bStart = m_Animation != null && m_Animation.Play(clip);
		}

		public bool AnimationIsStart()
		{
			return m_bStart;
		}

		public bool AnimationIsPlaying()
		{
			return m_Animation != null && m_Animation.isPlaying;
		}
	}

	public CloudEffect EF_CLOUD { get; private set; }

	public override void OnInitComponent()
	{
		EF_CLOUD = new CloudEffect(GetControl<Animation>("EF_Cloud"));
	}

	/// <summary>
	/// Covers the screen with the cloud.
	/// </summary>
	public void EfCloud_Close()
	{
		EF_CLOUD.Play(CLOUD_CLOSE);
	}

	/// <summary>
	/// Clears the cloud from the screen.
	/// </summary>
	public void EfCloud_Open()
	{
		EF_CLOUD.Play(CLOUD_OPEN);
	}

	public bool IsPlayingAnimation()
	{
		return EF_CLOUD.AnimationIsPlaying();
	}
}
