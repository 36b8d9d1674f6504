/*
 * Shows or hides one effect object through the Instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// 界面特效.
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    public static UIEffectManager Instance;

    public GameObject effectYellow;

    void Awake()
    {
        Instance = this;
    }

    public void ShowEffectYellow(bool show)
    {
        effectYellow.SetActive(show);
    }
}
