/*
 * Opens panels under the scene object named Canvas and keeps popups in the order they were opened,
 * so the back key closes the newest first. OpenUI shows an existing child. OpenUIPrefab adds a new
 * copy from Resources, which is listed unless told otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 界面管理: 界面都是 Canvas 的子节点, 名字以 Panel 开头.
/// </summary>
public static class UIManager
{
    // 返回键可关闭的弹出界面, 按打开顺序
    static List<GameObject> popups = new List<GameObject>();

    static Transform GetCanvas()
    {
        return GameObject.Find("Canvas").transform;
    }

    /// <summary>
    /// 打开场景中的界面; closeOthers 为 true 时隐藏其他界面(主界面切换), 否则作为弹出界面.
    /// </summary>
    public static void OpenUI(string name, bool closeOthers = false)
    {
        Transform canvas = GetCanvas();
        GameObject go = canvas.Find(name).gameObject;
        if (closeOthers)
        {
            for (int i = 0; i < canvas.childCount; i++)
            {
                Transform child = canvas.GetChild(i);
                if (child.gameObject != go && child.name.StartsWith("Panel"))
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
        go.SetActive(true);
        go.transform.SetAsLastSibling();

        // Removing first keeps a reopened panel from being listed twice. A panel opened with
        // closeOthers leaves the list, so the back key never hides it.
        popups.Remove(go);
        if (!closeOthers) popups.Add(go);
    }

    /// <summary>
    /// 从 Resources 加载界面盖在当前界面上; bKeepOnBack 为 true 时返回键不关闭它.
    /// </summary>
    public static void OpenUIPrefab(string name, bool bKeepOnBack = false)
    {
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(name), GetCanvas());
        go.SetActive(true);
        if (!bKeepOnBack) popups.Add(go);
    }

    public static bool HasUIPanel(string name)
    {
        return GetCanvas().Find(name) != null;
    }

    /// <summary>
    /// 关闭最后打开且仍显示的弹出界面并返回它, 没有则返回 null.
    /// </summary>
    public static GameObject CheckPressBack()
    {
        for (int i = popups.Count - 1; i >= 0; i--)
        {
            GameObject go = popups[i];
            // Each entry is dropped as it is reached, so destroyed copies and panels that are
            // already hidden are cleared in the same pass.
            popups.RemoveAt(i);
            if (go && go.activeSelf)
            {
                go.SetActive(false);
                return go;
            }
        }
        return null;
    }
}
