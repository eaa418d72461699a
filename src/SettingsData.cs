/*
 * Game settings. Debug means the ad switches report the audit version. Each production check
 * compares the config value case-sensitively and is false when it is unset. Both energy counts are
 * fixed at 5, and the policy pages open their configured URLs.
 */
using UnityEngine;

public class SettingsData
{
    public static bool IsDebug()
    {
        return AdwSwitchListEntity.GetInstance().IsAuditVersion();
    }

    public static bool IsProductionZhuangYuan()
    {
        return Config.GetConfig("production", "").Equals("ZhuangYuan");
    }

    public static bool IsProductionLanvenexCrazy()
    {
        return Config.GetConfig("production", "").Equals("LanvenexCrazy");
    }

    public static bool IsProductionCrazy()
    {
        return Config.GetConfig("production", "").Equals("Crazy");
    }

    public static int GetMaxEnergyCount()
    {
        return 5;
    }

    public static int GetDefaultEnergyCount()
    {
        return 5;
    }

    public static void OpenPrivacy()
    {
        Application.OpenURL(Config.GetConfig("privacyUrl", ""));
    }

    public static void OpenAgreement()
    {
        Application.OpenURL(Config.GetConfig("agreementUrl", ""));
    }
}
