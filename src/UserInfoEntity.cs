/*
 * Keeps one lazily loaded account record, saved under a single PlayerPrefs key as LitJson text.
 * GetInstance loads it on first use, and an empty stored string gives a blank record. HasLogin
 * treats a non-empty userId as logged in. Changes persist only through SaveToLocal.
 */
using LitJson;
using UnityEngine;

/// <summary>
/// 登录的账户信息，保存在本地 PlayerPrefs 中（一个 JSON 字符串）
/// </summary>
public class UserInfoEntity
{
    private const string KEY = "USER_INFO";
    private static UserInfoEntity instance;

    public string userId;
    public string openId;
    public string nickName;
    public string headUrl;
    /// <summary>
    /// 积分余额
    /// </summary>
    public int pointBalance;
    /// <summary>
    /// 现金余额（分）
    /// </summary>
    public int cashBalance;
    public GameInfoEntity remark;

    public static UserInfoEntity GetInstance()
    {
        if (instance == null)
        {
            LoadFromLocal();
        }
        return instance;
    }

    // 过关等级
    public int GetLevel()
    {
        // Without a remark the level is 1; otherwise rank is used unchanged.
        return remark == null ? 1 : remark.rank;
    }

    public void SaveToLocal()
    {
        PlayerPrefs.SetString(KEY, JsonMapper.ToJson(this));
    }

    public static void LoadFromLocal()
    {
        string json = PlayerPrefs.GetString(KEY, "");
        instance = string.IsNullOrEmpty(json) ? new UserInfoEntity() : JsonMapper.ToObject<UserInfoEntity>(json);
    }

    public static bool HasLogin()
    {
        return !string.IsNullOrEmpty(GetInstance().userId);
    }
}
