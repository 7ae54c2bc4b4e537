/*
 * Loads event-trigger data from a bundle and passes the GameObjects built from it to a stored
 * callback. SetLoadingInfo must run first: it writes the bundle path, item type and callback into
 * static fields and raises HasLoadItem. LoadEventTrigger waits for the first loading screen, holds
 * one progress slot and downloads with ReadXML. LoadEventTrigger_ASync waits for a request,
 * downloads with ReadXML_ASync, then waits for readComplete before destroying the object it was
 * given. All state is static, so one request is pending at a time and a new SetLoadingInfo call
 * replaces the one before it.
 */
using System.Collections;
using TsBundle;
using UnityEngine;

public static class EventTriggerLoader
{
	private static LoadComplete _LoadComplete;
	private static string _Path;
	public delegate void LoadComplete( GameObject[] goTriggers );
	private static ItemType _ItemType;
	/// <summary>
	/// Set by ReadXML or ReadXML_ASync, and only when a callback is stored; LoadEventTrigger_ASync
	/// waits on this flag before it finishes.
	/// </summary>
	public static bool readComplete = false;

	static EventTriggerLoader()
	{
		Clear();
	}	

	/// <summary>
	/// Raised by SetLoadingInfo and lowered when a load loop takes the request, so another
	/// SetLoadingInfo call during a download makes the loop run again.
	/// </summary>
	public static bool HasLoadItem
	{
		get;
		private set;
	}
	public static void Clear()
	{
		_Path				= null;
		_LoadComplete		= null;
		_ItemType			= ItemType.AssetBundle;	
		HasLoadItem		= false;
	}

	public static IEnumerator LoadEventTrigger()
	{
		// Waits while the first loading pass is running and the main frame has not finished
		// showing.
		while( NrLoadPageScreen.isFirstLoading == true && UnityForms.ShowFormBehaviour.mainFrameShowEnd == false )
		{
			yield return true;
		}

		// The slot held here is released by IncreaseProgress(1) after the loop, even when no
		// request was pending.
		NrLoadPageScreen.AddLoadingItemCnt( 1 );   // 현재 항목으로 1개를 더 무조건 Load 해야 하도록 예약을 합니다.

		while( HasLoadItem == true )
		{			
			// Lowered before the download starts so that a SetLoadingInfo call made during the
			// wait is seen on the next check.
			HasLoadItem = false;
			WWWItem wItem = Holder.TryGetOrCreateBundle( _Path );
			wItem.SetItemType( _ItemType );
			wItem.SetCallback(new PostProcPerItem(ReadXML), typeof(EventTrigger_Game) );
			TsImmortal.bundleService.RequestDownloadCoroutine( wItem, DownGroup.Default, isProgressive:true);
			yield return true;

			while( !wItem.isCompleteAsyncOp )
			{
				yield return true;
			}

			TsLog.Log( "LoadEventTrigger : {0}", wItem.assetPath );
		}

		NrLoadPageScreen.IncreaseProgress( 1 );
	}

	public static IEnumerator LoadEventTrigger_ASync( GameObject coTaskOjbect)
	{
		// A null object ends the coroutine at once, and no download is requested.
		if(coTaskOjbect == null)
			yield break;
		
		// Waits until SetLoadingInfo has stored a request.
		while( HasLoadItem == false )
		{
			yield return null;
		}		

		while( HasLoadItem == true )
		{
			HasLoadItem = false;
			WWWItem wItem = Holder.TryGetOrCreateBundle( _Path );
			wItem.SetItemType( _ItemType );
			wItem.SetCallback(new PostProcPerItem(ReadXML_ASync), typeof(EventTrigger_Game) );
			TsImmortal.bundleService.RequestDownloadCoroutine( wItem, DownGroup.Default, isProgressive:true);
			yield return true;

			while( !wItem.isCompleteAsyncOp )
			{
				yield return true;
			}

			TsLog.Log( "LoadEventTrigger : {0}", wItem.assetPath );
		}

		while(readComplete == false)
		{
			yield return true;
		}

		// The passed object is destroyed only after the callback has run and readComplete is set.
		GameObject.Destroy(coTaskOjbect);
	}

	/// <summary>
	/// Builds the bundle path. For example, "abc" becomes "xml/nonserialize/abc.xml", read as raw
	/// text, with the VALDATEC bundle. Otherwise the platform postfix and Option.extAsset are appended
	/// and it is read as an asset bundle.
	/// </summary>
	public static void SetLoadingInfo(string path, LoadComplete LoadCompleteFunc)
	{
		string tResPath = string.Empty;
		if( NrGlobalReference.Instance.useVALDATECBundle == true )
		{
			tResPath = string.Format( "xml/nonserialize/{0}.xml", path );
			_ItemType = ItemType.RawOrText;
			path = tResPath;
		}
		else
		{
			path = string.Format( "{0}{1}", path, TsPlatform.GetPlatformPostfix() );
			tResPath = string.Format( "xml/nonserialize/{0}{1}", path, Option.extAsset );
			_ItemType = ItemType.AssetBundle;
			path = tResPath;
		}
		_Path = path;
		_LoadComplete = LoadCompleteFunc;
		HasLoadItem = true;
		TsLog.Log( "EventTriggerLoader.SetLoadingInfo({0}...)", _Path );
	}


	/// <summary>
	/// Parses text when the item exposes a string, and otherwise parses the asset bundle. If it
	/// exposes neither, the callback receives null.
	/// </summary>
	static void ReadXML( IDownloadedItem wItem, object kParmObj )
	{
		GameObject[] ttrigger = null;
		if ( wItem.canAccessString )
		{
			ttrigger = EventTriggerXMLMaker.ReadXML( wItem.safeString, kParmObj as System.Type );
		}
		else if ( wItem.canAccessAssetBundle )
		{
			ttrigger = EventTriggerXMLMaker.ReadXML( wItem, null, kParmObj as System.Type );
		}

		if ( _LoadComplete != null )
		{
			_LoadComplete(ttrigger);
			readComplete = true;
		}
	}

	/// <summary>
	/// The stored callback is handed to EventTriggerXMLMaker, which runs it. Only when the item
	/// exposes neither a string nor a bundle is the callback called here, with null.
	/// </summary>
	static void ReadXML_ASync( IDownloadedItem wItem, object kParmObj )
	{
		if ( wItem.canAccessString )
		{
			EventTriggerXMLMaker.ReadXML_ASync( wItem.safeString, kParmObj as System.Type, _LoadComplete );
		}
		else if ( wItem.canAccessAssetBundle )
		{
			EventTriggerXMLMaker.ReadXML_ASync( wItem, null, kParmObj as System.Type, _LoadComplete );
		}
		else if ( _LoadComplete != null )
		{
			_LoadComplete( null );
		}

		// readComplete is set here whenever a callback exists, whichever branch ran above.
		if ( _LoadComplete != null )
		{
			readComplete = true;
		}
	}
}
