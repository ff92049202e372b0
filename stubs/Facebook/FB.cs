// Stand-in for the Facebook SDK (Facebook.Unity): no sign-in here; a shared link goes through at once.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result);

    public interface IShareResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public static class FB
    {
        class ShareResult : IShareResult
        {
            public string Error { get; set; }
            public string RawResult { get; set; }
            public IDictionary<string, object> ResultDictionary { get; set; }
        }

        static int m_callbackId;

        static FB() { UnityEngine.Engine.onReset += () => { IsInitialized = false; m_callbackId = 0; }; }

        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// Always false in this stub; in the SDK it is true once a user has logged in.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }

        public static void Init() { IsInitialized = true; }

        public static void ActivateApp() { }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            if (!IsInitialized) throw new InvalidOperationException("Facebook object is not yet loaded. Did you call FB.Init()?");
            string id = (++m_callbackId).ToString();
            ShareResult result = new ShareResult
            {
                RawResult = "{\"did_complete\":true,\"callback_id\":\"" + id + "\"}",
                ResultDictionary = new Dictionary<string, object> { { "did_complete", true }, { "callback_id", id } },
            };
            // The callback runs at once with a completed result and no dialog, unlike the SDK,
            // which first shows a share dialog.
            if (callback != null) callback(result);
        }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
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
