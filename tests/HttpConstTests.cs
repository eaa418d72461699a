/*
 * Runs the game's HTTP request helpers against the local server and checks three things: the
 * entities their callbacks receive, the state they leave in UserInfoEntity and PlayerPrefs, and
 * how error answers reach the player. The tests read a callback's captured value on the very next
 * line, so they rely on each call finishing its callback before it returns. Most tests log in
 * first with a fresh GUID code, which gives a user whose balances start empty. Tests that check
 * hints build the scene first, so the hint panel has a UI root to open under.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HttpConstTests : GameTest
{
    /// <summary>
    /// Logs in with the given code and returns the user the callback received, or null if the
    /// callback never ran.
    /// </summary>
    private static UserInfoEntity LogIn(string code)
    {
        UserInfoEntity u = null;
        HttpConst.Login(code, (s, e) => u = e);
        return u;
    }

    /// <summary>
    /// Returns the text of the open hint panel, or null when none is open.
    /// </summary>
    private static string Hint()
    {
        UIHintMessage h = Panel<UIHintMessage>("PanelHintMessage");
        return h ? h.textContent.text : null;
    }

    [Fact]
    public void LoginKeepsUserPerCodeAndUpdateAndDebugLoginSaveIt()
    {
        // With production empty, the login request is expected at the v1 login URL asserted below.
        UseConfig("");
        // A fresh code gives a user no other test has touched. Logging in twice with it must
        // return the same user id.
        string code = Guid.NewGuid().ToString();
        UserInfoEntity a = LogIn(code);
        UserInfoEntity b = LogIn(code);
        Assert.Equal(a.userId, b.userId);
        Assert.Contains("request url:https://api.example/v1/user/login/", Log);
        // The saved USER_INFO preference must hold the token from the latest login.
        Assert.Contains(b.token, PlayerPrefs.GetString("USER_INFO"));
        UserInfoEntity c = null;
        // The phone number comes last but one, and the JSON remark comes last. Rank 7 comes back
        // parsed into remark.rank, and the phone number also lands on the shared instance.
        HttpConst.UpdateUserInfo("1", "P", "", "", "", "138", "{\"rank\":7}", (s, e) => c = e);
        Assert.Equal(7, c.remark.rank);
        Assert.Equal("138", UserInfoEntity.GetInstance().phoneNum);
        // The debug login returns a fixed user, id 13 with 1160 points. It overwrites the shared
        // instance left by the logins above.
        HttpConst.LoginDebug((s, e) => c = e);
        Assert.Equal("13", c.userId);
        Assert.Equal(1160, UserInfoEntity.GetInstance().pointBalance);
    }

    [Fact]
    public void BalanceAddsQueriesTaskAndAward()
    {
        LogIn(Guid.NewGuid().ToString());
        AddBalanceEntity r = null;
        // V1 adds 30 points and 5 cash, and V2 adds 20 points. The last answer therefore reports
        // 30 + 20 = 50 points.
        HttpConst.AddBalanceV1("t", 30, 5, (s, e) => r = e);
        HttpConst.AddBalanceV2("t", 20, 0, (s, e) => r = e);
        Assert.Equal(50, r.pointBalance);
        TaskInfoEntity t = null;
        HttpConst.QueryUserTask("t", (s, e) => t = e);
        // The task query counts both additions: 2 entries, 50 points and 5 cash.
        Assert.Equal(new[] { 2, 50, 5 }, new[] { t.count, t.pointSum, t.cashSum });
        // Both balance queries accept a null callback and still copy the server's balance into the
        // shared instance. Zeroing it first means a stale 50 cannot pass the check.
        foreach (Action<Action<string, string>> q in new Action<Action<string, string>>[] { HttpConst.QueryBalanceV1, HttpConst.QueryBalanceV3 })
        {
            UserInfoEntity.GetInstance().pointBalance = 0;
            q(null);
            Assert.Equal(50, UserInfoEntity.GetInstance().pointBalance);
        }
        TaskAwardEntity w = null;
        // With 6 as the last argument, the award is expected to be 600 points.
        HttpConst.QueryAward("a", (s, e) => w = e, 6);
        Assert.Equal(600, w.pointAward);
    }

    [Fact]
    public void SignOncePerDaySecondIsHinted()
    {
        BuildScene();
        LogIn(Guid.NewGuid().ToString());
        SignInfoEntity i = null;
        HttpConst.QuerySignToday((s, e) => i = e);
        Assert.False(i.signToday);
        HttpConst.SignToday((s, e) => i = e);
        Assert.True(i.signToday);
        Assert.Equal(1, i.signSerialDay);
        // Cleared so the next check proves the second sign-in's callback did not run. The refusal
        // reaches the player only as hint text.
        i = null;
        HttpConst.SignToday((s, e) => i = e);
        Assert.Null(i);
        Assert.Equal("今天已签到", Hint());
    }

    [Fact]
    public void CashTransfersTakeCashRefuseWhenShortAndAreListed()
    {
        BuildScene();
        LogIn(Guid.NewGuid().ToString());
        // Seeds 100 cash without a callback, so withdrawing 30 leaves 70.
        HttpConst.AddBalanceV1("t", 0, 100, null);
        CashTransEntity c = null;
        RespBase err = null;
        HttpConst.AddCashTrans("w", 30, (s, e) => c = e);
        Assert.Equal(70, c.cashBalance);
        // Asking for 80 when 70 is left sends the server's answer to the error callback and shows
        // the same text as a hint.
        HttpConst.AddCashTransV3("w", 80, (s, e) => c = e, e => err = e);
        Assert.Equal("余额不足", err.content);
        Assert.Equal("余额不足", Hint());
        // V3 with no error callback still succeeds: 70 - 20 = 50.
        HttpConst.AddCashTransV3("w", 20, (s, e) => c = e);
        Assert.Equal(50, c.cashBalance);
        QueryWithDrawEntity d = null;
        QueryWithDrawEntityCrazyLanvenex d2 = null;
        HttpConst.QueryWithDrawV1((s, e) => d = e);
        HttpConst.QueryWithDrawV2((s, e) => d2 = e);
        // Both withdraw queries report the 50 left and two withdrawals, counting only the accepted
        // transfers.
        Assert.Equal(new[] { 50, 2, 50, 2 }, new[] { d.cashBalance, d.withdrawCount, d2.cashBalance, d2.withdrawCount });
        List<WithDrawRecordEntity> l = null;
        QueryWithDrawTransEntity q = null;
        // The record query with 1 is expected to return only the 20 transfer. The cash query with
        // 0 reports a total of 2, with the 30 transfer first.
        HttpConst.QueryWithDrawTrans(1, (s, e) => l = e);
        HttpConst.QueryCashTrans(0, (s, e) => q = e);
        Assert.Equal(20, Assert.Single(l).cash);
        Assert.Equal(2, q.total);
        Assert.Equal(30, q.list[0].cash);
    }

    [Fact]
    public void GoodsListAndTransferCostPoints()
    {
        LogIn(Guid.NewGuid().ToString());
        HttpConst.AddBalanceV1("t", 2000, 0, null);
        QueryGoodEntity g = null;
        // With 2, the list reports 3 goods in total but returns only g3.
        HttpConst.QueryGoodList(2, (s, e) => g = e);
        Assert.Equal(3, g.total);
        Assert.Equal("g3", Assert.Single(g.list).id);
        GoodTransEntity t = null;
        HttpConst.TransGood("g1", "n", "p", 2, "addr", (s, e) => t = e);
        // Two of g1 cost 1600 points, leaving 2000 - 1600 = 400.
        Assert.Equal(new[] { 1600, 400 }, new[] { t.pointCost, t.pointBalance });
        QueryGoodTransEntity q = null;
        HttpConst.QueryTransGood((s, e) => q = e);
        Assert.Equal("addr", Assert.Single(q.data).address);
    }

    [Fact]
    public void ErrorAnswerIsHintedAndSkipsTheCallback()
    {
        // No login happens here, so the balance query gets an error answer. Its text is shown as a
        // hint, and the success callback stays uncalled.
        BuildScene();
        bool called = false;
        HttpConst.QueryBalanceV1((s, e) => called = true);
        Assert.False(called);
        Assert.Equal("未登录", Hint());
    }
}
