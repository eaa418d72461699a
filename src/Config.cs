/*
 * Loads the JSON config text asset in Init and answers lookups by key as strings, giving the
 * caller's default for a missing key. Init must run before any lookup.
 */
using UnityEngine;
using LitJson;

public class Config
{
    private static JsonData jsonData;

    public static void Init()
    {
        TextAsset asset = Resources.Load("config") as TextAsset;
        jsonData = JsonMapper.ToObject(asset.text);
    }

    public static string GetConfig(string key, string defaultValue)
    {
        if (!jsonData.ContainsKey(key))
        {
            return defaultValue;
        }
        return jsonData[key].ToString();
    }

    public static string GetChannelId()
    {
        return GetConfig("channelId", "default");
    }
}
