/*
 * Drives the game through Scene and Player and checks what boot, the level menu and the save file
 * leave behind. A fresh save shows 0 gold and 20 energy. The level page opens from the start
 * screen, and Back returns to it. Values written through Scene are read back after a reload. A
 * save whose key belongs to another device is dropped, and default values take its place.
 */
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
        Scene.ToMenu();
        Player.Tap("Start(Clone)/Canvas/Level_Button/Button");
        Assert.NotNull(Player.Find("Ready(Clone)/Canvas/List/Viewport/Content/Page(Clone)/Levels/0/DefLevel/Yew"));
        Assert.Null(Player.Find("Start(Clone)"));
        Player.Tap("Ready(Clone)/Canvas/Back");
        Assert.Null(Player.Find("Ready(Clone)"));
        Assert.NotNull(Player.Find("Start(Clone)/Canvas/Level_Button/Button"));
    }

    private static string SavePath
    {
        get { return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, UnityEngine.Application.productName + ".sav"); }
    }

    [Fact]
    public void TheSaveIsReadBackFromItsFile()
    {
        Scene.ToMenu();
        Scene.SetGold(321);
        Scene.SetEnergy(7);
        // The order matters: ReloadArchive rereads the file first, then LoadArchive copies that
        // archive into PlayerSys, so the asserts see what was on disk and not what is still in
        // memory.
        ArchiveManager.Instance.ReloadArchive();
        PlayerSys.Instance.LoadArchive();
        Assert.Equal(321, PlayerSys.Instance.GetAllGold());
        Assert.Equal(7, PlayerSys.Instance.GetEnergy());
    }

    [Fact]
    public void ASaveFromAnotherDeviceIsClearedAndAFreshOneMade()
    {
        Scene.ToMenu();
        // This key cannot match the device identifier, which is a lowercase hex hash, so the
        // written file passes for a save made on another device.
        ArchiveDef.Archive other = new ArchiveDef.Archive { UniqueKey = "another device" };
        other.DataList.Add(new ArchiveDef.ArchiveData { Gold = 999, Energy = 3, NowMainHoodle = 2 });
        using (System.IO.FileStream file = System.IO.File.Create(SavePath))
        {
            ProtoBuf.Serializer.Serialize(file, other);
        }
        ArchiveManager.Instance.ReloadArchive();
        // A count of 0 shows that the foreign archive's entry with 999 gold was thrown away on
        // reload rather than kept.
        Assert.Equal(0, ArchiveManager.Instance.GetArchiveDataCount());
        PlayerSys.Instance.LoadArchive();
        Assert.Equal(0, PlayerSys.Instance.GetAllGold());
        Assert.Equal(20, PlayerSys.Instance.GetEnergy());
        Assert.Equal(1, PlayerSys.Instance.GetNowMainHoodleId());
        Assert.True(PlayerSys.Instance.IsUnLockMainHoodle(1));
        Assert.True(PlayerSys.Instance.IsMusicOn());
    }
}
