// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in, Graph API reads, share and app-request
// dialogs and app events, without any network. Who signs in and which friends /me/friends lists come from
// FBHost, which also records the events, shares and requests.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// The host's side: settings the stand-in answers from and records of what the game did.
    /// </summary>
    public static class FBHost
    {
        // The account the sign-in dialog signs in with; null means the player cancels the dialog.
        public static string UserId;
        public static string UserName;
        // What /me/friends returns.
        public static List<string> FriendIds = new List<string>();

        // Records: LogAppEvent names, shared links, app-request messages.
        public static readonly List<string> Events = new List<string>();
        public static readonly List<string> Shares = new List<string>();
        public static readonly List<string> AppRequests = new List<string>();

        /// <summary>
        /// Back to a fresh install: nobody set to sign in, no token, nothing recorded.
        /// </summary>
        public static void Reset()
        {
            UserId = null;
            UserName = null;
            FriendIds = new List<string>();
            Events.Clear();
            Shares.Clear();
            AppRequests.Clear();
            AccessToken.CurrentAccessToken = null;
            FB.IsInitialized = false;
        }
    }

    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    internal class FBResult : IGraphResult, ILoginResult, IShareResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        // Null until a sign-in succeeds; LogOut clears it.
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }

        internal AccessToken(string userId)
        {
            UserId = userId;
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// The dialog signs in FBHost.UserId, or is cancelled when that is null.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            FBResult result = new FBResult();
            if (FBHost.UserId == null)
            {
                result.Cancelled = true;
            }
            else
            {
                AccessToken.CurrentAccessToken = new AccessToken(FBHost.UserId);
                result.ResultDictionary = new Dictionary<string, object> { { "user_id", FBHost.UserId } };
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Graph reads the game makes: /me (id, name), /me/friends (data: one dictionary per friend) and
        /// /{id}/picture (a blank texture of the width and height asked, 50x50 if none).
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            FBResult result = new FBResult();
            string[] parts = query.Split('?');
            string path = parts[0].Trim('/');
            Dictionary<string, string> args = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split('=');
                    args[kv[0]] = kv.Length > 1 ? kv[1] : string.Empty;
                }
            }

            if (AccessToken.CurrentAccessToken == null)
            {
                result.Error = "An active access token must be used to query information about the current user.";
            }
            else if (path == "me")
            {
                result.ResultDictionary = new Dictionary<string, object>
                {
                    { "id", AccessToken.CurrentAccessToken.UserId },
                    { "name", FBHost.UserName }
                };
            }
            else if (path == "me/friends")
            {
                List<object> data = new List<object>();
                foreach (string id in FBHost.FriendIds)
                {
                    data.Add(new Dictionary<string, object> { { "id", id } });
                }
                result.ResultDictionary = new Dictionary<string, object> { { "data", data } };
            }
            else if (path.EndsWith("/picture"))
            {
                int width = 50;
                int height = 50;
                string value;
                if (args.TryGetValue("width", out value))
                {
                    width = int.Parse(value);
                    height = width;
                }
                if (args.TryGetValue("height", out value))
                {
                    height = int.Parse(value);
                    if (!args.ContainsKey("width"))
                    {
                        width = height;
                    }
                }
                result.Texture = new Texture2D(width, height);
                result.ResultDictionary = new Dictionary<string, object>();
            }
            else
            {
                result.Error = "Unknown path components: /" + path;
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// The share dialog: records the link and reports it shared.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            FBHost.Shares.Add(contentURL == null ? string.Empty : contentURL.ToString());
            if (callback != null)
            {
                callback(new FBResult { ResultDictionary = new Dictionary<string, object>() });
            }
        }

        /// <summary>
        /// The request dialog: records the message.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "")
        {
            FBHost.AppRequests.Add(message);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            FBHost.Events.Add(logEvent);
        }
    }
}
