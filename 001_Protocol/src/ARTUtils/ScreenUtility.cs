/*
 * Converts between screen pixels and the UI root's virtual units, sorts the screen aspect ratio
 * into size classes, clamps positions to screen margins, and holds small helpers for language
 * suffixes, transform search, layers and texture loading. The two scale factors are static fields.
 * They are computed once, when the class is first used, from the UI root's active height and the
 * screen size at that moment. Every UI-space conversion below multiplies by them, so a later
 * resolution change is not picked up.
 */
using System;
using UnityEngine;
using Teldetec.Memory;


namespace ARTUtils
{
	public class ScreenUtility
	{
		/// <summary>
		/// Needs an active object named "UI Root (2D)" with a UIRoot component when the class is
		/// first touched; otherwise GameObject.Find returns null and the static initializer throws.
		/// Example: activeHeight 720 on a 1080-pixel-high screen gives about 0.667 UI units per
		/// pixel.
		/// </summary>
		public static float ScreenToUIHeight = (float)GameObject.Find("UI Root (2D)").GetComponent<UIRoot>().activeHeight/Screen.height ;
		/// <summary>
		/// Screen.width/Screen.height is a floating-point division, so 2436/1125 gives about 2.17.
		/// This value is not the true per-pixel width scale.
		/// </summary>
		public static float ScreenToUIWidth = ScreenToUIHeight / ((float)Screen.width/Screen.height) ;
		public static bool	IsLobbyNight = false;
		
		/// <summary>
		/// Base margin unit for the clamps below. In PosReviseScreen it yields 40 px left and
		/// bottom, 50 px right and 80 px top.
		/// </summary>
		const float _fAreaSize = 20.0f;
		/// <summary>
		/// Picks a fixed texture size from the UI camera's aspect ratio. 1920x1080 (1.778, not
		/// above 16/9) gives 1285x725. 2160x1080 (2.0) gives 1500x730. 2436x1125 (about 2.165,
		/// above 37/18) gives 1600x730. If the camera object is absent, the texture is left
		/// unchanged.
		/// </summary>
		public static void SetRatioTexture( ref UITexture _uiTexture )
		{
			GameObject objCameraUI = GameObject.Find("Camera VIEW_UI");
			if ( objCameraUI != null)
			{
				Camera CamVIEW_UI = objCameraUI.GetComponent<Camera>();
				float fRatio = (float)CamVIEW_UI.pixelWidth / (float)CamVIEW_UI.pixelHeight;
				if( fRatio > 16.0f/9.0f  && fRatio <= 37.0f / 18.0f )
				{
					_uiTexture.width = 1500;
					_uiTexture.height = 730;
                }
                else if (fRatio > 37.0 / 18.0)
                {
                    _uiTexture.width = 1600;
                    _uiTexture.height = 730;
                }
				else  
				{
					_uiTexture.width = 1285; 
					_uiTexture.height = 725;
				}
			}
		}

