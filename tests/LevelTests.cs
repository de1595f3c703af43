/*
 * Plays whole levels through the menus with taps and checks the economy around them. This covers
 * energy charged to start or restart a level not yet passed, rewards and max level on a win, the
 * lose panel's paid step and one-time revive, level button states, Next, the Go stop, the rating
 * prompt after a boss level, and the level-one guide. Each test first sets progress with
 * Levels.OpenPages and resets gold or energy, because the save and scene are shared by tests that
 * run one at a time.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// The prompt on the Ready panel that asks the player to pay a level's energy.
    /// </summary>
    private const string Prompt = Levels.Ready + "StartEnergy/";

    [Fact]
    public void AFirstClearPaysFirstRewardRaisesTheMaxLevelAndShowsTheWinPanel()
    {
        // With max level 1, level 2 is new. Starting it takes 2 energy (10 to 8). Clearing it pays
        // the first reward of 70 gold, raises max level to 2, and leaves energy at 9.
        Levels.OpenPages(1);
        Scene.SetGold(0);
        Scene.SetEnergy(10);
        Levels.Start(2);
        Assert.Equal(8, PlayerSys.Instance.GetEnergy());
        // Level 2 allows three shots.
        Assert.Equal("3", Scene.Text(Levels.GameUI + "Steps/Num"));
        Levels.Shoot(0, 1);
        Assert.Equal("70", Scene.Text(Levels.End + "Win/Win_Mon/Number"));
        Assert.Equal(70, PlayerSys.Instance.GetAllGold());
        Assert.Equal(2, PlayerSys.Instance.GetMaxLevel());
        Assert.Equal(9, PlayerSys.Instance.GetEnergy());
    }

    [Fact]
    public void AReplayPaysNormalRewardAndStartsWithoutAPrompt()
    {
        // With max level 5, level 2 is a replay. No prompt appears, energy stays at 10, the normal
        // reward is 14 gold, and max level stays 5.
        Levels.OpenPages(5);
        Scene.SetGold(0);
        Scene.SetEnergy(10);
        Player.Tap(Levels.LevelButton(2));
        Assert.False(Scene.Active(Prompt));
        Levels.Start(2);
        Assert.Equal(10, PlayerSys.Instance.GetEnergy());
        Levels.Shoot(0, 1);
        Assert.Equal(14, PlayerSys.Instance.GetAllGold());
        Assert.Equal(5, PlayerSys.Instance.GetMaxLevel());
        Assert.Equal(10, PlayerSys.Instance.GetEnergy());
    }

    [Fact]
    public void ANewLevelAsksForItsEnergyAndTheMaskGivesUp()
    {
        Levels.OpenPages(1);
        Scene.SetEnergy(10);
        Player.Tap(Levels.LevelButton(2));
        Assert.Equal("-2", Scene.Text(Prompt + "EnergyStart/ReduceNum"));
        // Tapping the mask behind the prompt closes it without paying, and the Ready panel stays
        // current.
        Player.Tap(Prompt + "Mask");
        Assert.False(Scene.Active(Prompt));
        Assert.Equal(10, PlayerSys.Instance.GetEnergy());
        Assert.Equal("Ready", UIPanelManager.GetNowPanelName());
    }

    [Fact]
    public void TooLittleEnergyOpensTheEnergyPanel()
    {
        Levels.OpenPages(1);
        Scene.SetEnergy(1);
        // Closes the energy panel first, so the check below sees a panel opened by the tap and not
        // one left from earlier.
        Global.Instance.Energy.Close();
        Player.Tap(Levels.LevelButton(2));
        // With 1 energy against a cost of 2, Play leaves energy untouched and opens the energy
        // panel instead.
        Player.Tap(Prompt + "EnergyStart/PlayButton");
        Assert.Equal(1, PlayerSys.Instance.GetEnergy());
        Assert.True(Scene.Active("Global/Canvas/Energy"));
        Assert.Equal("Ready", UIPanelManager.GetNowPanelName());
        Global.Instance.Energy.Close();
    }

    [Fact]
    public void UnlimitedEnergyStartsANewLevelAtOnceForFree()
    {
        Levels.OpenPages(1);
        Scene.SetEnergy(5);
        // An unlimited-energy time one hour ahead skips the prompt and charges nothing. It is
        // moved into the past at the end so later tests pay again.
        PlayerSys.Instance.SetUnlimitedDateTime(System.DateTime.Now.AddHours(1));
        Levels.Start(2);
        Assert.Equal("Game", UIPanelManager.GetNowPanelName());
        Assert.Equal(5, PlayerSys.Instance.GetEnergy());
        PlayerSys.Instance.SetUnlimitedDateTime(System.DateTime.Now.AddHours(-1));
    }

    [Fact]
    public void PagesFollowProgressAndShowEachLevelsState()
    {
        Scene.Boot();
        // With both flags cleared and max level 12, the first visit plays Success on button 11 and
        // Opening on the first button of the second page. The second visit plays Passed and Doing
        // on those buttons instead.
        PlayerSys.Instance.SetAlreadyForwardLevel(false);
        PlayerSys.Instance.SetAlreadyUnlockLevel(false);
        Player.NewLog();
        Levels.OpenPages(12);
        // Level 13 is button 0 of the second page, which LevelButton names Page(Clone)[1].
        Assert.NotNull(Player.Find(Levels.LevelButton(13)));
        string[] log = Player.NewLog().ToArray();
        Assert.Contains(log, l => l.EndsWith("Page(Clone)/Levels/10 Play Passed"));
        Assert.Contains(log, l => l.EndsWith("Page(Clone)/Levels/11 Play Success"));
        Assert.Contains(log, l => l.EndsWith("Page(Clone)[1]/Levels/0 Play Opening"));
        Levels.OpenPages(12);
        log = Player.NewLog().ToArray();
        Assert.Contains(log, l => l.EndsWith("Page(Clone)/Levels/11 Play Passed"));
        Assert.Contains(log, l => l.EndsWith("Page(Clone)[1]/Levels/0 Play Doing"));
    }

    [Fact]
    public void LosingOffersAStepForGoldOneReliveByAdAndHome()
    {
        Levels.OpenPages(5);
        Scene.SetGold(10);
        // On level 3 with no tiles touched, three shots use up every step and the lose panel
        // shows.
        Levels.Start(3);
        Levels.Shoot();
        Levels.Shoot();
        Levels.Shoot();
        Assert.True(Scene.Active(Levels.End + "Lose"));
        // An extra step costs 45 gold. With 10 gold the tap shows the not-enough-gold dialog. With
        // 50 it pays, leaving 5, and sets the steps to 1.
        Assert.Equal("45", Scene.Text(Levels.End + "Lose/AddButton/Num"));
        Player.Tap(Levels.End + "Lose/AddButton");
        Assert.Contains("Global/Canvas/Dialog/Text: Not enough gold.", Player.Screen());
        Scene.SetGold(50);
        Player.Tap(Levels.End + "Lose/AddButton");
        Assert.Equal(5, PlayerSys.Instance.GetAllGold());
        Assert.Equal("1", Scene.Text(Levels.GameUI + "Steps/Num"));
        Levels.Shoot();
        // The revive also restores one step, but only once. A second try shows the already-revived
        // dialog.
        Player.Tap(Levels.End + "Lose/ViewButton");
        Assert.Equal("1", Scene.Text(Levels.GameUI + "Steps/Num"));
        Levels.Shoot();
        Player.Tap(Levels.End + "Lose/ViewButton");
        Assert.Contains("Global/Canvas/Dialog/Text: You have already been revived.", Player.Screen());
        Player.Tap(Levels.End + "Lose/HomeButton");
        Assert.Equal("Start", UIPanelManager.GetNowPanelName());
    }

    [Fact]
    public void RestartingANewLevelAsksForEnergyUnlessToldNotTo()
    {
        Levels.OpenPages(1);
        Scene.SetEnergy(10);
        // With ShowRestart on, the restart prompt appears. After Remind is tapped below, later
        // restarts go ahead without asking, so the flag is set on again at the end for other
        // tests.
        Global.Instance.ShowRestart = true;
        Levels.Start(2);
        Player.Tap(Levels.GameUI + "Menu/AgainButton");
        const string again = "Game(Clone)/UI/EnergyAgain/EnergyAgain/";
        // The restart prompt shows a cost of 1, and No closes it without paying.
        Assert.Equal("-1", Scene.Text(again + "Reduce2Num"));
        Player.Tap(again + "No");
        Assert.False(Scene.Active(again));
        Player.Tap(Levels.GameUI + "Menu/AgainButton");
        Player.Tap(again + "Remind");
        Player.Tap(again + "Yes");
        Player.Wait(1f);
        // 10 minus 2 to start and 1 for the first restart leaves 7. The restart after Remind
        // charges 1 without asking, leaving 6.
        Assert.Equal(7, PlayerSys.Instance.GetEnergy());
        // Lands the marble in the restarted level, as Levels.Start does after a start.
        Levels.Land();
        Player.Tap(Levels.GameUI + "Menu/AgainButton");
        Player.Wait(1f);
        Assert.False(Scene.Active(again));
        Assert.Equal(6, PlayerSys.Instance.GetEnergy());
        Global.Instance.ShowRestart = true;
    }

    [Fact]
    public void RestartingAPassedLevelIsFree()
    {
        // Level 2 is already passed at max level 5, so restarting takes no energy and stays in the
        // game.
        Levels.OpenPages(5);
        Scene.SetEnergy(10);
        Levels.Start(2);
        Player.Tap(Levels.GameUI + "Menu/AgainButton");
        Player.Wait(1f);
        Assert.Equal(10, PlayerSys.Instance.GetEnergy());
        Assert.Equal("Game", UIPanelManager.GetNowPanelName());
    }

    [Fact]
    public void GoStopsEveryMarbleOnceAShotRunsLong()
    {
        Levels.OpenPages(5);
        Levels.Start(2);
        // Holding Go for 1.5 seconds makes a long shot. The marble is still moving after 3.2
        // seconds, and a tap on Go then puts it to sleep.
        Player.Press(Levels.GameUI + "GoButton/GoButton");
        Player.Wait(1.5f);
        Player.Release(Levels.GameUI + "GoButton/GoButton");
        Rigidbody body = Levels.Marble.GameObject.GetComponent<Rigidbody>();
        Player.Wait(3.2f);
        Assert.False(body.IsSleeping());
        Player.Tap(Levels.GameUI + "GoButton/GoButton");
        Assert.True(body.IsSleeping());
    }

    [Fact]
    public void NextStartsTheFollowingLevelFromTheLevelPages()
    {
        Levels.OpenPages(5);
        Levels.Start(2);
        Levels.Shoot(0, 1);
        // From the win panel of a replayed level, Next goes straight into level 3.
        Player.Tap(Levels.End + "Win/NextButton");
        Player.Wait(1f);
        Assert.Equal("Game", UIPanelManager.GetNowPanelName());
        Assert.Equal(3, Global.Instance.NowChoiceLevel);
    }

    [Fact]
    public void NextAfterAFirstClearAsksForTheNewLevelsEnergy()
    {
        Levels.OpenPages(1);
        Scene.SetEnergy(10);
        Levels.Start(2);
        Levels.Shoot(0, 1);
        Player.Tap(Levels.End + "Win/NextButton");
        Player.Wait(1f);
        // After a first clear, Next returns to the Ready panel and, after a delay, shows level 3's
        // prompt for 2 energy. The mask tap at the end closes it without paying.
        Assert.False(Scene.Active(Prompt));
        Player.Wait(2f);
        Assert.Equal("Ready", UIPanelManager.GetNowPanelName());
        Assert.Equal("-2", Scene.Text(Prompt + "EnergyStart/ReduceNum"));
        Assert.Equal(3, Global.Instance.NowChoiceLevel);
        Player.Tap(Prompt + "Mask");
    }

    [Fact]
    public void ABossLevelWonAsksForARating()
    {
        Levels.OpenPages(12);
        // Winning level 11 must not ask for a rating, while winning level 12 must. The prompt is
        // dismissed with Later so it does not stay open.
        Scene.ResetRating();
        Levels.Start(11);
        Levels.Shoot(0, 1);
        Assert.False(Scene.Active("Global/Canvas/Evaluate"));
        Player.Tap(Levels.End + "Win/HomeButton");
        Player.Tap("Start(Clone)/Canvas/Level_Button/Button");
        Levels.Start(12);
        Levels.Shoot(0, 1);
        Assert.True(Scene.Active("Global/Canvas/Evaluate"));
        Player.Tap("Global/Canvas/Evaluate/Evaluate/LaterButton");
    }

    [Fact]
    public void TheGuideOnLevelOneWaitsForTheAimThenTheShot()
    {
        // Level 1 runs the guide. Supply is called directly because this level is entered by taps
        // rather than through Levels.Start.
        Levels.OpenPages(0);
        Scene.SetEnergy(10);
        Levels.Supply(2);
        Player.Tap(Levels.LevelButton(1));
        Player.Tap(Prompt + "EnergyStart/PlayButton");
        Player.Wait(1f);
        Levels.Land();
        Assert.Equal(1, GuideSys.Instance.Step);
        // During guide step 1, the Home button does nothing and the Game panel stays current.
        Player.Tap(Levels.GameUI + "Menu/HomeButton");
        Assert.Equal("Game", UIPanelManager.GetNowPanelName());
        // Pressing and releasing Go during the guide spends no shot, so steps stay at 3. The drag
        // between the given screen points moves the guide to step 2, and the winning shot ends it.
        Player.Press(Levels.GameUI + "GoButton/GoButton");
        Player.Release(Levels.GameUI + "GoButton/GoButton");
        Assert.Equal("3", Scene.Text(Levels.GameUI + "Steps/Num"));
        Player.Drag(360f, 968f, 449.4f, 946.9f);
        Player.RunFrame();
        Assert.Equal(2, GuideSys.Instance.Step);
        Levels.Shoot(0, 1);
        Assert.Equal(GuideSys.GuideType.None, GuideSys.Instance.GuideTypeInst);
        Assert.True(Scene.Active(Levels.End + "Win"));
    }
}
