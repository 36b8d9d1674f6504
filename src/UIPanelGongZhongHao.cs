/*
 * Copies the panel's text to the Android clipboard through a static Java helper; the attention
 * action also sends an app-open event, saves a PlayerPrefs flag and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelGongZhongHao : MonoBehaviour
{
    public Text textContent;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClickClose()
    {
        gameObject.SetActive(false);
    }

    public void ClickAttention()
    {
        ClickCopy();
        Events.SendEvent(Events.EVENT_WX_APP_OPEN, "{}");
        PlayerPrefs.SetInt("ATTENTION_GZH", 1);
        ClickClose();
    }

    public void ClickCopy()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (null != jc)
        {
            jc.CallStatic("copyText", textContent.text);
            // Releases the Java class reference once the copy call returns.
            jc.Dispose();
        }
    }
}
