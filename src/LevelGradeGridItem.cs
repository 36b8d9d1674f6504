/*
 * Renders one row of the grade list by comparing the player's current level with the row's level
 * range. The row is painted as done, current or not yet reached: dot, arrows, background and text
 * colors all change together. SetLevelGrade is the entry point. It stores the range and picks one
 * of three private styling methods. Each of those fills in the name and calls SetHintText, whose
 * wording depends on the debug setting.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelGradeGridItem : MonoBehaviour
{
    public Sprite imageDotDo;
    public Sprite imageDotCurrent;
    public Sprite imageDotUndo;
    /// <summary>
    /// Set by SetLevelGrade before any styling method runs. The three Set...Item methods and
    /// SetHintText read Name, LevelTo and CashRewardHint from it.
    /// </summary>
    private LevelGrade _levelGrade;
    public Image imageDot;
    public Image[] imagesArrow;
    /// <summary>
    /// 背景图
    /// </summary>
    public Image ImageBg;

    // state
    public Sprite imageBGDo;
    public Sprite imageBGCurrent;
    public Sprite imageBGUndo;

    public Sprite spriteArrawUndo, spriteArrawDone;

    // text
    public Text textName;
    public Text textHint;

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// 设置关卡对象
    /// </summary>
    /// <param name="levelGrade"></param>
    public void SetLevelGrade(LevelGrade levelGrade)
    {
        _levelGrade = levelGrade;

        // Branch order matters: the in-range test runs first, so a current level equal to either
        // bound counts as current. Example with a range of 11 to 20: level 11, 15 or 20 is
        // current, level 5 reaches the second branch, and level 25 reaches the third.
        if (levelGrade.GetLevelFrom() <= UserData.GetCurrentLevel() && levelGrade.GetLevelTo() >= UserData.GetCurrentLevel())
        {
            SetDoingItem();
        }
        else if (UserData.GetCurrentLevel() <= levelGrade.GetLevelFrom())
        {
            SetUndoItem();

        }
        else if (UserData.GetCurrentLevel() >= levelGrade.GetLevelTo())
        {
            SetDoneItem();
        }

    }

    /// <summary>
    /// 未完成item
    /// </summary>
    private void SetUndoItem()
    {
        imageDot.sprite = imageDotUndo;
        for (var i = 0; i < imagesArrow.Length; i++)
        {
            imagesArrow[i].sprite = spriteArrawUndo;
        }

        ImageBg.sprite = imageBGUndo;
        textName.text = _levelGrade.Name;
        SetHintText();
        textHint.color = ColorUtil.HexToColor("666666FF");
        textName.color = textHint.color;
    }

    /// <summary>
    /// 完成item
    /// </summary>
    private void SetDoneItem()
    {
        imageDot.sprite = imageDotDo;
        for (var i = 0; i < imagesArrow.Length; i++)
        {
            imagesArrow[i].sprite = spriteArrawDone;
        }

        ImageBg.sprite = imageBGDo;
        textName.text = _levelGrade.Name;
        SetHintText();
        textHint.color = ColorUtil.HexToColor("269AFCFF");
        textName.color = textHint.color;
    }

    /// <summary>
    /// 正在完成item
    /// </summary>
    private void SetDoingItem()
    {
        imageDot.sprite = imageDotCurrent;
       
        for (var i = 0; i < imagesArrow.Length; i++)
        {
            // The current row uses the done arrow sprite, not the undo one, so only the dot,
            // background and colors set it apart from finished rows.
            imagesArrow[i].sprite = spriteArrawDone;
        }
        ImageBg.sprite = imageBGCurrent;
        textName.text = _levelGrade.Name;
        SetHintText();
        textHint.color = ColorUtil.HexToColor("F47920FF");
        textName.color = textHint.color;
    }

    private void SetHintText()
    {
        // In debug builds the cash reward hint is left out and only the level target is shown.
        if (SettingsData.IsDebug())
        {
            textHint.text = string.Format("完成{0}关", _levelGrade.LevelTo);
        }
        else
        {
            textHint.text = string.Format("完成{0}关 | {1}", _levelGrade.LevelTo, _levelGrade.CashRewardHint);
        }
    }
}
