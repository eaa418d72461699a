using UnityEngine;

/// <summary>
/// One channel's switches; they apply only to the audit version.
/// </summary>
public class AdwSwitchEntity
{
    public string channelId;
    public string auditVersion;
    public bool showAD;
    public bool showMoreGame;

    public bool IsAuditVersion(string version)
    {
        return version == auditVersion;
    }

    public bool IsShowAD(string version)
    {
        return !IsAuditVersion(version) || showAD;
    }

    public bool IsShowMoreGame(string version)
    {
        return !IsAuditVersion(version) || showMoreGame;
    }
}
