/*
 * Moves the same way as GoldAddAni1, but Start first snaps the object to transStart, so both
 * transforms must be assigned before Start; the callback runs before the object is destroyed.
 */
using System;
using UnityEngine;

/// <summary>
/// 金币从起点飞到目标, 结束后回调并删除自己.
/// </summary>
public class GoldAddAni2 : MonoBehaviour
{
    public Transform transStart;
    public Transform transTarget;
    public Action action;

    void Start()
    {
        transform.position = transStart.position;
        LeanTween.move(gameObject, transTarget.position, 0.5f).setOnComplete(() =>
        {
            if (action != null) action();
            Destroy(gameObject);
        });
    }
}
