/*
 * Drives the game through GameTest helpers and checks the resulting screens, logs and saved
 * preferences. Start launches the game with a given variant or with none, Do sends scripted click,
 * back and answer commands, Shown checks whether a panel path is visible, and Screen and logs hold
 * the rendered text and captured log lines. PlayerPrefs values survive a repeated Start within one
 * test, which the privacy and login tests rely on.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsMainPanelWithScoreCashRankAndHouse()
    {
        Start("Crazy");
        Assert.True(Shown("PanelMain"));
        Assert.False(Shown("PanelStart"));
        Assert.Contains("scoreText: 0", Screen);
        Assert.Contains("cashText: 0元", Screen);
        // With no saved progress, the rank hint asks for 20 levels.
        Assert.Contains("完成 20 关", Screen);
        // Only the first house image is active for a new player.
        Assert.True(Shown("PanelMain/House/1"));
        Assert.False(Shown("PanelMain/House/2"));
    }

    [Fact]
    public void LevelPastTheLastRankShowsTheHighestRankHint()
    {
        // A saved level beyond the last rank threshold must not throw, and the hint falls back to
        // the highest rank's value.
        PlayerPrefs.SetInt("USER_LEVEL", 12000);
        Start("Crazy");
        Assert.Contains("完成 11400 关", Screen);
        Assert.DoesNotContain(logs, l => l.Contains("Exception"));
    }

    [Fact]
    public void BackClosesMessageBoxThenPopupThenAsksToQuit()
    {
        Start("ShenTong");
        Do("click PanelMain ClickSettings");
        // The first back closes the settings popup without opening a message box.
        Do("back");
        Assert.False(Shown("PanelSettings"));
        Assert.False(Shown("UIMessage"));
        Do("back");
        Assert.Contains("确定要退出游戏吗", Screen);
        // A second back, with nothing left open, asks to quit; the third back only dismisses that
        // box, so quitting needs the OK click.
        Do("back");
        Assert.False(Shown("UIMessage"));
        Assert.False(Engine.quitRequested);
        Do("back");
        Do("click UIMessage ClickOk");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void PrivacyPromptOnFirstRunAndNewVersionAnswerRemembered()
    {
        Start("Crazy");
        Do("click PanelPrivacy(Clone) ClickPrivacy");
        Do("click PanelPrivacy(Clone) ClickAgreement");
        // Both links open web views through the Android bridge, which shows up in the logs.
        Assert.Contains("[android] UtilSystem.startWebView(https://example.com/privacy.html)", logs);
        Assert.Contains("[android] UtilSystem.startWebView(https://example.com/agreement.html)", logs);
        Do("click PanelPrivacy(Clone) ClickAgree");
        Assert.False(Shown("PanelPrivacy(Clone)"));
        Start("Crazy");
        Assert.False(Shown("PanelPrivacy(Clone)"));

        // An older stored version code brings the prompt back, and a refusal is stored as 2, so it
        // is not asked again.
        PlayerPrefs.SetString("VERSION_CODE", "0.9.0");
        Start("Crazy");
        Do("click PanelPrivacy(Clone) ClickDisAgree");
        Start("Crazy");
        Assert.False(Shown("PanelPrivacy(Clone)"));
        Assert.Equal(2, PlayerPrefs.GetInt("PRIVACY_AGREE"));
    }

    [Fact]
    public void WeChatLoginLogsInAndGivesFirstLoginRewardOnce()
    {
        Start();
        Do("click PanelPrivacyLogin(Clone) ClickAgreeAndWxLogin");
        // Starting with no variant shows the login panel, and the login button sends this event
        // with a state value.
        Assert.Contains("[android] UtilSystem.sendEvent(EVENT_WX_LOGIN, {\"state\":\"123456\"})", logs);
        Login();
        Assert.Contains("UIHintMessage: 登录成功", logs);
        Assert.True(UserInfoEntity.HasLogin());
        Assert.False(Shown("PanelPrivacyLogin(Clone)"));
        Assert.True(Shown("PanelCashReward(Clone)"));
        Assert.Contains("cashText: 0.3元", Screen);

        // Clearing the stored user logs out, but after logging in again the reward panel stays
        // hidden and cash stays at 0.3.
        PlayerPrefs.DeleteKey("USER_INFO");
        UserInfoEntity.LoadFromLocal();
        Start();
        Login();
        Assert.True(UserInfoEntity.HasLogin());
        Assert.False(Shown("PanelCashReward(Clone)"));
        Assert.Contains("cashText: 0.3元", Screen);
    }

    [Fact]
    public void CancelledWeChatLoginKeepsLoginPanel()
    {
        Start();
        // An answer with errCode -2 leaves the login panel open and the user logged out.
        Do("answer EVENT_WX_LOGIN {\"errCode\":-2}");
        Assert.True(Shown("PanelPrivacyLogin(Clone)"));
        Assert.False(UserInfoEntity.HasLogin());
    }
}
