/*
 * Checks the rules beneath the panels. These cover how UserData clamps score, cash and energy,
 * where ZhuangYuan keeps them, the privacy prompt, and taking back a replayed level's score. They
 * also cover level positions and grid windows, grade lookups, and how crossing idioms are marked.
 * Most tests call UserData, WordDataManager and MyUtility directly; only the last plays through
 * the game panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests : GameTest
{
    [Fact]
    public void LocalScoreClampsAtZeroCashDoesNotEnergyStaysInRange()
    {
        // Locally the score never drops below zero, whether lowered by a negative add or by
        // RemoveTotalScore: 10 - 25 gives 0. Cash, by contrast, may go negative.
        Start("ShenTong");
        UserData.AddTotalScore(10);
        UserData.AddTotalScore(-25);
        Assert.Equal(0, UserData.GetTotalScore());
        UserData.AddTotalScore(10);
        UserData.RemoveTotalScore(25);
        Assert.Equal(0, UserData.GetTotalScore());
        UserData.AddTotalCash(-5);
        Assert.Equal(-5, UserData.GetTotalCash());

        // Energy is capped at 30, and reaching the cap clears the stored restore time, which then
        // reads back as the -1 default. Removing a negative amount changes nothing, and removing
        // more than is held stops at 0.
        UserData.SetLastRestoreTime(100f);
        UserData.AddEnergy(100);
        Assert.Equal(30, UserData.GetEnergy());
        Assert.Equal(-1f, PlayerPrefs.GetFloat("LAST_ENERGY_TIME", -1f));
        UserData.RemoveEnergy(-5);
        Assert.Equal(30, UserData.GetEnergy());
        UserData.RemoveEnergy(50);
        Assert.Equal(0, UserData.GetEnergy());
    }

    [Fact]
    public void ZhuangYuanScoreCashAndLevelLiveOnTheServerAccount()
    {
        Start();
        Login();
        // After login these totals live on the server account. The loop runs after each positive
        // add so that its reply lands. The negative adds change nothing: score stays 30, and cash
        // is the new account's 30 + 15 = 45.
        UserData.AddTotalScore(30);
        Engine.RunUntilIdle();
        UserData.AddTotalCash(15);
        Engine.RunUntilIdle();
        UserData.AddTotalScore(-10);
        UserData.AddTotalCash(-10);
        Assert.Equal(30, UserData.GetTotalScore());
        Assert.Equal(45, UserData.GetTotalCash());
        // The current level also comes from the server account, so the local USER_LEVEL of 9 is
        // ignored and the level reads 1.
        PlayerPrefs.SetInt("USER_LEVEL", 9);
        Assert.Equal(1, UserData.GetCurrentLevel());
    }

    [Fact]
    public void PrivacyPromptShowsUntilAnsweredForThisVersion()
    {
        // This runs without Start. A fresh PlayerPrefs shows the prompt, and a matching
        // VERSION_CODE alone does not hide it; AgreePrivacy does.
        Assert.True(UserData.IsShowPrivacy());
        PlayerPrefs.SetString("VERSION_CODE", Application.version);
        Assert.True(UserData.IsShowPrivacy());
        UserData.AgreePrivacy();
        Assert.False(UserData.IsShowPrivacy());
        Assert.True(UserData.HasAgreePrivacy());
    }

    [Fact]
    public void ReplayRevertTakesBackStoredLevelScoreOnce()
    {
        Start("ShenTong");
        // Only a level with a stored score is reverted, 3 but not 2, and only once: 50 - 20 = 30,
        // and the repeat returns false.
        PlayerPrefs.SetInt("USER_LEVEL", 3);
        UserData.AddTotalScore(50);
        UserData.AddLevelScore(3, 20);
        Assert.False(UserData.CheckNeedRevertTotalScore(2));
        Assert.True(UserData.CheckNeedRevertTotalScore(3));
        Assert.Equal(30, UserData.GetTotalScore());
        Assert.False(UserData.CheckNeedRevertTotalScore(3));
    }

    [Fact]
    public void LevelPositionsGridSizeAndAnswerCheck()
    {
        var level = WordDataManager.Instance.GetLevelInfo(1);
        Assert.Equal(2, level.GetPosX(0));
        Assert.Equal(3, level.GetPosY(0));
        Assert.Equal(4, level.GetMaxRowColumn());

        // This level's positions start at 1, and the expected 0 and 1 show they are shifted down
        // by one. Its grid size is 4.
        var oneBased = new WordLevelInfo { posx = new List<int> { 1, 2, 3, 4 }, posy = new List<int> { 2, 2, 2, 2 } };
        Assert.Equal(0, oneBased.GetPosX(0));
        Assert.Equal(1, oneBased.GetPosY(0));
        Assert.Equal(4, oneBased.GetMaxRowColumn());

        // The answer check gives OK for the right order, ERROR for a wrong one and UNSURE while
        // any character is empty.
        Assert.Equal(WordCheckState.OK, level.CheckAnswer("各", "奔", "东", "西"));
        Assert.Equal(WordCheckState.ERROR, level.CheckAnswer("各", "奔", "西", "东"));
        Assert.Equal(WordCheckState.UNSURE, level.CheckAnswer("各", "奔", "", "西"));
    }

    [Fact]
    public void PosStartArrayKeepsWindowsInsideTheGrid()
    {
        // Lists the starts of 4-long windows inside a grid of 8 that cover a position. Position 3
        // is covered by starts 0 to 3, and position 7 only by start 4. A grid of 3 fits no window.
        Assert.Equal(new List<int> { 0 }, MyUtility.GetPosStartArray(0, 8, 4));
        Assert.Equal(new List<int> { 0, 1, 2, 3 }, MyUtility.GetPosStartArray(3, 8, 4));
        Assert.Equal(new List<int> { 4 }, MyUtility.GetPosStartArray(7, 8, 4));
        Assert.Empty(MyUtility.GetPosStartArray(1, 3, 4));
    }

    [Fact]
    public void LevelPackagesAndGradeLookups()
    {
        var data = WordDataManager.Instance;
        // Levels run from 1 to 99. Level 20 is still the first rank and 21 the next. Past the last
        // grade, GetLevelGrade gives null, while GetLevelGradeOrMaxGrade falls back to grade 10.
        Assert.Equal(99, data.GetLevelInfo(99).id);
        Assert.Null(data.GetLevelInfo(100));
        Assert.Equal("童生", data.GetLevelGrade(20).GetName());
        Assert.Equal("秀才", data.GetLevelGrade(21).GetName());
        Assert.Null(data.GetLevelGrade(11401));
        Assert.Equal("状元", data.GetLevelGradeOrMaxGrade(11401).GetName());
        Assert.Equal(10, data.GetLevelMaxGrade().GetGrade());
        // A cash amount maps to a hero level capped at 10, and no hero grade exists for level 11.
        Assert.Equal(2, data.CashToHeroLevel(100));
        Assert.Equal(10, data.CashToHeroLevel(999999));
        Assert.Null(data.GetHeroGradeByHeroLevel(11));
    }

    [Fact]
    public void GameMarksUnsureWrongAndRightIdiomsAtACrossing()
    {
        PlayerPrefs.SetInt("USER_LEVEL", 21);
        Start("ShenTong");
        Do("click PanelMain ClickStartGame");
        // 名 fills a cell whose idiom is not yet complete, so the cell is Finished and not Correct.
        Tap("名");
        Assert.Equal(WordComState.Finished, Cell(1, 3).GetWordState());
        // 孙 goes into the selected (3,5), and the selection then moves to the crossing cell (3,3),
        // which is still empty.
        Do("click PanelGame/GridRoot/3_5 ClickSelected");
        Tap("孙");
        Assert.Equal(WordComState.SelectedEmpty, Cell(3, 3).GetWordState());

        // 其 completes 名副其实 across while 孙全其美 down is wrong: the crossing cell stays right.
        Tap("其");
        Assert.Equal(WordComState.Correct, Cell(1, 3).GetWordState());
        Assert.Equal(WordComState.Correct, Cell(3, 3).GetWordState());
        Assert.Equal(WordComState.Wrong, Cell(3, 5).GetWordState());
        // Once both idioms are checked, the selection moves on to (1,1).
        Assert.Equal(WordComState.SelectedEmpty, Cell(1, 1).GetWordState());
    }
}
