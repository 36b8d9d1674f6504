// Stand-in for the UniWebView plug-in: it shows no page, it records and prints the page it was asked to show.
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour
{
    public string url;
    public bool shown, backButtonEnabled = true;

    public void SetBackButtonEnabled(bool enabled) { backButtonEnabled = enabled; }

    public void Load(string url)
    {
        this.url = url;
        Debug.Log("[UniWebView] load " + url);
    }

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f)
    {
        shown = true;
        return true;
    }
}
