// Stand-in for the game's Android plugin class com.nativecall.Event (WeChat sign-in and ads),
// which Events.SendEvent reaches through AndroidJavaClass. Sign-in and ad services are not rebuilt:
// it answers as the plugin would, through MessageDispatcher messages whose Data is a JSON string.
using System;
using System.Text.Json;
using com.ootii.Messages;
using UnityEngine;

namespace com.nativecall
{
    public static class Event
    {
        /// <summary>WeChat is not installed on this machine; a test may say otherwise.</summary>
        public static bool wxInstalled;

        /// <summary>Whether the banner ad is up.</summary>
        public static bool bannerShown;

        public static string SendEvent(string eventId, string json)
        {
            Debug.Log("plugin SendEvent " + eventId + " " + json);
            switch (eventId)
            {
                case "EVENT_WX_IS_SETUP":
                    return "{\"ret\":" + (wxInstalled ? "true" : "false") + "}";
                case "EVENT_WX_LOGIN":
                    MessageDispatcher.SendMessage(eventId, "{\"errCode\":0,\"code\":\"" + FreshCode() + "\"}", 0f);
                    return "";
                case "EVENT_WX_LOGIN_QR_CODE":
                    string base64 = Convert.ToBase64String(Stubs.BlankPng.Make(200, 200));
                    MessageDispatcher.SendMessage(eventId, "{\"base64\":\"" + base64 + "\"}", 0f);
                    // Stands for the player scanning the code with the phone.
                    MessageDispatcher.SendMessage("EVENT_WX_QR_AUTH_CODE", "{\"auth_code\":\"" + FreshCode() + "\"}", 0f);
                    return "";
                case "EVENT_AD_BANNER_SHOW":
                    bannerShown = JsonDocument.Parse(json).RootElement.GetProperty("show").GetBoolean();
                    Debug.Log(bannerShown ? "banner ad shown" : "banner ad hidden");
                    return "";
                case "EVENT_AD_REWARD_SHOW":
                    Debug.Log("reward video played to the end");
                    MessageDispatcher.SendMessage(eventId + "_COMPLETE", json, 0f);
                    return "";
            }
            return "";
        }

        private static string FreshCode()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
