/*
 * Fills the upgrade hint texts from the withdrawal entity's cash amount and the player's current
 * level, and starts a game only when energy is above zero. Refresh reads _WithDrawEntity, so it
 * must be assigned first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPanelHintUpgrade : MonoBehaviour
{
    public Text textHeroTitle;
    public Text textNextHeroHint;
    public Text textRemainLevel;
    public Text textTiXianHint;
    public WithDrawEntity _WithDrawEntity;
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
        RefreshHeroName();
        //剩余等级：距离还差多少级
        int heroLevel = WordDataManager.Instance.CashToHeroLevel(_WithDrawEntity.cashAmount);
        // The cash amount maps to a required hero level, whose grade names the target and supplies
        // its starting level.
        LevelGrade gradeTo = WordDataManager.Instance.GetHeroGradeByHeroLevel(heroLevel);
        textNextHeroHint.text = string.Format("{0}等级还差", gradeTo.Name);
        // Shows the levels still needed to reach that grade's first level, e.g. a grade starting
        // at 50 with the player at 42 gives 8级.
        textRemainLevel.text = string.Format("{0}级", gradeTo.GetLevelFrom() - UserData.GetCurrentLevel());
        textTiXianHint.text = string.Format("等级达到{0}即可提现{1}元到微信", gradeTo.Name, MyUtility.getMoneyStringWithoutYuan(_WithDrawEntity.cashAmount));
    }

    public void RefreshHeroName()
    {
        if(textHeroTitle != null)
        {
            LevelGrade grade = WordDataManager.Instance.GetLevelGradeOrMaxGrade(UserData.GetCurrentLevel());
            textHeroTitle.text = MyUtility.InsertString(grade.GetName(), "\n");  
        }
    }

    public void ClickStartGame()
    {
        if(UserData.GetEnergy() <= 0)
        {
            UIManager.OpenUI("PanelEnergyEmpty", false);
            return;
        }
        UIManager.OpenUI("PanelGame", true);
        // Calls the main panel's start half a second after the game panel opens.
        LeanTween.delayedCall(0.5f, () =>
        {
            UIPanelMain.Instance.ClickStartGame();
        });
    }

    public void ClickClose()
    {
        gameObject.SetActive(false);
    }
}
