/*
 * Static store of player progress and settings, mostly kept in PlayerPrefs under fixed string
 * keys. Score, cash and current level branch on SettingsData.IsProductionZhuangYuan. When it is
 * true, values are read from the UserInfoEntity singleton and increases go to the server through
 * HttpConst, with the PlayerPrefs copy and the change message updated in the reply callback.
 * Otherwise they live only in PlayerPrefs. Score, cash and energy changes send a MessageDispatcher
 * event so listeners can refresh, and the daily counters put the date string from DateUtil into
 * the key so each new day starts at zero.
 */
using com.ootii.Messages;
using System;
using UnityEngine;

public class UserData
{
    public const int ENERGY_COUNT_PER_TIME = 2;

    /// <summary>
    /// Overwrites the stored score for the level rather than adding to it.
    /// </summary>
    public static void AddLevelScore(int level, int score)
    {
        // The key is LEVEL_SCORE_ plus the level number, e.g. level 5 uses LEVEL_SCORE_5;
        // GetLevelScore and ClearLevelScore build the same key.
        PlayerPrefs.SetInt("LEVEL_SCORE_" + level, score);
    }

    public static int GetLevelScore(int level)
    {
        return PlayerPrefs.GetInt("LEVEL_SCORE_" + level, 0);
    }

    public static void ClearLevelScore(int level)
    {
        PlayerPrefs.DeleteKey("LEVEL_SCORE_" + level);
    }

    /// <summary>
    /// Returns true when a score above zero is stored for the level and takes it back off the
    /// total; in local mode a stored 30 with a total of 100 leaves 70, while in production
    /// AddTotalScore with a negative value only sends SCORE_CHANGED.
    /// </summary>
    public static bool CheckNeedRevertTotalScore(int level)
    {
        // 清理总得分，保持分数正确性
        int score = GetLevelScore(level);
        if (score > 0)
        {
            // The key cleared is the one for GetCurrentLevel, not for the level argument.
            ClearLevelScore(GetCurrentLevel());
            AddTotalScore(-score);
            return true;
        }
        return false;
    }

    // 玩家当前的等级
    public static int GetCurrentLevel()
    {
        // Local mode keeps the level in USER_LEVEL, defaulting to 1; production reads it from the
        // UserInfoEntity singleton.
        if (!SettingsData.IsProductionZhuangYuan())
        {
            return PlayerPrefs.GetInt("USER_LEVEL", 1);
        }
        else
        {
            return UserInfoEntity.GetInstance().GetLevel();
        }
    }

    public static void SetCurrentLevel(int level)
    {
        // USER_LEVEL is written in both modes, even though production mode reads the level from
        // the entity instead.
        PlayerPrefs.SetInt("USER_LEVEL", level);

        if (SettingsData.IsProductionZhuangYuan())
        {
            // In production the remark is replaced by a new GameInfoEntity holding only the rank
            // and saved locally, then its JSON is sent to the server; the other six arguments are
            // empty strings and the callback does nothing with the reply.
            UserInfoEntity.GetInstance().remark = new GameInfoEntity();
            UserInfoEntity.GetInstance().remark.rank = level;
            string remark = LitJson.JsonMapper.ToJson(UserInfoEntity.GetInstance().remark);
            UserInfoEntity.GetInstance().SaveToLocal();
            HttpConst.UpdateUserInfo("", "", "", "", "", "", remark, (err, entity) =>
            {
            });
        }
    }

    public static void AddWordTotalNum()
    {
        int curCount = GetWordTotalNum();
        int nextCount = curCount + 1;
        PlayerPrefs.SetInt("USER_WORD_TOTAL", nextCount);
    }

    public static int GetWordTotalNum()
    {
        return PlayerPrefs.GetInt("USER_WORD_TOTAL", 0);
    }

    public static void AddTodayTotalNum()
    {
        int curCount = GetTodayTotalNum();
        int nextCount = curCount + 1;
        // The key is today's date string plus :Word, so a new date reads 0 and earlier days' keys
        // stay in PlayerPrefs.
        PlayerPrefs.SetInt(DateUtil.GetTodayDate() + ":Word", nextCount);
    }

    public static int GetTodayTotalNum()
    {
        return PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Word", 0);
    }

    public static int GetTodayLevelCount()
    {
        return PlayerPrefs.GetInt(DateUtil.GetTodayDate() + ":Level", 0);
    }

