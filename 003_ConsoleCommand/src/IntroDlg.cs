using System.Collections;
using UnityEngine;

/// <summary>
/// The intro screen shown behind the login window when the player comes back to the login stage
/// (StgLoginMobile on a relogin): its picture stays up for INTRO_SECONDS; until then the intro is
/// not over (introEnd), and the login buttons that wait for it do nothing.
/// </summary>
public class IntroDlg : Form
{
	public const float INTRO_SECONDS = 1.5f;

	public static bool introEnd = false;

	UITexture m_DT_IntroBG;

	public override void OnInitComponent()
	{
		base.container.isFormBg = false;
		m_DT_IntroBG = dataBindContext.Get<UITexture>("DT_IntroBG");
	}

	public override void OnEnter()
	{
		introEnd = false;
		if (m_DT_IntroBG != null)
			m_DT_IntroBG.gameObject.SetActive(true);
		StartCoroutine(PlayIntro());
	}

	IEnumerator PlayIntro()
	{
		yield return new WaitForSeconds(INTRO_SECONDS);
		introEnd = true;
	}
}
