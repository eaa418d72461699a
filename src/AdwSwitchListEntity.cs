/*
 * Keeps one lazily created list of per-channel switch entries parsed from a JSON array, by default
 * the "MARKET_AUDIT" custom property. It answers whether ads, more games and audit mode apply to
 * the current channel and app version. Init(string) replaces the list and broadcasts
 * EVENT_SWITCH_CONFIG. A channel with no entry shows ads and more games and is not an audit
 * version.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using com.ootii.Messages;

public class AdwSwitchListEntity
{
    private static AdwSwitchListEntity instance;

    public List<AdwSwitchEntity> listSwitchEntity;

    public static AdwSwitchListEntity GetInstance()
    {
        if (instance == null)
        {
            instance = new AdwSwitchListEntity();
            instance.Init();
        }
        return instance;
    }

    public void Init()
    {
        // Passed as the default, so an unset property gives an empty list and every query falls
        // back to its default answer.
        string MARKET_AUDIT = "[]";
        string jsonValue = MTAAPI.getInstance().GetCustomProperty("MARKET_AUDIT", MARKET_AUDIT);

        listSwitchEntity = JsonMapper.ToObject<List<AdwSwitchEntity>>(jsonValue);
    }

    public void Init(string jsonValue)
    {
        listSwitchEntity = JsonMapper.ToObject<List<AdwSwitchEntity>>(jsonValue);

        // Sent after the list is replaced, so listeners read the new entries.
        MessageDispatcher.SendMessage(Events.EVENT_SWITCH_CONFIG, 0);
    }


    // 是否允许显示广告
    public bool IsShowAD()
    {
        AdwSwitchEntity switchEntity = GetSwitchEntity(Config.GetChannelId());
        if (switchEntity == null)
            return true;
        return switchEntity.IsShowAD(UnityEngine.Application.version);
    }

    // 是否允许更多游戏
    public bool IsShowMoreGame()
    {
        AdwSwitchEntity switchEntity = GetSwitchEntity(Config.GetChannelId());
        if (switchEntity == null)
            return true;
        return switchEntity.IsShowMoreGame(UnityEngine.Application.version);
    }

    // 是否为审核版本
    public bool IsAuditVersion()
    {
        AdwSwitchEntity switchEntity = GetSwitchEntity(Config.GetChannelId());
        if (switchEntity == null)
            return false;
        return switchEntity.IsAuditVersion(UnityEngine.Application.version);
    }

    private AdwSwitchEntity GetSwitchEntity(string channelId)
    {

        // The first non-null entry with a matching channelId wins, and later duplicates are
        // ignored.
        foreach (AdwSwitchEntity entity in listSwitchEntity) {
            if (entity == null)
                continue;
            if (channelId.Equals(entity.channelId)) {
				return entity;
			}
        }
        return null;

    }

}