		/// <summary>
		/// Uses the same 37/18 (about 2.056) threshold as the widest branch of SetRatioTexture. It
		/// also returns false when the camera object is absent.
		/// </summary>
		public static bool CheckIPhoneX()
		{
			GameObject objCameraUI = GameObject.Find("Camera VIEW_UI");
			if( objCameraUI != null ){
				Camera CamVIEW_UI = objCameraUI.GetComponent<Camera>();
				float fRatio = (float)CamVIEW_UI.pixelWidth / (float)CamVIEW_UI.pixelHeight;
				if( fRatio > 37.0 / 18.0){
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Depth-first, pre-order search that checks kTrans itself first. Names are compared
		/// case-insensitively in the current culture. Returns the first match, or null.
		/// </summary>
		public static Transform GetChild(Transform kTrans, string strName)
		{
			if (string.Equals(kTrans.name, strName, StringComparison.CurrentCultureIgnoreCase) == true)
				return kTrans;
			
			Transform Tbuff = null;
			
			for (int i = 0; i < kTrans.childCount; ++i)
			{
				Tbuff = GetChild(kTrans.GetChild(i), strName);
				if ( null != Tbuff) return Tbuff;
			}
			
			return null;
		}

		/// <summary>
		/// Clamps a screen-pixel position. On a 1920x1080 screen, x stays within 40..1870 and y
		/// within 40..1000. The lower bound is applied first, so on a screen too small for both
		/// bounds the upper bound wins. z is untouched.
		/// </summary>
		public static Vector3 PosReviseScreen( Vector3 _v3Pos )
		{
			Vector3	v3Pos = _v3Pos;
			
			if( v3Pos.x < _fAreaSize*2.0f ) v3Pos.x = _fAreaSize*2.0f;
			if( v3Pos.x > Screen.width - (_fAreaSize*2.50f) ) v3Pos.x = Screen.width - (_fAreaSize*2.50f);
			if( v3Pos.y < _fAreaSize*2.0f ) v3Pos.y = _fAreaSize*2.0f;
			if( v3Pos.y > Screen.height - (_fAreaSize*4.0f) ) v3Pos.y = Screen.height - (_fAreaSize*4.0f);

			return v3Pos;
		}

		public static Vector2 ScreenToUI( Vector2 v2Pos )
		{
			Vector2 v2RetPos = Vector2.zero;
			v2RetPos.x = v2Pos.x * ScreenUtility.ScreenToUIWidth;
			v2RetPos.y = v2Pos.y * ScreenUtility.ScreenToUIHeight;
			return v2RetPos;
		}
		
		/// <summary>
		/// Converts the touch to UI units and tests a fixed band: x strictly between 340 and 936,
		/// and y below 110.
		/// </summary>
		public static bool CheckPortraitUI( Vector3 touchPos )
		{
			float toUIWidth = touchPos.x * ScreenUtility.ScreenToUIWidth;
			float toUIHeight = touchPos.y * ScreenUtility.ScreenToUIHeight;
			if (toUIWidth > 340.0f && toUIWidth < 936.0f && toUIHeight < 110.0f)	// 하드코딩 (Ui위치조절에 따른 수정.)
				return true;
			return false;
		}
		
		/// <summary>
		/// When ScreenToUIWidth is positive, both sides share that factor, so this reduces to
		/// touchPos.x &gt; Screen.width.
		/// </summary>
		public static bool CheckPortrait( Vector3 touchPos )
		{
			float toUIWidth = touchPos.x * ScreenUtility.ScreenToUIWidth;
			if( toUIWidth > Screen.width * ScreenUtility.ScreenToUIWidth )
				return true;
			return false;
		}
		/// <summary>
		/// Expects touchPos already in UI units, since it is compared against the screen size
		/// scaled by the same factors. Every bound is strict.
		/// </summary>
		public static bool CheckInScreen( Vector3 touchPos , float padding )
		{
			if( padding < touchPos.x && touchPos.x < Screen.width*ScreenUtility.ScreenToUIWidth - padding && 
				padding < touchPos.y &&touchPos.y < Screen.height*ScreenUtility.ScreenToUIHeight - padding  )
				return true;

			return false;
		}
		
		//  스크린 밖은 insdie screen으로 변환
		public static Vector3 CheckInScreenA( Vector3 touchPos , float padding )
		{
			// Each out-of-range axis is pulled in with its own extra offset: left goes to padding,
			// right to the limit minus 210, bottom to padding + 110, and top to the limit minus
			// 60. Example: padding 10, UI width 1280 and x 1300 give x = 1060.
			Vector3 v3Rev = touchPos;
			
			if(padding>v3Rev.x) v3Rev.x = padding;
			if(v3Rev.x > Screen.width*ScreenUtility.ScreenToUIWidth - padding) v3Rev.x = Screen.width*ScreenUtility.ScreenToUIWidth - padding - (_fAreaSize*10.0f+10.0f);
			if(padding>v3Rev.y) v3Rev.y = padding + (_fAreaSize*5.0f+10.0f);
			if(v3Rev.y > Screen.height*ScreenUtility.ScreenToUIHeight - padding) v3Rev.y = Screen.height*ScreenUtility.ScreenToUIHeight - padding - (_fAreaSize*3.0f);

			return v3Rev;
		}

		/// <summary>
		/// fRandom is a percentage, since Random.Range returns a float in 0..100. So 30 is true
		/// about 30% of the time, 0 or less is never true, and above 100 is always true.
		/// </summary>
		public static bool RandomValue( float fRandom )
		{
			float fRandValue = UnityEngine.Random.Range( 0.0f , 100.0f );
			if( fRandValue < fRandom )
				return true;
			return false;
		}

		public static string GetCurrentLanguage()
		{
			string strLanguage = string.Empty;
			// PlayerPrefs.GetInt returns 0 for a missing key, so an unset preference falls back to
			// Korean. A value outside the four handled languages yields an empty suffix.
			int nLanguage = (int)PlayerPrefs.GetInt(Language.PLAYERPREFS_KEY_NAME);
			
			if(nLanguage == 0)
			{
				nLanguage = (int)SupportLanguage.Korean;
			}
			if(nLanguage == (int)SupportLanguage.Korean)
			{
				strLanguage = "_kr";
			}
			else if(nLanguage == (int)SupportLanguage.American)
			{
				strLanguage = "_en";
			}
			else if(nLanguage == (int)SupportLanguage.Chinese)
			{
				strLanguage = "_tw";
			}
			else if(nLanguage == (int)SupportLanguage.Indonesian)
			{
				strLanguage = "_id";
			}

			return strLanguage;
		}

		/// <summary>
		/// Same mapping as GetCurrentLanguage, without the leading underscore.
		/// </summary>
		public static string GetCurrentURLLanguage()
		{
			string strLanguage = string.Empty;
			int nLanguage = (int)PlayerPrefs.GetInt(Language.PLAYERPREFS_KEY_NAME);
			
			if(nLanguage == 0){
				nLanguage = (int)SupportLanguage.Korean;
			}
			if(nLanguage == (int)SupportLanguage.Korean){
				strLanguage = "kr";
			}
			else if(nLanguage == (int)SupportLanguage.American){
				strLanguage = "en";
			}
			else if(nLanguage == (int)SupportLanguage.Chinese){
				strLanguage = "tw";
			}
			else if(nLanguage == (int)SupportLanguage.Indonesian){
				strLanguage = "id";
			}
			
			return strLanguage;
		}
		public static Texture2D GetTextureAtFile(string path, object texParam, TsBundle.PostProcPerItem callback)
		{
			// Android loads synchronously from the local file root and caches by the lowercased
			// full path. callback and texParam are not used on this branch.
			if (TsPlatform.IsAndroid) {
				Texture2D tex = null;
				string _pathPrefix = TsBundle.Option.GetRootPathWithoutProtocol (TsBundle.Protocol.FILE);
				_pathPrefix = StringBuilder.StringFormat ("{0}{1}", _pathPrefix, path);

				if (System.IO.File.Exists (_pathPrefix) == false) {
            		return null;
				}

				tex = ResourceCache.GetResource(_pathPrefix.ToLower()) as Texture2D;
				if (null != tex){
					return tex;
				}

				AssetBundle bundle = AssetBundle.LoadFromFile(_pathPrefix);
				if (null == bundle) {
					return null;
				}
				tex = bundle.mainAsset as Texture2D;
				ResourceCache.AddCache(_pathPrefix.ToLower(), tex);
				// Unload(false) releases the bundle but keeps the texture that was already loaded,
				// so the cached reference stays usable.
				bundle.Unload(false);

				return tex;
			}
			else if (TsPlatform.IsIPhone) {
				// On iPhone, the cache key is the lowercased relative path. A cache miss starts an
				// asynchronous load, and this call returns null; the texture arrives later through
				// the callback, with texParam passed back as its object argument. Other platforms
				// always get null.
				string lowerPath = path.ToLower();
				Texture2D tex = ResourceCache.GetResource(lowerPath) as Texture2D;
				if (tex == null)
				{
					if (callback == null)
					{
						callback = LoadAsyncTextureCallback;
					}
					ResourceCache.LoadAsyncFromWWW(path, callback, texParam, TsBundle.Option.defaultStackName);
				}
				else {
					return tex;
				}
			}
			return null;
		}

		/// <summary>
		/// obj must be the UITexture that was passed as texParam; any other type makes the cast
		/// throw. If mainAsset is not a Texture2D, the UITexture gets null.
		/// </summary>
		public static void LoadAsyncTextureCallback(TsBundle.IDownloadedItem wItem, object obj)
		{
			if (obj == null) {
				UnityEngine.Debug.LogError("Error!! LoadAsyncTextureCallback obj(UITexture) is null");
				return ;
			}
			if (wItem == null) {
				UnityEngine.Debug.LogError("Error!! LoadAsyncTextureCallback wItem is null");
				return;
			}
			UITexture texture = (UITexture)obj;
			texture.mainTexture = wItem.mainAsset as Texture2D;
		}

		/// <summary>
		/// Maps a world point onto the UI camera's space through viewport coordinates, so both
		/// Camera.main and UICamera.currentCamera must be set. z is zeroed so the result sits on
		/// the UI plane.
		/// </summary>
		public static Vector3 WorldToUIPos(Vector3 pos)
		{
			Vector3 uiPos = Camera.main.WorldToViewportPoint(pos);
			uiPos = UICamera.currentCamera.ViewportToWorldPoint(uiPos);
			uiPos.z = 0.0f;
			return uiPos;
		}

		public static void ChangeLayerWithAllChildren( Transform parent , int layer )
		{
			if( parent == null )
				return;
			// GetComponentsInChildren without includeInactive skips inactive objects, so inactive
			// descendants keep their old layer. The parent is set separately so it changes even
			// when inactive.
			parent.gameObject.layer = layer;
			Transform[] child = parent.GetComponentsInChildren<Transform>();
			for( int n=0; n<child.Length; ++n )
			{
				child[n].gameObject.layer = layer; 
			}
		}
	}
}
