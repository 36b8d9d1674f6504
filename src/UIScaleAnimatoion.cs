using UnityEngine;

/// <summary>
/// 每次启用时等待 delayTime 后从 0 放大到 1.
/// </summary>
public class UIScaleAnimatoion : MonoBehaviour
{
    public float delayTime;

    void OnEnable()
    {
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.3f).setDelay(delayTime);
    }
}
