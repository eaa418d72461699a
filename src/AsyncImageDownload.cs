/*
 * Fetches a picture by URL, turns the bytes into a centred sprite and puts it on an Image, using
 * one shared instance made on first request. The download blocks the caller until it ends. Sprites
 * are cached per URL; passing false skips the lookup but still overwrites the cache entry with the
 * fresh sprite. On an HTTP failure the error is logged and the Image keeps its sprite.
 */
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Downloads pictures by URL and puts them on Images; a picture fetched once is kept unless the
/// caller asks for a fresh one.
/// </summary>
public class AsyncImageDownload
{
    private static AsyncImageDownload instance;

    private static readonly HttpClient client = new HttpClient();

    private readonly Dictionary<string, Sprite> cache = new Dictionary<string, Sprite>();

    public static AsyncImageDownload Instance
    {
        get { return GetInstance(); }
    }

    public static AsyncImageDownload GetInstance()
    {
        if (instance == null)
        {
            instance = new AsyncImageDownload();
        }
        return instance;
    }

    public void SetAsyncImage(string url, Image image, bool useCache = true)
    {
        Sprite sprite;
        if (!useCache || !cache.TryGetValue(url, out sprite))
        {
            try
            {
                byte[] bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                Texture2D texture = new Texture2D(1, 1);
                texture.LoadImage(bytes);
                sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                cache[url] = sprite;
            }
            catch (HttpRequestException e)
            {
                Debug.LogError("image download failed:" + url + " " + e.Message);
                return;
            }
        }
        image.sprite = sprite;
    }
}
