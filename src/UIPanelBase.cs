/*
 * Gives cash panels CheckState, which hides each listed cash object when SettingsData reports
 * debug and never shows them again.
 */
using UnityEngine;

/// <summary>
/// 显示现金的界面的基类.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
    /// <summary>
    /// 界面上的现金显示, 测试包隐藏
    /// </summary>
    public GameObject[] cashObjs;

    protected void CheckState()
    {
        if (!SettingsData.IsDebug() || cashObjs == null) return;

        foreach (var obj in cashObjs)
        {
            obj.SetActive(false);
        }
    }
}
