/*
 * Connects the Tapjoy SDK's static events to this Unity component and drives content placements by
 * name. Awake creates the name-to-placement map and subscribes the handlers.
 * RequestPlacementContent creates a placement once per name and asks it for content on every call.
 * When content is ready, the placement is shown, or dropped from the map if nothing is available.
 * A successful connection hands off to the TapjoyEventManager singleton with the start placement,
 * while the other handlers only log through ShowMessage.
 */
using System.Collections.Generic;
using System.Linq;
using TapjoyUnity;
using TapjoyUnity.MiniJSON;
using UnityEngine;

public class TapjoyEventListener : MonoBehaviour
{
    // Placements can be used to show an ad anywhere in your app. Ads can also be queue up for quicker loading.
    
    private Dictionary<string, TJPlacement> _placementDic;
    
    /// <summary>
    /// The events are static on Tapjoy and TJPlacement, so these handlers receive callbacks for
    /// every placement, not only those stored in the map.
    /// </summary>
    void Awake()
    {
        _placementDic = new Dictionary<string, TJPlacement>();
        
        Tapjoy.OnConnectSuccess += HandleConnectSuccess;
        Tapjoy.OnConnectFailure += HandleConnectFailure;

        TJPlacement.OnContentDismiss += CallbackOnContentDismissHandler;
        TJPlacement.OnContentReady += OnContentReadyHandler;
        TJPlacement.OnContentShow += OnContentShowHandler;
        TJPlacement.OnPurchaseRequest += OnPurchaseRequestHandler;
        TJPlacement.OnRequestFailure += OnRequestFailureHandler;
        TJPlacement.OnRequestSuccess += OnRequestSuccessHandler;
        TJPlacement.OnRewardRequest += OnRewardRequestHandler;
    }
    

    void OnDestroy()
    {
        Debug.Log("GameControl.OnDestroy()");
        
        Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleConnectFailure;
        
        // 리스트 클리어
        _placementDic.Clear();
    }
    
    /// <summary>
    /// Placements are cached per name: the first call creates and stores one, and later calls reuse
    /// it. Every call sends a new content request, whose result arrives through the handlers below.
    /// </summary>
    public void RequestPlacementContent(string placementName)
    {
        // Guards against a call made before Awake has created the map; such a call only logs and
        // requests nothing.
        if (_placementDic == null) {
            Debug.LogError("ERROR, TapjoyEventListener.cs, RequestPlacementContent(), _placementDic is null");
            return;    
        }
        
        if( _placementDic.ContainsKey(placementName) == false )
        {
            TJPlacement tjPlacement = TJPlacement.CreatePlacement(placementName);
            _placementDic.Add(placementName, tjPlacement);
        }
        
        _placementDic[placementName].RequestContent();
    }


    // 트랩죠이 요청 결과 처리용 함수

    /// <summary>
    /// The placement ad has been dismissed and is no longer visible.
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
    public void CallbackOnContentDismissHandler(TJPlacement placement)
    {
        ShowMessage("Tapjoy.CallbackOnContentDismissHandler({0})", placement);
    }

    /// <summary>
    /// Called when content (Tapjoy video unit or DirectPlay) has been cached and is ready to be shown.
    /// Can be triggered from a cached RequestContent() call (usually on app installation) or called by RequestContent() after explicit content request.
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
	public void OnContentReadyHandler(TJPlacement placement)
    {
        // Content is shown as soon as it is ready, so callers have no separate show step; a
        // placement without available content is not shown.
        ShowMessage("Tapjoy.OnContentReadyHandler({0})", placement);

        // 아무것도 등록 안되었으면 풀어주기
        if (placement.IsContentAvailable() == false)
        {
            // Removing the empty placement makes the next RequestPlacementContent for that name
            // create a fresh placement instead of reusing this one.
            RemovePlacement(placement);
            return;
        }

        // 트랩죠이 관련 화면 열기
        placement.ShowContent();
    }

    /// <summary>
    /// The placement ad will be shown in your app.
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
    public void OnContentShowHandler(TJPlacement placement)
    {
        ShowMessage("Tapjoy.OnContentShowHandler({0})", placement);
    }

    /// <summary>
    /// Called if the user has tapped on an item in the ad.
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
    /// <param name="request"></param>
    /// <param name="productId"></param>
    public void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId)
    {
        // The placement argument is not part of the log, because the format only fills in request
        // and productId.
        ShowMessage("Tapjoy.OnPurchaseRequestHandler(request={0}, productId={1})", request, productId);
    }

    /// <summary>
    /// Notifies that the content has not loaded, has expired, or is not available.
	/// Your code should stop showing content, but the health of the SDK is otherwise not impacted.
	/// If an error occurs, OnRequestFailure will be called after the SDK retries up to five times with an exponential backoff mechanism.
	/// If the error has not gone away at the end of that interval, then OnRequestSuccess is called to signify that things are good to go (if there's content available, OnContentReady is called as well).
	/// Five minutes after that, the SDK will retry just like it did when the session started.
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
    public void OnRequestFailureHandler(TJPlacement placement, string error)
    {
        // The map is left untouched, so the failed placement stays cached and the next
        // RequestPlacementContent for its name reuses it.
        ShowMessage("Tapjoy.OnRequestFailureHandler({0})", placement);
    }

    /// <summary>
    /// Called only when you explicitly request content via RequestContent() and after the content has been fetched.
    /// Indicates that content is now ready should immediately be available to show. This always comes before OnReady().
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
    public void OnRequestSuccessHandler(TJPlacement placement)
    {
        ShowMessage("Tapjoy.OnRequestSuccessHandler({0})", placement);
    }

    /// <summary>
    /// Called when the user has tapped on a reward ad. Typically used for offerwalls; your code should give virtual currency to the player. Note that virtual currency is awarded after the user backs out of the offer and not at the time of action completion.
    /// </summary>
    /// <param name="placement">Name of placement as configured on exchange. Used for segmentation of in-app events.</param>
    /// <param name="request"></param>
    /// <param name="itemId"></param>
    /// <param name="quantity"></param>
    public void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
    {
        // Only logs the reward; no item or currency is granted in this handler.
        ShowMessage("FiveRocks.OnRewardRequest(placement={0}, request={1}, itemId={2}, quantity={3})", placement, request, itemId, quantity);
    }

    /// <summary>
    /// Uses string.Format, so a literal brace in a format string would need doubling, while braces
    /// inside the arguments are printed as they are.
    /// </summary>
    private void ShowMessage(string format, params object[] args)
    {
        string formattedText = string.Format(format, args);
        Debug.Log(formattedText);
    }
    
    
        
    //////////////////////////////////////////////////////////
	
	public void HandleConnectSuccess() 
    {
		Debug.Log("Tapjoy Handle Connect Success");

        // The only handler that triggers further work: once the SDK has connected, the start
        // placement is requested through the TapjoyEventManager singleton.
        NrTSingleton<TapjoyEventManager>.Instance.Placement("start");
	}
	public void HandleConnectFailure() 
    {
		Debug.Log("Tapjoy Handle Connect Failure");
	}
    
    void RemovePlacement(TJPlacement placement)
    {
        // Keys the removal on GetName to match the names RequestPlacementContent stores; a name
        // not in the map is ignored.
        if ( _placementDic.ContainsKey(placement.GetName()) == false )
            return;
        
        _placementDic.Remove(placement.GetName());
    }
}
