/*
 * Drives the main menu. Awake loads account and ad-switch data, Start shows privacy or login
 * prompts according to the product variant, and every frame rewrites score, cash and the progress
 * hint from UserData. On enable it either shows the house for the current grade directly, or, when
 * bDirectUpgrade is false, shows the stored hero and house models with upgrade buttons. Button
 * handlers open other panels by name and send an analytics event. Starting a game spends one
 * energy and loads the current level after the energy icon's fly animation.
 */
using UnityEngine;
using UnityEngine.UI;

using com.ootii.Messages;

public class UIPanelMain : UIPanelBase
{
    /// <summary>
    /// Assigned in Awake and holds the most recently awakened main panel.
    /// </summary>
    public static UIPanelMain Instance;

    public Text scoreText, cashText;

    public Text textHint;

    public GameObject objEnergy, objEnergyBtn;

    //房子的模型
    public Transform rootHouseTrans;
    public GameObject btnHouseUpgrade, effectHouseAni;

    //角色模型
    public Transform rootHeroTrans;
    public GameObject btnHeroUpgrade, effectHeroAni;

    //角色晋级的名字
    public Text textHeroName;

    void Awake()
    {
        //打开游戏界面初始化账户信息
        UserInfoEntity.LoadFromLocal();
        //初始化广告开关信息
        AdwSwitchListEntity.GetInstance();
        Instance = this;

    }

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Start UIPanelMain");

        CheckState();

        // Debug builds hide the progress hint, its TalkHint parent when the parent has that name,
        // and the bottom panel if one is found by that name.
        if (SettingsData.IsDebug())
        {
            textHint.gameObject.SetActive(false);
            if (textHint.transform.parent.name.Equals("TalkHint"))
            {
                textHint.transform.parent.gameObject.SetActive(false);
            }

            var panelBottomDebug = transform.Find("BottomPanelGame");
            if (panelBottomDebug != null)
            {
                // 测试无需信息
                panelBottomDebug.gameObject.SetActive(false);
            }
        }

