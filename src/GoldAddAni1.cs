/*
 * On Start, tweens its own object from where it stands to transTarget in 0.5 s, runs action, then
 * destroys itself; transTarget must be set before the first frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 金币从当前位置飞到目标, 结束后回调并删除自己.
/// </summary>
public class GoldAddAni1 : MonoBehaviour
{
    public Transform transTarget;
    public Action action;

    void Start()
    {
        LeanTween.move(gameObject, transTarget.position, 0.5f).setOnComplete(() =>
        {
            if (action != null) action();
            Destroy(gameObject);
        });
    }
}
