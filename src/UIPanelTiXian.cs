/*
 * Drives a withdrawal panel where the player picks one amount tile and one payment method, both
 * shown only by changing sprites and colors. Update rewrites the balance text every frame from
 * UserData's total cash, and each enable reselects the first amount. The withdraw button only
 * shows a hint message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXian : MonoBehaviour
{
    private QueryWithDrawEntity _queryWithDrawEntity;
    public Text textMoney;

    public GameObject prefabButton;
    public GameObject rootQuickWithDrawNew;
    public GameObject rootNewWithDrawNew;
    public GameObject rootNormalWithDrawNew;

    public Text textHintQuickWithDraw;

    //提现
    public Image imageAliPay;
    public Image imageWeChat;
    public Image imageAliPayIcon;
    public Image imageWeChatIcon;
    public Text textAliPay;
    public Text textWeChatPay;
    public Sprite spriteSelected;
    public Sprite spriteUnSelected;
    public Image[] imageMoneyArray;

    // Start is called before the first frame update
    void Start()
    {
    }

    private void Update()
    {
        // Reading the total every frame keeps the text current without any change notification.
        textMoney.text = MyUtility.getMoneyString(UserData.GetTotalCash());
    }

    void Refresh()
    {
        if (_queryWithDrawEntity != null)
        {
            if (_queryWithDrawEntity.isNewUser)
            {
            }
        }
    }

    private void OnEnable()
    {
        ClickMoney(0);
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
    }

    public void ClickAliPay()
    {
        // An alpha of 160 / 255 ≈ 0.63 dims the label of the method not chosen, while its icon
        // turns gray at 0.4; ClickWeChat applies the mirror image of this.
        float a = 160;
        imageAliPayIcon.color = Color.white;
        textAliPay.color = Color.black;
        imageWeChatIcon.color = new Color(0.4f, 0.4f, 0.4f, 1);
        textWeChatPay.color = new Color(0, 0, 0, a / 255);
    }

    public void ClickWeChat()
    {
        float a = 160;
        imageAliPayIcon.color = new Color(0.4f, 0.4f, 0.4f, 1);
        textAliPay.color = new Color(0, 0, 0, a / 255);
        imageWeChatIcon.color = Color.white;
        textWeChatPay.color = Color.black;
    }

    public void ClickMoney(int index)
    {
        // Exactly one tile gets spriteSelected when index is within the array; any other index
        // leaves every tile unselected.
        for (int i = 0; i < imageMoneyArray.Length; i++)
        {
            if (index == i)
            {
                imageMoneyArray[i].sprite = spriteSelected;
            }
            else
            {
                imageMoneyArray[i].sprite = spriteUnSelected;
            }
        }
    }

    public void ClickTiXianMoney()
    {
        UIHintMessage.Show("赶快去答题赚现金", 1f);
    }
}