        if (SettingsData.IsProductionCrazy())
        {
            if (UserData.IsShowPrivacy())
            {
                UIManager.OpenUIPrefab("PanelPrivacy", true);
            }
        }
        else if (SettingsData.IsProductionZhuangYuan())
        {
            // Without a stored login, the login prompt opens and Start returns before the balance
            // query.
            if (!UserInfoEntity.HasLogin())
            {
                UIManager.OpenUIPrefab("PanelPrivacyLogin", true);
                return;
            }

            HttpConst.QueryBalance();
        }

    }

    /// <summary>
    /// Chooses the OnEnable path: true shows the house by grade and hides both upgrade buttons,
    /// while false lets the player raise hero and house one step at a time.
    /// </summary>
    public bool bDirectUpgrade = true;

    private void OnEnable()
    {
        SoundBG.Instance.PlaySound(SoundBG.Instance.bgMain);

        if (bDirectUpgrade)
        {
            CheckLevelUpGrade();

            if (btnHeroUpgrade)
            {
                btnHeroUpgrade.SetActive(false);
            }
            if (btnHouseUpgrade)
            {
                btnHouseUpgrade.SetActive(false);
            }
        }
        else
        {
            ShowHero();
            ShowHouse();

            effectHouseAni.SetActive(false);
            effectHeroAni.SetActive(false);

            // Each button is visible only while the grade for the current level is higher than
            // that model's stored level.
            btnHeroUpgrade.SetActive(CheckIsHeroUpgrade());
            btnHouseUpgrade.SetActive(CheckIsHouseUpgrade());
        }
    }

    private void RefreshHintText()
    {
        // When neither product variant applies, the hint text is left as it is.
        var levelGrade = WordDataManager.Instance.GetLevelGradeOrMaxGrade(UserData.GetCurrentLevel());
        // 进度显示
        if (SettingsData.IsProductionZhuangYuan())
        {
            textHint.text = string.Format("完成 <color=green>{0}</color> 关 <color=black>|</color> <color=red>{1}</color>", levelGrade.LevelTo, levelGrade.CashRewardHint);
        }
        else if (SettingsData.IsProductionCrazy())
        {
            textHint.text = string.Format("完成 <color=green><size=40>{0}</size></color> 关 \n<color=red><size=40>{1}</size></color>", levelGrade.LevelTo, levelGrade.CashRewardHint);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so score, cash and hint follow UserData without any change
        // notification.
        scoreText.text = UserData.GetTotalScore().ToString();
        cashText.text = MyUtility.getMoneyString(UserData.GetTotalCash());

        RefreshHintText();
    }

    /// <summary>
    /// 点击开始游戏
    /// </summary>
    public void ClickStartGame()
    {
        UmengAPI.getInstance().StartLevel(UserData.GetCurrentLevel().ToString());
        // 检查当前能量值
        if (UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }

        UserData.RemoveEnergy(1);

        // 播放能量飞翔动画，飞向收集地
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            // 移动到右上角位置之后的回调函数，加载游戏
            if (UserData.CheckNeedRevertTotalScore(UserData.GetCurrentLevel()))
            {
                // Shown only when UserData reports that the score for this level must be reverted;
                // the level loads in either case.
                UIMessage.Show("温馨提示", "此关卡您已闯关，已获取元宝将被扣除。\n再接再厉，更多元宝奖励等你来拿.");
            }
            WordGameMgr.Instance.LoadLevel(UserData.GetCurrentLevel());
        });

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_STARTGAME, 1);
    }

    public void ClickDuiHuan()
    {
        UIManager.OpenUI("PanelDuiHuan", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_DUIHUAN, 1);
    }

    public void ClickTiXian()
    {
        UIManager.OpenUI("PanelTiXian", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_TIXIAN, 1);
    }

    public void ClickSettings()
    {
        UIManager.OpenUI("PanelSettings", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SETTING, 1);
    }

    public void ClickGrade()
    {
        UIManager.OpenUI("PanelGrade", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_UPGRADE, 1);
    }

    public void ClickGuide()
    {
        UIManager.OpenUI("PanelGuide", false);
    }

    public void ClickSign()
    {
        UIManager.OpenUI("PanelSign", false);

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_SIGN, 1);
    }

    /// <summary>
    /// 抽天天宝箱
    /// </summary>
    public void ClickTodayBaoXiang()
    {
        // A null config gives the player a retry hint instead of opening the web view.
        H5ConfigEntity h5ConfigEntity = WeightConfig.getH5ConfigEntityByWeight();
        if (h5ConfigEntity != null)
        {
            UIPanelWebview.openUI(h5ConfigEntity.url, "每日宝箱");
        }
        else
        {
            UIHintMessage.Show("获取宝箱失败，请稍后再试");
        }

        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_BAOXIANG, 1);
    }

    public void ClickGuaKa()
    {

    }

    public void ClickStartCMGame()
    {
        // Calls a static method on an Android Java class by name, so this depends on running on
        // Android with that class present.
        AndroidJavaClass jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (jc != null)
        {
            jc.CallStatic("startCMGameActivity");
        }
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_START_CMGAME, 1);
    }

    public void ClickStartLetoGame()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.pelviza.utils.UtilSystem");
        if (jc != null)
        {
            jc.CallStatic("startLetoGameCenter");
        }
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_MAIN_CLICK_START_LETOGAME, 1);
    }

    public void CheckLevelUpGrade()
    {
        // Shows only the house child whose name equals the Grade string of the current level. If
        // no grade is found, the house is left untouched. Grade must parse as an integer, or
        // int.Parse throws.
        var levelGrade = WordDataManager.Instance.GetLevelGrade(UserData.GetCurrentLevel());
        if (levelGrade != null)
        {
            var grade = int.Parse(levelGrade.Grade);

            for (var i = 0; i < rootHouseTrans.childCount; i++)
            {
                var child = rootHouseTrans.GetChild(i);
                if (child.name.Equals(levelGrade.Grade))
                {
                    child.gameObject.SetActive(true);
                }
                else
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }

    public bool CheckIsHouseUpgrade()
    {
        var levelGrade = WordDataManager.Instance.GetLevelGradeOrMaxGrade(UserData.GetCurrentLevel());
        return levelGrade.GetGrade() > UserData.GetHouseLevel();
    }

    public void ClickHouseUpgrade()
    {
        effectHouseAni.SetActive(true);
        btnHouseUpgrade.SetActive(false);
        // The stored level rises only after the 0.2 s effect. The button then shows again if the
        // grade is still ahead, so a grade of 4 with house level 2 takes two clicks to catch up.
        LeanTween.delayedCall(0.2f, () =>
        {
            UserData.UpgradeHouseLevel();
            ShowHouse();

            effectHouseAni.SetActive(false);
            btnHouseUpgrade.SetActive(CheckIsHouseUpgrade());
        });
    }

    public void ShowHouse()
    {
        for (var i = 0; i < rootHouseTrans.childCount; i++)
        {
            var child = rootHouseTrans.GetChild(i);
            // Children are matched by name against the stored level converted to a string.
            child.gameObject.SetActive(child.name.Equals(UserData.GetHouseLevel().ToString()));
        }

        // 经验值不够，一直为满级
        if (UserData.GetHouseLevel() > rootHouseTrans.childCount)
        {
            // When the stored level exceeds the child count, the last child is also activated.
            // With children named 1 to 5 and level 7, no name matches, so child 5 alone shows.
            rootHouseTrans.GetChild(rootHouseTrans.childCount - 1).gameObject.SetActive(true);
        }
    }


    public bool CheckIsHeroUpgrade()
    {
        var levelGrade = WordDataManager.Instance.GetLevelGradeOrMaxGrade(UserData.GetCurrentLevel());
        return levelGrade.GetGrade() > UserData.GetHeroLevel();
    }

    public void ClickHeroUpgrade()
    {
        effectHeroAni.SetActive(true);
        btnHeroUpgrade.SetActive(false);

        // Same two-phase flow as the house: the effect plays, the hero level rises after 0.2 s,
        // then the button shows again while the grade is still higher.
        LeanTween.delayedCall(0.2f, () =>
        {

            UserData.UpgradeHeroLevel();
            ShowHero();

            effectHeroAni.SetActive(false);
            btnHeroUpgrade.SetActive(CheckIsHeroUpgrade());
        });

    }

    public void ShowHero()
    {
        for (var i = 0; i < rootHeroTrans.childCount; i++)
        {
            var child = rootHeroTrans.GetChild(i);
            child.gameObject.SetActive(child.name.Equals(UserData.GetHeroLevel().ToString()));
        }
        // 经验值不够，一直为满级
        if (UserData.GetHeroLevel() > rootHeroTrans.childCount)
        {
            rootHeroTrans.GetChild(rootHeroTrans.childCount - 1).gameObject.SetActive(true);
        }

        // The displayed name comes from the grade for the current level, not from the stored hero
        // level.
        RefreshHeroName();
    }

    public void RefreshHeroName()
    {
        if (textHeroName != null)
        {
            var levelGrade = WordDataManager.Instance.GetLevelGradeOrMaxGrade(UserData.GetCurrentLevel());
            textHeroName.text = MyUtility.InsertString(levelGrade.GetName(), "\n");
        }
    }

    public void ClickRedBag()
    {
        UIManager.OpenUI("PanelRedbag", false);
    }
}
