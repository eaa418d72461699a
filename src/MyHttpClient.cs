/*
 * Sends GET and form POST requests through one shared HttpClient. It blocks until each request
 * finishes, then calls back once on the calling thread with an error text and the body. Get turns
 * the parameters into an escaped query string, and Post form-encodes them. PostWithHeaders also
 * adds the saved user's token header when a user is stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Finishes each request before it returns, then calls back (ret, body): ret "" on success,
/// otherwise an error text.
/// </summary>
public class MyHttpClient
{
    private static HttpClient client = new HttpClient();

    public static void Get(string url, Dictionary<string, object> param, Action<string, string> callback)
    {
        if (param != null && param.Count > 0)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, object> pair in param)
            {
                // Each value is sent as its ToString, so a null value cannot be used.
                pairs.Add(Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value.ToString()));
            }
            // Joins with & when the URL already has a query: "a?x=1" plus y=2 gives "a?x=1&y=2".
            url += (url.Contains("?") ? "&" : "?") + string.Join("&", pairs);
        }
        Send(new HttpRequestMessage(HttpMethod.Get, url), callback);
    }

    public static void Post(string url, Dictionary<string, object> param, Action<string, string> callback)
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
        // param must be non-null here, unlike in Get and PostWithHeaders.
        request.Content = new FormUrlEncodedContent(param.ToDictionary(pair => pair.Key, pair => pair.Value.ToString()));
        Send(request, callback);
    }

    public static void PostWithHeaders(string url, Dictionary<string, string> fields, Action<string, string> callback)
    {
        HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
        request.Content = new FormUrlEncodedContent(fields ?? new Dictionary<string, string>());
        UserInfoEntity user = UserInfoEntity.GetInstance();
        if (user != null)
        {
            request.Headers.TryAddWithoutValidation("token", user.token);
        }
        Send(request, callback);
    }

    private static void Send(HttpRequestMessage request, Action<string, string> callback)
    {
        Debug.Log("request url:" + request.RequestUri.AbsoluteUri);
        string ret;
        string body;
        try
        {
            HttpResponseMessage response = client.SendAsync(request).GetAwaiter().GetResult();
            body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // A failing status still returns the body, with ret such as "HTTP 404". A thrown
            // exception gives its message and an empty body, so callers must test ret rather than
            // body.
            ret = response.IsSuccessStatusCode ? "" : "HTTP " + (int)response.StatusCode;
        }
        catch (Exception e)
        {
            ret = e.Message;
            body = "";
        }
        callback(ret, body);
    }
}
