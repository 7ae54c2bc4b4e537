/*
 * Shows a top-depth loading spinner whose sprite rotates in a loop, with a dark background that
 * starts hidden and is toggled by ShowLoadingBlackBG. The static Show_LoadingSpin fetches the
 * dialog from UIMgr, opens it again if it is missing or flagged destroyed, and then shows or hides
 * it.
 */
using UnityEngine;

public class LoadingSpin_Dlg : Form
{
	private const float m_fAngle = 5f;

	private UISprite m_dtBlackBG;

	private UISprite m_dtLoadingSpin;

	public override void OnInitComponent()
	{
		base.container.isTopDepth = true;
		m_dtLoadingSpin = base.dataBindContext.Get<UISprite>("DT_Loading");
		// TweenRotation360 in Loop style turns the sprite to -360 degrees around z over each
		// 1.1-second cycle.
		TweenRotation360 tweenRotation = m_dtLoadingSpin.gameObject.AddComponent<TweenRotation360>();
		tweenRotation.to = new Vector3(0f, 0f, -360f);
		tweenRotation.style = UITweener.Style.Loop;
		tweenRotation.duration = 1.1f;
		m_dtBlackBG = base.dataBindContext.Get<UISprite>("DT_BlackBG");
		m_dtBlackBG.gameObject.SetActive(false);
	}

	public override void OnInitData()
	{
	}

	public override void OnEnter()
	{
	}

	public override void OnClose()
	{
	}

	public override void OnRefresh()
	{
	}

	public void ShowLoadingBlackBG(bool a_bIsShowBlackBG)
	{
		m_dtBlackBG.gameObject.SetActive(a_bIsShowBlackBG);
	}

	public static void Show_LoadingSpin(bool a_bIsShow)
	{
		Show_LoadingSpin(a_bIsShow, false);
	}

	public static void Show_LoadingSpin(bool a_bIsShow, bool a_bIsShowBlackBG)
	{
		LoadingSpin_Dlg loadingSpin_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Get<LoadingSpin_Dlg>(G_ID.LOADINGSPIN_DLG, string.Empty);
		// An instance that UIMgr still returns but that is flagged isDestory counts as missing and
		// is opened again.
		if (loadingSpin_Dlg == null || loadingSpin_Dlg.isDestory)
		{
			loadingSpin_Dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<LoadingSpin_Dlg>(G_ID.LOADINGSPIN_DLG, string.Empty);
		}
		if (a_bIsShow)
		{
			loadingSpin_Dlg.Show();
		}
		else
		{
			loadingSpin_Dlg.Hide();
		}
	}
}