    public static void AddTodayLevelCount()
    {
        int curCount = GetTodayLevelCount();
        int nextCount = curCount + 1;
        // Same per-date scheme as the word counter, with :Level as the suffix.
        PlayerPrefs.SetInt(DateUtil.GetTodayDate() + ":Level", nextCount);
    }

    public static int GetDaysHasPlay()
    {
        // On the very first call GetFirstPlayDate stores today, so both dates are equal and the
        // result is whatever DateDiff gives for the same day.
        DateTime dateFirst = DateUtil.DateStringToDateTime(GetFirstPlayDate());
        DateTime dateToday = DateUtil.DateStringToDateTime(DateUtil.GetTodayDate());
        return DateUtil.DateDiff(dateFirst, dateToday);
    }

    // 第一次打开界面的日期
    public static string GetFirstPlayDate()
    {
        string playDate = PlayerPrefs.GetString("FIRST_DATE", "");
        // Empty means never set; the first read stores today's date, so later calls return that
        // same date.
        if (string.IsNullOrEmpty(playDate))
        {
            playDate = DateUtil.GetTodayDate();
            PlayerPrefs.SetString("FIRST_DATE", playDate);
        }
        return playDate;
    }

    public static int GetTotalScore()
    {
        if (!SettingsData.IsProductionZhuangYuan())
        {
            return PlayerPrefs.GetInt("TOTAL_SCORE", 0);
        }
        else
        {
            return UserInfoEntity.GetInstance().pointBalance;
        }
    }

    public static void AddTotalScore(int score)
    {
        // In production only a positive score goes to the server, with task code 6010, and the
        // callback copies the returned pointBalance into TOTAL_SCORE before sending SCORE_CHANGED;
        // zero or negative values change nothing and only send the message.
        if (SettingsData.IsProductionZhuangYuan())
        {
            if (score > 0)
            {
                HttpConst.AddBalance("6010", score, 0, (err, entity) =>
                  {
                      PlayerPrefs.SetInt("TOTAL_SCORE", entity.pointBalance);
                      MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
                  });
            }
            else
            {
                MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
            }
            return;
        }

        // Local mode clamps at zero: a total of 10 plus -25 stores 0.
        int totalScore = GetTotalScore();
        int result = totalScore + score;
        PlayerPrefs.SetInt("TOTAL_SCORE", result > 0 ? result : 0);
        MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
    }

    public static void RemoveTotalScore(int score)
    {
        // Unlike AddTotalScore this has no production branch: it reads the total through
        // GetTotalScore and writes the clamped result to TOTAL_SCORE in either mode.
        int totalScore = GetTotalScore();
        int result = totalScore - score;
        PlayerPrefs.SetInt("TOTAL_SCORE", result > 0 ? result : 0);
        MessageDispatcher.SendMessage(Events.SCORE_CHANGED, 0f);
    }

    public static void AddTotalCash(int cash)
    {
        if (SettingsData.IsProductionZhuangYuan())
        {
            // Mirrors AddTotalScore: only a positive amount reaches the server, and the returned
            // cashBalance is copied into TOTAL_CASH.
            if (cash > 0)
            {
                HttpConst.AddBalance("6010", 0, cash, (err, entity) =>
                {
                    PlayerPrefs.SetInt("TOTAL_CASH", entity.cashBalance);
                    MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
                });
            }
            else
            {
                MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
            }
            return;
        }

        int totalCash = GetTotalCash();
        // Local cash is not clamped, so a total of 5 plus -10 stores -5.
        PlayerPrefs.SetInt("TOTAL_CASH", totalCash + cash);
        MessageDispatcher.SendMessage(Events.CASH_CHANGED, 0f);
    }

    public static int GetTotalCash()
    {
        if (!SettingsData.IsProductionZhuangYuan())
        {
            return PlayerPrefs.GetInt("TOTAL_CASH", 0);
        }
        else
        {
            return UserInfoEntity.GetInstance().cashBalance;
        }
    }

    public static void ClearAddressData()
    {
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
        // With no default given, an unset address returns the empty string PlayerPrefs uses.
        return PlayerPrefs.GetString("ORDER_ADDRESS");
    }

