using UnityStandIn;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootReachesTheMainMenuWithAFreshSave()
    {
        Scene.Boot();
        Assert.Contains("Global/Canvas/Title/Money/Number: 0", Scene.BootScreen);
        Assert.Contains("Global/Canvas/Title/Energy/Number: 20", Scene.BootScreen);
        Assert.Contains("[tap] Start(Clone)/Canvas/Level_Button/Button", Scene.BootScreen);
        Assert.Contains("Audio play Login", Scene.BootScreen);
        Assert.DoesNotContain("Exception", Scene.BootScreen);
        Assert.Null(Player.Find("Global/Canvas/Logo"));
    }

    [Fact]
    public void LevelPagesOpenFromTheMenuAndBackReturns()
    {
        Scene.Boot();
        Player.Tap("Start(Clone)/Canvas/Level_Button/Button");
        Assert.NotNull(Player.Find("Ready(Clone)/Canvas/List/Viewport/Content/Page(Clone)/Levels/0/DefLevel/Yew"));
        Assert.Null(Player.Find("Start(Clone)"));
        Player.Tap("Ready(Clone)/Canvas/Back");
        Assert.Null(Player.Find("Ready(Clone)"));
        Assert.NotNull(Player.Find("Start(Clone)/Canvas/Level_Button/Button"));
    }
}
