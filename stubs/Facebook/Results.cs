// Stand-in for the Facebook SDK's public types: delegates, results, the access token and the dictionary helper.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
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

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    public interface IShareResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            UserId = userId;
        }

        // The logged-in user's token, or null; follows facebook.json.
        public static AccessToken CurrentAccessToken
        {
            get
            {
                // A new token with only the user id on each read; the SDK's token also carries the
                // token string, expiry and permissions.
                string id = FB.LoggedInUserId();
                return id == null ? null : new AccessToken(id);
            }
        }

        public string UserId { get; private set; }
    }

    internal class Result : IGraphResult, ILoginResult, IAppLinkResult, IShareResult, IAppRequestResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        /// <summary>
        /// Always false; the SDK's results report true when the user cancels the dialog.
        /// </summary>
        public bool Cancelled => false;
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }
        public string Url { get; set; }
    }

    public static class Utilities
    {
        // True when the key is there and its value is a T.
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary != null && dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
