// Boots the scene once per test run, the way the example does, with the save in a fresh
// temporary folder. The engine and the game's systems are static, so tests run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    private static bool _Booted;

    // The screen and log right after boot, before any test has played.
    public static string BootScreen { get; private set; }

    // Before any test code runs, so that no test ever reads or writes the player's own save.
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void UseATemporarySaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "hoodle-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
    }

    public static void Boot()
    {
        if (_Booted) return;
        _Booted = true;
        Player.LoadScene("Global", typeof(Global), typeof(TDGAManager), typeof(UnityAdsManager));
        Player.Wait(3f);
        BootScreen = Player.Screen();
    }

    // Back to the main menu through the game's own panel manager.
    public static void ToMenu()
    {
        Boot();
        UIPanelManager.Show<Start>();
        Player.RunFrame();
        Player.NewLog();
    }

    // The marble touches the desk, which is on layer 8, as physics would tell it.
    public static void Land(GameObject marble)
    {
        GameObject desk = new GameObject("Desk") { layer = 8 };
        Player.Send(marble, "OnCollisionEnter", new Collision { collider = desk.AddComponent<Collider>() });
        UnityEngine.Object.Destroy(desk);
    }

    public static void SetGold(int gold)
    {
        PlayerSys.Instance.ChangeGold(gold - PlayerSys.Instance.GetAllGold());
    }

    public static void SetEnergy(int energy)
    {
        ArchiveDef.ArchiveData save = ArchiveManager.Instance.GetArchiveData(0);
        save.Energy = energy;
        save.CostEnergyTick = DateTime.Now.Ticks;
        save.UnlimitedTick = 0;
        ArchiveManager.Instance.SaveArchive();
    }

    // Neither rated nor refused yet, and no prompt showing.
    public static void ResetRating()
    {
        ArchiveDef.ArchiveData save = ArchiveManager.Instance.GetArchiveData(0);
        save.AlreadyGiveScore = false;
        save.AlreadyRejectGetSkinGiveScore = false;
        save.AlreadyRejectFinishBossLevelGiveScore = false;
        save.AlreadyRejectEndlessMaxScoreGiveScore = false;
        if (Active("Global/Canvas/Evaluate")) Player.Tap("Global/Canvas/Evaluate/Evaluate/LaterButton");
    }

    public static bool Active(string path)
    {
        return Player.Find(path) != null;
    }

    public static string Text(string path)
    {
        return Player.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static bool LogHas(string part)
    {
        return Player.Log.Any(l => l.Contains(part));
    }
}
