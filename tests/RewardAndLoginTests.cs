/*
 * Drives reward panels, the login and privacy flows, the cash display, banner ads, TalkingData
 * events and the daily life restore through the built scene. Panels are opened as prefabs, and a
 * frame is run so their start-up code fills them. Most checks then read panel fields, UserData
 * values or lines in the game's log. Several flows depend on the production and channel passed to
 * UseConfig and on com.nativecall.Event.wxInstalled. Closed panels are checked only after a
 * further frame, once they are gone from the UI root.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RewardAndLoginTests : GameTest
{
    /// <summary>
    /// Collects the hint text of each direct UI-root child named name + "(Clone)", appending "|"
    /// after each. A clone without UIHintMessage adds only "|", so "" means none was opened and "|"
    /// means exactly one.
    /// </summary>
    private static string Under(string name)
    {
        string s = "";
        Transform root = UIManager.Instance.transform;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform c = root.GetChild(i);
            if (c.name == name + "(Clone)")
            {
                UIHintMessage h = c.GetComponent<UIHintMessage>();
                s += (h ? h.textContent.text : "") + "|";
            }
        }
        return s;
    }

    private static Text SceneCash()
    {
        return UIManager.Instance.transform.Find("PanelMain/Money/Cash").GetComponent<CashCom>().textCash;
    }

    /// <summary>
    /// Runs a frame after opening, so the panel's start-up code has filled its texts and buttons
    /// before it is returned.
    /// </summary>
    private static UIPanelPrivacy OpenPrivacy()
    {
        UIManager.OpenUIPrefab("PanelPrivacy");
        Player.RunFrame();
        return Panel<UIPanelPrivacy>("PanelPrivacy");
    }

    [Fact]
    public void TalkingDataStartsWithConfigAndSendsEventsOnlyAfterInit()
    {
        BuildScene();
        // Building the scene starts TalkingData with the config's app id and channel. After that,
        // events of each value kind are logged in their own format.
        Assert.Contains("TalkingData OnStart appId:TDGA_APP_ID_EXAMPLE channel:default", Log);
        TalkingDataAPI td = TalkingDataAPI.getInstance();
        td.SendEvent("S", "abc");
        td.SendEvent("I", 3);
        td.SendEvent("D", new Dictionary<string, object> { { "k", "v" } });
        td.SetLevel(7);
        Assert.Contains("OnEvent S {valueStr=abc}", Log);
        Assert.Contains("OnEvent I {valueInt=3}", Log);
        Assert.Contains("OnEvent D {k=v}", Log);
        Assert.Contains("SetLevel 7", Log);

        // The component is added while its object is inactive, so eventStartId is set before
        // activation. Activating it then sends that event with value 1.
        GameObject go = new GameObject("send");
        go.SetActive(false);
        go.AddComponent<TalkingDataSendCom>().eventStartId = "Shown";
        go.SetActive(true);
        go.GetComponent<TalkingDataSendCom>().SendEvent("Tapped");
        Assert.Contains("OnEvent Shown {valueInt=1}", Log);
        Assert.Contains("OnEvent Tapped {valueInt=1}", Log);

        // A TalkingDataAPI created after Reset has not been started, and its event must not reach
        // the log.
        Player.Reset();
        new GameObject("td").AddComponent<TalkingDataAPI>().SendEvent("Early", 1);
        Assert.DoesNotContain("Early", Log);
    }

    [Fact]
    public void BannerFollowsEnableUnlessAdsAreOff()
    {
        BuildScene();
        GameObject go = new GameObject("banner");
        go.AddComponent<BannerCom>();
        // Adding BannerCom shows the banner at once, and deactivating the object hides it again.
        Assert.True(com.nativecall.Event.bannerShown);
        go.SetActive(false);
        Assert.False(com.nativecall.Event.bannerShown);
        Assert.Contains("banner ad shown", Log);
        Assert.Contains("banner ad hidden", Log);

        // With the bubugao channel, re-enabling must neither show the banner nor log anything.
        // Only log text written after this point, from offset n on, is checked.
        UseConfig("", "bubugao");
        int n = Log.Length;
        go.SetActive(true);
        Assert.False(com.nativecall.Event.bannerShown);
        Assert.DoesNotContain("banner ad", Log.Substring(n));
    }

    [Fact]
    public void ThreeStarsRewardPaysAfterVideoAndMarksOpenLevel()
    {
        BuildScene();
        // OpenLevel 4 is the level the reward gets recorded for, so level 1 must stay unmarked.
        PlayerPrefs.SetInt("OpenLevel", 4);
        UIManager.OpenUIPrefab("Panel3StarsReward");
        Player.RunFrame();
        UIPanel3StarsReward p = Panel<UIPanel3StarsReward>("Panel3StarsReward");
        Assert.Equal("x 5000", p.textNumReward.text);
        Assert.True(com.nativecall.Event.bannerShown);

        // Claiming plays the reward video, adds the 5000 points and marks level 4. On the next
        // frame the panel is gone and the banner is hidden.
        p.ClickGet();
        Assert.Contains("reward video played to the end", Log);
        Assert.Equal(5000, UserData.GetTotalScore());
        Assert.True(UserData.HasGet3Stars(4));
        Assert.False(UserData.HasGet3Stars(1));
        Player.RunFrame();
        Assert.Null(Panel<UIPanel3StarsReward>("Panel3StarsReward"));
        Assert.False(com.nativecall.Event.bannerShown);
    }

    [Fact]
    public void CashComShowsAndRefreshesCashAndOpensWithdraw()
    {
        BuildScene();
        Assert.Equal("0.00", SceneCash().text);
        // The stored amount is shown divided by 100 with two decimals: 1234 becomes "12.34". Every
        // CashCom refreshes, including the hidden one.
        UserData.AddTotalCash(1234);
        Assert.Equal("12.34", SceneCash().text);
        // The in-game copy is hidden at Start yet still listens.
        Assert.Equal("12.34", Panel<UIGamePanelRight>("PanelGame").objCash.GetComponent<CashCom>().textCash.text);

        // The withdraw button opens the red bag result panel.
        UIManager.Instance.transform.Find("PanelMain/Money/Cash").GetComponent<CashCom>().ClickOpenWithDraw();
        Assert.NotNull(Panel<Transform>("PanelRedbagResult"));
    }

    [Fact]
    public void GamePanelRedbagSwapsToCashAndOpensReward()
    {
        BuildScene();
        UIGamePanelRight g = Panel<UIGamePanelRight>("PanelGame");
        Assert.False(g.objCash.activeSelf);
        Assert.True(g.objRedbag.activeSelf);
        // Tapping the red bag hides it, shows the cash display and opens the in-game reward panel.
        g.ClickRedbag();
        Assert.True(g.objCash.activeSelf);
        Assert.False(g.objRedbag.activeSelf);
        Assert.NotNull(Panel<Transform>("PanelRedbagRewardInGame"));
    }

    [Fact]
    public void NewUserRedbagDrawsYuanAndAddsCashOnGet()
    {
        BuildScene();
        UIManager.OpenUIPrefab("PanelNewReward");
        Player.RunFrame();
        UIPanelNewReward p = Panel<UIPanelNewReward>("PanelNewReward");
        // The drawn amount must fall in 400 to 500 inclusive and is shown as the money string
        // followed by the sized unit.
        int n = p.numReward;
        Assert.InRange(n, 400, 500);
        string text = MyUtility.getMoneyStringWithoutYuan(n) + "<size=80>元</size>";
        Assert.Equal(text, p.textReward.text);

        // Opening passes the same amount to the multi-get panel. Getting it adds n to the total
        // cash and refreshes the scene's cash text.
        p.ClickOpen();
        UIPanelRedbagMultiGet m = Panel<UIPanelRedbagMultiGet>("PanelRedbagMultiGet");
        Assert.Equal(text, m.textReward.text);
        m.ClickGet();
        Assert.Equal(n, UserData.GetTotalCash());
        Assert.Equal(MyUtility.getMoneyStringWithoutYuan(n), SceneCash().text);
        Player.RunFrame();
        Assert.Null(Panel<UIPanelNewReward>("PanelNewReward"));
        Assert.Null(Panel<UIPanelRedbagMultiGet>("PanelRedbagMultiGet"));
    }

    [Fact]
    public void PrivacyQrLoginAgreesAndCloses()
    {
        BuildScene();
        UIPanelPrivacy p = OpenPrivacy();
        Assert.Contains("欢迎使用Money，", p.textContent.text);
        // The QR button stays hidden on the default channel.
        Assert.False(p.btnQR.gameObject.activeSelf);
        p.ClickPrivacy();
        p.ClickAgreement();
        Assert.Contains("OpenURL: http://privacy.example/privacy.html", Log);
        Assert.Contains("OpenURL: http://privacy.example/agreement.html", Log);

        // WeChat is not reported installed, so agreeing falls back to QR login. A hint announces
        // this, a 200x200 QR sprite appears in its frame, and the login then succeeds, storing a
        // token and the agreement.
        p.ClickAgreeAndWxLogin();
        Assert.Contains("未安装微信，将使用扫码登录", Under("PanelHintMessage"));
        Assert.Equal("200x200", p.imageQRCode.sprite.name);
        GameObject frame = p.imageQRCode.transform.parent.gameObject;
        Assert.True(frame.activeSelf);
        Assert.Contains("登录成功", Under("PanelHintMessage"));
        Assert.True(UserData.HasAgreePrivacy());
        Assert.False(string.IsNullOrEmpty(UserInfoEntity.GetInstance().token));
        // Closing hides only the QR frame. The privacy panel itself is gone after the next frame.
        p.ClickCloseQRImage();
        Assert.False(frame.activeSelf);
        Player.RunFrame();
        Assert.Null(Panel<UIPanelPrivacy>("PanelPrivacy"));
    }

    [Fact]
    public void PrivacyShowsQrButtonForBubugaoAndRecordsDisagree()
    {
        BuildScene();
        // The channel is switched before the panel opens, so its start-up code sees bubugao and
        // shows the QR button.
        UseConfig("", "bubugao");
        UIPanelPrivacy p = OpenPrivacy();
        Assert.True(p.btnQR.gameObject.activeSelf);
        p.ClickDisAgree();
        // Disagreeing stores 2 under PRIVACY_AGREE. The dialog then stops asking, yet no agreement
        // is recorded.
        Assert.Equal(2, PlayerPrefs.GetInt("PRIVACY_AGREE"));
        Assert.False(UserData.IsShowPrivacy());
        Assert.False(UserData.HasAgreePrivacy());
        Player.RunFrame();
        Assert.Null(Panel<UIPanelPrivacy>("PanelPrivacy"));
    }

    [Fact]
    public void WxLoginOpensCashRewardOnFirstLoginOnly()
    {
        BuildScene();
        UseConfig("ZhuangYuan");
        // With WeChat reported installed, the login goes through the plugin event instead of a QR
        // code.
        com.nativecall.Event.wxInstalled = true;
        OpenPrivacy().ClickAgreeAndWxLogin();
        Assert.Contains("plugin SendEvent EVENT_WX_LOGIN ", Log);
        Assert.Contains("登录成功", Under("PanelHintMessage"));
        Assert.True(UserData.HasAgreePrivacy());
        Assert.NotNull(UserInfoEntity.GetInstance().token);
        Player.RunFrame();
        Assert.Null(Panel<UIPanelPrivacy>("PanelPrivacy"));
        // Exactly one cash reward panel opens on this first login.
        Assert.Equal("|", Under("PanelCashReward"));

        // A second login produces a second result, yet Under still finds one panel, so no further
        // reward opens.
        OpenPrivacy().ClickAgreeAndWxLogin();
        Assert.Equal(2, Regex.Matches(Log, "OnWxLoginResult ret:").Count);
        Assert.Equal("|", Under("PanelCashReward"));
    }

    [Fact]
    public void LanvenexCrazyFirstLoginShowsRegisterRedbag()
    {
        GameObject root = BuildScene();
        UseConfig("LanvenexCrazy");
        OpenPrivacy().ClickAgreeAndWxLogin();
        // For LanvenexCrazy, the first login activates the scene's register red bag panel, and no
        // cash reward panel is cloned.
        Assert.True(root.transform.Find("PanelRegisterRedbag").gameObject.activeSelf);
        Assert.Equal("", Under("PanelCashReward"));
    }

    [Fact]
    public void MainRestoresLivesOncePerDay()
    {
        // Starting with 5 - 3 = 2 lives, the first build restores 5 and sends the page display
        // event.
        UserData.RemoveEnergy(3);
        BuildScene();
        Assert.Equal(5, UserData.GetEnergy());
        Assert.Contains("OnEvent Game_page_display {valueInt=1}", Log);

        // PlayerPrefs survive Reset, so the restore recorded today blocks a second one and the
        // lives stay at 2.
        Player.Reset();
        UserData.RemoveEnergy(3);
        BuildScene();
        Assert.Equal(2, UserData.GetEnergy());

        Player.Reset();
        // Moving the stored restore time back one day allows the next build to restore 5 lives
        // again.
        PlayerPrefs.SetString("RESTORE_LIFE_DATETIME", DateTime.Now.AddDays(-1).ToString());
        BuildScene();
        Assert.Equal(5, UserData.GetEnergy());
    }
}
