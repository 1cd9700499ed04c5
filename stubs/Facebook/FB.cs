// Stand-in for the Facebook SDK's FB class: login, Graph API, share and app requests answered from a local facebook.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private static int requestCount;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn => LoggedInUserId() != null;

        // Login state comes from facebook.json, which is made when missing.
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // The real SDK initialises asynchronously. Here onInitComplete runs before Init
            // returns, and onHideUnity and authResponse are ignored.
            FacebookState.Load();
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Result result;
            if (!IsInitialized)
            {
                result = FacebookState.Fail("FB.Init has not been called");
            }
            else
            {
                // No dialog is shown and permissions are ignored. Login always succeeds as the
                // user stored in facebook.json.
                Dictionary<string, object> state = FacebookState.Load();
                state["loggedIn"] = true;
                FacebookState.Save(state);
                Dictionary<string, object> me = FacebookState.Me(state);
                string id = (string)me["id"];
                EngineHost.Print("[Facebook] logged in as " + me["first_name"] + " (" + id + ")");
                result = FacebookState.Answer(new Dictionary<string, object> { { "user_id", id }, { "access_token", "local-token-" + id } });
            }
            callback?.Invoke(result);
        }

        public static void LogOut()
        {
            Dictionary<string, object> state = FacebookState.Load();
            state["loggedIn"] = false;
            FacebookState.Save(state);
            EngineHost.Print("[Facebook] logged out");
        }

        // Answers before returning; see FacebookState.Graph for the paths.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result = IsLoggedIn ? FacebookState.Graph(query, method, formData) : FacebookState.Fail("Not logged in");
            callback?.Invoke(result);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            // Always the same fixed URL, where the real SDK asks Facebook for the app's link.
            const string url = "https://fb.me/local-app-link";
            Result result = FacebookState.Answer(new Dictionary<string, object> { { "url", url } });
            result.Url = url;
            callback?.Invoke(result);
        }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            EngineHost.Print("[Facebook] share " + contentURL + " | " + contentTitle + " | " + contentDescription
                + (photoURL == null ? "" : " | " + photoURL));
            // No share dialog is shown; the link is printed and the answer carries a post id made
            // from a counter.
            string postId = "post_" + (++requestCount);
            callback?.Invoke(FacebookState.Answer(new Dictionary<string, object> { { "postId", postId } }));
        }

        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            List<string> recipients = to == null ? new List<string>() : to.ToList();
            EngineHost.Print("[Facebook] app request \"" + title + "\": " + message
                + (recipients.Count > 0 ? " to " + string.Join(",", recipients) : "")
                + (filters != null ? " filters " + string.Join(",", filters) : "")
                + (string.IsNullOrEmpty(data) ? "" : " data " + data));
            // No request dialog is shown; excludeIds and maxRecipients are ignored, and the id
            // comes from the same counter.
            string requestId = "request_" + (++requestCount);
            callback?.Invoke(FacebookState.Answer(new Dictionary<string, object> { { "request", requestId }, { "to", recipients } }));
        }

        internal static string LoggedInUserId()
        {
            if (!IsInitialized)
            {
                return null;
            }
            Dictionary<string, object> state = FacebookState.Load();
            return state.TryGetValue("loggedIn", out object loggedIn) && loggedIn is bool on && on ? (string)FacebookState.Me(state)["id"] : null;
        }
    }

    // facebook.json in Application.persistentDataPath:
    // {"loggedIn": false, "me": {"id", "first_name"}, "scores": [{"user": {"id", "name"}, "score": 120}]}
    internal static class FacebookState
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "facebook.json");

        public static Dictionary<string, object> Load()
        {
            if (!File.Exists(FilePath))
            {
                // When the file is missing, the player is always a fixed id named "Player", not a
                // real account.
                Save(new Dictionary<string, object>
                {
                    { "loggedIn", false },
                    { "me", new Dictionary<string, object> { { "id", "1000000001" }, { "first_name", "Player" } } },
                    { "scores", new List<object>() }
                });
            }
            return (Dictionary<string, object>)Parse(File.ReadAllText(FilePath));
        }

        public static void Save(Dictionary<string, object> state)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(state, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static Dictionary<string, object> Me(Dictionary<string, object> state) => (Dictionary<string, object>)state["me"];

        private static List<object> Scores(Dictionary<string, object> state)
        {
            if (!state.TryGetValue("scores", out object scores) || !(scores is List<object>))
            {
                scores = new List<object>();
                state["scores"] = scores;
            }
            return (List<object>)scores;
        }

        private static Dictionary<string, object> User(object entry) => (Dictionary<string, object>)((Dictionary<string, object>)entry)["user"];

        // The answer goes through JSON text, so nested values come back as Dictionary<string, object>,
        // List<object>, string, long, double and bool.
        public static Result Answer(Dictionary<string, object> body)
        {
            string raw = JsonSerializer.Serialize(body);
            return new Result { RawResult = raw, ResultDictionary = (Dictionary<string, object>)Parse(raw) };
        }

        public static Result Fail(string message)
        {
            Result result = Answer(new Dictionary<string, object>
            {
                { "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" } } }
            });
            result.Error = message;
            return result;
        }

        public static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
        {
            string[] parts = query.Split(new[] { '?' }, 2);
            string path = parts[0].Trim('/');
            Dictionary<string, string> args = new Dictionary<string, string>();
            if (parts.Length > 1)
            {
                foreach (string pair in parts[1].Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
                }
            }
            args.TryGetValue("fields", out string fields);

            Dictionary<string, object> state = Load();
            Dictionary<string, object> me = Me(state);
            string myId = (string)me["id"];
            List<object> scores = Scores(state);
            string[] segments = path.Split('/');

            if (method == HttpMethod.GET && path == "me")
            {
                return Answer(new Dictionary<string, object>
                {
                    { "id", myId },
                    { "first_name", me["first_name"] },
                    { "picture", PictureData(myId, FieldSize(fields, "width"), FieldSize(fields, "height")) }
                });
            }
            if (method == HttpMethod.GET && (path == "me/friends" || path == "me/invitable_friends"))
            {
                List<object> friends = new List<object>();
                foreach (object entry in scores)
                {
                    Dictionary<string, object> user = User(entry);
                    string id = (string)user["id"];
                    if (id != myId)
                    {
                        friends.Add(new Dictionary<string, object>
                        {
                            { "id", id },
                            { "first_name", user["name"] },
                            { "name", user["name"] },
                            { "picture", PictureData(id, FieldSize(fields, "width"), FieldSize(fields, "height")) }
                        });
                    }
                }
                return Answer(new Dictionary<string, object> { { "data", friends } });
            }
            if (method == HttpMethod.GET && path == "app/scores")
            {
                List<object> sorted = scores.OrderByDescending(e => Convert.ToInt64(((Dictionary<string, object>)e)["score"])).ToList();
                return Answer(new Dictionary<string, object> { { "data", sorted } });
            }
            if (method == HttpMethod.POST && path == "me/scores")
            {
                if (formData == null || !formData.TryGetValue("score", out string text)
                    || !long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long score))
                {
                    return Fail("POST /me/scores needs a numeric score");
                }
                scores.RemoveAll(e => (string)User(e)["id"] == myId);
                scores.Add(new Dictionary<string, object>
                {
                    { "user", new Dictionary<string, object> { { "id", myId }, { "name", me["first_name"] } } },
                    { "score", score }
                });
                Save(state);
                return Answer(new Dictionary<string, object> { { "success", true } });
            }
            if (method == HttpMethod.DELETE && (path == "me/scores" || path == "app/scores"))
            {
                scores.RemoveAll(e => path == "app/scores" || (string)User(e)["id"] == myId);
                Save(state);
                return Answer(new Dictionary<string, object> { { "success", true } });
            }
            if (method == HttpMethod.GET && segments.Length == 2 && segments[1] == "picture" && segments[0].Length > 0)
            {
                string id = segments[0] == "me" ? myId : segments[0];
                int width = ArgSize(args, "width");
                int height = ArgSize(args, "height");
                if (args.TryGetValue("redirect", out string redirect) && (redirect == "false" || redirect == "0"))
                {
                    return Answer(PictureData(id, width, height));
                }
                // Without redirect=false, the answer is a blank Texture2D of the asked size, not
                // the profile image.
                return new Result { RawResult = "", ResultDictionary = new Dictionary<string, object>(), Texture = new Texture2D(width, height) };
            }
            // Only the paths above are served. Any other query fails here, while the real Graph
            // API serves far more.
            return Fail("Unknown Graph path: " + method + " " + query);
        }

        private static int FieldSize(string fields, string name)
        {
            Match match = fields == null ? Match.Empty : Regex.Match(fields, @"picture[^,]*\b" + name + @"\((\d+)\)");
            return match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 50;
        }

        private static int ArgSize(Dictionary<string, string> args, string name)
        {
            return args.TryGetValue(name, out string text) && int.TryParse(text, out int size) && size > 0 ? size : 50;
        }

        // {"data": {"url", "width", "height", "is_silhouette"}}, with the PNG written for the url.
        private static Dictionary<string, object> PictureData(string id, int width, int height)
        {
            string url = new Uri(WritePicture(id, width, height)).AbsoluteUri;
            var data = new Dictionary<string, object> { { "url", url }, { "width", width }, { "height", height }, { "is_silhouette", false } };
            return new Dictionary<string, object> { { "data", data } };
        }

        private static string WritePicture(string id, int width, int height)
        {
            string dir = Path.Combine(Application.persistentDataPath, "fb_pictures");
            Directory.CreateDirectory(dir);
            string safeId = string.Concat(id.Select(c => char.IsLetterOrDigit(c) || c == '_' || c == '-' ? c : '_'));
            string file = Path.Combine(dir, safeId + "_" + width + "x" + height + ".png");
            if (!File.Exists(file))
            {
                File.WriteAllBytes(file, new Texture2D(width, height).EncodeToPNG());
            }
            return file;
        }

        private static object Parse(string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            return ToObject(doc.RootElement);
        }

        private static object ToObject(JsonElement element) => element.ValueKind switch
        {
            JsonValueKind.Object => element.EnumerateObject().ToDictionary(p => p.Name, p => ToObject(p.Value)),
            JsonValueKind.Array => element.EnumerateArray().Select(ToObject).ToList(),
            JsonValueKind.String => element.GetString(),
            JsonValueKind.Number => element.TryGetInt64(out long integer) ? (object)integer : element.GetDouble(),
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => null
        };
    }
}
