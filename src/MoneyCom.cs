/*
 * Shows a coin count or, with bCash, an amount in cents formatted as yuan. RefreshUI records the
 * shown value, and SetTargetCount tweens from that value, so 150 with bCash appears as "1.5元".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币或现金数值显示, 可滚动到新数值.
/// </summary>
public class MoneyCom : MonoBehaviour
{
    public Text text;
    // true: 现金(分), 显示为元
    public bool bCash;

    private int _value;

    public void RefreshUI(int value)
    {
        _value = value;
        text.text = bCash ? MyUtility.getMoneyString(value) : value.ToString();
    }

    /// <summary>
    /// 0.5 秒滚动到 target 后调用 done; effect 时滚动中播放黄色特效.
    /// </summary>
    public void SetTargetCount(int target, Action done, bool effect = true)
    {
        if (effect) UIEffectManager.Instance.ShowEffectYellow(true);

        // The tween starts from the last refreshed value and truncates each step with the int
        // cast, then ends with an exact RefreshUI(target).
        LeanTween.value(gameObject, (v) => { RefreshUI((int)v); }, _value, target, 0.5f).setOnComplete(() =>
        {
            RefreshUI(target);
            if (effect) UIEffectManager.Instance.ShowEffectYellow(false);
            if (done != null) done();
        });
    }
}
