/*
 * Asks the plugin through Events.SendEvent to show or hide the banner, which happens only when the
 * ad switch allows it, and to play a reward video, which is not gated. The static constructor
 * subscribes to the completion message before the class is first used. One callback is held: a
 * second ShowRewardVideo before completion replaces the first, and each completion calls the
 * stored callback once and clears it.
 */
using System;
using System.Collections.Generic;
using com.ootii.Messages;
using LitJson;

/// <summary>
/// Banner and reward-video ads, shown by the Android plugin through Events.SendEvent.
/// </summary>
public class ADManager
{
    private static Action<int, string> rewardCallback;

    static ADManager()
    {
        // The plugin answers a finished reward video with this message.
        MessageDispatcher.AddListener(Events.EVENT_AD_REWARD_SHOW_COMPLETE, OnRewardVideoComplete);
    }

    public static void ShowBanner()
    {
        if (AdwSwitchListEntity.GetInstance().IsShowAD())
        {
            Events.SendEvent(Events.EVENT_AD_BANNER_SHOW, "{\"show\":true}");
        }
    }

    public static void HideBanner()
    {
        if (AdwSwitchListEntity.GetInstance().IsShowAD())
        {
            Events.SendEvent(Events.EVENT_AD_BANNER_SHOW, "{\"show\":false}");
        }
    }

    public static void ShowRewardVideo(string adPos, int rewardCount, string extra, Action<int, string> callback)
    {
        rewardCallback = callback;
        var json = new Dictionary<string, object>() { { "adPos", adPos }, { "rewardCount", rewardCount }, { "extra", extra } };
        Events.SendEvent(Events.EVENT_AD_REWARD_SHOW, JsonMapper.ToJson(json));
    }

    private static void OnRewardVideoComplete(IMessage message)
    {
        Action<int, string> callback = rewardCallback;
        rewardCallback = null;
        if (callback != null)
        {
            // The result code passed on is always 0. Data that is not a string arrives as null.
            callback(0, message.Data as string);
        }
    }
}
