// Stands in for the Facebook SDK's FB class and Constants. Sign-in gives the local user: the one named
// by the environment variable FB_USER, else the machine's user; the Graph API answers from that user
// (profile, no picture, and as friends who play the game the users named in FB_FRIENDS, comma-separated,
// none when it is not set); app events are kept; a payment answers unpaid. A user named N has the id
// "local_N". As with the SDK, every answer reaches its delegate later, on the main thread: in the next
// frame of the engine stand-in.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public static class Constants
    {
        /// <summary>The host is not a mobile build.</summary>
        public static bool IsMobile
        {
            get { return false; }
        }
    }

    public static class FB
    {
        static string accessToken;
        static int nextId;
        static readonly List<KeyValuePair<string, Dictionary<string, object>>> appEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static string AppId { get; set; } = "local";

        public static bool IsLoggedIn
        {
            get { return accessToken != null; }
        }

        /// <summary>The local user the sign-in gives.</summary>
        public static string UserId
        {
            get { return "local_" + UserName; }
        }

        static string UserName
        {
            get { return Environment.GetEnvironmentVariable("FB_USER") ?? Environment.UserName; }
        }

        /// <summary>The app events logged so far (name and parameters), oldest first.</summary>
        public static IList<KeyValuePair<string, Dictionary<string, object>>> AppEvents
        {
            get { return appEvents.AsReadOnly(); }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            Answers.Later(() =>
            {
                if (onInitComplete != null) onInitComplete();
            });
        }

        public static void ActivateApp()
        {
            LogAppEvent("fb_mobile_activate_app", null, new Dictionary<string, object>());
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            var kept = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
            if (valueToSum.HasValue) kept["_valueToSum"] = valueToSum.Value;
            appEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(logEvent, kept));
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            accessToken = "local-token-" + (++nextId);
            var raw = new Dictionary<string, object>
            {
                { "user_id", UserId },
                { "access_token", accessToken },
                { "granted_permissions", string.Join(",", permissions ?? new string[0]) },
            };
            Answers.Give(callback, new Result { RawResult = JsonSerializer.Serialize(raw) });
        }

        public static void LogOut()
        {
            accessToken = null;
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Answers.Give(callback, Graph(query, method));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Answers.Give(callback, Graph(query, method));
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
        {
            Answers.Give(callback, IsLoggedIn
                ? new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "postId", UserId + "_" + (++nextId) } }) }
                : NotLoggedIn());
        }

        /// <summary>The local user has no friends to ask, so the request goes to nobody.</summary>
        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Answers.Give(callback, IsLoggedIn
                ? new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "request", (++nextId).ToString() }, { "to", new string[0] } }) }
                : NotLoggedIn());
        }

        /// <summary>The app was not opened from a link.</summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answers.Give(callback, new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "url", string.Empty } }) });
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback)
            {
                Answers.Give(callback, IsLoggedIn
                    ? new Result { RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "access_token", accessToken } }) }
                    : NotLoggedIn());
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                GetAppLink(callback);
            }
        }

        public static class Canvas
        {
            /// <summary>Billing answers unpaid.</summary>
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax, string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
            {
                Answers.Give(callback, new Result { Cancelled = true, RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "cancelled", true } }) });
            }
        }

        static Result NotLoggedIn()
        {
            return new Result { Error = "not logged in", RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "error", "not logged in" } }) };
        }

        /// <summary>
        /// The Graph API as far as the local user has it: "me" (the fields asked for), "me/picture"
        /// (no picture), "me/friends" (those of FB_FRIENDS), posted scores and photos.
        /// </summary>
        static Result Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn) return NotLoggedIn();
            string path = query.TrimStart('/');
            string args = string.Empty;
            int q = path.IndexOf('?');
            if (q >= 0)
            {
                args = path.Substring(q + 1);
                path = path.Substring(0, q);
            }

            object answer;
            if (path == "me" && method == HttpMethod.GET)
            {
                var user = new Dictionary<string, object> { { "id", UserId }, { "name", UserName }, { "email", UserName + "@localhost" } };
                string fields = Arg(args, "fields") ?? "id,name";
                var me = new Dictionary<string, object>();
                foreach (string field in fields.Split(','))
                {
                    if (user.ContainsKey(field)) me[field] = user[field];
                }
                answer = me;
            }
            else if (path == "me/picture" && method == HttpMethod.GET)
            {
                answer = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", string.Empty }, { "is_silhouette", true } } } };
            }
            else if (path == "me/friends" && method == HttpMethod.GET)
            {
                var friends = new List<object>();
                foreach (string name in (Environment.GetEnvironmentVariable("FB_FRIENDS") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
                {
                    var picture = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", string.Empty } } } };
                    friends.Add(new Dictionary<string, object> { { "id", "local_" + name.Trim() }, { "name", name.Trim() }, { "picture", picture } });
                }
                answer = new Dictionary<string, object> { { "data", friends } };
            }
            else if (path == "me/scores" && method == HttpMethod.POST)
            {
                answer = new Dictionary<string, object> { { "success", true } };
            }
            else if (path == "me/photos" && method == HttpMethod.POST)
            {
                answer = new Dictionary<string, object> { { "id", (++nextId).ToString() } };
            }
            else
            {
                string error = "unsupported request " + method + " " + query;
                return new Result { Error = error, RawResult = JsonSerializer.Serialize(new Dictionary<string, object> { { "error", error } }) };
            }
            return new Result { RawResult = JsonSerializer.Serialize(answer) };
        }

        static string Arg(string args, string name)
        {
            foreach (string pair in args.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq) == name) return Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return null;
        }
    }

    /// <summary>
    /// Hands the SDK's answers to their delegates in the next frame, from a behaviour on an object
    /// of its own, as the SDK's own game object does.
    /// </summary>
    class Answers : MonoBehaviour
    {
        static Answers runner;
        readonly Queue<Action> queue = new Queue<Action>();

        public static void Give<T>(FacebookDelegate<T> callback, Result result) where T : IResult
        {
            if (callback != null) Later(() => callback((T)(IResult)result));
        }

        public static void Later(Action action)
        {
            if (runner == null)
            {
                var go = new GameObject("FacebookAnswers");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<Answers>();
            }
            runner.queue.Enqueue(action);
        }

        void Update()
        {
            for (int n = queue.Count; n > 0; n--)
            {
                queue.Dequeue()();
            }
        }
    }
}
