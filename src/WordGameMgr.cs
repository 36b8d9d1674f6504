/*
 * Scene-level MonoBehaviour that publishes itself as the static Instance, initializes Config,
 * opens the start and main panels and handles the back key. LoadLevel fetches level data from
 * WordDataManager, opens PanelGame and hands it the data.
 */
using UnityEngine;

public class WordGameMgr : MonoBehaviour
{
    public static WordGameMgr Instance;
    private WordLevelInfo currentLevelInfo;

    void Awake()
    {
        Instance = this;
        Config.Init();
        UIManager.OpenUI("PanelStart", true);
    }

    // Start is called before the first frame update
    void Start()
    {
        UIManager.OpenUI("PanelMain", true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The back key goes first to an open message box, then to the UI stack; only when
            // neither handles it does the quit dialog appear, and only OK quits.
            if (UIMessage.KeyPressBack())
            {
                return;
            }
            if (UIManager.CheckPressBack() != null)
            {
                return;
            }
            UIMessage.ShowMiddleTwo("提示", "确定要退出游戏吗", (action)=>{
                if(action == UIMessage.OK) {
                    Application.Quit();
                }
            }, true, 300, "即使不舍还是要退出", "我就是随便点点", TextAnchor.MiddleCenter);
        }
    }

    /// <summary>
    /// 访问下一关
    /// </summary>
    public void LoadLevel(int level)
    {
        currentLevelInfo = WordDataManager.Instance.GetLevelInfo(level);
        UIManager.OpenUI("PanelGame", true);
        UIPanelGame.Instance.ShowLevel(currentLevelInfo);
    }

    public void ShowGameWin()
    {
        UIManager.OpenUI("PanelWin", false);
    }
}
