/*
 * Exercises features backed by the in-process game server: daily sign-in and the withdrawal
 * panel's sections and rules. It also covers the Crazy flavour's local withdrawal screen. Server
 * tests log a fresh player in, so each starts with a new account. Sprite reads an Image's sprite
 * name to tell selected options from unselected ones.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests : GameTest
{
    /// <summary>
    /// This is used only on paths expected to be shown; Shown compares Find against null.
    /// </summary>
    static string Sprite(string path) { return Program.Find(path).GetComponent<Image>().sprite.name; }

    [Fact]
    public void SignInOnceADayOnTheServer()
    {
        Start();
        Login();
        // The first sign-in of the day sets the count to 1 and gives 1000 points. A second one is
        // refused with a hint and leaves the balance at 1000.
        Do("click PanelMain ClickSign");
        Assert.Contains("textSignDay: 0", Screen);
        Assert.False(Shown("PanelSign/objHasSign"));

        Do("click PanelSign ClickSign");
        Assert.Contains("textSignDay: 1", Screen);
        Assert.True(Shown("PanelSign/objHasSign"));
        Assert.Equal(1000, UserInfoEntity.GetInstance().pointBalance);

        Do("click PanelSign ClickSign");
        Assert.Contains("UIHintMessage: 今日已签到，明日再来。", logs);
        Assert.Equal(1000, UserInfoEntity.GetInstance().pointBalance);
    }

    [Fact]
    public void WithdrawalOptionsBySectionSelectionAndRequeryAfterSignIn()
    {
        Start();
        Login();
        Do("click PanelMain ClickTiXian");
        // Collects the Text values under a section's Content in child order.
        string[] Amounts(string section) => Program.Find("PanelTiXian/" + section + "/Content").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
        // A new account offers one new-user amount, two quick amounts and three normal amounts,
        // and the new-user option starts selected.
        Assert.Equal(new[] { "0.3元" }, Amounts("rootNewWithDraw"));
        Assert.Equal(new[] { "0.5元", "1元" }, Amounts("rootQuickWithDraw"));
        Assert.Equal(new[] { "20元", "50元", "100元" }, Amounts("rootNormalWithDraw"));
        Assert.Equal("selected", Sprite("PanelTiXian/rootNewWithDraw/Content/0"));
        Assert.False(Shown("PanelTiXian/textHintQuickWithDraw"));

        // Picking a quick option unselects the new-user one and shows its sign-in requirement,
        // with none done today.
        Do("click PanelTiXian/rootQuickWithDraw/Content/1 ClickBtn");
        Assert.Equal("selected", Sprite("PanelTiXian/rootQuickWithDraw/Content/1"));
        Assert.Equal("unselected", Sprite("PanelTiXian/rootNewWithDraw/Content/0"));
        Assert.Contains("textHintQuickWithDraw: 连续签到7天即可获得1元提现资格 您今天未签到，还需要签到7天", Screen);

        Assert.True(Shown("PanelTiXian/btnSignToday"));
        // Signing in from this panel returns to it with the new-user option selected again. The
        // quick option's text then counts today's sign-in and the sign button hides.
        Do("click PanelTiXian ClickSign");
        Do("click PanelSign ClickSign");
        Assert.Equal("selected", Sprite("PanelTiXian/rootNewWithDraw/Content/0"));
        Do("click PanelTiXian/rootQuickWithDraw/Content/0 ClickBtn");
        Assert.Contains("您今天已经签到，还需要签到2天", Screen);
        Assert.False(Shown("PanelTiXian/btnSignToday"));
    }

    [Fact]
    public void WithdrawalPaysNewUserRedPacketOnceThenChecksBalanceBeforeDays()
    {
        Start();
        Login();
        Do("click PanelMain ClickTiXian");
        Assert.Contains("textMoney: 0.3元", Screen);
        // The new-user 0.3元 is paid once, leaving 0 and removing that section.
        Do("click PanelTiXian ClickTiXianMoney");
        Assert.Contains("UIHintMessage: 恭喜您，提现成功!", logs);
        Assert.Contains("textMoney: 0元", Screen);
        Assert.False(Shown("PanelTiXian/rootNewWithDraw"));

        Do("click PanelTiXian/rootQuickWithDraw/Content/0 ClickBtn");
        // With a 0 balance the balance check refuses first, so only its hint appears.
        Do("click PanelTiXian ClickTiXianMoney");
        Assert.Contains("UIHintMessage: 提现余额不足.", logs);
        Assert.DoesNotContain("UIHintMessage: 签到天数不够.", logs);

        // Adding 60, that is 0.6元, and reopening the panel passes the balance check, so the days
        // check now refuses, and the server balance stays 60.
        UserData.AddTotalCash(60);
        Do("click PanelTiXian ClickBack");
        Do("click PanelMain ClickTiXian");
        Assert.Contains("textMoney: 0.6元", Screen);
        Do("click PanelTiXian/rootQuickWithDraw/Content/0 ClickBtn");
        Do("click PanelTiXian ClickTiXianMoney");
        Assert.Contains("UIHintMessage: 签到天数不够.", logs);
        Assert.Equal(60, UserInfoEntity.GetInstance().cashBalance);
    }

    [Fact]
    public void LocalWithdrawalShowsBalanceSelectionAndExplanation()
    {
        // Crazy keeps cash locally: TOTAL_CASH 130 shows as 1.3元, and money0 starts selected.
        PlayerPrefs.SetInt("TOTAL_CASH", 130);
        Start("Crazy");
        Do("click PanelMain ClickTiXian");
        Assert.Contains("textMoney: 1.3元", Screen);
        Assert.Equal("selected", Sprite("PanelTiXian/money0"));

        // ClickMoney takes the option index, and afterwards only money2 is selected.
        Do("click PanelTiXian ClickMoney 2");
        Assert.Equal(new[] { "unselected", "unselected", "selected", "unselected" },
            Enumerable.Range(0, 4).Select(i => Sprite("PanelTiXian/money" + i)));
        var tixian = Object.FindObjectOfType<UIPanelTiXian>();
        // Choosing a payment method whitens its icon and dims the other method's text to an alpha
        // of 160/255.
        Do("click PanelTiXian ClickWeChat");
        Assert.Equal(Color.white, tixian.imageWeChatIcon.color);
        Assert.Equal(160 / 255f, tixian.textAliPay.color.a, 3);
        Do("click PanelTiXian ClickAliPay");
        Assert.Equal(Color.white, tixian.imageAliPayIcon.color);
        Assert.Equal(160 / 255f, tixian.textWeChatPay.color.a, 3);

        // After the explanation is shown and the panel is left, reopening resets the selection to
        // money0.
        Do("click PanelTiXian ClickTiXianShuoMing");
        Assert.Contains("textTitle: 提现说明", Screen);
        Do("click PanelTiXian ClickBack");
        Do("click PanelMain ClickTiXian");
        Assert.Equal("selected", Sprite("PanelTiXian/money0"));
    }
}
