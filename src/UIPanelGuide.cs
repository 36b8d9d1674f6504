/*
 * Steps through four guide pages, showing only the question tip, answer tip and highlighted dot at
 * the current index. Once the guide is closed, a PlayerPrefs flag records it so CheckShowGuide
 * stops offering it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelGuide : MonoBehaviour
{
    /// <summary>
    /// 问答的容器
    /// </summary>
    public Transform rootQuestionTips;
    public Transform rootAnswerTips;
    public Transform rootDot;

    public int curIndex = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable() {
        curIndex = 0;
        ShowTips(curIndex);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ShowTips(int index)
    {
        // Iterates by the question container's child count, so the answer and dot containers need
        // at least as many children or GetChild throws.
        for (var i = 0; i < rootQuestionTips.childCount; i++)
        {
            rootQuestionTips.GetChild(i).gameObject.SetActive(i == index);


            rootAnswerTips.GetChild(i).gameObject.SetActive(i == index);

            rootDot.GetChild(i).GetComponent<Image>().color = i == index ? ColorUtil.HexToColor("F8A77BFF") : ColorUtil.HexToColor("D9D9D9FF");
        }
        
    }

    void PlayAnimator(int index)
    {
        var child = rootQuestionTips.GetChild(index);
        var animator = child.GetComponent<Animator>();
    }

    public void ClickLeft()
    {
        curIndex--;
        // The index wraps within 0 to 3, so four pages are assumed: from page 0, Left goes to 3,
        // and from page 3, Right goes to 0.
        if (curIndex < 0) curIndex = 3;
        ShowTips(curIndex);
    }

    public void ClickRight()
    {
        curIndex++;
        if (curIndex > 3) curIndex = 0;
        ShowTips(curIndex);
    }

    public void ClickClose()
    {
        // 关闭页面
        gameObject.SetActive(false);
        PlayerPrefs.SetInt("GUIDE_SHOW", 1);
    }

    public static bool CheckShowGuide()
    {
        if (!UIManager.HasUIPanel("PanelGuide")) return false;

        if (PlayerPrefs.GetInt("GUIDE_SHOW", 0) == 1) return false;

        return true;
    }

}
