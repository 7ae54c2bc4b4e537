using System.Diagnostics;
using System.Collections.Generic;
using System;

public class NrGlobalReference
{
	/// <summary>
	/// Base of PathKey; with "_mobile" appended it is the PlayerPrefs key that holds the editor's
	/// resource path, read by _InitPlayerPrefs and BASEPATHCODE_LOCAL.
	/// </summary>
	private const string m_strPathKey = "InternetWWWPath3PM";
	private bool m_bNCChannel = false;
	private byte m_ui8GMLevel = 0;
	/// <summary>
	/// Reset to eKOREA by _InitPlayerPrefs and by every handler here; the non-editor environment
	/// choice branches on it.
	/// </summary>
	public eCOUNTRY_CODE CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
	public bool m_bLoadedSubScene = false;
	public bool m_bUserLogined = false;
	/// <summary>
	/// Set to true by both CDN handlers; nothing in this class sets it back to false.
	/// </summary>
	public bool bIS_CDN = false;
	public bool m_bIllustLoadImg = true;
	// 도술사 성별 체크, 도술사 직업 체크 파라미터가 필요함.
	public object m_kMakeCharInfo = null;
	public bool m_bWatchedIntroDrame = false;
	// 정책 확인창을 띄웠는지 여부
	private bool m_bPolicyConnect = false;

	// 에디터에서는 true 값이이어야 디버깅이 가능하다.
	private bool m_bIsFocused = true;

	private bool m_bDeveloperVersion = true;

	/// <summary>
	/// Static, so it belongs to the type rather than the singleton; set only through
	/// SetWebBasePathExternalCalled and never cleared here.
	/// </summary>
	static private bool _isWebBasepathExteranlCalled = false;

	public delegate void BasePathCodeDelegate(string Code);
	/// <summary>
	/// Maps an environment code such as "dev" to the handler that configures it; filled in Init and
	/// read by Dispatch.
	/// </summary>
	Dictionary<string, BasePathCodeDelegate> HashPathCode = new Dictionary<string, BasePathCodeDelegate>();

	DownloadInfo m_kDownloadInfo = new DownloadInfo();

	string strMobileVer = string.Empty;
	string strClientVer = string.Empty;
	string strResourcesVer = string.Empty;

	//================== 생성자 ==================//
	NrGlobalReference()
	{
		// The constructor has default private access, so the Instance property is the only way to
		// obtain an object.
		IsRecievedEndPacket = false;
		IsDisableDisplayName = false;
	}

	private static NrGlobalReference ms_instance = null;

	//================== 클래스 프로퍼티 ==================//
	public bool NCChannel
	{
		get { return m_bNCChannel; }
	}

	public string ClientVer
	{
		get { return this.strClientVer; }
		set { this.strClientVer = value; }
	}

	public string ResourcesVer
	{
		get { return this.strResourcesVer; }
		set { this.strResourcesVer = value; }
	}


	public string p_strNationalCode
	{
		set;
		get;
	}

	public string sDomainName
	{
		set;
		get;
	}

	public bool PolicyConnect
	{
		get { return true; }
		set { m_bPolicyConnect = value; }
	}

	public string PathKey
	{
		get
		{
			return m_strPathKey + "_mobile";
		}
	}

	//================== 클래스 함수 ==================//

	//----------------- 게임그로벌 -----------------//
	public bool IsFocused()
	{
		return m_bIsFocused;
	}

	public void SetFocused(bool bFocus)
	{
		m_bIsFocused = bFocus;
	}

	public void SetGMLevel(byte ui8GMLevel)
	{
		m_ui8GMLevel = ui8GMLevel;
	}

	public byte GetGMLevel()
	{
		return m_ui8GMLevel;
	}

