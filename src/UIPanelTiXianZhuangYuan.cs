/*
 * Builds the withdrawal options screen from a server query. Each enable subscribes to
 * EVENT_SIGN_TODAY and calls RequestData, whose callback stores the result, rebuilds the buttons
 * through Refresh and preselects the first one. Options fall into three sections: a fixed new-user
 * option, quick options tied to consecutive sign-in days, and normal options, each hidden when it
 * has nothing to show. Every created button is tracked in listBtn, so ClickBtn can highlight one
 * and remember it as selectedBtn. ClickTiXianMoney checks that selection against the balance and
 * sign-in days before requesting the transfer. A sign-in made elsewhere, or a finished withdrawal,
 * triggers the same reload.
 */
using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianZhuangYuan : MonoBehaviour
{
    private QueryWithDrawEntity _queryWithDrawEntity;
    public Text textMoney;

    public GameObject prefabButton;

    public GameObject rootQuickWithDraw;
    public GameObject rootNewWithDraw;
    public GameObject rootNormalWithDraw;

    public Transform rootQuickWithDrawContent;
    public Transform rootNewWithDrawContent;
    public Transform rootNormalWithDrawContent;

    public Text textHintQuickWithDraw;

    /// <summary>
    /// Holds every button created by the latest Refresh, in creation order: new-user first, then
    /// quick, then normal.
    /// </summary>
    public List<UIPanelTiXianZhuangYuanBtn> listBtn;
    private UIPanelTiXianZhuangYuanBtn selectedBtn;
    public Button btnSignToday;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Refresh()
    {
        // Old buttons are removed first, so repeated loads don't stack duplicates.
        ClearChild();
        if (_queryWithDrawEntity != null)
        {
            if (_queryWithDrawEntity.isNewUser)
            {
                // New users get a single hard-coded option built here rather than one taken from
                // the query.
                rootNewWithDraw.SetActive(true);
                CreateChild(rootNewWithDraw.transform, rootNewWithDrawContent,
                    new List<WithDrawEntity>() {new WithDrawEntity(30, 0, "8001")}, false);
            }
            else
            {
                rootNewWithDraw.SetActive(false);
            }

            if (_queryWithDrawEntity.quickWithdrawData.Count > 0)
            {
                rootQuickWithDraw.SetActive(true);
                CreateChild(rootQuickWithDraw.transform, rootQuickWithDrawContent,
                    _queryWithDrawEntity.quickWithdrawData, true);
            }
            else
            {
                rootQuickWithDraw.SetActive(false);
            }

            if (_queryWithDrawEntity.normalWithdrawData.Count > 0)
            {
                rootNormalWithDraw.SetActive(true);
                CreateChild(rootNormalWithDraw.transform, rootNormalWithDrawContent,
                    _queryWithDrawEntity.normalWithdrawData, false);
            }
            else
            {
                rootNormalWithDraw.SetActive(false);
            }
        }

        textMoney.text = MyUtility.getMoneyString(_queryWithDrawEntity.cashBalance);
    }

    void ClearChild()
    {
        ClearChild(rootNewWithDrawContent);
        ClearChild(rootNormalWithDrawContent);
        ClearChild(rootQuickWithDrawContent);
        listBtn.Clear();
    }

    void ClearChild(Transform root)
    {
        // Destroy is deferred to the end of the frame, so childCount and the indices stay stable
        // during the loop; inactive children are left in place.
        for (int i = 0; i < root.childCount; i++)
        {
            if (root.GetChild(i).gameObject.activeSelf)
            {
                Destroy(root.GetChild(i).gameObject);
            }
        }
    }
    void CreateChild(Transform root, Transform rootContent, List<WithDrawEntity> list, bool bQuickWithDraw)
    {
        if (list == null || list.Count == 0)
        {
            // An empty list hides the whole section instead of creating buttons.
            root.gameObject.SetActive(false);
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Each copy is activated only after its fields are set and Init has shown its
                // amount as unselected.
                GameObject go = Instantiate(prefabButton, rootContent);
                UIPanelTiXianZhuangYuanBtn btn = go.GetComponent<UIPanelTiXianZhuangYuanBtn>();
                btn._WithDrawEntity = list[i];
                btn.action = ClickBtn;
                btn.bQuickWithDraw = bQuickWithDraw;
                btn.Init();
                listBtn.Add(btn);
                go.SetActive(true);
            }
        }
    }

    void ClickBtn(UIPanelTiXianZhuangYuanBtn btn)
    {
        foreach (UIPanelTiXianZhuangYuanBtn b in listBtn)
        {
            if (btn == b)
            {
                selectedBtn = b;
                b.ClickSelected();
            }
            else
            {
                b.ClickUnSelect();
            }
        }

        // The remaining days shown are days minus serialDay, floored at 0: an option needing 7
        // days shows 4 with 3 days signed, and 0 with 9 signed. The sign-in button appears only
        // when today is not yet signed.
        if (selectedBtn.bQuickWithDraw)
        {
            textHintQuickWithDraw.gameObject.SetActive(true);
            if (_queryWithDrawEntity.isSignDay)
            {
                textHintQuickWithDraw.text = string.Format("连续签到{0}天即可获得{1}提现资格\n您今天已经签到，还需要签到{2}天", btn._WithDrawEntity.days,
                    MyUtility.getMoneyString(btn._WithDrawEntity.cashAmount),
                    btn._WithDrawEntity.days - _queryWithDrawEntity.serialDay < 0
                        ? 0
                        : btn._WithDrawEntity.days - _queryWithDrawEntity.serialDay);
                btnSignToday.gameObject.SetActive(false);
            }
            else
            {
                textHintQuickWithDraw.text = string.Format("连续签到{0}天即可获得{1}提现资格\n您今天未签到，还需要签到{2}天", btn._WithDrawEntity.days,
                    MyUtility.getMoneyString(btn._WithDrawEntity.cashAmount),
                    btn._WithDrawEntity.days - _queryWithDrawEntity.serialDay < 0
                        ? 0
                        : btn._WithDrawEntity.days - _queryWithDrawEntity.serialDay);
                btnSignToday.gameObject.SetActive(true);
            }
        }
        else
        {
            // Normal and new-user options hide both the hint and the sign-in button.
            textHintQuickWithDraw.gameObject.SetActive(false);
            btnSignToday.gameObject.SetActive(false);
            textHintQuickWithDraw.text = "";
        }
    }

    private void OnEnable()
    {
        MessageDispatcher.AddListener(Events.EVENT_SIGN_TODAY, OnEventSignToday);
        RequestData();
    }

    void RequestData()
    {
        HttpConst.QueryWithDraw((s, entity) =>
        {
            _queryWithDrawEntity = entity;
            Refresh();

            // After every load the first button is preselected, when any section produced one.
            if (listBtn.Count > 0)
            {
                ClickBtn(listBtn[0]);
            }
        });
    }

    private void OnDisable()
    {
        // Unsubscribing stops a hidden panel from reloading on sign-in, and the buttons are
        // destroyed because the next enable rebuilds them.
        MessageDispatcher.RemoveListener(Events.EVENT_SIGN_TODAY, OnEventSignToday);
        ClearChild();
    }

    private void OnEventSignToday(IMessage message)
    {
        RequestData();
    }

    public void ClickBack()
    {
        gameObject.SetActive(false);
    }

    public void ClickTiXianShuoMing()
    {
        string desc =
            "1.小额提现实时到账。\n2.大额提现系统将会在3～5个工作日内审核您的提现申请，审核通过后提现金额将直接到帐。\n3.可在提现进度里查看。\n4.如果您连续30日未登陆本APP，那么此前发送的奖励将过期，系统会在奖励到期前发送提现提醒，预期未提现则视为用户自愿放弃提现的权利，账户余额将被清零。";
        UIMessage.Show("提现说明", desc);
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_TIXIAN_CLICK_HELP,1);
    }


    public void ClickTiXianMoney()
    {
        // Nothing is selected until the withdrawal query has answered with an option.
        if (selectedBtn == null)
        {
            return;
        }

        // The checks run in order, balance before sign-in days, so only the first failing reason
        // is shown.
        if (selectedBtn._WithDrawEntity.cashAmount > _queryWithDrawEntity.cashBalance)
        {
            UIHintMessage.Show("提现余额不足.", 1f);
            return;
        }

        if (selectedBtn._WithDrawEntity.days > _queryWithDrawEntity.serialDay)
        {
            UIHintMessage.Show("签到天数不够.", 1f);
            return;
        }
        TalkingDataAPI.getInstance().SendEvent(Events.EVENT_UI_TIXIAN_CLICK_GET,1);
        HttpConst.AddCashTrans(selectedBtn._WithDrawEntity.taskCode,
            selectedBtn._WithDrawEntity.cashAmount, (s, entity) =>
            {
                UIHintMessage.Show("恭喜您，提现成功!", 1f);
                // Reloading after success refreshes the balance and rebuilds and reselects the
                // options.
                RequestData();
            });
    }

    public void ClickSign()
    {
        // Signing in on that panel sends EVENT_SIGN_TODAY, which this panel answers by reloading.
        UIManager.OpenUI("PanelSign");
    }
}
