/*
 * Checks the energy timer, which is worked out from CostEnergyTick in archive slot 0.
 * SpentMinutesAgo backdates that tick, so the next energy read catches up on the points earned
 * since. For example, 15 energy spent 7 minutes ago gains 3 points at one per two minutes, and
 * about a minute remains to the next point. The tests also check that refill stops at 20, that
 * GetRecoverEnergy then reports TimeSpan.MaxValue, and that gains stop at 99.
 */
using System;
using UnityStandIn;
using Xunit;

public class EnergyTests
{
    private static void SpentMinutesAgo(double minutes)
    {
        // Stores the spend time as DateTime ticks, shifted back by the given minutes.
        ArchiveManager.Instance.GetArchiveData(0).CostEnergyTick = DateTime.Now.AddMinutes(-minutes).Ticks;
    }

    [Fact]
    public void OnePointComesBackEveryTwoMinutesAndTheTitleFollows()
    {
        Scene.ToMenu();
        Scene.SetEnergy(15);
        SpentMinutesAgo(7);
        TimeSpan left = PlayerSys.Instance.GetRecoverEnergy();
        Assert.Equal(18, PlayerSys.Instance.GetEnergy());
        Assert.InRange(left.TotalSeconds, 55, 61);
        Assert.Equal("18", Scene.Text("Global/Canvas/Title/Energy/Number"));
    }

    [Fact]
    public void AScreenOpenedAfterTimeAwayShowsTheRefilledEnergyInItsTitle()
    {
        Scene.ToMenu();
        Scene.SetEnergy(10);
        SpentMinutesAgo(7);
        Player.Tap("Start(Clone)/Canvas/Level_Button/Button");
        // One frame lets the opened screen's title refresh.
        Player.RunFrame();
        Assert.Equal(13, PlayerSys.Instance.GetEnergy());
        Assert.Equal("13", Scene.Text("Global/Canvas/Title/Energy/Number"));
        Player.Tap("Ready(Clone)/Canvas/Back");
    }

    [Fact]
    public void RefillStopsAtTwentyAndGainsStopAtNinetyNine()
    {
        Scene.ToMenu();
        Scene.SetEnergy(15);
        SpentMinutesAgo(60);
        // At 20 energy nothing is recovering, so the remaining time is TimeSpan.MaxValue.
        Assert.Equal(TimeSpan.MaxValue, PlayerSys.Instance.GetRecoverEnergy());
        Assert.Equal(20, PlayerSys.Instance.GetEnergy());
        Scene.SetEnergy(90);
        PlayerSys.Instance.ChangeEnergy(15);
        // 90 plus 15 is held at 99.
        Assert.Equal(99, PlayerSys.Instance.GetEnergy());
        Assert.Equal(TimeSpan.MaxValue, PlayerSys.Instance.GetRecoverEnergy());
    }

    [Fact]
    public void SpendingBelowTwentyRestartsTheClock()
    {
        Scene.ToMenu();
        Scene.SetEnergy(18);
        SpentMinutesAgo(1.5);
        PlayerSys.Instance.ChangeEnergy(-3);
        // With 18 energy spent 1.5 minutes ago, spending 3 leaves 15, and the next point is a full
        // two minutes away rather than the 30 seconds left on the old clock.
        Assert.InRange(PlayerSys.Instance.GetRecoverEnergy().TotalSeconds, 115, 121);
        Assert.Equal(15, PlayerSys.Instance.GetEnergy());
    }
}