	static class PlayerVersion
	{
		/// <summary>
		/// Minimum engine version; only the part before the last 'f' or 'b' is compared.
		/// </summary>
		internal const string STANDARD_VERSION = "3.5.7b1";
		private static bool m_AllowedVersion = false;
		/// <summary>
		/// Runs once before first use of PlayerVersion; any parse failure, including a version with
		/// no 'f' or 'b' where Remove(-1) throws, is logged and leaves the version disallowed.
		/// </summary>
		static PlayerVersion()
		{
			try
			{
				char[] suffixChars = { 'f', 'b' };
				int curSuffixIndex = UnityEngine.Application.unityVersion.LastIndexOfAny(suffixChars);
				int stdSuffixIndex = STANDARD_VERSION.LastIndexOfAny(suffixChars);
				string[] curParts = UnityEngine.Application.unityVersion.Remove(curSuffixIndex).Split('.');
				string[] stdParts = STANDARD_VERSION.Remove(stdSuffixIndex).Split('.');
				// A version that does not split into exactly three parts returns early, so
				// isAllowedVersion stays false.
				if (curParts.Length != 3 || stdParts.Length != 3)
				{
					return;
				}
				uint curMajor = uint.Parse(curParts[0]);
				uint curMinor = uint.Parse(curParts[1]);
				uint curPatch = uint.Parse(curParts[2]);
				uint stdMajor = uint.Parse(stdParts[0]);
				uint stdMinor = uint.Parse(stdParts[1]);
				uint stdPatch = uint.Parse(stdParts[2]);
				// Each part gets its own bit position so one comparison orders versions, e.g.
				// "3.5.7" packs to 3<<16 | 5<<8 | 7 = 196608 + 1280 + 7 = 197895.
				uint curVersion = curMajor << 16 | curMinor << 8 | curPatch;
				uint stdVersion = stdMajor << 16 | stdMinor << 8 | stdPatch;

				m_AllowedVersion = (curVersion >= stdVersion);
			}
			catch (Exception ex)
			{
				TsLog.LogWarning("[PlayerVersion] parsing error (Version={0}) => \"{1}\"", UnityEngine.Application.unityVersion, ex);
			}
		}

		public static bool isAllowedVersion { get { return m_AllowedVersion; } }
	}


	public string WebplayerVersion()
	{
		return PlayerVersion.STANDARD_VERSION;
	}


	public bool IsMatchWebplayerVersion()
	{
		// The editor skips the check, so version gating applies only to built players.
		if (TsPlatform.IsEditor)
			return true;

		return PlayerVersion.isAllowedVersion;
	}


	public bool IsDeveoperVersion()
	{
		return m_bDeveloperVersion;
	}


	public string GetDomainName()
	{
		return sDomainName;
	}

	//======================= 클래스 프로퍼티 =======================//

	//----------------- 게임글로벌 -----------------//

	public static NrGlobalReference Instance
	{
		get
		{
			// ms_instance is assigned before Init runs, so the calls to Instance made during Init
			// return this same object instead of creating another.
			if (ms_instance == null)
			{
				ms_instance = new NrGlobalReference();
				ms_instance.Init();
			}
			return ms_instance;
		}
	}

	public bool IsDisableDisplayName
	{
		set;
		get;
	}

	public bool IsEnableLog
	{
		set;
		get;
	}

	public bool IsDebugMode
	{
		set;
		get;
	}

	public bool IsRecievedEndPacket
	{
		set;
		get;
	}


	//----------------- 번들 Path  셋팅 -----------------//

	//설치된 게임의 경로입니다.
	public string basePath
	{
		get
		{
			// localWWW decides which root comes back: FILE when reading local files, HTTP
			// otherwise.
			if (localWWW)
			{
				string _path = TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.FILE);
				// An empty root means no environment has set it yet, so settings are rebuilt from
				// PlayerPrefs and the root is read again.
				if (string.IsNullOrEmpty(_path))
					_InitPlayerPrefs();

				return TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.FILE);
			}
			else
			{
				string _path = TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.HTTP);
				if (string.IsNullOrEmpty(_path))
					_InitPlayerPrefs();

