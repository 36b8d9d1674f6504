/*
 * Shows a text hint on one scene object that hides itself in Awake. It moves the hint to the front
 * and hides it again after the given seconds through a LeanTween delayed call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示条, 显示一段时间后自动隐藏.
/// </summary>
public class UIHintMessage : MonoBehaviour
{
    public static UIHintMessage Instance;

    public Text textHint;

    // 每次显示加一, 只有最后一次显示的计时能隐藏
    private int _showCount;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Instance must already exist, because it is used without a check.
    /// </summary>
    public static void Show(string text, float seconds = 2f)
    {
        Debug.Log("UIHintMessage: " + text);
        Instance.textHint.text = text;
        Instance.gameObject.SetActive(true);
        Instance.transform.SetAsLastSibling();
        int showCount = ++Instance._showCount;
        LeanTween.delayedCall(seconds, () =>
        {
            if (showCount == Instance._showCount)
            {
                Instance.gameObject.SetActive(false);
            }
        });
    }
}
