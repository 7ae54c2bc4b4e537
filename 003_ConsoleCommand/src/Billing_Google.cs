/*
 * Billing_Base implementation that blocks overlapping purchases and shows a loading spinner while
 * one runs. BillingStartEvent refuses when a purchase is already in progress; otherwise it pauses
 * the main framework, shows the spinner and schedules a 300 second timeout. BillingFinishEvent,
 * OnError and the timeout each clear isProcessing and hide the spinner.
 */
using UnityEngine;


public class Billing_Google : Billing_Base
{
	/// <summary>
	/// The scheduled Invoke is never cancelled. This flag makes a late LoadingSpinTimeout call do
	/// nothing when the purchase has already finished or failed.
	/// </summary>
	bool isTimeout = false;

    #region Base

    public override bool BillingStartEvent ( )
    {
        if (isProcessing)
        {
            return false;
        }

        this.isProcessing = true;
		bool bRet = true;

		NmMainFrameWork.isPause = true;
		LoadingSpin_Dlg.Show_LoadingSpin(true);

		isTimeout = true;
		Invoke("LoadingSpinTimeout", 300f);

		return bRet;
    }

    //구매가 완료될때 해준다 / 구매 실패해도
    public override bool BillingFinishEvent ( string ItemID )
    {
        isProcessing = false;
		bool bRet = true;
		isTimeout = false;
		NmMainFrameWork.isPause = false;

		Debug.Log( string.Format("BillingFinishEvent : {0}", ItemID));
		LoadingSpin_Dlg.Show_LoadingSpin(false);

		return bRet;
    }
    
    public override void OnError ( long ErrorCode , string ErrorMsg )
    {
        Debug.Log ( " ============================== Billing_Google -> OnError() -> Errorcode = " + ErrorCode + " ErrorMsg = " + ErrorMsg );

        this.isProcessing = false;
		NmMainFrameWork.isPause = false;
		isTimeout = false;

		#region 애러코드별 팝업메시지 분기
		string errorTitle = ValtaNix.NTextManager.Instance.GetText( "Interface", 2103 );	
		string errorMsg = string.Empty;

		// 301 ~ 308
		if(ErrorCode >= 301 && ErrorCode <= 308)
		{
			// Codes raised by Billing_Base (302, 303 and 308) pick this text. BSHandler's socket
			// error 501 falls into the next branch.
			errorMsg = ValtaNix.NTextManager.Instance.GetText( "Interface", 2106 );
		}
		// 501 ~ 502
		else if(ErrorCode == 501 || ErrorCode == 502)
		{
			errorMsg = ValtaNix.NTextManager.Instance.GetText( "Interface", 2107 );
		}
		// 601
		else if(ErrorCode == 601)
		{
			errorMsg = ValtaNix.NTextManager.Instance.GetText( "Interface", 2109 );
		}
		// 나머지
		else
		{
			errorMsg = ValtaNix.NTextManager.Instance.GetText( "Interface", 2104 );
		}
		#endregion

		LoadingSpin_Dlg.Show_LoadingSpin(false);
	}

	private void LoadingSpinTimeout()
	{
		if(isTimeout == false)
			return;

		Debug.Log( " ================================================================ Billing_Google -> LoadingSpinTimeout() -> Time is over!");
		
		this.isProcessing = false;
		isTimeout = false;

		LoadingSpin_Dlg.Show_LoadingSpin(false);
	}

	#endregion
}
