/*
 * Lists every level grade as a scrolling column each time the panel is shown, and removes the list
 * when it is hidden. OnEnable first destroys any leftover rows, then clones the row template once
 * per grade and configures each clone. After a short delay it moves the scroll bar and starts each
 * row's scale animation with staggered delays. allGrids tracks the rows so DestroyAllGrid can
 * remove them, and the banner ad follows the panel's visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.UIElements;
using UnityEngine.UI;

/// <summary>
/// 晋级
/// </summary>
public class UIPanelGrade : MonoBehaviour
{

    public GameObject objGridItem;
    public Transform rootTransContent;

    /// <summary>
    /// 垂直滚动条
    /// </summary>
    public Scrollbar scrollBar;

    public ScrollView scrollView;

    List<GameObject> allGrids = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Rows are rebuilt on every enable, so each row's state reflects the current level at the
    /// moment the panel opens.
    /// </summary>
    private void OnEnable()
    {
        // 删除所有的Grid
        DestroyAllGrid();
        // 创建所有的item
        CreateAllItem();

        ADManager.ShowBanner();
    }

    private void OnDisable()
    {
        // 删除所有的Grid
        DestroyAllGrid();

        ADManager.HideBanner();
    }

    /// <summary>
    /// 返回首页
    /// </summary>
    public void ClickHome()
    {
        UIManager.OpenUI("PanelMain", true);
    }

    void CreateAllItem()
    {
        List<LevelGrade> levelGrades = WordDataManager.Instance.GetLevelGrades();
        for (var i = 0; i < levelGrades.Count; i++)
        {
            var go = GameObject.Instantiate(objGridItem, rootTransContent);
            go.GetComponent<LevelGradeGridItem>().SetLevelGrade(levelGrades[i]);
            // Activated only after SetLevelGrade, so the clone is visible whatever the template's
            // own active state is.
            go.SetActive(true);
            allGrids.Add(go);
        }
        // Runs 0.1 s later and reads allGrids as it is then. Delays shrink as the index grows, so
        // the last row animates first: with 10 rows, row 0 waits 0.2 s and row 9 waits 0.02 s.
        LeanTween.delayedCall(.1f, () =>
        {
            scrollBar.value = 0.01f;

            for (var i = 0; i < allGrids.Count; i++)
            {
                var scaleBehavior = allGrids[i].GetComponent<UIScaleAnimatoion>();
                scaleBehavior.delayTime = (allGrids.Count - i) * .02f;
                scaleBehavior.enabled = true;
            }

        });
    }

    void DestroyAllGrid()
    {
        for (var i = 0; i < allGrids.Count; i++)
        {
            Object.DestroyImmediate(allGrids[i]);
        }

        allGrids.Clear();

    }
}
