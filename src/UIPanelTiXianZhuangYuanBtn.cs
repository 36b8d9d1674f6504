/*
 * Represents one withdrawal option button. A click hands this instance to the owning panel through
 * action, and selection is shown by swapping the Image's sprite, its override sprite and the
 * Button's image together. Init must run after _WithDrawEntity is assigned, since it prints that
 * option's amount and starts the button unselected.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelTiXianZhuangYuanBtn : MonoBehaviour
{
    public WithDrawEntity _WithDrawEntity;
    public System.Action<UIPanelTiXianZhuangYuanBtn> action;
    public bool bQuickWithDraw;
    public Sprite spriteSelect;
    public Sprite spriteUnSelect;
    public Text textMoney;
    
    void Start()
    {
    }
    void Update()
    {
    }

    public void ClickBtn()
    {
        if (action != null)
        {
            action.Invoke(this);
        }
    }

    public void ClickUnSelect()
    {
        transform.GetComponent<Image>().sprite = spriteUnSelect;
        transform.GetComponent<Image>().overrideSprite = spriteUnSelect;
        transform.GetComponent<Button>().image.overrideSprite = spriteUnSelect;
    }

    public void ClickSelected()
    {
        transform.GetComponent<Image>().sprite = spriteSelect;
        transform.GetComponent<Image>().overrideSprite = spriteSelect;
        transform.GetComponent<Button>().image.overrideSprite = spriteSelect;
    }

    public void Init()
    {
        textMoney.text = MyUtility.getMoneyString(_WithDrawEntity.cashAmount);
        ClickUnSelect();
    }
}
