/*
 * Static store of player progress, currency, energy, settings and consent flags, kept mostly in
 * PlayerPrefs under fixed string keys. In non-debug builds where SettingsData reports either
 * production mode, level, score and cash are read from the UserInfoEntity singleton instead. In
 * those modes, positive score or cash additions go through HttpConst balance calls whose callbacks
 * write the returned balance locally. Changes to score, cash, energy, level and opened red bags
 * are announced through MessageDispatcher events so listeners can refresh. Opened red bags live in
 * the static dicRegBag, which InitRegBag must load from PlayerPrefs before HasOpenRedBag or
 * OpenRedBag reflect earlier sessions.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using com.ootii.Messages;
using System;

public class UserData
{
    public const int ENERGY_COUNT_PER_TIME = 2;


    /// <summary>
    /// 添加数据
    /// </summary>
    public static void AddLevelScore(int level, int score)
    {
        // Each level has its own key, e.g. level 3 is stored under LEVEL_SCORE_3, and writing
        // overwrites rather than accumulates.
        PlayerPrefs.SetInt("LEVEL_SCORE_" + level, score);
    }


    public static int GetLevelScore(int level)
    {
        // An unset level reads as 0, which CheckNeedRevertTotalScore treats as nothing to revert.
        return PlayerPrefs.GetInt("LEVEL_SCORE_" + level, 0);
    }


    public static void ClearLevelScore(int level)
    {
        PlayerPrefs.DeleteKey("LEVEL_SCORE_" + level);
    }

    /// <summary>
    /// Passes the level's stored score to AddTotalScore as a negative amount and clears that
    /// level's score. Returns true only when that stored score is above zero.
    /// </summary>
    public static bool CheckNeedRevertTotalScore(int level)
    {
        var score = GetLevelScore(level);
        if (score > 0)
        {
            // Clearing first means a second call for the same level reads 0 and returns false, so
            // the score is taken back once.
            ClearLevelScore(level);
            // Outside debug, AddTotalScore only raises SCORE_CHANGED for a negative amount; in
            // debug the total drops with a clamp at zero, e.g. stored score 50 against total 30
            // leaves 0.
            AddTotalScore(-score);
            return true;
        }
        else
        {
            return false;
        }
        
    }


    public static int GetCurrentLevel()
    {
        if (!SettingsData.IsDebug())
        {
            // In either production mode the entity's level wins; if its instance is null, or in
            // any other mode, USER_LEVEL is read, defaulting to 1.
            if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionLanvenexCrazy())
            {
                if (UserInfoEntity.GetInstance() != null)
                {
                    return UserInfoEntity.GetInstance().GetLevel();
                }
            }
        }
        return PlayerPrefs.GetInt("USER_LEVEL", 1);
    }


    public static void SetCurrentLevel(int level)
    {
        // The local key is written in every mode, so the fallback in GetCurrentLevel stays
        // current.
        PlayerPrefs.SetInt("USER_LEVEL", level);
        if (!SettingsData.IsDebug())
        {
            if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionLanvenexCrazy())
            {
                // Replaces remark with a new GameInfoEntity carrying only the rank before it is
                // serialized and saved.
                UserInfoEntity.GetInstance().remark = new GameInfoEntity();
                UserInfoEntity.GetInstance().remark.rank = level;
                string temp = JsonMapper.ToJson(UserInfoEntity.GetInstance().remark);
                UserInfoEntity.GetInstance().SaveToLocal();
                // The serialized remark goes as the seventh argument, and the empty callback means
                // the reply is not used.
                HttpConst.UpdateUserInfo("", "", "", "", "", "", temp, (string s, UserInfoEntity entity) => { });
            }
        }
        // Raised in every mode, after the local write and without waiting for any server reply.
        MessageDispatcher.SendMessage(Events.LEVEL_CHANGED, 0f);
    }

    public static void AddWordTotalNum()
    {
        var count = GetWordTotalNum();
        // Counts every call with no upper bound.
        PlayerPrefs.SetInt("USER_WORD_TOTAL", count + 1);
    }

    public static int GetWordTotalNum()
    {
        return PlayerPrefs.GetInt("USER_WORD_TOTAL", 0);
    }

    public static void AddTodayTotalNum()
    {
        var count = GetTodayTotalNum();
        // The key starts with today's date from DateUtil, so each new day starts counting again
        // from 0.
        PlayerPrefs.SetInt(DateUtil.GetTodayDate() + ":Word", count + 1);
    }


    public static int GetTodayTotalNum()
    {
        return PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Word", 0);
    }


    public static int GetTodayLevelCount()
    {
        // Uses the same dated-key scheme as the word count, with a :Level suffix.
        return PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Level", 0);
    }



    public static void AddTodayLevelCount()
    {
        var count = GetTodayLevelCount();
        PlayerPrefs.SetInt(DateUtil.GetTodayDate() + ":Level", count + 1);
    }

    public static int GetDaysHasPlay()
    {
        // GetFirstPlayDate saves today when nothing is stored, so on the first call both date
        // strings are the same.
        var firstDate = GetFirstPlayDate();
        var todayDate = DateUtil.GetTodayDate();
        var time1 = DateUtil.DateStringToDateTime(firstDate);
        var time2 = DateUtil.DateStringToDateTime(todayDate);
        return DateUtil.DateDiff(time1, time2);
    }


    public static string GetFirstPlayDate()
    {
        var date = PlayerPrefs.GetString("FIRST_DATE", "");
        // An empty stored value counts as unset; saving today's date here makes later calls return
        // that same first date.
        if (string.IsNullOrEmpty(date))
        {
            date = DateUtil.GetTodayDate();
            PlayerPrefs.SetString("FIRST_DATE", date);
        }
        return date;
    }

    public static int GetTotalScore()
    {
        if (!SettingsData.IsDebug())
        {
            // Production modes read the entity's pointBalance; otherwise, or with no instance,
            // TOTAL_SCORE with default 0.
            if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionLanvenexCrazy())
            {
                if (UserInfoEntity.GetInstance() != null)
                {
                    return UserInfoEntity.GetInstance().pointBalance;
                }
            }
        }
        return PlayerPrefs.GetInt("TOTAL_SCORE", 0);
    }

    public static void AddTotalScore(int score)
    {
        // Debug updates TOTAL_SCORE locally; non-debug positive amounts go to the server in either
        // production mode and are applied locally otherwise; non-debug zero or negative amounts
        // change nothing.
        if (!SettingsData.IsDebug())
        {
            if (score > 0)
            {
                if (SettingsData.IsProductionZhuangYuan())
                {
                    // Asynchronous: TOTAL_SCORE and SCORE_CHANGED change only in the callback,
                    // using the balance the server returns rather than a local sum.
                    HttpConst.AddBalanceV1("6010", score, 0,
                        (string s, AddBalanceEntity s1) =>
                        {
                            PlayerPrefs.SetInt("TOTAL_SCORE", s1.pointBalance);
                            MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
                        }
                    );
                }
                else if (SettingsData.IsProductionLanvenexCrazy())
                {
                    // Same as the V1 branch, but through AddBalanceV2 for the other production
                    // mode.
                    HttpConst.AddBalanceV2("6010", score, 0,
                        (string s, AddBalanceEntity s1) =>
                        {
                            PlayerPrefs.SetInt("TOTAL_SCORE", s1.pointBalance);
                            MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
                        }
                    );
                }
                else
                {
                    // Example: total 10 plus 5 stores 15.
                    var temp = GetTotalScore() + score;
                    PlayerPrefs.SetInt("TOTAL_SCORE", temp > 0 ? temp : 0);
                    MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
                }
            }
            else
            {
                // Only the event is raised; no stored total changes for zero or negative amounts
                // here.
                MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
            }
        }
        else
        {
            // Debug accepts negatives: total 10 with score -25 sums to -15 and is stored as 0.
            var temp = GetTotalScore() + score;
            PlayerPrefs.SetInt("TOTAL_SCORE", temp > 0 ? temp : 0);
            MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
        }
      
    }

    public static void RemoveTotalScore(int score)
    {
        // Applied locally in every mode with no server call, clamped at zero: total 10 minus 25
        // stores 0.
        var temp = GetTotalScore() - score;
        PlayerPrefs.SetInt("TOTAL_SCORE", temp > 0 ? temp : 0);
        MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
    }

    public static void AddTotalCash(int cash)
    {
        // Follows AddTotalScore with CASH_CHANGED, but non-debug zero or negative amounts raise no
        // event, and local sums are not clamped, so in debug 10 plus -25 stores -15.
        if (!SettingsData.IsDebug())
        {
            if (cash > 0)
            {
                if (SettingsData.IsProductionZhuangYuan())
                {
                    // By position, score is 0 and cash is the amount; the callback stores the
                    // returned cashBalance.
                    HttpConst.AddBalanceV1("6010", 0, cash,
                        (s, entity) =>
                        {
                            PlayerPrefs.SetInt("TOTAL_CASH", entity.cashBalance);
                            MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
                        }
                    );
                }
                else if (SettingsData.IsProductionLanvenexCrazy())
                {
                    HttpConst.AddBalanceV2("6010", 0, cash,
                        (s, entity) =>
                        {
                            PlayerPrefs.SetInt("TOTAL_CASH", entity.cashBalance);
                            MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
                        }
                    );
                }
                else
                {
                    var temp = GetTotalCash();
                    PlayerPrefs.SetInt("TOTAL_CASH", temp + cash);
                    MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
                }
            }
        }
        else
        {
            var temp = GetTotalCash();
            PlayerPrefs.SetInt("TOTAL_CASH", temp + cash);
            MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
        }      
    }

    public static int GetTotalCash()
    {
        if(!SettingsData.IsDebug())
        {
            // Production modes read the entity's cashBalance; otherwise, or with no instance,
            // TOTAL_CASH with default 0.
            if (SettingsData.IsProductionZhuangYuan() || SettingsData.IsProductionLanvenexCrazy())
            {
                if (UserInfoEntity.GetInstance() != null)
                {
                    return UserInfoEntity.GetInstance().cashBalance;
                }
            }
        }
        return PlayerPrefs.GetInt("TOTAL_CASH", 0);
    }

    public static void ClearAddressData()
    {
        // Removes the three order fields written by SetName, SetPhone and SetAddress.
        PlayerPrefs.DeleteKey("ORDER_NAME");
        PlayerPrefs.DeleteKey("ORDER_PHONE");
        PlayerPrefs.DeleteKey("ORDER_ADDRESS");
    }

    public static void SetName(string name)
    {
        PlayerPrefs.SetString("ORDER_NAME", name);
    }

    public static string GetName()
    {
        return PlayerPrefs.GetString("ORDER_NAME", "");
    }

    public static string GetPhone()
    {
        return PlayerPrefs.GetString("ORDER_PHONE", "");
    }

    public static void SetPhone(string phone)
    {
        PlayerPrefs.SetString("ORDER_PHONE", phone);
    }

    public static void SetAddress(string address)
    {
        PlayerPrefs.SetString("ORDER_ADDRESS", address);
    }

    public static string GetAddress()
    {
        // With no default passed, PlayerPrefs returns an empty string when the key is unset, the
        // same as GetName and GetPhone.
        return PlayerPrefs.GetString("ORDER_ADDRESS");
    }

    public static string GetUserID()
    {
        // Built from the platform's device identifier with every hyphen removed.
        return SystemInfo.deviceUniqueIdentifier.Replace("-", "");
    }

    public static void AddEnergy(int count)
    {
        int temp = GetEnergy() + count;
        // Reaching or passing the max clamps to it and deletes LAST_ENERGY_TIME, so
        // GetLastRestoreTime then reports the current time; e.g. max 5, energy 4, add 3 stores 5.
        if(temp >= SettingsData.GetMaxEnergyCount())
        {
            temp = SettingsData.GetMaxEnergyCount();
            PlayerPrefs.DeleteKey("LAST_ENERGY_TIME");
        }
        else if(temp < 0)
        {
            // Negative results clamp to 0.
            temp = 0;
        }
        PlayerPrefs.SetInt("ENERGY", temp);
        MessageDispatcher.SendMessage(Events.ENERGY_CHANGED, 0f);
    }

    public static void RemoveEnergy(int count)
    {
        int temp = GetEnergy() - count;
        // Clamped to the same 0-to-max range as AddEnergy, but LAST_ENERGY_TIME is left alone;
        // e.g. energy 2 minus 3 stores 0.
        if (temp > SettingsData.GetMaxEnergyCount())
        {
            temp = SettingsData.GetMaxEnergyCount();
        }
        else if (temp < 0)
        {
            temp = 0;
        }
        PlayerPrefs.SetInt("ENERGY", temp);
        MessageDispatcher.SendMessage(Events.ENERGY_CHANGED, 0f);
    }

    public static int GetEnergy()
    {
        // Unset energy reads as the configured default, not zero.
        return PlayerPrefs.GetInt("ENERGY", SettingsData.GetDefaultEnergyCount());
    }

    public static bool IsFullEnergy()
    {
        // Exact equality with the max, which both energy setters clamp to.
        if(GetEnergy() == SettingsData.GetMaxEnergyCount())
        {
            return true;
        }
        return false;
    }

    public static float GetLastRestoreTime()
    {
        // With no stored time, the current time is returned.
        return PlayerPrefs.GetFloat("LAST_ENERGY_TIME", (float)MyUtility.currentTimeSeconds());
    }

    public static void SetLastRestoreTime(float ticks)
    {
        PlayerPrefs.SetFloat("LAST_ENERGY_TIME", ticks);
    }

    public static void SetMusic(bool bOpen)
    {
        // Stored as 1 for on and 0 for off; both getters treat an unset key as on.
        PlayerPrefs.SetInt("MUSIC_SWITCH", bOpen ? 1 : 0);
    }

    public static bool GetMusic()
    {
        return PlayerPrefs.GetInt("MUSIC_SWITCH", 1) == 1;
    }

    public static void SetSound(bool bOpen)
    {
        PlayerPrefs.SetInt("SOUND_SWITCH", bOpen ? 1 : 0);
    }

    public static bool GetSound()
    {
        return PlayerPrefs.GetInt("SOUND_SWITCH", 1) == 1;
    }

    public static bool HasAgreePrivacy()
    {
        // Only 1 counts as agreed; 2, written by DisAgreePrivacy, does not.
        return PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 1;
    }

    public static bool IsShowPrivacy()
    {
        var code = PlayerPrefs.GetString("VERSION_CODE", "NONE");
        // A stored VERSION_CODE other than the running version, including the NONE default on
        // first run, always shows the dialog.
        if(!Application.version.Equals(code))
        {
            return true;
        }
        // For the same version, either recorded answer suppresses the dialog; only a missing
        // answer shows it.
        if (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 1)
        {
            return false;
        }
        else if (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 2)
        {
            return false;
        }
        return true;
    }

    public static void AgreePrivacy()
    {
        PlayerPrefs.SetInt("PRIVACY_AGREE", 1);
        // Storing the version ties the answer to this app version, so an update brings the dialog
        // back.
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
    }

    public static void DisAgreePrivacy()
    {
        PlayerPrefs.SetInt("PRIVACY_AGREE", 2);
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
    }

    public static int GetHouseLevel()
    {
        // Starts at 1; upgrades add 1 with no cap.
        return PlayerPrefs.GetInt("HOUSE_LEVEL", 1);
    }

    public static void UpgradeHouseLevel()
    {
        int temp = GetHouseLevel();
        PlayerPrefs.SetInt("HOUSE_LEVEL", temp + 1);
    }

    public static int GetHeroLevel()
    {
        return PlayerPrefs.GetInt("HERO_LEVEL", 1);
    }

    public static void UpgradeHeroLevel()
    {
        int temp = GetHeroLevel();
        PlayerPrefs.SetInt("HERO_LEVEL", temp + 1);
    }
    /// <summary>
    /// Keys are level numbers as strings, and a key's presence, not its value, marks that level's
    /// bag as opened.
    /// </summary>
    public static Dictionary<string, bool> dicRegBag = new Dictionary<string, bool>();
    /// <summary>
    /// 检查红包是否需要打开
    /// </summary>
    public static bool IsShowRedBag(int _level)
    {
        return !HasOpenRedBag(_level);
    }
    /// <summary>
    /// 是否已经打开红包
    /// </summary>
    public static bool HasOpenRedBag(int _level)
    {
        // Reads only this in-memory dictionary, so earlier sessions count only after InitRegBag.
        return dicRegBag.ContainsKey(_level.ToString());
    }

    /// <summary>
    /// 设置已经打开了红包
    /// </summary>
    public static bool OpenRedBag(int _level)
    {
        // A new level is added, the whole dictionary is saved as JSON under REG_BAG, and
        // EVENT_REDBAG_GET is raised; a repeat returns false with no event.
        if (!dicRegBag.ContainsKey(_level.ToString()))
        {
            dicRegBag.Add(_level.ToString(), true);
            string json = JsonMapper.ToJson(dicRegBag);
            PlayerPrefs.SetString("REG_BAG", json);
            MessageDispatcher.SendMessage(Events.EVENT_REDBAG_GET, 0f);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 初始化已经打开的红包列表
    /// </summary>
    public static void InitRegBag()
    {
        // With a saved value, the dictionary is replaced by the parsed JSON; otherwise the current
        // dictionary is saved so the key exists.
        if (PlayerPrefs.HasKey("REG_BAG"))
        {

            dicRegBag = JsonMapper.ToObject<Dictionary<string, bool>>(
            PlayerPrefs.GetString("REG_BAG", "{}"));

        }
        else
        {
            string json = JsonMapper.ToJson(dicRegBag);
            PlayerPrefs.SetString("REG_BAG", json);
        }

    }


    public static bool IsNewUser()
    {
        // True until SetNoNewUser stores 1.
        return PlayerPrefs.GetInt("FIRST_PLAY", 0) == 0;
    }

    public static void SetNoNewUser() {
        PlayerPrefs.SetInt ("FIRST_PLAY", 1);
    }

    public static bool HasGet3Stars(int level)
    {
        // The level is padded to three digits, e.g. level 7 uses Level.007.StarsReward, while 1000
        // or more prints every digit.
        return PlayerPrefs.GetInt(string.Format("Level.{0:000}.StarsReward", level), 0) == 1;
    }

    public static void SetGet3Stars(int level)
    {
        PlayerPrefs.SetInt(string.Format("Level.{0:000}.StarsReward", level), 1);
    }
}
