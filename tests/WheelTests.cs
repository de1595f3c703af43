/*
 * Exercises the reward wheel, whose six slots hold library ids in PlayerSys.GetRewards, with -1
 * marking a slot already paid. OpenWheel boots the scene and opens the wheel from the menu. It can
 * first force a new deal by zeroing the last refresh time. Many tests mark slots as gotten and
 * then reopen with fresh false, so the wheel keeps those slots and only the slot under test
 * remains. Rolls start from taps and are finished with Player.Wait or Player.RunFrame before gold,
 * energy, skins and texts are checked.
 */
using System.Linq;
using GameDef;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class WheelTests
{
    private const string Root = "Activity(Clone)/Canvas/Root/";
    private const string Eject = "Activity(Clone)/EjectCanvas/Ejected/EjectFace/";

    // The wheel opened from the menu, with a fresh set of six slots unless told otherwise.
    private static void OpenWheel(bool fresh = true)
    {
        Scene.Boot();
        // With the refresh time at 0 the wheel deals a new set of six; with fresh false, the slots
        // left by earlier steps stay.
        if (fresh) PlayerSys.Instance.SetLastRefreshTime(0);
        Scene.ToMenu();
        Player.Tap("Start(Clone)/Canvas/ViewOK_Button/Image");
    }

    private static RandomLibraryDefine Slot(int i)
    {
        // Maps slot index i to its library entry through the id stored in that slot.
        return GlobalConfig.GetProtoRandomLibraryById(PlayerSys.Instance.GetRewards()[i]);
    }

    [Fact]
    public void SixSlotsHoldOneSkinOneEnergyAndFourGold()
    {
        Scene.Boot();
        // Resets owned skins so a skin can still be dealt; the all-skins test shows that no skin
        // slot appears once every skin is owned.
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
        OpenWheel();
        Assert.DoesNotContain(Player.NewLog(), l => l.StartsWith("Exception"));
        Assert.True(Scene.Active("Global/Canvas/Title"));
        // Slot types in slot order; a fresh deal must hold exactly one skin, one energy and four
        // gold.
        RewardType[] types = Enumerable.Range(0, 6).Select(i => Slot(i).Type).ToArray();
        Assert.Equal(1, types.Count(t => t == RewardType.Skin));
        Assert.Equal(1, types.Count(t => t == RewardType.EnergyLib));
        Assert.Equal(4, types.Count(t => t == RewardType.Gold));
        // The first gold slot serves as a sample: its icon text must equal its amount.
        int gold = System.Array.IndexOf(types, RewardType.Gold);
        Assert.Equal(Slot(gold).SkinIdOrNum.ToString(), Scene.Text(Root + "Icon/" + gold + "/Text"));
        Assert.True(Scene.Active(Root + "Play/PLayButton"));
        // The first roll uses the Play button, and the Activity group stays hidden until then.
        Assert.False(Scene.Active(Root + "Activity"));
    }

    [Fact]
    public void PlayRollsLightsTheSlotsAndPaysTheOneItStopsOn()
    {
        OpenWheel();
        Scene.SetGold(0);
        Scene.SetEnergy(20);
        // Counts owned skins among ids 1 to 5 so a skin win can be detected later.
        int skinsBefore = Enumerable.Range(1, 5).Count(PlayerSys.Instance.IsUnLockMainHoodle);
        Player.Tap(Root + "Play/PLayButton");
        Player.Wait(12f);
        // The one slot now at -1 is where the wheel stopped; its icon hides and its TurDestroy
        // marker shows.
        int spent = PlayerSys.Instance.GetRewards().IndexOf(-1);
        Assert.Equal(5, PlayerSys.Instance.GetRewards().Count(r => r != -1));
        Assert.True(Scene.Active(Root + "TurDestroy/" + spent));
        Assert.False(Scene.Active(Root + "Icon/" + spent));
        Assert.Contains(Player.NewLog(), l => l == "Audio sound Luck");
        // The reward is random, so any of these counts as paid: gold above 0, energy above 20 or
        // one more owned skin.
        Assert.True(PlayerSys.Instance.GetAllGold() > 0 || PlayerSys.Instance.GetEnergy() > 20
            || Enumerable.Range(1, 5).Count(PlayerSys.Instance.IsUnLockMainHoodle) > skinsBefore);
        Assert.True(Scene.Active(Eject));
        Assert.False(Scene.Active(Root + "Play/PLayButton"));
        Assert.Equal("5/5", Scene.Text(Root + "Activity/Font/Num"));
        Player.Tap(Root + "Ejected/Mask");
        Assert.False(Scene.Active(Eject));
    }

    [Fact]
    public void LaterRollsComeByAnAd()
    {
        OpenWheel();
        // Paying slot 0 and reopening without a new deal shows the Activity button with 5/5 rolls.
        PlayerSys.Instance.SetRewardIsGotten(0);
        OpenWheel(false);
        Assert.Equal("5/5", Scene.Text(Root + "Activity/Font/Num"));
        Player.Tap(Root + "Activity/ActivityButton");
        Player.Wait(12f);
        // One more slot paid, so 4 remain and the counter drops to 4/5.
        Assert.Equal(4, PlayerSys.Instance.GetRewards().Count(r => r != -1));
        Assert.Equal("4/5", Scene.Text(Root + "Activity/Font/Num"));
        Player.Tap(Root + "Ejected/Mask");
    }

    [Fact]
    public void TheLastSlotIsPaidAtOnceAndThenARollShowsTheNextRefreshHour()
    {
        OpenWheel();
        // Marks slots 0 to 4 as paid, leaving only slot 5.
        for (int i = 0; i < 5; i++) PlayerSys.Instance.SetRewardIsGotten(i);
        OpenWheel(false);
        Scene.SetGold(0);
        Scene.SetEnergy(20);
        RandomLibraryDefine last = Slot(5);
        Global.Instance.ShowEvaluatePanel(Global.EvaluateType.Invalid);
        Player.Tap(Root + "Activity/ActivityButton");
        // With one slot left, a single frame is enough for every slot to read -1 and the reward to
        // be paid.
        Player.RunFrame();
        Assert.All(PlayerSys.Instance.GetRewards(), r => Assert.Equal(-1, r));
        if (last.Type == RewardType.Gold) Assert.Equal(last.SkinIdOrNum, PlayerSys.Instance.GetAllGold());
        if (last.Type == RewardType.EnergyLib) Assert.Equal(20 + last.SkinIdOrNum, PlayerSys.Instance.GetEnergy());
        Player.Tap("Activity(Clone)/Canvas/Root/Ejected/Mask");
        OnRoll();
        // The hour is taken one second past the remaining wait: at 13:20:00 with 40 minutes left
        // that gives 14:00:01, hour 14, so "14:00"; the hour is not zero-padded.
        int next = (System.DateTime.Now + PlayerSys.Instance.GetLeftActivityRefreshTime()).AddSeconds(1).Hour;
        Assert.Equal(next + ":00", Scene.Text("Global/Canvas/Prompt/Time"));
    }

    [Fact]
    public void AWheelOpenedAfterARerollShowsTheSlotsItHolds()
    {
        OpenWheel();
        PlayerSys.Instance.SetRewardIsGotten(0);
        Player.Tap(Root + "Back");
        // Zeroing the refresh time while the wheel is closed makes the reopened wheel deal a new
        // set, so the Play button and all six icons return.
        PlayerSys.Instance.SetLastRefreshTime(0);
        Player.Tap("Start(Clone)/Canvas/ViewOK_Button/Image");
        Assert.True(Scene.Active(Root + "Play/PLayButton"));
        for (int i = 0; i < 6; i++)
        {
            Assert.True(Scene.Active(Root + "Icon/" + i));
            // Skin slots are skipped because only gold and energy icons are checked for a number.
            if (Slot(i).Type != RewardType.Skin) Assert.Equal(Slot(i).SkinIdOrNum.ToString(), Scene.Text(Root + "Icon/" + i + "/Text"));
        }
    }

    private static void OnRoll()
    {
        // Requests a roll by ad after every slot is paid, then allows half a second for the prompt
        // to appear.
        UnityAdsManager.Instance.ShowActivityAd();
        Player.Wait(0.5f);
    }

    [Fact]
    public void GoldOnTheCardIsDoubledOnceByAnAd()
    {
        OpenWheel();
        for (int i = 0; i < 6; i++)
            if (Slot(i).Type != RewardType.Gold || i == 5) PlayerSys.Instance.SetRewardIsGotten(i);
        int gold = PlayerSys.Instance.GetRewards().FindLastIndex(r => r != -1);
        for (int i = 0; i < gold; i++) PlayerSys.Instance.SetRewardIsGotten(i);
        OpenWheel(false);
        int amount = Slot(gold).SkinIdOrNum;
        // Starting from 0, the gold total and the card number both equal the slot amount, then
        // twice it after the video.
        Scene.SetGold(0);
        Player.Tap(Root + "Activity/ActivityButton");
        Player.RunFrame();
        Assert.Equal(amount, PlayerSys.Instance.GetAllGold());
        Assert.Equal(amount.ToString(), Scene.Text(Eject + "Card/Number"));
        Player.Tap(Eject + "PlayVideo/PlayButton");
        Player.Wait(1f);
        Assert.Equal(2 * amount, PlayerSys.Instance.GetAllGold());
        Assert.Equal((2 * amount).ToString(), Scene.Text(Eject + "Card/Number"));
        // The video button hides after use, so the amount can be doubled only once.
        Assert.False(Scene.Active(Eject + "PlayVideo"));
        Player.Tap(Eject + "Close");
        Assert.False(Scene.Active(Eject));
    }

    [Fact]
    public void EnergyOnTheCardIsDoubledOnceByAnAd()
    {
        OpenWheel();
        int energy = Enumerable.Range(0, 6).First(i => Slot(i).Type == RewardType.EnergyLib);
        for (int i = 0; i < 6; i++)
            if (i != energy) PlayerSys.Instance.SetRewardIsGotten(i);
        OpenWheel(false);
        int amount = Slot(energy).SkinIdOrNum;
        // Energy starts at 20, so the win reads 20 + amount and the doubled win 20 + 2 × amount.
        Scene.SetEnergy(20);
        Player.Tap(Root + "Activity/ActivityButton");
        Player.RunFrame();
        Assert.Equal(20 + amount, PlayerSys.Instance.GetEnergy());
        Player.Tap(Eject + "PlayVideo/PlayButton");
        Player.Wait(1f);
        Assert.Equal(20 + 2 * amount, PlayerSys.Instance.GetEnergy());
        Player.Tap(Eject + "Close");
        Assert.False(Scene.Active(Eject));
    }

    [Fact]
    public void AnOwnedSkinShows104()
    {
        OpenWheel();
        int skin = Enumerable.Range(0, 6).First(i => Slot(i).Type == RewardType.Skin);
        int id = Slot(skin).SkinIdOrNum;
        for (int i = 0; i < 6; i++)
            if (i != skin) PlayerSys.Instance.SetRewardIsGotten(i);
        // Owning the dealt skin before its slot is paid makes the wheel show the already-owned
        // dialog.
        PlayerSys.Instance.UnLockMainHoodle(id);
        OpenWheel(false);
        Player.Tap(Root + "Activity/ActivityButton");
        Player.RunFrame();
        Assert.Contains("Global/Canvas/Dialog/Text: You already own this marble.", Player.Screen());
        Player.Tap(Eject + "Close");
    }

    [Fact]
    public void AllSkinsOwnedStillRerollsTheWheel()
    {
        Scene.Boot();
        // Owns skins 1 to 5 before the deal; the wheel still gives 5 rolls, but no remaining slot
        // holds a skin.
        for (int id = 1; id <= 5; id++) PlayerSys.Instance.UnLockMainHoodle(id);
        OpenWheel();
        Assert.Equal(5, PlayerSys.Instance.GetActivityLeftTimes());
        Assert.DoesNotContain(PlayerSys.Instance.GetRewards().Where(r => r != -1), r => GlobalConfig.GetProtoRandomLibraryById(r).Type == RewardType.Skin);
        // Restores the owned-skin set so later tests can be dealt a skin again.
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
    }

    [Fact]
    public void BackReturnsToTheMenu()
    {
        OpenWheel();
        Player.Tap(Root + "Back");
        Assert.Equal("Start", UIPanelManager.GetNowPanelName());
    }
}
