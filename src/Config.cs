/*
 * Reads the Settings text asset from Resources as JSON into SettingsData and into the static
 * channelId and serverUrl. serverUrl keeps its local default until a settings file is read, and a
 * missing asset is logged and leaves every default in place.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// 读取 Resources/Settings 里的设置 (版本在 "production" 一行).
/// </summary>
public class Config
{
    public static string channelId = "";
    public static string serverUrl = "http://127.0.0.1:8765";
    static bool loaded;

    // 只在第一次调用时读取, 之后改过的设置保留
    public static void Init()
    {
        if (loaded) return;
        // The flag is set before loading, so a missing or failing asset is not retried on later
        // calls.
        loaded = true;
        TextAsset textAsset = Resources.Load<TextAsset>("Settings");
        if (!textAsset)
        {
            Debug.LogError("Settings not found");
            return;
        }

        // Each key must be present with the matching JSON type; a missing key or a wrong type
        // throws from the indexer or the cast, after the fields earlier in the list have already
        // been set.
        JsonData data = JsonMapper.ToObject(textAsset.text);
        SettingsData.production = (string)data["production"];
        SettingsData.debug = (bool)data["debug"];
        SettingsData.maxEnergy = (int)data["maxEnergy"];
        SettingsData.defaultEnergy = (int)data["defaultEnergy"];
        SettingsData.perPackageCount = (int)data["perPackageCount"];
        SettingsData.rewardCash = (int)data["rewardCash"];
        SettingsData.rewardCashEveryLevel = (int)data["rewardCashEveryLevel"];
        SettingsData.rewardScore = (int)data["rewardScore"];
        SettingsData.privacyUrl = (string)data["privacyUrl"];
        SettingsData.agreementUrl = (string)data["agreementUrl"];
        channelId = (string)data["channelId"];
        serverUrl = (string)data["serverUrl"];
    }

    public static string GetChannelId()
    {
        return channelId;
    }
}
