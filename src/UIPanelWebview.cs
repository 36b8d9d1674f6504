/*
 * Opens web pages in two ways. openUI asks an Android Java class to start its own web view for the
 * URL, ignores the title and returns null. A placed instance loads its url field into UniWebView
 * with the back button disabled, and closing destroys it at once.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIPanelWebview : MonoBehaviour
{
    public UniWebView mUniWebView;
    public Text textTitle;
    public string url;

    public static GameObject openUI(string url, string title = "")
    {
        var jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (jc != null)
        {
            jc.CallStatic("startWebView", url);
        }

        return null;
    }


    // Start is called before the first frame update
    void Start()
    {
        mUniWebView.SetBackButtonEnabled(false);
        mUniWebView.Load(url);
        mUniWebView.Show(false, UniWebViewTransitionEdge.None, 0.4f);
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void ClickClose()
    {
        DestroyImmediate(gameObject);
    }
}
