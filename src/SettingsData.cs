/*
 * Static product settings and the rules read from them. The product checks compare the name string
 * exactly. GetRewardCash pays rewardCash on every rewardCashEveryLevel-th level outside debug.
 * GetRewardScore checks GetRewardCash first, so a level never gets both a positive cash reward and
 * a score reward. The Open methods pass a stored link and a fixed title to UIPanelWebview.
 */
using UnityEngine;

/// <summary>
/// 产品版本和各项设置; Config.Init 从 Resources/Settings 填入, 测试可以直接改.
/// </summary>
public class SettingsData
{
    public static string production = "ZhuangYuan";
    public static bool debug;
    public static int maxEnergy = 30;
    public static int defaultEnergy = 10;
    public static int perPackageCount = 100;
    public static int rewardCash = 10;          // 本地版本过关奖励现金(分)
    public static int rewardCashEveryLevel = 5; // 每几关奖励一次现金
    public static int rewardScore = 20;         // 其它关奖励元宝
    public static string privacyUrl = "";
    public static string agreementUrl = "";

    public static bool IsProductionZhuangYuan()
    {
        return production == "ZhuangYuan";
    }

    public static bool IsProductionCrazy()
    {
        return production == "Crazy";
    }

    public static bool IsProductionShenTong()
    {
        return production == "ShenTong";
    }

    public static bool IsDebug()
    {
        return debug;
    }

    public static int GetMaxEnergyCount()
    {
        return maxEnergy;
    }

    public static int GetDefaultEnergyCount()
    {
        return defaultEnergy;
    }

    // 每个关卡文件的关卡数
    public static int GetPerPackageCount()
    {
        return perPackageCount;
    }

    // 本地版本: 每 rewardCashEveryLevel 关奖励现金, 其它关和 debug 版本为 0
    public static int GetRewardCash(int level)
    {
        // With the defaults, level 10 gives 10 fen and level 7 gives 0; levels of 0 and below also
        // give 0.
        if (!debug && level > 0 && level % rewardCashEveryLevel == 0)
            return rewardCash;
        return 0;
    }

    // 本地版本: 没有现金的关奖励元宝
    public static int GetRewardScore(int level)
    {
        // With the defaults, level 5 gives 0 score and level 6 gives 20; in debug every level
        // gives the score, because cash is then 0.
        return GetRewardCash(level) > 0 ? 0 : rewardScore;
    }

    public static void OpenPrivacy()
    {
        UIPanelWebview.openUI(privacyUrl, "隐私政策");
    }

    public static void OpenAgreement()
    {
        UIPanelWebview.openUI(agreementUrl, "用户协议");
    }
}
