using UnityEngine;

/// <summary>
/// The device's full-screen movie player: plays a movie from an address, and keeps the line of
/// text shown over it (the patch progress).
/// </summary>
public class NrUserDeviceInfo : NrTSingleton<NrUserDeviceInfo>
{
	private string m_strMovieText = string.Empty;

	private NrUserDeviceInfo()
	{
	}

	public string MovieText
	{
		get { return m_strMovieText; }
	}

	public void PlayMovieURL(string url, Color bgColor, bool bShowToast, float volume)
	{
		TsPlatform.Operator.PlayMovieURL(url, bgColor, bShowToast, volume);
	}

	public void SetMovieText(string text)
	{
		m_strMovieText = text;
		TsLog.Log("[Movie] {0}", text);
	}
}
