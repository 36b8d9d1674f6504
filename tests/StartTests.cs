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
        Assert.Contains("完成 20 关", Screen);
        Assert.True(Shown("PanelMain/House/1"));
        Assert.False(Shown("PanelMain/House/2"));
    }
}
