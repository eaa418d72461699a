/*
 * Checks the local player store: level, scores, cash, daily counts, lives, privacy answers and red
 * bag state. It also checks two cases where values differ. The debug version 0.9.0 applies
 * negative amounts and clamps the score at zero. The ZhuangYuan production reads score and level
 * from the logged-in user and sends changes to the server.
 */
using System;
using UnityEngine;
using Xunit;

public class UserDataTests : GameTest
{
    [Fact]
    public void PlayerDataKeepsLevelScoreCashAndDailyCounts()
    {
        BuildScene();
        // FIRST_DATE three days back is expected to count as 3 days played.
        PlayerPrefs.SetString("FIRST_DATE", DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd"));
        UserData.SetCurrentLevel(2);
        UserData.AddLevelScore(2, 30);
        UserData.AddTotalScore(30);
        UserData.AddTotalCash(15);
        UserData.AddTodayTotalNum();
        UserData.AddTodayLevelCount();
        Assert.Equal(2, UserData.GetCurrentLevel());
        Assert.Equal(30, UserData.GetLevelScore(2));
        Assert.Equal(30, UserData.GetTotalScore());
        Assert.Equal(15, UserData.GetTotalCash());
        // Today's word count is stored under a key that starts with today's date.
        Assert.Equal(1, PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Word"));
        Assert.Equal(1, UserData.GetTodayLevelCount());
        Assert.Equal(3, UserData.GetDaysHasPlay());
    }

    [Fact]
    public void LocalAddsOnlyPositiveAmountsWhileDebugAppliesAnyAndClampsScore()
    {
        BuildScene();
        // Outside debug, negative amounts are ignored, so the stored score stays 30 and the cash
        // stays 20.
        UserData.AddTotalScore(30);
        UserData.AddTotalScore(-10);
        UserData.AddTotalCash(20);
        UserData.AddTotalCash(-5);
        Assert.Equal(30, PlayerPrefs.GetInt("TOTAL_SCORE"));
        Assert.Equal(20, UserData.GetTotalCash());
        // Version 0.9.0 counts as debug. There cash drops 20 - 5 = 15, and the score 30 - 50
        // clamps to 0.
        Application.version = "0.9.0";
        Assert.True(SettingsData.IsDebug());
        UserData.AddTotalCash(-5);
        UserData.AddTotalScore(-50);
        Assert.Equal(15, UserData.GetTotalCash());
        Assert.Equal(0, UserData.GetTotalScore());
        UserData.AddTotalScore(10);
        // Removal clamps too: 10 - 25 gives 0.
        UserData.RemoveTotalScore(25);
        Assert.Equal(0, UserData.GetTotalScore());
    }

    [Fact]
    public void EnergyClampsAndFullEnergyDropsRestoreTime()
    {
        // Removing more lives than are left clamps at 0.
        UserData.RemoveEnergy(9);
        Assert.Equal(0, UserData.GetEnergy());
        UserData.SetLastRestoreTime(5f);
        UserData.AddEnergy(2);
        Assert.True(PlayerPrefs.HasKey("LAST_ENERGY_TIME"));
        // Filling up caps the lives at 5 and deletes the stored restore time. A partial refill
        // keeps it.
        UserData.AddEnergy(9);
        Assert.Equal(5, UserData.GetEnergy());
        Assert.True(UserData.IsFullEnergy());
        Assert.False(PlayerPrefs.HasKey("LAST_ENERGY_TIME"));
    }

    [Fact]
    public void ZhuangYuanReadsTheUserAndSendsScoreCashAndRankToServer()
    {
        BuildScene();
        // Under ZhuangYuan, score and level come from the logged-in user, so the local 999 and 9
        // are ignored in favor of 0 and 1.
        UseConfig("ZhuangYuan");
        string code = Guid.NewGuid().ToString();
        HttpConst.Login(code, null);
        PlayerPrefs.SetInt("TOTAL_SCORE", 999);
        PlayerPrefs.SetInt("USER_LEVEL", 9);
        Assert.Equal(0, UserData.GetTotalScore());
        Assert.Equal(1, UserData.GetCurrentLevel());
        UserData.AddTotalScore(70);
        UserData.AddTotalScore(30);
        UserData.AddTotalCash(40);
        UserData.SetCurrentLevel(4);
        // Additions are still mirrored locally: 70 + 30 = 100 points and 40 cash.
        Assert.Equal(100, PlayerPrefs.GetInt("TOTAL_SCORE"));
        Assert.Equal(40, PlayerPrefs.GetInt("TOTAL_CASH"));
        UserInfoEntity u = null;
        // Logging in again with the same code shows that the server now holds 100 points, with the
        // level sent as remark.rank 4.
        HttpConst.Login(code, (s, e) => u = e);
        Assert.Equal(100, u.pointBalance);
        Assert.Equal(40, UserData.GetTotalCash());
        Assert.Equal(4, u.remark.rank);
        Assert.Equal(4, UserData.GetCurrentLevel());
    }

    [Fact]
    public void RevertClearsTheGivenLevelAndTakesItsScoreOff()
    {
        BuildScene();
        Application.version = "0.9.0";
        UserData.AddTotalScore(100);
        UserData.AddLevelScore(3, 40);
        UserData.AddLevelScore(5, 10);
        UserData.SetCurrentLevel(5);
        // Reverting level 3 clears its 40 and subtracts it from the total, leaving 100 - 40 = 60.
        // Level 5 is untouched, and a second revert finds nothing left and returns false.
        Assert.True(UserData.CheckNeedRevertTotalScore(3));
        Assert.Equal(0, UserData.GetLevelScore(3));
        Assert.Equal(10, UserData.GetLevelScore(5));
        Assert.Equal(60, UserData.GetTotalScore());
        Assert.False(UserData.CheckNeedRevertTotalScore(3));
    }

    [Fact]
    public void PrivacyAsksAgainForNewVersionAndRedBagsOpenOncePersisted()
    {
        // The privacy question is asked for each version that has no recorded answer, and
        // disagreeing also counts as an answer.
        Application.version = "1.0.0";
        Assert.True(UserData.IsShowPrivacy());
        UserData.AgreePrivacy();
        Assert.False(UserData.IsShowPrivacy());
        Application.version = "1.1.0";
        Assert.True(UserData.IsShowPrivacy());
        UserData.DisAgreePrivacy();
        Assert.False(UserData.IsShowPrivacy());
        // A red bag opens only once. After the dictionary is cleared and reloaded from prefs, bag
        // 2 still counts as opened while bag 3 is still shown.
        Assert.True(UserData.OpenRedBag(2));
        Assert.False(UserData.OpenRedBag(2));
        UserData.dicRegBag.Clear();
        UserData.InitRegBag();
        Assert.False(UserData.IsShowRedBag(2));
        Assert.True(UserData.IsShowRedBag(3));
    }
}