    // 玩家ID
    public static string GetUserID()
    {
        // The device identifier with hyphens removed, so the ID is tied to the device.
        return SystemInfo.deviceUniqueIdentifier.Replace("-", "");
    }
    public static void AddEnergy(int count)
    {
        int result = GetEnergy() + count;
        // Reaching or passing the maximum clamps to it and deletes LAST_ENERGY_TIME, so
        // GetLastRestoreTime falls back to the current time; e.g. with max 10, energy 9 plus 3
        // stores 10.
        if (result >= SettingsData.GetMaxEnergyCount())
        {
            result = SettingsData.GetMaxEnergyCount();
            PlayerPrefs.DeleteKey("LAST_ENERGY_TIME");
        }
        else if (result < 0)
        {
            result = 0;
        }
        PlayerPrefs.SetInt("ENERGY", result);
        MessageDispatcher.SendMessage(Events.ENERGY_CHANGED, 0f);
    }

    /// <summary>
    /// 减少体力
    /// </summary>
    public static void RemoveEnergy(int count)
    {
        // The result is clamped to the range 0 to max; unlike AddEnergy, the restore timestamp is
        // left as it is.
        int result = GetEnergy() - count;
        if (result > SettingsData.GetMaxEnergyCount())
        {
            result = SettingsData.GetMaxEnergyCount();
        }
        else if (result < 0)
        {
            result = 0;
        }
        PlayerPrefs.SetInt("ENERGY", result);
        MessageDispatcher.SendMessage(Events.ENERGY_CHANGED, 0f);
    }

    /// <summary>
    /// 目前体力值
    /// </summary>
    public static int GetEnergy()
    {
        // Until energy is first written, the SettingsData default is returned.
        return PlayerPrefs.GetInt("ENERGY", SettingsData.GetDefaultEnergyCount());
    }

    /// <summary>
    /// 是否是最大体力值
    /// </summary>
    public static bool IsFullEnergy()
    {
        // True only on exact equality with the current maximum.
        if (GetEnergy() == SettingsData.GetMaxEnergyCount())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 上次恢复体力
    /// </summary>
    public static float GetLastRestoreTime()
    {
        // Without a saved value this returns the current time, so the time elapsed since the last
        // restore reads as about zero.
        return PlayerPrefs.GetFloat("LAST_ENERGY_TIME", (float)MyUtility.currentTimeSeconds());
    }
    public static void SetLastRestoreTime(float ticks)
    {
        PlayerPrefs.SetFloat("LAST_ENERGY_TIME", ticks);
    }
    public static void SetMusic(bool bOpen)
    {
        PlayerPrefs.SetInt("MUSIC_SWITCH", (bOpen ? 1 : 0));
    }
    public static bool GetMusic()
    {
        // Music and sound default to on when never set.
        return PlayerPrefs.GetInt("MUSIC_SWITCH", 1) == 1;
    }
    public static void SetSound(bool bOpen)
    {
        PlayerPrefs.SetInt("SOUND_SWITCH", (bOpen ? 1 : 0));
    }
    public static bool GetSound()
    {
        return PlayerPrefs.GetInt("SOUND_SWITCH", 1) == 1;
    }

    // 是否已经同意隐私协议
    public static bool HasAgreePrivacy()
    {
        return (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 1);
    }
    // 打开游戏时是否需要显示隐私协议弹窗
    public static bool IsShowPrivacy()
    {
        string versionCode = PlayerPrefs.GetString("VERSION_CODE", "NONE");
        // Any stored version other than the running app version, including the NONE default, asks
        // again; for the same version both agreeing (1) and refusing (2) suppress the dialog.
        if (!Application.version.Equals(versionCode))
        {
            return true;
        }
        if (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 1)
        {
            return false;
        }
        if (PlayerPrefs.GetInt("PRIVACY_AGREE", 0) == 2)
        {
            return false;
        }
        return true;
    }
    public static void AgreePrivacy()
    {
        // Both choices record the current app version, which IsShowPrivacy compares against.
        PlayerPrefs.SetInt("PRIVACY_AGREE", 1);
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
    }
    public static void DisAgreePrivacy()
    {
        PlayerPrefs.SetInt("PRIVACY_AGREE", 2);
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
    }

    public static int GetHouseLevel()
    {
        // House and hero levels start at 1 and each upgrade adds exactly one.
        return PlayerPrefs.GetInt("HOUSE_LEVEL", 1);
    }

    public static void UpgradeHouseLevel()
    {
        int level = GetHouseLevel();
        PlayerPrefs.SetInt("HOUSE_LEVEL", level + 1);
    }

    public static int GetHeroLevel()
    {
        return PlayerPrefs.GetInt("HERO_LEVEL", 1);
    }

    public static void UpgradeHeroLevel()
    {
        int level = GetHeroLevel();
        PlayerPrefs.SetInt("HERO_LEVEL", level + 1);
    }
}
