// Stand-in for the Facebook SDK: logs in to and answers Graph queries from a local account file, asking each dialog on the console;
// a dialog's callback comes on the next frame, as the real dialogs answer later.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public static class FB
    {
        private static readonly Regex InvitableQuery = new Regex(@"^/me\?fields=invitable_friends\.limit\((\d+)\)\.fields\(id,name,picture\)$");
        private static int lastId = 500000;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get; private set; }

        /// <summary>
        /// This stub calls onInitComplete at once, before returning, and ignores onHideUnity. The
        /// SDK calls onHideUnity when its dialogs hide or show the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            Console.WriteLine("Facebook: init");
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Console.WriteLine("Facebook: activate app");
        }

        /// <summary>
        /// Every asked permission is granted here, whereas in the SDK the player can decline some.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Dictionary<string, object> account = FacebookData.ReadAccount();
            string id = FacebookData.TextOf(account, "id");
            Dialog("Facebook: log in as " + FacebookData.TextOf(account, "first_name") + "? (y/n)", () =>
            {
                IsLoggedIn = true;
                AccessToken.CurrentAccessToken = new AccessToken(id);
                List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
                return FacebookData.ToJson(new Dictionary<string, object> { ["user_id"] = id, ["granted_permissions"] = granted });
            }, callback);
        }

        public static void LogOut()
        {
            Console.WriteLine("Facebook: log out");
            IsLoggedIn = false;
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// The method is ignored, and only three fixed queries are answered. The callback runs
        /// before API returns, where the SDK sends the query to the Graph API and calls back once
        /// the answer arrives.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            Console.WriteLine("Facebook: API " + method + " " + query);
            FacebookResult result = Answer(query);
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// contentDescription and photoURL are ignored here, though the SDK's share dialog uses
        /// them.
        /// </summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Share(contentURL, contentTitle, callback);
        }

        /// <summary>
        /// toId, linkDescription, picture and mediaSource are ignored here, though the SDK's feed
        /// dialog uses them.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Share(link, string.IsNullOrEmpty(linkCaption) ? linkName : linkCaption, callback);
        }

        /// <summary>
        /// filters, data and title are ignored here, though the SDK hands them to its request
        /// dialog.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            if (!IsLoggedIn)
            {
                Console.WriteLine("Facebook: app request refused: not logged in");
                Reply(FacebookResult.Failure("not logged in"), callback);
                return;
            }
            // Without explicit recipients the dialog offers the account's invitable friends.
            List<string> recipients;
            if (to != null)
            {
                recipients = to.ToList();
            }
            else
            {
                recipients = FacebookData.ListOf(FacebookData.ReadAccount(), "invitable_friends").OfType<Dictionary<string, object>>().Select(f => FacebookData.TextOf(f, "id")).ToList();
            }
            if (excludeIds != null)
            {
                recipients = recipients.Except(excludeIds).ToList();
            }
            if (maxRecipients.HasValue && recipients.Count > maxRecipients.Value)
            {
                recipients = recipients.Take(maxRecipients.Value).ToList();
            }
            Dialog("Facebook: send \"" + message + "\" to " + recipients.Count + " friends? (y/n)",
                () => FacebookData.ToJson(new Dictionary<string, object> { ["request"] = (++lastId).ToString(CultureInfo.InvariantCulture), ["to"] = recipients }), callback);
        }

        /// <summary>
        /// Events here and purchases below are only printed, whereas the SDK sends them to
        /// Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? " value=" + valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "";
            Console.WriteLine("Facebook: event \"" + logEvent + "\"" + value + Describe(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Console.WriteLine("Facebook: purchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + (currency ?? "") + Describe(parameters));
        }

        private static string Describe(Dictionary<string, object> parameters)
        {
            if (parameters == null)
            {
                return "";
            }
            return string.Concat(parameters.Select(p => " " + p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        private static void Share(Uri url, string text, FacebookDelegate<IShareResult> callback)
        {
            Dialog("Facebook: share " + url + " \"" + text + "\"? (y/n)",
                () => FacebookData.ToJson(new Dictionary<string, object> { ["postId"] = (++lastId).ToString(CultureInfo.InvariantCulture) }), callback);
        }

        // Asks the dialog's question: yes gives the success answer, anything else a cancel.
        private static void Dialog<T>(string question, Func<string> success, FacebookDelegate<T> callback) where T : IResult
        {
            Reply(ConsoleDialog.Ask(question) ? FacebookResult.Success(success()) : FacebookResult.Cancel(), callback);
        }

        // A dialog's answer reaches its callback on the next frame.
        private static void Reply<T>(FacebookResult result, FacebookDelegate<T> callback) where T : IResult
        {
            if (callback != null)
            {
                UnityEngine.Host.NextFrame(() => callback((T)(IResult)result));
            }
        }

        private static FacebookResult Answer(string query)
        {
            if (!IsLoggedIn)
            {
                return FacebookResult.Failure("not logged in");
            }
            Dictionary<string, object> account = FacebookData.ReadAccount();
            string id = FacebookData.TextOf(account, "id");
            if (query == "/me?fields=first_name")
            {
                return FacebookResult.Success(FacebookData.ToJson(new Dictionary<string, object> { ["first_name"] = FacebookData.TextOf(account, "first_name"), ["id"] = id }));
            }
            Match match = InvitableQuery.Match(query ?? "");
            if (match.Success)
            {
                int limit;
                if (!int.TryParse(match.Groups[1].Value, NumberStyles.None, CultureInfo.InvariantCulture, out limit))
                {
                    limit = int.MaxValue;
                }
                List<object> invitable = FacebookData.ListOf(account, "invitable_friends").Take(limit).ToList();
                Dictionary<string, object> data = new Dictionary<string, object> { ["data"] = invitable };
                return FacebookResult.Success(FacebookData.ToJson(new Dictionary<string, object> { ["invitable_friends"] = data, ["id"] = id }));
            }
            if (query == "/me/friends?fields=id")
            {
                List<object> friends = FacebookData.ListOf(account, "friends").OfType<Dictionary<string, object>>().Select(f => (object)new Dictionary<string, object> { ["id"] = FacebookData.TextOf(f, "id") }).ToList();
                Dictionary<string, object> summary = new Dictionary<string, object> { ["total_count"] = friends.Count };
                return FacebookResult.Success(FacebookData.ToJson(new Dictionary<string, object> { ["data"] = friends, ["summary"] = summary }));
            }
            return FacebookResult.Failure("unknown query");
        }
    }
}
