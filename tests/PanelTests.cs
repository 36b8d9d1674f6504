/*
 * Drives the game's panels with the same commands a host types, through Program.Run inside Do, and
 * checks what the panels show, what they store in PlayerPrefs and which Android calls they log.
 * Each test starts from PlayerPrefs cleared by GameTest's constructor and builds the scene with
 * Start. After every Do the frame loop runs until idle, so assertions see settled state. A few
 * steps call Program.Run directly to look at a panel mid-animation or right after a click. Checks
 * read the Screen text, the paths found by Shown, and the logs list filled from
 * Application.logMessageReceived.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    [Fact]
    public void GuideShownOnFirstGamePagesWrapAndClosingIsRemembered()
    {
        // Only the first Start shows the guide. The second Start below keeps the same PlayerPrefs,
        // so it shows whether closing the guide was stored.
        Start("ShenTong");
        Do("click PanelMain ClickStartGame");
        Assert.True(Shown("PanelGuide/Questions/question0"));
        // Going left from the first page lands on question3, and going right then returns to
        // question0. This is how paging is checked to wrap at both ends.
        Do("click PanelGuide ClickLeft");
        Assert.True(Shown("PanelGuide/Questions/question3"));
        Assert.False(Shown("PanelGuide/Questions/question0"));
        Do("click PanelGuide ClickRight");
        Assert.True(Shown("PanelGuide/Questions/question0"));
        Do("click PanelGuide ClickClose");
        Assert.False(Shown("PanelGuide"));

        // Rebuilding the scene without clearing PlayerPrefs must lead straight to the game panel,
        // so the closed guide has to survive a new Start.
        Start("ShenTong");
        Do("click PanelMain ClickStartGame");
        Assert.True(Shown("PanelGame"));
        Assert.False(Shown("PanelGuide"));
    }

    [Fact]
    public void GradePanelShowsEachRankAsDoneCurrentOrToDoAndScalesRowsIn()
    {
        // Level 150 gives the expected dots: the first two grades done, the third current, and the
        // rest still to do.
        PlayerPrefs.SetInt("USER_LEVEL", 150);
        Start("ShenTong");
        // Program.Run leaves the loop alone, and Wait(0.15f) advances only part of the rows'
        // scale-in. The first row is therefore still below full size when it is checked.
        Program.Run("click PanelMain ClickGrade");
        Engine.Wait(0.15f);
        var rows = GameObject.Find("Canvas/PanelGrade/Content").GetComponentsInChildren<LevelGradeGridItem>();
        Assert.True(rows[0].transform.localScale.x < 1);
        // Letting the loop settle finishes the animation, and the last assertion then expects
        // every row at scale 1.
        Engine.RunUntilIdle();

        // There is one row per grade, and RulesTests expects the top grade to be 10.
        Assert.Equal(10, rows.Length);
        Assert.Equal(new[] { "dotDo", "dotDo", "dotCurrent", "dotUndo" }, rows.Take(4).Select(r => r.imageDot.sprite.name));
        Assert.Equal("dotUndo", rows[9].imageDot.sprite.name);
        Assert.Equal("举人", rows[2].textName.text);
        Assert.Equal("完成300关 | 可提现5元", rows[2].textHint.text);
        Assert.All(rows, r => Assert.Equal(1f, r.transform.localScale.x));
    }

    [Fact]
    public void HouseFollowsRankAndManualUpgradesRaiseLevelsToRank()
    {
        // At level 150 in the default mode, the panel is expected to show House/3 for the rank and
        // no upgrade button.
        PlayerPrefs.SetInt("USER_LEVEL", 150);
        Start("ShenTong");
        Assert.True(Shown("PanelMain/House/3"));
        Assert.False(Shown("PanelMain/House/1"));
        Assert.False(Shown("PanelMain/btnHouseUpgrade"));

        // With bDirectUpgrade off, the panel is deactivated and opened again, and it then shows
        // the stored house and hero levels, both 1 here, rather than the rank's.
        UIPanelMain.Instance.bDirectUpgrade = false;
        UIPanelMain.Instance.gameObject.SetActive(false);
        UIManager.OpenUI("PanelMain", true);
        Engine.RunUntilIdle();
        Assert.True(Shown("PanelMain/House/1"));
        Assert.True(Shown("PanelMain/Hero/1"));
        Assert.Contains("textHeroName: 举 人", Screen);

        // Each upgrade click raises one level by one. Two house clicks and two hero clicks take
        // both from 1 to 3, which matches the rank, and both upgrade buttons are then expected to
        // be gone.
        Do("click PanelMain ClickHouseUpgrade");
        Assert.True(Shown("PanelMain/House/2"));
        Assert.True(Shown("PanelMain/btnHouseUpgrade"));
        Do("click PanelMain ClickHouseUpgrade");
        Do("click PanelMain ClickHeroUpgrade");
        Do("click PanelMain ClickHeroUpgrade");
        Assert.Equal(3, PlayerPrefs.GetInt("HOUSE_LEVEL"));
        Assert.Equal(3, PlayerPrefs.GetInt("HERO_LEVEL"));
        Assert.True(Shown("PanelMain/House/3"));
        Assert.True(Shown("PanelMain/Hero/3"));
        Assert.False(Shown("PanelMain/btnHouseUpgrade"));
        Assert.False(Shown("PanelMain/btnHeroUpgrade"));
    }

    [Fact]
    public void HintUpgradeShowsRankForWithdrawalAndStartsGame()
    {
        Start("ShenTong");
        UIManager.OpenUI("PanelHintUpgrade");
        var panel = Object.FindObjectOfType<UIPanelHintUpgrade>();
        // The panel is given a withdrawal entity directly and refreshed, with no server call. The
        // expected texts name the next rank and a remaining count of 20 levels.
        panel._WithDrawEntity = new WithDrawEntity(100, 0, "8002");
        panel.Refresh();
        Assert.Contains("textNextHeroHint: 秀才等级还差", Screen);
        Assert.Contains("textRemainLevel: 20级", Screen);
        Assert.Contains("textTiXianHint: 等级达到秀才即可提现1元到微信", Screen);

        // With 0 energy the start button must open PanelEnergyEmpty and not the game. With 5
        // energy it opens level 1 and costs one, leaving 4.
        PlayerPrefs.SetInt("ENERGY", 0);
        Do("click PanelHintUpgrade ClickStartGame");
        Assert.True(Shown("PanelEnergyEmpty"));
        Assert.False(Shown("PanelGame"));

        PlayerPrefs.SetInt("ENERGY", 5);
        Do("click PanelHintUpgrade ClickStartGame");
        Assert.True(Shown("PanelGame"));
        Assert.Equal(4, UserData.GetEnergy());
        Assert.Contains("levelText: 1", Screen);
    }

    [Fact]
    public void SettingsSwitchesAreKeptAndAppliedAtOnce()
    {
        Start("ShenTong");
        Do("click PanelMain ClickSettings");
        // The trailing False is the toggle value passed to the handler. Sound off mutes
        // SoundBase's AudioSource, and music off stops SoundBG's.
        Do("click PanelSettings ClickSound False");
        Do("click PanelSettings ClickMusic False");
        Assert.True(SoundBase.Instance.GetComponent<AudioSource>().mute);
        Assert.False(SoundBG.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown("PanelSettings/soundOff"));
        Assert.False(Shown("PanelSettings/musicOn"));

        // Rebuilding with the same PlayerPrefs shows that both switches were stored and are
        // applied at start, before the settings panel is opened.
        Start("ShenTong");
        Assert.True(SoundBase.Instance.GetComponent<AudioSource>().mute);
        Assert.False(SoundBG.Instance.GetComponent<AudioSource>().isPlaying);
        Do("click PanelMain ClickSettings");
        Assert.True(Shown("PanelSettings/musicOff"));
        Do("click PanelSettings ClickMusic True");
        Assert.True(SoundBG.Instance.GetComponent<AudioSource>().isPlaying);
        Assert.True(Shown("PanelSettings/musicOn"));
    }

    [Fact]
    public void SettingsShowServerProfileWithoutWeChatButton()
    {
        // The default ZhuangYuan flavour plus a login means the profile comes from the server
        // account.
        Start();
        Login();
        string id = UserInfoEntity.GetInstance().userId;
        Do("click PanelMain ClickSettings");
        Assert.Contains("textNick: 玩家" + id, Screen);
        // The ID pads the numeric user id with zeros to nine characters; for example, id 42 gives
        // 7 zeros and then 42, that is ID:000000042.
        Assert.Contains("textID: ID:" + new string('0', 9 - id.Length) + id, Screen);
        Assert.False(Shown("PanelSettings/UserInfo/ButtonLogin"));
    }

    [Fact]
    public void LocalSettingsTakeWeChatProfileReply()
    {
        // In the debug ShenTong flavour the settings panel offers a WeChat login button, and the
        // profile comes from the EVENT_WX_LOGIN_INFO reply.
        Start("ShenTong", true);
        Do("click PanelMain ClickSettings");
        Assert.True(Shown("PanelSettings/UserInfo/ButtonLogin"));

        // any loopback reply serves as the picture: the stand-in texture takes whatever bytes arrive
        var head = Config.serverUrl + "/head.png";
        // The answer command plays the Android side's reply. The expected ID is the openid in
        // upper case, and the login button must disappear.
        Do("answer EVENT_WX_LOGIN_INFO {\"openid\":\"o_wx_profile_1\",\"nickname\":\"小明\",\"headimgurl\":\"" + head + "\"}");
        Assert.Contains("textNick: 小明", Screen);
        Assert.Contains("textID: ID:O_WX_PROFILE_1", Screen);
        Assert.False(Shown("PanelSettings/UserInfo/ButtonLogin"));
        Assert.NotNull(GameObject.Find("Canvas/PanelSettings/UserInfo/imageHead").GetComponent<Image>().sprite);
        // Reloading from PlayerPrefs proves that the nickname and head URL were saved and not only
        // shown.
        UserInfoEntity.LoadFromLocal();
        Assert.Equal("小明", UserInfoEntity.GetInstance().nickName);
        Assert.Equal(head, UserInfoEntity.GetInstance().headUrl);
    }

    [Fact]
    public void SettingsPrivacyOpensPageInWebView()
    {
        Start("ShenTong");
        Do("click PanelMain ClickSettings");
        // The privacy page opens through UtilSystem.startWebView, whose Record output is the log
        // line checked below, and the settings panel closes.
        Do("click PanelSettings ClickPrivacy");
        Assert.False(Shown("PanelSettings"));
        Assert.Contains("[android] UtilSystem.startWebView(https://example.com/privacy.html)", logs);
    }

    [Fact]
    public void TreasureBoxOpensAConfiguredPageInWebView()
    {
        Start("ShenTong");
        Do("click PanelMain ClickTodayBaoXiang");
        // Assert.Single requires that one click opens exactly one web view, at a URL starting with
        // the box page.
        Assert.Single(logs, l => l.StartsWith("[android] UtilSystem.startWebView(https://example.com/box"));
    }

    [Fact]
    public void MainAndOfficialAccountCallTheAndroidSide()
    {
        Start("ShenTong");
        Do("click PanelMain ClickStartCMGame");
        Do("click PanelMain ClickStartLetoGame");
        Assert.Contains("[android] UtilSystem.startCMGameActivity()", logs);
        Assert.Contains("[android] UtilSystem.startLetoGameCenter()", logs);

        UIManager.OpenUI("PanelGongZhongHao");
        // Following the account copies its name, sends EVENT_WX_APP_OPEN with an empty JSON
        // object, stores ATTENTION_GZH as 1 and closes the panel.
        Do("click PanelGongZhongHao ClickAttention");
        Assert.Contains("[android] UtilSystem.copyText(WordGame公众号)", logs);
        Assert.Contains("[android] UtilSystem.sendEvent(EVENT_WX_APP_OPEN, {})", logs);
        Assert.Equal(1, PlayerPrefs.GetInt("ATTENTION_GZH"));
        Assert.False(Shown("PanelGongZhongHao"));
    }

    [Fact]
    public void WebviewPanelLoadsItsUrlAndCloseRemovesItAtOnce()
    {
        Start("ShenTong");
        UIManager.OpenUI("PanelWebview");
        Engine.RunUntilIdle();
        // UniWebView is a component on the panel. Its url and the load log line show that the
        // panel loaded its configured address when it opened.
        var web = GameObject.Find("Canvas/PanelWebview").GetComponent<UniWebView>();
        Assert.Equal("https://example.com/", web.url);
        Assert.Contains("[UniWebView] load https://example.com/", logs);

        // Program.Run is used without running the loop, so the panel must be gone at once.
        // Assert.False(web) relies on UnityEngine.Object's bool conversion, which is false for a
        // destroyed component.
        Program.Run("click PanelWebview ClickClose");
        Assert.Null(GameObject.Find("Canvas/PanelWebview"));
        Assert.False(web);
    }

    [Fact]
    public void MyTestLogsWindowsAndGoldAnimationsFinishAndRemoveThemselves()
    {
        Start("ShenTong");
        // ClickTest logs one bracketed string of four dash-joined windows, each ending in ###.
        Do("click MyTest ClickTest");
        Assert.Contains("[0-1-2-3###1-2-3-4###2-3-4-5###3-4-5-6###]", logs);

        Do("click MyTest ClickTest1");
        Do("click MyTest ClickTest2");
        Do("click MyTest ClickTest3");
        // Each of the three gold animations logs its finish once. After the loop settles, none of
        // their components remain under the Canvas.
        Assert.Equal(3, logs.Count(l => l == "播放完毕"));
        Assert.Equal(0, GameObject.Find("Canvas").GetComponentsInChildren<GoldAddAni1>().Length + GameObject.Find("Canvas").GetComponentsInChildren<GoldAddAni2>().Length);
    }
}
