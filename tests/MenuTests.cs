/*
 * Drives the start menu with taps and checks the settings drawer animation, the music switch and
 * its saved flag, the credits panel, and the marks for unseen skins and for wheel rewards still to
 * collect.
 */
using System.Linq;
using UnityStandIn;
using Xunit;

public class MenuTests
{
    private const string Menu = "Start(Clone)/Canvas/";

    [Fact]
    public void SettingsDrawerOpensAndCloses()
    {
        Scene.ToMenu();
        Player.Tap(Menu + "Setting/Set_Button/Button");
        Player.Tap(Menu + "Setting/Set_Button/Button");
        // Two taps on the settings button log the open animation and then the close one, each read
        // as the last word of a Play line for the Setting node.
        Assert.Equal(new[] { "Setting2_ani", "Setting2Close_ani" },
            Player.NewLog().Where(l => l.Contains("Canvas/Setting Play")).Select(l => l.Split(' ').Last()));
    }

    [Fact]
    public void MusicButtonFlipsSavesAndStopsOrStartsTheMusic()
    {
        Scene.ToMenu();
        // Waits for the menu music to start, then clears the log so that only the two toggles
        // below are counted.
        Player.Wait(2f);
        Player.NewLog();
        bool before = PlayerSys.Instance.IsMusicOn();
        Player.Tap(Menu + "Setting/Music_Button/Button");
        Player.Wait(2f);
        Assert.Equal(!before, PlayerSys.Instance.IsMusicOn());
        Assert.Equal(!before, ArchiveManager.Instance.GetArchiveData(0).MusicOn);
        Player.Tap(Menu + "Setting/Music_Button/Button");
        Player.Wait(2f);
        Assert.Equal(before, PlayerSys.Instance.IsMusicOn());
        string[] audio = Player.NewLog().Where(l => l.StartsWith("Audio play Login") || l.StartsWith("Audio stop Login")).ToArray();
        // Whether stop or play comes first depends on the music state read before the first tap.
        Assert.Equal(before ? new[] { "Audio stop Login", "Audio play Login" } : new[] { "Audio play Login", "Audio stop Login" }, audio);
    }

    [Fact]
    public void CreditsShowAndHide()
    {
        Scene.ToMenu();
        Assert.False(Scene.Active(Menu + "Credits"));
        Player.Tap(Menu + "Setting/Credits_Button/Button");
        Assert.True(Scene.Active(Menu + "Credits"));
        Player.Tap(Menu + "Credits/Mask");
        Assert.False(Scene.Active(Menu + "Credits"));
    }

    [Fact]
    public void NewMarkFollowsUnseenSkins()
    {
        Scene.Boot();
        // Clears the unseen-skin list so the New mark starts hidden. Adding skin 3 makes it show,
        // and the skin is removed again at the end.
        ArchiveManager.Instance.GetArchiveData(0).NewMainHoodles.Clear();
        Scene.ToMenu();
        Assert.False(Scene.Active(Menu + "New"));
        PlayerSys.Instance.AddNewMainHoodle(3);
        Scene.ToMenu();
        Assert.True(Scene.Active(Menu + "New"));
        PlayerSys.Instance.DeleteNewMainHoodle(3);
    }

    [Fact]
    public void BonusMarkShowsWhileWheelSlotsRemain()
    {
        Scene.Boot();
        // After the refresh time is reset, the mark shows while any of the six wheel slots is
        // uncollected. Once all six are taken it hides, and the menu schedules RefreshView.
        PlayerSys.Instance.SetLastRefreshTime(0);
        Scene.ToMenu();
        Assert.True(Scene.Active(Menu + "ViewOK_Button/Font"));
        for (int i = 0; i < 6; i++) PlayerSys.Instance.SetRewardIsGotten(i);
        Scene.ToMenu();
        Assert.False(Scene.Active(Menu + "ViewOK_Button/Font"));
        Assert.True(Player.IsInvoking(Player.Find("Start(Clone)").GetComponent<Start>(), "RefreshView"));
        PlayerSys.Instance.SetLastRefreshTime(0);
    }
}
