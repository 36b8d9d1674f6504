/*
 * Plays levels through the game panel as a player would. Starting a level costs energy, tiles fill
 * the selected blank, wrong idioms are marked, hints fill blanks, and a win opens the win panel
 * with score or cash. StartLevel builds the scene, logs in only for ZhuangYuan, whose account
 * lives on the server, and then clicks start on the main panel. Cells are read through Cell(x, y)
 * and tiles through TileShown.
 */
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    /// <summary>
    /// The default is ShenTong, a local flavour. Only ZhuangYuan logs a player in before starting.
    /// </summary>
    void StartLevel(string production = "ShenTong", bool debug = false)
    {
        Start(production, debug);
        if (production == "ZhuangYuan") Login();
        Do("click PanelMain ClickStartGame");
    }

    static bool TileShown(string text)
    {
        // Tiles stay in wordsAnswerItemCom once used, so activeSelf is what shows whether a tile
        // can still be tapped.
        return UIPanelGame.Instance.wordsAnswerItemCom.Exists(t => t.gameObject.activeSelf && t.GetText() == text);
    }

    [Fact]
    public void StartGameCostsEnergyAndShowsGridAndTiles()
    {
        StartLevel();
        // A fresh player's 10 energy drops by one at start, to 9.
        Assert.Equal(9, UserData.GetEnergy());
        Assert.Contains("levelText: 1", Screen);
        // Level 1 starts with blank (2,3) selected, and (2,1) already holds a given character.
        Assert.Equal(WordComState.SelectedEmpty, Cell(2, 3).GetWordState());
        Assert.Equal("击", Cell(2, 1).GetCurrentText());
        Assert.True(TileShown("声") && TileShown("东") && TileShown("西"));
    }

    [Fact]
    public void ReplayingAPassedLevelDeductsItsScore()
    {
        // A stored LEVEL_SCORE_1 of 20 marks level 1 as passed. Replaying it takes that score
        // back, 50 - 20 = 30, and shows the notice, yet the level still opens.
        PlayerPrefs.SetInt("TOTAL_SCORE", 50);
        PlayerPrefs.SetInt("LEVEL_SCORE_1", 20);
        StartLevel();
        Assert.Contains("此关卡您已闯关", Screen);
        Assert.Equal(30, UserData.GetTotalScore());
        Assert.True(Shown("PanelGame"));
    }

    [Fact]
    public void StartGameWithoutEnergyOpensEnergyEmpty()
    {
        PlayerPrefs.SetInt("ENERGY", 0);
        StartLevel();
        Assert.True(Shown("PanelEnergyEmpty"));
        Assert.False(Shown("PanelGame"));
    }

    [Fact]
    public void WrongIdiomIsMarkedClickWrongGivesTileBackRightIdiomTurnsCorrect()
    {
        StartLevel();
        // Tapping 西 then 東 fills two blanks in the wrong order: (2,3) is marked Wrong and (2,2)
        // WrongSelected.
        Tap("西");
        Tap("东");
        Assert.Equal(WordComState.Wrong, Cell(2, 3).GetWordState());
        Assert.Equal(WordComState.WrongSelected, Cell(2, 2).GetWordState());

        // ClickWrong empties the wrong cell, returns its tile to the tray and leaves the cell
        // selected.
        Do("click PanelGame/GridRoot/2_3 ClickWrong");
        Assert.Equal(WordComState.SelectedEmpty, Cell(2, 3).GetWordState());
        Assert.True(TileShown("西"));
        // With 声 in place the idiom checks out. Both cells turn Correct and the selection moves to
        // the next blank, (3,2).
        Tap("声");
        Assert.Equal(WordComState.Correct, Cell(2, 3).GetWordState());
        Assert.Equal(WordComState.Correct, Cell(2, 2).GetWordState());
        Assert.Equal(WordComState.SelectedEmpty, Cell(3, 2).GetWordState());
    }

    [Fact]
    public void HintCostsEnergyAndFillsSelectedBlank()
    {
        StartLevel();
        // The hint costs one energy, 9 to 8, writes the selected blank's right character and hides
        // that tile.
        Do("click PanelGame ClickHintVoid");
        Assert.Equal(8, UserData.GetEnergy());
        Assert.Equal("声", Cell(2, 3).GetCurrentText());
        Assert.False(TileShown("声"));
    }

    [Fact]
    public void TileTapFillsNothingWithoutSelectionOrOnACorrectCell()
    {
        StartLevel();
        // the reloaded level selects its first blank only after 0.2 s
        Assert.Null(Program.Run("click PanelGame ClickReplay"));
        Assert.Null(Program.Run("click PanelGame/AnswerRoot/0 ClickItem"));
        Engine.RunUntilIdle();
        Assert.DoesNotContain(logs, l => l.Contains("Exception"));

        // After 声 and 东 both cells are right. Selecting the correct cell (2,3) and tapping 西 must
        // leave it Correct and holding 声.
        Do("click PanelGame ClickReplay");
        Tap("声");
        Tap("东");
        Do("click PanelGame/GridRoot/2_3 ClickSelected");
        Tap("西");
        Assert.Equal(WordComState.Correct, Cell(2, 3).GetWordState());
        Assert.Equal("声", Cell(2, 3).GetCurrentText());
    }

    [Fact]
    public void HintWithoutSelectedBlankCostsNoEnergy()
    {
        StartLevel();
        Tap("西");
        Tap("东");
        // the wrong cell takes the selection from the wrong-selected one, so no cell is selected
        Do("click PanelGame/GridRoot/2_3 ClickSelected");
        // With no blank selected the hint does nothing, so energy stays at 9.
        Do("click PanelGame ClickHintVoid");
        Assert.Equal(9, UserData.GetEnergy());
    }

    [Fact]
    public void HintWithoutEnergyOpensEnergyEmpty()
    {
        StartLevel();
        // Energy is emptied after the start has spent its cost, so only the hint's own check is
        // exercised: the empty-energy panel opens and the blank stays unfilled.
        PlayerPrefs.SetInt("ENERGY", 0);
        Do("click PanelGame ClickHintVoid");
        Assert.True(Shown("PanelEnergyEmpty"));
        Assert.Equal(WordComState.SelectedEmpty, Cell(2, 3).GetWordState());
    }

    [Fact]
    public void WinGivesLocalScoreAdvancesLevelAndDoublesByVideo()
    {
        StartLevel();
        // FillLevel taps each selected blank's right tile, recursing until none is selected, which
        // wins the level.
        FillLevel();
        Assert.Contains("levelText: 第 1 关", Screen);
        // A level-1 win in ShenTong pays 20 score and advances the current level to 2. The double
        // reward adds another 20 and logs no full-screen ad.
        Assert.Contains("scoreText: 20", Screen);
        Assert.Equal(20, UserData.GetTotalScore());
        Assert.Equal(2, UserData.GetCurrentLevel());
        Do("click PanelWin ClickDoubleReward");
        Assert.Equal(40, UserData.GetTotalScore());
        Assert.DoesNotContain("[ad] full-screen video", logs);
    }

    [Fact]
    public void WinOnLevel15ShowsCashRewardAndFullScreenAd()
    {
        // From level 15 a win pays cash and logs a full-screen ad. Cash is counted in hundredths,
        // so the shown 0.1元 matches the total of 10 checked after the double click.
        PlayerPrefs.SetInt("USER_LEVEL", 15);
        StartLevel();
        FillLevel();
        Assert.Contains("cashText: 0.1元", Screen);
        Assert.Contains("[ad] full-screen video", logs);
        Do("click PanelWin ClickDoubleReward");
        Assert.Equal(10, UserData.GetTotalCash());
    }

    [Fact]
    public void WinInZhuangYuanGivesServerAwardAndSendsLevelToServer()
    {
        // A new server account shows 0.3元, that is 30, in ServerTests. Adding this win's 10 gives
        // the expected 40.
        StartLevel("ZhuangYuan");
        FillLevel();
        Assert.Contains("cashText: 0.1元", Screen);
        Assert.Equal(40, UserData.GetTotalCash());
        UserInfoEntity server = null;
        // An update with empty fields reads back the server's user. Its callback fires during the
        // loop that Do("show") runs, and level 2 shows that the win was reported.
        HttpConst.UpdateUserInfo("", "", "", "", "", "", "", (msg, user) => server = user);
        Do("show");
        Assert.Equal(2, server.GetLevel());
    }

    [Fact]
    public void WinInDebugGivesRandomScore()
    {
        StartLevel("ZhuangYuan", true);
        FillLevel();
        // In debug the score is random within 20 to 49, and no double button is shown.
        int score = int.Parse(Object.FindObjectOfType<UIPanelWin>().scoreText.text);
        Assert.InRange(score, 20, 49);
        Assert.False(Shown("PanelWin/btnDouble"));
    }

    [Fact]
    public void WinOnCashLevelInLocalDebugGivesScoreInstead()
    {
        // Level 5 in the local debug Crazy flavour pays score, 20, instead of cash, which stays 0.
        PlayerPrefs.SetInt("USER_LEVEL", 5);
        StartLevel("Crazy", true);
        FillLevel();
        Assert.Contains("scoreText: 20", Screen);
        Assert.Equal(20, UserData.GetTotalScore());
        Assert.Equal(0, UserData.GetTotalCash());
    }

    [Fact]
    public void WinPanelLeadsToNextLevelThenBackToMain()
    {
        StartLevel();
        FillLevel();
        // The next level costs energy again: 9 after the first start, 8 after the second.
        Do("click PanelWin ClickNextLevel");
        Assert.Contains("levelText: 2", Screen);
        Assert.Equal(8, UserData.GetEnergy());
        FillLevel();
        Do("click PanelWin ClickGoMain");
        Assert.True(Shown("PanelMain"));
        Assert.False(Shown("PanelWin"));
    }

    [Fact]
    public void ReplayLoadsTypedLevelAndUnknownLevelSaysSo()
    {
        StartLevel();
        // type sets the input field's text. Level 5 loads, while 100 and 0 fall outside the
        // packages of 1 to 99 and show the no-such-level text without an exception.
        Do("type PanelGame/editText 5");
        Do("click PanelGame ClickReplay");
        Assert.Contains("levelText: 5", Screen);
        Do("type PanelGame/editText 100");
        Do("click PanelGame ClickReplay");
        Assert.Contains("levelText: 没有此关卡", Screen);
        Do("type PanelGame/editText 0");
        Do("click PanelGame ClickReplay");
        Assert.Contains("levelText: 没有此关卡", Screen);
        Assert.DoesNotContain(logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void ReplayIgnoresNonNumberLevel()
    {
        StartLevel();
        // A non-number input is ignored, and level 1 stays loaded.
        Do("type PanelGame/editText abc");
        Do("click PanelGame ClickReplay");
        Assert.Contains("levelText: 1", Screen);
    }

    [Fact]
    public void HomeLeavesLevelOnlyAfterConfirmation()
    {
        StartLevel();
        // Home asks first: Cancel keeps the game, and OK returns to the main panel.
        Do("click PanelGame ClickHome");
        Do("click UIMessage ClickCancel");
        Assert.True(Shown("PanelGame"));
        Do("click PanelGame ClickHome");
        Assert.Contains("重新闯关", Screen);
        Do("click UIMessage ClickOk");
        Assert.True(Shown("PanelMain"));
        Assert.False(Shown("PanelGame"));
    }

    [Fact]
    public void WinPanelEnergyRewardAddsTwo()
    {
        StartLevel();
        FillLevel();
        // The energy reward handler is clicked by name and adds 2 to the 9 left after the start,
        // giving 11.
        Do("click PanelWin OnEventAddEnergy");
        Assert.Equal(11, UserData.GetEnergy());
    }
}
