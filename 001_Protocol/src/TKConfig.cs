/*
 * Loads the client's runtime settings once, through Init: the app version from Unity, key=value
 * build settings from a bundled text resource, then an encrypted, tab-separated sheet downloaded
 * from the URL those settings name. The build resource supplies ConfigUrl and ServiceCode, and
 * InitVersion supplies Version, so both must run before the download is parsed. The download is
 * Base64 AES text opened with Decrypt. It is then read section by section by a small state machine
 * that keeps only rows whose market, service and country columns match this client. Results are
 * exposed as read-only properties on the shared instance I, and missing results are summarised in
 * ErrorMessage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Security.Cryptography;

public class TKConfig
{
    #region config
    /// <summary>
    /// Parser state for the downloaded sheet: None skips lines until the next [section] line,
    /// Header takes the next line as tab-separated column names, and Data matches rows against
    /// those names.
    /// </summary>
    public enum ConfigLoaderState
    {
        None,
        Header,
        Data,
    }

    /// <summary>
    /// Passed to Decrypt for the downloaded sheet; its UTF-8 bytes are used directly as the AES
    /// key, so it must match the key the sheet was encrypted with.
    /// </summary>
    private const string ENCRYPT_KEY = "REPLACE_ME_KEY16";

    #endregion
    #region property
    /// <summary>
    /// Set in InitConfigFromClient: any service value other than dev, stage or live makes it true,
    /// and it then stops the [app] section from being read as app rows.
    /// </summary>
    private bool IsPersonalService = false; // 개인망이면 true

    public string BuildTime { get; private set; }        // 빌드타임
    public string AppDownloadUrl { get; private set; }     // AOS
    public string MovieAddress { get; private set; }     // 무비 다운로드 경로
    public string CdnAddress { get; private set; }     // CDN 경로
    public int Version { get; private set; }             // 버전 정보
    public string VersionText { get; private set; }       // 버전 정보
    public bool IsReviewMode { get; private set; }        // 리뷰모드 유무
    public bool IsAppUpdate { get; private set; }         // 최신 버전 유무
    public string TapjoyKey { get; private set; }         // Taojoy 키
    public string AndroidSenderId { get; private set; }   // AOS 푸시 키
    public ServerInfo AuthManager { get; private set; }   // 인증서버
    public ServerInfo BillingServer { get; private set; } // 빌링서버
    public List<WorldServerInfo> WorldServers       // 월드 서버 리스트
    {
        get;
        private set;
    }

    /// <summary>
    /// Assigned only when an [app] row matches: dev gives 1, stage 2, review 4, live 5, and any
    /// other service 1; it stays 0 when no row matched.
    /// </summary>
    public int DomainKind
    {
        get;
        private set;
    }

    /// <summary>
    /// Null until something is missing: InitConfigFromCdn appends a tag for each missing result, or
    /// replaces the text with the exception message in parentheses when parsing throws.
    /// </summary>
    public string ErrorMessage { get; private set; }    // 에러 정보

    UnityEngine.SystemLanguage LanguageInfo
    {
        get
        {
            return NrTSingleton<Language>.Instance.GetLanguage();
        }
    }

    /// <summary>
    /// Derived from the Language singleton's current language and compared with the country column
    /// of [server] and [movie] rows; any language not listed falls back to cn.
    /// </summary>
    public string CountryCode
    {
        get
        {
            switch (LanguageInfo)
            {
            case SystemLanguage.Korean: return "kr";        // 한국
            case SystemLanguage.ChineseSimplified: return "cn";       // 중국
            case SystemLanguage.Japanese: return "jp";      // 일본
            case SystemLanguage.ChineseTraditional: return "tw";      // 대만
            default: return "cn";
            }
        }
    }

    /// <summary>
    /// Fixed value that the market column of an [app] row must equal; it also appears in the App
    /// error tag.
    /// </summary>
    string MarketCode
    {
        get
        {
            return "mycard";
        }
    }
    #endregion
    #region function

    /// <summary>
    /// 초기 설정
    /// </summary>
    public void Init()
    {
        IsReviewMode = false;
        IsAppUpdate = false;

        // Created fresh here because InitConfigFromCdn only ever adds to this list.
        WorldServers = new List<WorldServerInfo>();

        // Order matters: Version must exist for the update check, ConfigUrl and ServiceCode must
        // exist for the download and row matching, and both come from the two calls before
        // InitConfigFromCdn.
        InitVersion();
        InitConfigFromClient();
        InitConfigFromCdn();
    }

    /// <summary>
    /// 버전 정보 읽어들이기
    /// </summary>
    void InitVersion()
    {
        string ver = string.Empty;

        ver = Application.version;

        // Accepts dotted or plain versions. For example, 1.2.34 gives VersionText 1.2.34 and
        // Version 1234, while 1234 gives VersionText 1.2.34 by inserting dots after the first two
        // characters, and the same Version 1234. A plain value shorter than four characters throws
        // on indexing.
        if (ver.Contains("."))
        {
            VersionText = ver;
            Version = int.Parse(ver.Replace(".", string.Empty));
        }
        else
        {
            VersionText = ver[0] + "." + ver[1] + "." + ver[2] + ver[3];
            Version = int.Parse(ver);
        }
    }

    /// <summary>
    /// 클라이언트 설정 읽어들이기
    /// </summary>
    void InitConfigFromClient()
    {
        // When the resource is missing, ConfigUrl and ServiceCode stay empty, and the later
        // WebRequest.Create fails inside InitConfigFromCdn's catch.
        TextAsset textAsset = Resources.Load("Fenbetix/buildsetting") as TextAsset;
        if (textAsset != null)
        {
            try
            {
                StringReader r = new StringReader(textAsset.text);

                string s = string.Empty;
                // One key=value pair per line; unknown keys are ignored, and a repeated known key
                // overwrites the earlier value.
                while (((s = r.ReadLine()) != null))
                {
                    // Only the text up to the next '=' becomes the value. A known key with no '='
                    // throws on util[1], which lands in the catch and stops reading the remaining
                    // lines.
                    string[] util = s.Split(new char[] { '=' });
                    if (util[0].Equals("service"))
                    {
                        ServiceCode = util[1];

                        // 개인망 여부 설정
                        IsPersonalService = (!ServiceCode.Equals("dev") && !ServiceCode.Equals("stage") && !ServiceCode.Equals("live"));
                    }
                    else if (util[0].Equals("build_time"))
                        BuildTime = util[1];
                    else if (util[0].Equals("cdn_url"))
                        ConfigUrl = util[1];
                    else if (util[0].Equals("tapjoy_key"))
                        TapjoyKey = util[1];
                    else if (util[0].Equals("gcm_sender_id"))
                        AndroidSenderId = util[1];
                }
                r.Close();
            }
            catch (Exception e)
            {
                Debug.LogError("!!! Fenbetix/buildsetting.txt 파일 분석에 실패하였습니다.");
                Debug.LogError(e);
            }
        }
        else
            Debug.LogError("!!! Fenbetix/buildsetting.txt 파일의 내용이 존재하지 않습니다.");
    }

    /// <summary>
    /// 접속 서버 설정값 읽어들이기
    /// </summary>
    void InitConfigFromCdn()
    {
        try
        {
            // 서버에 접속하여 내용물 가져오기
            HttpWebRequest request = WebRequest.Create(ConfigUrl) as HttpWebRequest;
            // Blocking request with a 10000 ms (10 s) timeout; Init does not return until the
            // sheet has been read or this call throws.
            request.Timeout = 10000;
            HttpWebResponse response = request.GetResponse() as HttpWebResponse;
            Stream receiveStream = response.GetResponseStream();
            StreamReader readStream = new StreamReader(receiveStream);

            // 내용물 복호화 처리
            string readText = Decrypt(readStream.ReadToEnd(), ENCRYPT_KEY);

            // 연결 닫기
            response.Close();
            readStream.Close();

            ConfigLoaderState state = ConfigLoaderState.None;
            Dictionary<string, int> headerDic = new Dictionary<string, int>();

            char tabChar = (char)9;
            string category = string.Empty;

            // 한 줄 씩 읽어 들이기
            StringReader r = new StringReader(readText);

            string s = string.Empty;
            while (((s = r.ReadLine()) != null))
            {
                // A line starting with '[' opens a section: category remembers it for row
                // dispatch, and the column map is rebuilt from the line that follows.
                if (s.StartsWith("["))
                {
                    category = s;

                    // For a personal service, the update and review flags are forced off and the
                    // state is not moved to Header for this section.
                    if (s.Equals("[app]"))
                    {
                        // 개인망일 경우 앱 정보를 읽지 않음
                        if (IsPersonalService)
                        {
                            // 업데이트 확인 끝내기
                            IsAppUpdate = false;
                            // 리뷰 모드 끝내기
                            IsReviewMode = false;
                        }
                        else
                        {
                            headerDic.Clear();
                            state = ConfigLoaderState.Header;
                        }
                    }
                    else
                    {
                        headerDic.Clear();
                        state = ConfigLoaderState.Header;
                    }
                }
                else if (state == ConfigLoaderState.Header)
                {
                    // Each column name maps to its index; a repeated name makes Add throw, which
                    // ends parsing through the outer catch.
                    string[] headers = s.Split(new char[] { tabChar });

                    for (int i = 0; i < headers.Length; i++)
                        headerDic.Add(headers[i], i);

                    state = ConfigLoaderState.Data;
                }
                else if (state == ConfigLoaderState.Data)
                {
                    // Blank lines and lines with no tab are skipped before any column lookup, so
                    // they never reach the indexers below.
                    if (string.IsNullOrEmpty(s) == true)
                        continue;

                    string[] datas = s.Split(new char[] { tabChar });
                    if (datas.Length == 1)
                        continue;

                    if (category.Equals("[app]"))
                    {
                        // Only the first row whose market and service both match is used, because
                        // state returns to None after it. A column name missing from the header
                        // throws KeyNotFoundException into the outer catch.
                        if (!datas[headerDic["market"]].Equals(MarketCode))
                            continue;

                        if (!datas[headerDic["service"]].Equals(ServiceCode))
                            continue;

                        // Example with Version 1234: a row version of 1240 sets IsAppUpdate. A row
                        // version of 1230 on live sets IsReviewMode and switches ServiceCode to
                        // review, so DomainKind becomes 4, getServiceCode returns review, and any
                        // later [server] section is matched against review rows.
                        int version = int.Parse(datas[headerDic["version"]]);

                        // 업데이트 확인
                        IsAppUpdate = (version > Version);

                        // 리뷰모드 유무 확인
                        IsReviewMode = (this.ServiceCode.Equals("live") && version < this.Version);

                        if (IsReviewMode)
                            ServiceCode = "review";

                        if (ServiceCode.Equals("dev"))
                            DomainKind = 1;
                        else if (ServiceCode.Equals("stage"))
                            DomainKind = 2;
						else if ( ServiceCode.Equals( "review" ))
							DomainKind = 4;
						else if ( ServiceCode.Equals( "live" ))
							DomainKind = 5;
                        else 
                            DomainKind = 1;

                        AppDownloadUrl = datas[headerDic["app_download_url"]];

                        state = ConfigLoaderState.None;
                    }
                    else if (category.Equals("[server]"))
                    {
                        // As with [app], only the first row matching both country and service is
                        // used; the auth and billing cells must carry a numeric port after ':'.
                        if (!datas[headerDic["country"]].Equals(CountryCode))
                            continue;

                        if (!datas[headerDic["service"]].Equals(ServiceCode))
                            continue;

                        CdnAddress = datas[headerDic["and_cdn"]];
                        AuthManager = new ServerInfo(datas[headerDic["auth_manager"]]);
                        BillingServer = new ServerInfo(datas[headerDic["billing_server"]]);

                        // Reads world_server_1, world_server_2 and so on until a header is missing
                        // or the row has no cell at that index. For example, headers up to
                        // world_server_3 with a row ending after world_server_2's cell add two
                        // servers.
                        int id = 1;
                        while (true)
                        {
                            string header = "world_server_" + id++;
                            if (headerDic.ContainsKey(header) && (headerDic[header] < datas.Length))
                                WorldServers.Add(new WorldServerInfo(datas[headerDic[header]]));
                            else
                                break;
                        }

                        state = ConfigLoaderState.None;
                    }
                    else if (category.Equals("[movie]"))
                    {
                        // [movie] never resets state, so every matching row overwrites
                        // MovieAddress and the last one wins.
                        if (!datas[headerDic["country"]].Equals(CountryCode))
                            continue;

                        MovieAddress = datas[headerDic["movie_url"]];
                    }
                }
            }

            r.Close();

            // Each missing result appends tags naming the codes that failed to match; for example,
            // no [movie] row for kr appends " #Movie_kr".
            if (string.IsNullOrEmpty(AppDownloadUrl))
                ErrorMessage += " #App_" + MarketCode + " #App_" + ServiceCode;

            // AuthManager is a struct, so when no [server] row matched, its Ip is still null and
            // this check fires.
            if (string.IsNullOrEmpty(AuthManager.Ip))
                ErrorMessage += " #Server_" + CountryCode + " #Server_" + ServiceCode;

            if (string.IsNullOrEmpty(MovieAddress))
                ErrorMessage += " #Movie_" + CountryCode;

        }
        catch (Exception e)
        {
            Debug.LogError("!!! " + ConfigUrl + " 파일 분석에 실패하였습니다.");
            Debug.LogError(e);

            // Replaces any earlier text rather than appending to it; properties set before the
            // throw keep their values.
            ErrorMessage = "(" + e.Message + ")";
        }
    }
    #endregion

    /// <summary>
    /// Returns the code after any switch to review made while reading the [app] row.
    /// </summary>
    public string getServiceCode()
    {
        return ServiceCode;
    }

    #region structure

	/// <summary>
	/// Parses a cell of the form ip:port; text without ':' throws on t[1], and a non-numeric port
	/// throws in int.Parse.
	/// </summary>
	public struct ServerInfo
	{
		public string Ip; 
		public int Port;

		public ServerInfo(string info)
		{ 
			string[] t = info.Split(new char[] { ':' }); 
			this.Ip = t[0]; 
			this.Port = int.Parse(t[1]);
		}
	}

	/// <summary>
	/// Parses id:name:ip:port, where Id must be numeric and Port stays text. For example,
	/// 3:Alpha:host:7000 gives Id 3, Name Alpha, Ip host and Port 7000; a name containing ':'
	/// shifts the later fields.
	/// </summary>
	public struct WorldServerInfo
	{
		public int Id;
		public string Name;
		public string Ip;
		public string Port;

		public WorldServerInfo(string info)
		{ 
			string[] t = info.Split(new char[] { ':' }); 
			this.Id = int.Parse(t[0]); 
			this.Name = t[1]; 
			this.Ip = t[2]; 
			this.Port = t[3];
		}
	}

	#endregion


    /// <summary>
    /// Inverse of Decrypt with the same key, mode and padding; ECB uses no IV, and the output is
    /// Base64 text.
    /// </summary>
    public string Encrypt(string originalText, string key)
    {
        string encryptedText = String.Empty;

        // RijndalManaged class를 이용하여 AES256으로 암호화합니다.
        RijndaelManaged scRijndael = new RijndaelManaged();
        scRijndael.Key = System.Text.Encoding.UTF8.GetBytes(key);
        scRijndael.Mode = CipherMode.ECB;

        scRijndael.BlockSize = 128;
        scRijndael.Padding = PaddingMode.PKCS7;

        using (MemoryStream msDecrypt = new MemoryStream())
        {
            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, scRijndael.CreateEncryptor(scRijndael.Key, null), CryptoStreamMode.Write))
            {
                using (StreamWriter swDecrypt = new StreamWriter(csDecrypt))
                {
                    swDecrypt.Write(originalText);
                    swDecrypt.Flush();
                }
                // ToArray runs only after the writer's using block has ended. Disposing the writer
                // closes the CryptoStream, which is when the final PKCS7-padded block is written,
                // and MemoryStream.ToArray still works on the closed stream.
                encryptedText = System.Convert.ToBase64String(msDecrypt.ToArray());
            }
        }

        return encryptedText;
    }

    public string Decrypt(string encryptText, string key)
    {
        string decryptedText = string.Empty;
        // Input that is not Base64 throws FormatException here; a wrong key usually fails on
        // padding during ReadToEnd. In InitConfigFromCdn, both cases end in its catch.
        byte[] encryptBytes = System.Convert.FromBase64String(encryptText);

        RijndaelManaged scRijndael = new RijndaelManaged();
        scRijndael.Key = System.Text.Encoding.UTF8.GetBytes(key);
        scRijndael.Mode = CipherMode.ECB;

        scRijndael.BlockSize = 128;
        scRijndael.Padding = PaddingMode.PKCS7;

        using (MemoryStream msDecrypt = new MemoryStream(encryptBytes))
        {
            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, scRijndael.CreateDecryptor(scRijndael.Key, scRijndael.IV), CryptoStreamMode.Read))
            {
                using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                {
                    decryptedText = srDecrypt.ReadToEnd();
                }
            }
        }

        return decryptedText;

    }

    // 서비스 셋팅
    private string ConfigUrl = string.Empty;
    private string ServiceCode = string.Empty;

    private static TKConfig Instance;
    /// <summary>
    /// Created on first access; the constructor loads nothing, so Init must be called before the
    /// properties hold values.
    /// </summary>
    public static TKConfig I
    {
        get
        {
            if (Instance == null)
                Instance = new TKConfig();
            return Instance;
        }
    }
}
