/*
 * Main system menu dialog. It binds a title, a close button, and buttons that open the account,
 * settings, server select, coupon and customer-support dialogs through UIMgr. The coupon button is
 * hidden once at setup if ContentLimitManager disallows coupons, while the server select button's
 * visibility is rechecked on every show. Opening and closing each play their own sound.
 */
using UnityEngine;

public class System_Main_Dlg : Form
{
	// sys dlg
	private UILabel La_title;
	private	UITextButton m_BT_Close;
	private UITextButton m_BT_Account;
	private UITextButton m_BT_System;
	private UITextButton m_BT_QnA;
	private UITextButton BT_Coupon;
	private UITextButton BT_ServerSelect;

	public override void OnInitComponent()
	{
		SetLayer0();
		SetLayer1();
	}
	
	public override void OnInitData()
	{
	}
	
	public override void OnEnter()
	{
	}
	
	public override void OnClose()
	{
		// base.OnClose runs before the close sound is requested.
		base.OnClose();
        TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DOMESTIC", "EXPEDITION_CLOSE", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay );
	}
	
	public override void OnRefresh()
	{
		
	}

	private void SetLayer0()
	{
		La_title						= dataBindContext.Get<UILabel>("La_title");
		La_title.text					= NrTSingleton<TableText>.Instance.GetTextByInterface("477");
		m_BT_Close						= dataBindContext.Get<UITextButton>("BT_Close");
		m_BT_Close.Click = delegate(UITextButton obj)
		{
			// Closing goes through base.container.Close rather than through the form's own Close.
			base.container.Close();
		};
	}

	private void SetLayer1()
	{
		m_BT_Account					= dataBindContext.Get<UITextButton>("BT_Account");
		m_BT_Account.Click				= OnClick_Account;

		m_BT_System						= dataBindContext.Get<UITextButton>("BT_System");
		m_BT_System.Click				= OnClick_System;

		m_BT_QnA						= dataBindContext.Get<UITextButton>("BT_QnA");
		m_BT_QnA.Click					= OnClickQnA;

		BT_Coupon						= dataBindContext.Get<UITextButton>("BT_Coupon");
		BT_Coupon.Click					= OnClickCoupon;

		// Checked only here during OnInitComponent, unlike the server select button, which OnShow
		// rechecks.
		if( !NrTSingleton<ContentLimitManager>.Instance.CanUseCoupon() )
		{
			BT_Coupon.gameObject.SetActive(false);
		}


		BT_ServerSelect = dataBindContext.Get<UITextButton>( "BT_ServerSelect" );
		BT_ServerSelect.Click = OnClickServerSelect;
	}

	private void OnClick_Account(UITextButton obj)
	{
		System_Account_Dlg dialog = MonoBehaviour_Singleton<UIMgr>.Instance.Open<System_Account_Dlg>(G_ID.SYSTEM_ACCOUNT_DLG);
		// The account dialog is filled by SetData right after it opens. System_Config_Dlg instead
		// calls SetData from its own OnInitData.
		dialog.SetData();
	}

	private void OnClick_System(UITextButton obj)
	{
		System_Config_Dlg dialog = MonoBehaviour_Singleton<UIMgr>.Instance.Open<System_Config_Dlg>(G_ID.SYSTEM_CONFIG_DLG);
	}

	private void OnClick_Cafe(UITextButton obj)
	{
		if( !TsPlatform.IsEditor )
		{
		}
	}

	private void OnClickServerSelect( UITextButton obj )
	{
		MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Server_Select>( G_ID.DLG_SERVER_SELECT );
	}

	public override void OnShow()
	{
		// 서버선택 PVP나 Dev 서버에서는 동작하지 않게 한다
		if( NrTSingleton<ContentLimitManager>.Instance.CanUseServerMove() )
		{
			// Visibility is set on every show, so whether a server move is allowed or barred is
			// applied each time the menu opens.
			BT_ServerSelect.gameObject.SetActive( true );
		}
		else
		{
			BT_ServerSelect.gameObject.SetActive( false );
		}

        TsAudioManager.Container.RequestAudioClip( "UI_SFX", "DOMESTIC", "EXPEDITION_OPEN", NrAudioClipDownloaded.OnEventAudioClipDownloadedImmedatePlay);
	}

	private void OnClickCoupon(UITextButton _btn)
	{
		TsLog.Log("OnClickCoupon");
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		DLG_Coupon dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_Coupon>(G_ID.DLG_COUPON);
		if (dlg != null)
		{
		
		}
	}

	private void OnClickQnA(UITextButton _btn)
	{
		// Records a "customer" placement event before the support dialog opens.
		NrTSingleton<TapjoyEventManager>.Instance.Placement("customer");

		TsLog.Log("OnClickQnA");
		NrSound.ImmedatePlay("UI_SFX", "ETC", "COMMON_CLICK");
		
		DLG_System_CS dlg = MonoBehaviour_Singleton<UIMgr>.Instance.Open<DLG_System_CS>(G_ID.DLG_SYSTEM_CS);
		if (dlg != null)
		{
	
		}
	}
}
