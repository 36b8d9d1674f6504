/*
 * Drives one message box that hides itself in Awake and is reached through Instance. ShowMiddleTwo
 * fills its texts, alignment and labels, and shows the cancel button only for two-button boxes. It
 * also stores one callback and brings the box to the front. The buttons and the back key all end
 * in Close, which hides the box and passes OK or CANCEL to that callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息框, 场景中 Canvas 下的 UIMessage.
/// </summary>
public class UIMessage : MonoBehaviour
{
    public const int OK = 1;
    public const int CANCEL = 0;

    public static UIMessage Instance;

    public Text textTitle;
    public Text textContent;
    public Text textOk;
    public Text textCancel;
    public GameObject btnCancel;

    private Action<int> _callback;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 单按钮消息框
    /// </summary>
    public static void Show(string title, string text)
    {
        // Passes no callback, so any callback still pending from an earlier box is dropped.
        ShowMiddleTwo(title, text, null, false, 0, "确定", "取消", TextAnchor.MiddleCenter);
    }

    /// <summary>
    /// 消息框, bTwoBtn 为 true 时显示取消按钮; callback 收到 OK 或 CANCEL; height 未用.
    /// </summary>
    public static void ShowMiddleTwo(string title, string text, Action<int> callback, bool bTwoBtn, int height, string okText, string cancelText, TextAnchor anchor)
    {
        Instance._callback = callback;
        Instance.textTitle.text = title;
        Instance.textContent.text = text;
        Instance.textContent.alignment = anchor;
        Instance.textOk.text = okText;
        Instance.textCancel.text = cancelText;
        Instance.btnCancel.SetActive(bTwoBtn);
        Instance.gameObject.SetActive(true);
        Instance.transform.SetAsLastSibling();
    }

    /// <summary>
    /// 返回键: 有打开的消息框就按取消关闭并返回 true
    /// </summary>
    public static bool KeyPressBack()
    {
        if (Instance == null || !Instance.gameObject.activeSelf) return false;

        Instance.ClickCancel();
        return true;
    }

    public void ClickOk()
    {
        Close(OK);
    }

    public void ClickCancel()
    {
        Close(CANCEL);
    }

    void Close(int result)
    {
        gameObject.SetActive(false);
        var callback = _callback;
        // Clearing before the call makes each callback run at most once. It also lets the callback
        // open a new box without losing that box's own callback.
        _callback = null;
        if (callback != null) callback(result);
    }
}
