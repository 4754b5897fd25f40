/*
 * Requests are kept in a static list as WWW objects paired with their callbacks. The static
 * constructor hooks CheckDone to Timer2.OnUpdate, so each update polls every pending request,
 * drops finished ones and runs their callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Net
{
    /// <summary>
    /// HTTP GET through WWW; the callback runs on the frame loop once the answer is in.
    /// </summary>
    public class HttpClient
    {
        private static List<KeyValuePair<WWW, Action<WWW>>> pending = new List<KeyValuePair<WWW, Action<WWW>>>();

        static HttpClient()
        {
            Timer2.OnUpdate += CheckDone;
        }

        public static void GetDataURL(string url, Action<WWW> callBack)
        {
            pending.Add(new KeyValuePair<WWW, Action<WWW>>(new WWW(url), callBack));
        }

        /// <summary>
        /// The loop works over a copy, so removing entries or starting a new GET inside a callback
        /// does not disturb it. A callback that throws is logged and the rest still run.
        /// </summary>
        private static void CheckDone()
        {
            foreach (KeyValuePair<WWW, Action<WWW>> request in pending.ToArray())
            {
                if (!request.Key.isDone)
                {
                    continue;
                }
                pending.Remove(request);
                // A failed request is logged, but its callback still runs, so callers have to
                // check the error themselves.
                if (request.Key.error != null)
                {
                    Debug.LogError("GET " + request.Key.url + " failed: " + request.Key.error);
                }
                try
                {
                    request.Value(request.Key);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