				return TsBundle.Option.GetProtocolRootPath(TsBundle.Protocol.HTTP);
			}
		}
	}

	public bool setInitialize
	{
		get; set;
	}

	public bool useXMLBundle
	{
		get;
		set;
	}

	public bool useVALDATECBundle
	{
		get;
		set;
	}

	public bool usePool
	{
		get;
		set;
	}

	/// ScriptTable XML 파일 존재여부
	public bool usePackage
	{
		get;
		set;
	}

	// 번들을 사용중(Resources에서 다른 번들로 바인딩 한 상태) 일 경우에는 false로 둔다.
	public bool safeBundleUnload
	{
		get;
		set;
	}

	public bool localWWW
	{
		// Stored in TsBundle.Option rather than here, so the value is shared with the bundle
		// loader and basePath.
		get { return TsBundle.Option.localWWW; }
		set { TsBundle.Option.localWWW = value; }
	}

	public bool useCache
	{
		get { return TsBundle.Option.IsLoadFromCacheOrDownload(); }
		set { TsBundle.Option.SetLoadFromCacheOrDownload(value); }
	}

	//================== Init ==================//

	public void Init()
	{
		// Handlers must be registered first, because _InitPlayerPrefs may call Dispatch, which on
		// an empty table only logs a warning.
		RegisterBasePathCode();
		_InitPlayerPrefs();

		//TSCOMMENT: 데이터 사이즈 계산
		TsBundle.WWWItem.OnIncreaseSizeOfDownload += new TsBundle.WWWItem.OnIncreaseSizeOfDownloadHandler(OnIncreaseSizeOfDownload);
	}

	void _InitPlayerPrefs()
	{
		// Three flags read the saved int inversely: 0 or a missing key turns EnableLog, UsePool
		// and safeBundleUnload on, while EnableDebug needs 1 to turn debug mode on.
		IsEnableLog = (UnityEngine.PlayerPrefs.GetInt("EnableLog", 0) == 0) ? true : false;
		IsDebugMode = (UnityEngine.PlayerPrefs.GetInt("EnableDebug", 0) == 1) ? true : false;
		usePool = (UnityEngine.PlayerPrefs.GetInt("UsePool", 0) == 0) ? true : false;
		safeBundleUnload = (UnityEngine.PlayerPrefs.GetInt("safeBundleUnload", 0) == 0) ? true : false;
		// default 
		useXMLBundle = false;
		// Flags are reset before branching, so anything the chosen branch or handler leaves alone
		// keeps these defaults.
		useVALDATECBundle = false;
		localWWW = false;
		useCache = false;
		usePackage = false;
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;

		if (UnityEngine.Application.isEditor)
		{
			// Only the editor reads a saved path; with none saved, the default sends it down the
			// http branch.
			string PathCode = UnityEngine.PlayerPrefs.GetString(NrGlobalReference.Instance.PathKey, "http://res.example/data_dev/");

			UnityEngine.Debug.Log("AssetBundlePath : " + PathCode);

			sDomainName = "web.example";

			// http 일 때, xmlbundle, ndtbundle을 반드시 체크해준다.
			if (PathCode.StartsWith("http://"))
			{
				// Same inverted reading: 0 or a missing key enables XML bundles.
				useXMLBundle = (UnityEngine.PlayerPrefs.GetInt("useXMLBundle", 0) == 0) ? true : false;
				useVALDATECBundle = false;
				localWWW = false;
				usePackage = true;
				useCache = true;
				TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, PathCode.Substring(7));
			}
			else if (PathCode.StartsWith("file://"))
			{
				useVALDATECBundle = true;
				localWWW = true;
				usePackage = false;
				useCache = false;
				useXMLBundle = true; // 미리 받아둔 리소스를 lcoal로 읽기 위해 강제로 변경.
				sDomainName = "web.example";
				CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
				TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, PathCode.Substring(7));
			}
			else if (PathCode != null)
			{
				// Any other saved value is treated as an environment code, e.g. "dev" runs
				// BASEPATHCODE_DEV.
				Dispatch(PathCode);        // ex : dev, local, design, live
			}
			else
			{
				Dispatch("dev");        // 입력받은 PlayerPrefs 값이 없으면 dev로 셋팅한다.
			}
		}
		else
		{
			// CURRENT_COUNTRY_CODE was just reset to eKOREA above, so outside the editor this
			// branch is taken and selects the CDN test environment.
			if (Instance.CURRENT_COUNTRY_CODE == eCOUNTRY_CODE.eKOREA)
				Dispatch("teldetec_cdn_test");

			else if (Instance.CURRENT_COUNTRY_CODE == eCOUNTRY_CODE.eJAPAN)
				Dispatch("japan_in_test");
		}

		UnityEngine.PlayerPrefs.Save();
	}

	//================== 다운로드 크기 계산 ==================//

	public DownloadInfo GetDownloadInfo()
	{
		return m_kDownloadInfo;
	}

	public void PrintCallStack()
	{
		string strForExcept = "===== call stack trace =====\n";
		StackTrace stkTrace = new StackTrace(true);
		StackFrame[] arrFrames = stkTrace.GetFrames();
		for (int i = 0; i < arrFrames.Length; ++i)
		{
			string strLoc = arrFrames[i].GetFileName() + " :: ";
			// Keeps only the text after the last backslash, so a Windows path shrinks to its file
			// name; a frame without file info contributes just " :: ".
			string[] spliteStrLoc = strLoc.Split('\\');
			strForExcept += (" + " + spliteStrLoc[spliteStrLoc.Length - 1] + arrFrames[i].GetMethod().Name + "\n");
			spliteStrLoc = null;
			strLoc = null;
		}

		TsLog.LogWarning(strForExcept);

		stkTrace = null;
	}

	public void OnIncreaseSizeOfDownload(int increaseSize)
	{
		// Both counters grow by the same amount, but only the scene counter is cleared, by
		// ResetSceneDownloadSize, so the total keeps counting across scenes.
		Instance.GetDownloadInfo().m_si32SceneSizeDownloaded = Instance.GetDownloadInfo().m_si32SceneSizeDownloaded + increaseSize;
		Instance.GetDownloadInfo().m_si32TotalSizeDownloaded = Instance.GetDownloadInfo().m_si32TotalSizeDownloaded + increaseSize;
	}

	public class DownloadInfo
	{
		public int m_si32SceneSizeDownloaded = 0;
		public int m_si32TotalSizeDownloaded = 0;

		public DownloadInfo()
		{
		}

		public void ResetSceneDownloadSize()
		{
			m_si32SceneSizeDownloaded = 0;
		}
	}

	static public bool isWebBasePathExternalCalled { get { return _isWebBasepathExteranlCalled; } }
	static public void SetWebBasePathExternalCalled()
	{
		_isWebBasepathExteranlCalled = true;
	}

	public enum eCOUNTRY_CODE
	{
		eNONE = 0,
		eKOREA,
		eJAPAN,
		eCHINA
	};

	/// <summary>
	/// Six codes are registered; Dispatch accepts only these keys.
	/// </summary>
	void RegisterBasePathCode()
	{
		BasePathCode_ADD("local", BASEPATHCODE_LOCAL);           // sec/config/v_~.xml 파일을 참조하는 경로. 
		BasePathCode_ADD("design", BASEPATHCODE_DESIGN);		// 외국팀용
		BasePathCode_ADD("dev", BASEPATHCODE_DEV);	            // 개발용
		BasePathCode_ADD("live", BASEPATHCODE_LIVE);	        // 라이브 client test
		BasePathCode_ADD("teldetec_cdn", BASEPATHCODE_NDOORSCDN);	            // cdn 라이브
		BasePathCode_ADD("teldetec_cdn_test", BASEPATHCODE_NDOORSCDNTEST);    // cdn QA
	}

	void BasePathCode_ADD(string PathCodeKey, BasePathCodeDelegate PathCode)
	{
		// A key already present is ignored, so the first handler registered for a code wins and
		// repeated registration cannot throw.
		if (HashPathCode.ContainsKey(PathCodeKey))
		{
			return;
		}
		else
		{
			HashPathCode.Add(PathCodeKey, PathCode);
		}
	}

	public void Dispatch(string Code)
	{
		// Unknown codes only log a warning and leave every setting as it was; the code is passed
		// on, though none of the handlers here read it.
		if (HashPathCode.ContainsKey(Code))
		{
			BasePathCodeDelegate _bpcd = HashPathCode[Code];
			_bpcd(Code);
		}
		else
		{
			TsLog.LogWarning(" ===== Not BasePathCode ===== " + Code);
		}
	}

	// 로컬 리소스와 연결 : sec/config/v_~.xml 파일을 참조
	private void BASEPATHCODE_LOCAL(string Code)
	{
		sDomainName = "web.example";
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;

		useXMLBundle = false;
		useVALDATECBundle = true;
		localWWW = true;
		usePackage = false;
		useCache = false;
		string PathCode = UnityEngine.PlayerPrefs.GetString(NrGlobalReference.Instance.PathKey, "http://res.example/data_dev/");

		if (PathCode.StartsWith("file://"))
		{
			if (PathCode.EndsWith("/"))
			{
				PathCode = PathCode.TrimEnd('/');
				PathCode += "_mobile/";
			}
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.FILE, PathCode.Substring(7));
		}
	}

	// 원격 리소스와 연결 : 외부 테스트용(1)
	private void BASEPATHCODE_DESIGN(string Code)
	{
		useXMLBundle = false;
		useVALDATECBundle = false;
		localWWW = false;
		usePackage = true;
		useCache = true;
		sDomainName = "web.example";
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
		TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "res.example/data_DESIGN/");
	}

	private void BASEPATHCODE_DEV(string Code)
	{
		sDomainName = "web.example";
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
		// useCache is turned on for every platform here, while iOS and Android also switch
		// TsCaching to its custom cache only.
		useCache = true;

		if (TsPlatform.IsIPhone)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsCaching.useCustomCacheOnly = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "203.0.113.157/newmobileresource/ios_dev/");
		}
		else if (TsPlatform.IsAndroid)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsCaching.useCustomCacheOnly = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "203.0.113.157/newmobileresource/dev_and_newsam/");
		}
		else
		{
			useXMLBundle = false;
			useVALDATECBundle = false;
			localWWW = false;
			usePackage = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "res.example/data_dev/");
		}
	}

	private void BASEPATHCODE_LIVE(string Code)
	{
		sDomainName = "web.example";
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
		
		// Unlike DEV, the mobile branches leave useCache as it was before dispatch; only the
		// desktop branch turns it on.
		if (TsPlatform.IsIPhone)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "203.0.113.157/newmobileresource/ios_live/");
		}
		else if (TsPlatform.IsAndroid)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "203.0.113.157/newmobileresource/and_live/");
		}
		else
		{
			useXMLBundle = false;
			useVALDATECBundle = false;
			localWWW = false;
			usePackage = true;
			useCache = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "res.example/data_live/");
		}
	}

	private void BASEPATHCODE_NDOORSCDN(string Code)
	{
		sDomainName = "web.example";
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
		bIS_CDN = true;
		useCache = true;

		if (TsPlatform.IsIPhone)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "cdn.example/mobile_ios/");
		}
		else if (TsPlatform.IsAndroid)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "cdn.example/mobile_and/");
		}
		else
		{
			useXMLBundle = false;
			useVALDATECBundle = false;
			localWWW = false;
			usePackage = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "cdn.example/data_dev/");
		}
	}

	private void BASEPATHCODE_NDOORSCDNTEST(string Code)
	{
		// The QA variant has its own domain name, and its mobile branches use the
		// custom-cache-only mode as DEV does.
		sDomainName = "qa-web.example";
		CURRENT_COUNTRY_CODE = eCOUNTRY_CODE.eKOREA;
		bIS_CDN = true;
		useCache = true;

		if (TsPlatform.IsIPhone)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsCaching.useCustomCacheOnly = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "cdn.example/qa_ios_newsam/");
		}
		else if (TsPlatform.IsAndroid)
		{
			useXMLBundle = true;
			useVALDATECBundle = true;
			localWWW = false;
			usePackage = false;
			TsCaching.useCustomCacheOnly = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "qa-cdn.example/android/");
		}
		else
		{
			useXMLBundle = false;
			useVALDATECBundle = false;
			localWWW = false;
			usePackage = true;
			TsBundle.Option.SetProtocolRootPath(TsBundle.Protocol.HTTP, "cdn.example/data_test/");
		}
	}

	public bool IsSimpleBattleSound { get; set;	}
}
