/*
 * Static helpers for the current time, window start positions, child cleanup, LeanTween move and
 * scale effects, and cent-to-yuan strings. The two animation helpers call their callbacks only
 * from LeanTween's completion handlers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 常用工具方法.
/// </summary>
public class MyUtility
{
    // 当前时间, 从1970年起的秒数
    public static long currentTimeSeconds()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 包含 index 并且在 0..length-1 之内的所有 n 长区间的起点, 从小到大.
    /// 例如 index 3, length 8, n 4 得到 0,1,2,3.
    /// </summary>
    public static List<int> GetPosStartArray(int index, int length, int n)
    {
        List<int> list = new List<int>();
        // For index 3, length 8 and n 4, s starts at max(0, 0) = 0 and runs to 3. For index 6, s
        // starts at 3 and stops at 5, because 5 + 3 > 7, giving 3 and 4. When n exceeds length the
        // list is empty.
        for (int s = Math.Max(0, index - n + 1); s <= index && s + n - 1 <= length - 1; s++)
        {
            list.Add(s);
        }
        return list;
    }

    // 立即删除所有子节点, 从后往前
    public static void DestroyImmediateAllChilds(Transform trans)
    {
        // Works back to front because DestroyImmediate removes the child at once and shifts the
        // indices of the later ones.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(trans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 复制 obj 并飞到 target, 结束后删掉复制品并回调.
    /// </summary>
    public static LTDescr PlayMoveAnimator(GameObject obj, Transform target, Action done, float time = 0.5f)
    {
        // The clone is placed under the original's parent and activated even if the original is
        // inactive; the original itself never moves.
        GameObject go = UnityEngine.Object.Instantiate(obj, obj.transform.parent);
        go.SetActive(true);
        return LeanTween.move(go, target.position, time).setOnComplete(() =>
        {
            UnityEngine.Object.Destroy(go);
            if (done != null)
                done();
        });
    }

    // target 放大再还原, 结束后回调
    public static void PlayScaleAnimator(GameObject obj, Transform target, Action done)
    {
        // The starting scale is captured first so the target returns to it after growing by 1.2
        // times; the whole effect takes 0.3 s, and a call made mid-effect captures the enlarged
        // scale.
        Vector3 scale = target.localScale;
        LeanTween.scale(target.gameObject, scale * 1.2f, 0.15f).setOnComplete(() =>
        {
            LeanTween.scale(target.gameObject, scale, 0.15f).setOnComplete(() =>
            {
                if (done != null)
                    done();
            });
        });
    }

    // 分转为元, 30 -> "0.3元"
    public static string getMoneyString(int fen)
    {
        return getMoneyStringWithoutYuan(fen) + "元";
    }

    // 分转为元, 30 -> "0.3"
    public static string getMoneyStringWithoutYuan(int fen)
    {
        // Decimal division avoids float rounding, and "0.##" drops trailing zeros with a
        // culture-independent point: 30 gives "0.3", 100 gives "1", 5 gives "0.05" and 1234 gives
        // "12.34".
        return (fen / 100m).ToString("0.##", CultureInfo.InvariantCulture);
    }

    // 字符之间插入 sep, "状元" -> "状\n元"
    public static string InsertString(string s, string sep)
    {
        // Joins every char with sep, so an empty string stays empty and a one-char string gets no
        // separator.
        return string.Join(sep, s.ToCharArray());
    }
}
