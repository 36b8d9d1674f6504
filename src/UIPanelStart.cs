using UnityEngine;

/// <summary>
/// This start panel has no behaviour of its own.
/// </summary>
public class UIPanelStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
