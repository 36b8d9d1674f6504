/*
 * Clones the coin template under this object, places the copy at transStart and tweens it to
 * transTarget in half a second, then destroys it and runs actionComplete. The callback is cleared
 * before it runs, so an assigned action fires once even when several flights overlap.
 */
using System;
using UnityEngine;

/// <summary>
/// 金币从格子飞到金币栏.
/// </summary>
public class CoinToBagAnimation : MonoBehaviour
{
    public Transform transStart;
    public Transform transTarget;
    // 飞行的金币模板
    public GameObject coin;
    // 飞行结束时读取并调用
    public Action actionComplete;

    public void StartAnimation()
    {
        GameObject go = Instantiate(coin, transform);
        go.transform.position = transStart.position;
        go.SetActive(true);
        LeanTween.move(go, transTarget.position, 0.5f).setOnComplete(() =>
        {
            Destroy(go);
            var action = actionComplete;
            actionComplete = null;
            if (action != null) action();
        });
    }
}
