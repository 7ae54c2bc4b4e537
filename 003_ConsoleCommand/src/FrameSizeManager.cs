using UnityEngine;

/// <summary>
/// Sorts the screen into the frame sizes the layouts are made for: 4:3, 16:10, or 16:9 (wider
/// screens count as 16:9). ResizeScreen measures the screen, long side over short side, and takes
/// the nearest of the three; the Is* answers come from that measure, e.g. 1024x768 is 4:3,
/// 1280x800 16:10 and 1920x1080 16:9.
/// </summary>
public class FrameSizeManager
{
	public enum eFrameSize
	{
		RATIO_4_3,
		RATIO_16_10,
		RATIO_16_9,
	}

	private static FrameSizeManager s_Instance = null;

	private eFrameSize m_eFrameSize = eFrameSize.RATIO_16_9;

	public static FrameSizeManager Instance()
	{
		if (s_Instance == null)
			s_Instance = new FrameSizeManager();
		return s_Instance;
	}

	public void ResizeScreen()
	{
		int longSide = Mathf.Max(Screen.width, Screen.height);
		int shortSide = Mathf.Min(Screen.width, Screen.height);
		if (shortSide <= 0)
			return;

		// The cuts lie halfway between the ratios: 4:3 is 1.333, 16:10 is 1.6 and 16:9 is 1.778.
		float ratio = (float)longSide / (float)shortSide;
		if (ratio < (4f / 3f + 16f / 10f) * 0.5f)
			m_eFrameSize = eFrameSize.RATIO_4_3;
		else if (ratio < (16f / 10f + 16f / 9f) * 0.5f)
			m_eFrameSize = eFrameSize.RATIO_16_10;
		else
			m_eFrameSize = eFrameSize.RATIO_16_9;
	}

	public bool Is4to3()
	{
		return m_eFrameSize == eFrameSize.RATIO_4_3;
	}

	public bool Is16to10()
	{
		return m_eFrameSize == eFrameSize.RATIO_16_10;
	}
}
