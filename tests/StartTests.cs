/*
 * Checks the start-up fetch of the channel switch list, how switch entries are matched to channel
 * and app version, the components that react to the audit version, and plugin event answers.
 * GameInit posts EVENT_SWITCH_CONFIG and then INIT_OK, and it falls back to the MARKET_AUDIT
 * remote property when the fetch fails. AdwSwitchListEntity is a shared instance, so components
 * react when Init replaces its list.
 */
using System.Collections.Generic;
using System.Linq;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartFetchesSwitchListAndFallsBackToRemotePropertyOnFailure()
    {
        List<string> got = new List<string>();
        MessageHandler h = m => got.Add(m.Type);
        // The listeners are removed in finally, so a failed assertion cannot leave them attached
        // to the dispatcher for later tests.
        MessageDispatcher.AddListener(Events.EVENT_SWITCH_CONFIG, h);
        MessageDispatcher.AddListener(Events.INIT_OK, h);
        try
        {
            BuildScene();
            Assert.Equal(new[] { "EVENT_SWITCH_CONFIG", "INIT_OK" }, got);
            List<AdwSwitchEntity> l = AdwSwitchListEntity.GetInstance().listSwitchEntity;
            // The scene's fetch yields two entries, and the default channel's audit version is
            // 0.9.0.
            Assert.Equal("default 0.9.0,bubugao 1.0.0", string.Join(",", l.Select(e => e.channelId + " " + e.auditVersion)));

            // For "Nope", the fetch is expected to fail, so the list comes from this property:
            // channel x without an audit version. For "MoneyGame", the server answers default
            // 1.0.0. INIT_OK arrives last either way.
            MTAAPI.getInstance().remoteProperties["MARKET_AUDIT"] = "[{\"channelId\":\"x\"}]";
            foreach (string game in new[] { "Nope", "MoneyGame" })
            {
                got.Clear();
                new GameObject("G").AddComponent<GameInit>().GameNameEng = game;
                Player.RunFrame();
                l = AdwSwitchListEntity.GetInstance().listSwitchEntity;
                Assert.Equal(game == "Nope" ? "x" : "default 1.0.0", string.Join(",", l.Select(e => e.channelId + (e.auditVersion == null ? "" : " " + e.auditVersion))));
                Assert.Equal("INIT_OK", got.Last());
            }
        }
        finally
        {
            MessageDispatcher.RemoveListener(Events.EVENT_SWITCH_CONFIG, h);
            MessageDispatcher.RemoveListener(Events.INIT_OK, h);
        }
    }

    [Fact]
    public void SwitchesApplyOnlyToFirstListedEntryAtItsAuditVersion()
    {
        AdwSwitchListEntity s = AdwSwitchListEntity.GetInstance();
        // The null entry is skipped, and for channel c only the first c entry counts. At 2.0 that
        // entry applies: ads off, more games on, audit true. At 3.0, or on another channel, the
        // defaults apply.
        s.Init("[null,{\"channelId\":\"c\",\"auditVersion\":\"2.0\",\"showAD\":false,\"showMoreGame\":true},{\"channelId\":\"c\",\"auditVersion\":\"3.0\"}]");
        UseConfig("", "c");
        Application.version = "2.0";
        Assert.Equal((false, true, true), (s.IsShowAD(), s.IsShowMoreGame(), s.IsAuditVersion()));
        Application.version = "3.0";
        Assert.Equal((true, true, false), (s.IsShowAD(), s.IsShowMoreGame(), s.IsAuditVersion()));
        UseConfig("", "d");
        Application.version = "2.0";
        Assert.Equal((true, true, false), (s.IsShowAD(), s.IsShowMoreGame(), s.IsAuditVersion()));
    }

    [Fact]
    public void AuditVersionHidesSwapsMovesAndMutesCoinUntilListChanges()
    {
        GameObject coin = BuildScene().transform.Find("PanelMain/Coin").gameObject;
        Sprite sd = new Sprite();
        Vector3 p = new Vector3(1, 2, 3);
        GameObject[] made = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The scene's default entry has audit version 0.9.0. At 1.0.0 the components leave the
            // image and position alone; at 0.9.0 they apply the debug sprite and position.
            Application.version = i == 0 ? "1.0.0" : "0.9.0";
            made[i] = new GameObject("I");
            made[i].AddComponent<SwitchImageCom>().spriteDebug = sd;
            made[i].AddComponent<SwitchLocalPosCom>().posDebug = p;
            Player.RunFrame();
        }
        Assert.Null(made[0].GetComponent<Image>().sprite);
        Assert.Equal(default(Vector3), made[0].transform.localPosition);
        Assert.Same(sd, made[1].GetComponent<Image>().sprite);
        Assert.Equal(p, made[1].transform.localPosition);

        // At the audit version SwitchCom hides its object, and the coin opens no exchange panel
        // and logs no click event.
        GameObject sw = new GameObject("S");
        sw.AddComponent<SwitchCom>();
        Player.RunFrame();
        Assert.False(sw.activeSelf);
        coin.GetComponent<CoinCom>().ClickCoin();
        Assert.Null(Panel<UIPanelDuiHuan>("PanelDuiHuan"));
        Assert.DoesNotContain(Events.Gold_exchange_click, Log);
        // A new list that moves the audit version to 0.8 shows the object again right away,
        // without another frame.
        AdwSwitchListEntity.GetInstance().Init("[{\"channelId\":\"default\",\"auditVersion\":\"0.8\"}]");
        Assert.True(sw.activeSelf);
    }

    [Fact]
    public void SendEventReturnsThePluginsAnswer()
    {
        // The answer reflects whether WeChat is reported installed, and the call is logged with
        // its payload.
        Assert.Equal("{\"ret\":false}", Events.SendEvent(Events.EVENT_WX_IS_SETUP, "{}"));
        com.nativecall.Event.wxInstalled = true;
        Assert.Equal("{\"ret\":true}", Events.SendEvent(Events.EVENT_WX_IS_SETUP, "{}"));
        Assert.Contains("plugin SendEvent EVENT_WX_IS_SETUP {}", Log);
    }
}
