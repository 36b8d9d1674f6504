/*
 * Fills a panel's RedbagHint child with the levels left in the current grade and that grade's cash
 * hint; debug hides it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面上的红包提示(子节点 RedbagHint): 再过几关可提现.
/// </summary>
public static class UIBannerRedbagHint
{
    public static void CheckShowRedbagHint(GameObject panel)
    {
        Transform hint = panel.transform.Find("RedbagHint");
        if (hint == null) return;

        // 测试包没有现金
        if (SettingsData.IsDebug())
        {
            hint.gameObject.SetActive(false);
            return;
        }

        int level = UserData.GetCurrentLevel();
        LevelGrade grade = WordDataManager.Instance.GetLevelGradeOrMaxGrade(level);
        hint.gameObject.SetActive(true);
        // Level 8 in a grade ending at 10 shows 3, because the current level counts.
        hint.GetComponentInChildren<Text>(true).text = string.Format("再过{0}关 {1}", grade.LevelTo - level + 1, grade.CashRewardHint);
    }
}
