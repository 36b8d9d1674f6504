/*
 * Runs the level-complete panel. Each enable reads the current level, fetches its reward and saves
 * the next level as current before the reward is even shown. A positive cash amount takes
 * precedence over coins. Coins are added after half a second, and so is cash when
 * IsProductionZhuangYuan holds, in which case the double button is hidden. The double button plays
 * a reward video whose callback adds the same amount again; otherwise that is the only path that
 * adds cash. ClickNextLevel spends one energy and loads the saved next level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelWin : UIPanelBase
{
    /// <summary>
    /// 体力图标
    /// </summary>
    public GameObject objEnergy;

    public GameObject objEnergyBtn;

    public GameObject scoreObjRoot;
    public GameObject cashObjRoot;
    public Text scoreText;
    public Text cashText;
    public Text hintText;
    public Text levelText;

    public MoneyCom cashCom;
    public MoneyCom coinCom;
    public Button btnDouble;

    /// <summary>
    /// amount and bCash hold the reward chosen by StartAddCount until the panel is disabled, when
    /// they reset to 0 and false.
    /// </summary>
    int amount = 0;
    private bool bCash = false;
    private int curLevel;
    private int nextLevel;

    // Start is called before the first frame update
    void Start()
    {
        CheckState();
    }

    private void OnDestroy()
    {
    }

    private void OnEnable()
    {
        cashText.text = "";
        scoreText.text = "";
        curLevel = UserData.GetCurrentLevel();
        levelText.text = string.Format("第 {0} 关", curLevel);
        if (SettingsData.IsProductionZhuangYuan())
        {
            if (SettingsData.IsDebug())
            {
                // Random.Range with ints excludes the upper bound, so debug runs award 20 to 49
                // coins and no cash.
                StartAddCount(0, UnityEngine.Random.Range(20, 50));
            }
            else
            {
                // The reward arrives asynchronously, so the panel shows empty texts until the
                // query answers.
                HttpConst.QueryAward("6010", (s, entity) =>
                {
                    StartAddCount(entity.cashAmount, entity.pointSum);
                }, curLevel);
            }
        }
        else
        {
            StartAddCount(SettingsData.GetRewardCash(curLevel), SettingsData.GetRewardScore(curLevel));
        }

        //下一关
        nextLevel = curLevel + 1;
        // Saved now, before any reward is claimed, so the level advances however the panel is
        // left.
        UserData.SetCurrentLevel(nextLevel);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_OPEN, 1);
    }

    void StartAddCount(int cash, int coin)
    {
        if (cash > 0)
        {
            amount = cash;
            bCash = true;
            scoreObjRoot.SetActive(false);
            cashObjRoot.SetActive(true);
            cashText.text = MyUtility.getMoneyString(amount);
            cashText.gameObject.SetActive(true);
            scoreText.gameObject.SetActive(false);
        }
        else
        {
            amount = coin;
            bCash = false;
            scoreObjRoot.SetActive(true);
            cashObjRoot.SetActive(false);
            scoreText.text = amount.ToString();
            cashText.gameObject.SetActive(false);
            scoreText.gameObject.SetActive(true);
        }

        hintText.text = "奖励";
        coinCom.RefreshUI(UserData.GetTotalScore());
        cashCom.RefreshUI(UserData.GetTotalCash());
        btnDouble.gameObject.SetActive(!SettingsData.IsDebug());
        btnDouble.GetComponentInChildren<Text>().text = bCash ? "立即领取" : "奖励翻倍";
        if (!bCash)
        {
            LeanTween.delayedCall(0.5f, () => { AddCoin(); });
        }

        CheckShowDoubleBtn();


        UmengAPI.getInstance().FinishLevel(curLevel.ToString());
        TalkingDataAPI.getInstance().SetLevel(curLevel);
        // Full-screen ads show on levels above 10 that are multiples of 5, such as 15, 20 and 25;
        // level 10 itself is excluded.
        if (curLevel > 10 && curLevel % 5 == 0)
        {
            ADManager.ShowFullVideo();
        }
    }

    private void OnDisable()
    {
        amount = 0;
        bCash = false;
        scoreObjRoot.SetActive(false);
        cashObjRoot.SetActive(false);
        UIEffectManager.Instance.ShowEffectYellow(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ClickNextLevel()
    {
        // 增加等级
        if (UserData.GetEnergy() <= 0)
        {
            // Without energy, the empty-energy panel opens and nothing is spent.
            UIManager.OpenUI("PanelEnergyEmpty");
            return;
        }

        UserData.RemoveEnergy(1);
        // The level loads only when the energy icon's move animation completes.
        MyUtility.PlayMoveAnimator(objEnergy, objEnergyBtn.transform, () =>
        {
            WordGameMgr.Instance.LoadLevel(nextLevel);
            UmengAPI.getInstance().StartLevel(nextLevel.ToString());
            UIBannerRedbagHint.CheckShowRedbagHint(UIPanelGame.Instance.gameObject);
        });
    }

    public void OnEventAddEnergy(int intParam, string strParam)
    {
        MyUtility.PlayScaleAnimator(objEnergy, objEnergy.transform, () => { UserData.AddEnergy(UserData.ENERGY_COUNT_PER_TIME); });
    }

    public void ClickDoubleReward()
    {
        btnDouble.gameObject.SetActive(false);
        ADManager.ShowRewardVideo(ADConst.DOUBLE_CASH_OR_SCORE_CODE_ID, 0, ADConst.DOUBLE_CASH_OR_SCORE_CODE_ID,
            OnEventDoubleReward);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_WIN_CLICK_DOUBLE,1);
    }

    public void ClickGoMain()
    {
        UIManager.OpenUI("PanelMain", true);
    }

    public void OnEventDoubleReward(int intParam, string strParam)
    {
        // Reached from the reward video; it adds the amount a second time, doubling it, in
        // whichever currency StartAddCount chose.
        if (bCash)
        {
            AddCash();
        }
        else
        {
            AddCoin();
        }
    }

    void AddCoin()
    {
        // The counter's target is taken from the total before the add, so it animates to the same
        // value that AddTotalScore then stores.
        coinCom.SetTargetCount(UserData.GetTotalScore() + amount, () => { });
        UserData.AddTotalScore(amount);
    }

    void AddCash()
    {
        cashCom.SetTargetCount(UserData.GetTotalCash() + amount, () => { });
        UserData.AddTotalCash(amount);
    }

    void CheckShowDoubleBtn()
    {
        if (SettingsData.IsProductionZhuangYuan() && bCash)
        {
            btnDouble.gameObject.SetActive(false);
            LeanTween.delayedCall(0.5f, () => { AddCash(); });
        }
    }
}
