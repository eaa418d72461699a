// Stand-in for the TalkingData analytics SDK (TalkingDataGA, TDGAAccount): logs what it is given
// instead of reporting it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId)
    {
        Debug.Log("TalkingData OnStart appId:" + appId + " channel:" + channelId);
    }

    /// <summary>
    /// Returns Unity's device identifier, a hash of this machine's id or name, not an id issued by
    /// the TalkingData SDK.
    /// </summary>
    public static string GetDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        string values = parameters == null ? "" : string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("TalkingData OnEvent " + actionId + " {" + values + "}");
    }
}

public class TDGAAccount
{
    private string accountId;

    public static TDGAAccount SetAccount(string accountId)
    {
        Debug.Log("TalkingData SetAccount " + accountId);
        return new TDGAAccount { accountId = accountId };
    }

    public void SetLevel(int level)
    {
        Debug.Log("TalkingData account " + accountId + " SetLevel " + level);
    }
}
