// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initialising works; sign-in answers
// "not signed in" unless a test's own call (FB.SetTestUser) has put a user there first.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }

        public string TokenString { get; }
        public string UserId { get; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
    }

    public static class FB
    {
        static AccessToken s_TestUser;
        static IDictionary<string, object> s_TestProfile;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        /// <summary>For a test only: the next sign-in succeeds as this user, whose profile (/me) answers with these fields.</summary>
        public static void SetTestUser(string userId, IDictionary<string, object> profile = null)
        {
            s_TestUser = userId != null ? new AccessToken("test-token-" + userId, userId) : null;
            s_TestProfile = profile;
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        /// <summary>Signs in the test's user if one was set; otherwise the sign-in is cancelled and nobody is signed in.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init() has not been called.");
            Result r = new Result();
            if (s_TestUser != null)
            {
                AccessToken.CurrentAccessToken = s_TestUser;
                r.AccessToken = s_TestUser;
                r.ResultDictionary = new Dictionary<string, object> { { "user_id", s_TestUser.UserId }, { "access_token", s_TestUser.TokenString } };
            }
            else
            {
                r.Cancelled = true;
                r.Error = "not signed in";
            }
            callback?.Invoke(r);
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>A Graph request: answers /me from the signed-in test user's profile; an error when nobody is signed in.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result r = new Result();
            if (!IsLoggedIn) r.Error = "not signed in";
            else if (query != null && query.StartsWith("/me"))
            {
                var dict = new Dictionary<string, object> { { "id", AccessToken.CurrentAccessToken.UserId } };
                if (s_TestProfile != null) foreach (var kv in s_TestProfile) dict[kv.Key] = kv.Value;
                r.ResultDictionary = dict;
            }
            else r.Error = "unknown query";
            callback?.Invoke(r);
        }
    }
}
