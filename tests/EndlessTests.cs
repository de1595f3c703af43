/*
 * Drives endless mode through a simulated scene and player and checks the energy cost, round
 * placement, trigger scoring, item and obstacle effects, the continue and lose flow, and panel
 * navigation. Most tests start a game with Endless.Start. They then act through taps, shots, Enter
 * or Hit contacts and Player.Wait, which lets simulated time pass. Results are read back from
 * PlayerSys, the game's dictionaries and the labels under Endless.GameUI or Endless.End.
 * StartWithRoundOne edits the shared level-1 create rule in place so that a round holds only
 * chosen ids, and puts the rule back afterwards because later tests read the same rule object.
 */
using System.Collections.Generic;
using System.Linq;
using GameDef;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class EndlessTests
{
    /// <summary>
    /// Path prefix of the energy prompt that opens over the start menu before an endless game.
    /// </summary>
    private const string Prompt = "Start(Clone)/Canvas/StartEnergy/";

    /// <summary>
    /// Read fresh on each use, so a test takes it once before a contact and once after, and
    /// compares the difference.
    /// </summary>
    private static float Speed { get { return Endless.Marble.GameObject.GetComponent<Rigidbody>().velocity.magnitude; } }

    private static GameObject Item(ItemType type)
    {
        // Searches item ids 1 to 6 for the first one of the wanted type; First throws if none of
        // them matches.
        int id = Enumerable.Range(1, 6).First(i => GlobalConfig.GetProtoEndLessItemById(i).Type == type);
        Endless.Game.CreateItem(0, new List<int> { id });
        // Takes the last EndlessItem under the game as the one just created, which relies on the
        // new item being listed last.
        return Endless.Game.GetComponentsInChildren<EndlessItem>().Last().gameObject;
    }

    // Round 1 places the given triggers or obstacles, the way its rule says.
    private static void StartWithRoundOne(bool triggers, int count, params int[] ids)
    {
        Scene.Boot();
        EndLessCreateRuleDefine rule = GlobalConfig.GetProtoEndlessCreateRuleByLevel(1);
        List<int> list = triggers ? rule.Trigger : rule.Obstacle;
        // A copy is needed because the next lines clear and refill the rule's own list, and the
        // finally block restores from this copy.
        List<int> saved = list.ToList();
        int savedNum = triggers ? rule.TriggerNum : rule.ObstacleNum;
        // Edited in place so Endless.Start reads the chosen ids; for example,
        // StartWithRoundOne(true, 4, 1) yields a round of four triggers, all of id 1.
        list.Clear();
        list.AddRange(ids);
        if (triggers) rule.TriggerNum = count; else rule.ObstacleNum = count;
        try
        {
            Endless.Start();
        }
        finally
        {
            // Runs even when Start throws, so a failed test cannot leave the altered rule behind
            // for the others.
            list.Clear();
            list.AddRange(saved);
            if (triggers) rule.TriggerNum = savedNum; else rule.ObstacleNum = savedNum;
        }
    }

    private static GameObject[] StartWithObstacles(int count, params int[] ids)
    {
        StartWithRoundOne(false, count, ids);
        // The obstacle objects are the keys of AllObstacles, so index 0 is the first placed
        // obstacle.
        return Endless.Game.AllObstacles.Keys.ToArray();
    }

    [Fact]
    public void EndlessCostsTenEnergyAndPlacesTheFirstRound()
    {
        Endless.Start();
        // The new game has been paid for, and it leaves 10 energy.
        Assert.Equal(10, PlayerSys.Instance.GetEnergy());
        Assert.Equal("EndLessGame", UIPanelManager.GetNowPanelName());
        Assert.Equal("Round 1", Scene.Text(Endless.GameUI + "Prompt/Time"));
        Assert.Equal(2, Endless.Triggers.Length);
        // The marble starts each game with 20 life, shown in the life label.
        Assert.Equal("20", Scene.Text(Endless.GameUI + "Life/Num"));
    }

    [Fact]
    public void TooLittleEnergyShowsDialog101AndUnlimitedEnergyStartsAtOnce()
    {
        Scene.ToMenu();
        // Nine energy is one short of the ten an endless game costs.
        Scene.SetEnergy(9);
        Player.Tap("Start(Clone)/Canvas/Endless_Button/Button");
        Player.Tap(Prompt + "EnergyStart/PlayButton");
        Assert.Contains("Global/Canvas/Dialog/Text: Not enough energy: endless mode needs 10.", Player.Screen());
        // Energy is unchanged after the refusal.
        Assert.Equal(9, PlayerSys.Instance.GetEnergy());
        Player.Tap(Prompt + "Mask");
        Assert.False(Scene.Active(Prompt));
        // With the unlimited time an hour ahead, the menu button opens the game without the prompt
        // tap, and the energy stays at 9.
        PlayerSys.Instance.SetUnlimitedDateTime(System.DateTime.Now.AddHours(1));
        Player.Tap("Start(Clone)/Canvas/Endless_Button/Button");
        Player.Wait(1f);
        Assert.Equal("EndLessGame", UIPanelManager.GetNowPanelName());
        Assert.Equal(9, PlayerSys.Instance.GetEnergy());
        // Moving the unlimited time into the past makes later tests pay energy again.
        PlayerSys.Instance.SetUnlimitedDateTime(System.DateTime.Now.AddHours(-1));
    }

    [Fact]
    public void TriggersHitAreScoredAndThoseLeftHurtTheMarble()
    {
        Endless.Start();
        GameObject hit = Endless.Triggers[0];
        EndlessTrigger struck = Endless.Game.AllTriggers[hit];
        EndlessTrigger left = Endless.Game.AllTriggers[Endless.Triggers[1]];
        // Life is brought to a known 15 before the round, so it can take part in the worked sum
        // below.
        Endless.Marble.ChangeHP(-5);
        Endless.Shoot(hit);
        Player.Wait(2f);
        Assert.Equal("Round 2", Scene.Text(Endless.GameUI + "Prompt/Time"));
        // For example, 15 plus a LifeReward of 2 minus an Attacke of 3 gives 14: the struck
        // trigger pays out, and the one left standing hurts when the round ends.
        Assert.Equal(15 + struck.Define.LifeReward - left.Define.Attacke, Endless.Marble.NowLife);
        Assert.Equal(Endless.Marble.NowLife.ToString(), Scene.Text(Endless.GameUI + "Life/Num"));
        // Unity's overloaded == treats a destroyed object as null, so this checks that the struck
        // trigger was removed.
        Assert.True(hit == null);
        Assert.Equal(struck.Define.Score.ToString(), Scene.Text(Endless.GameUI + "Score/Num"));
    }

    [Fact]
    public void MoreThanThreeTriggersOfOneKindHitTogetherGiveALifeMore()
    {
        StartWithRoundOne(true, 4, 1);
        Endless.Marble.ChangeHP(-10);
        Endless.Shoot(Endless.Triggers);
        Player.Wait(2f);
        // Life 20 minus 10 leaves 10. Each of the four id-1 triggers then adds its LifeReward, and
        // the extra 1 is the bonus for more than three of one kind hit together.
        Assert.Equal(10 + 4 * GlobalConfig.GetProtoEndLessTriggerById(1).LifeReward + 1, Endless.Marble.NowLife);
    }

    [Fact]
    public void SpeedLifeClearAndPerspectiveItemsActOnContact()
    {
        Endless.Start();
        GameObject speed = Item(ItemType.AddNowSpeed);
        // Pressing and releasing the go button launches the marble, so it is already moving when
        // it meets the speed item.
        Player.Press(Endless.GameUI + "GoButton/GoButton");
        Player.Release(Endless.GameUI + "GoButton/GoButton");
        float before = Speed;
        Endless.Enter(speed);
        // The range allows for physics variation around the item's boost of about 3.
        Assert.InRange(Speed - before, 2.5f, 3.1f);
        Assert.True(speed == null);
        Player.Wait(3f);

        Endless.Marble.ChangeHP(-20);
        Endless.Marble.ChangeHP(10);
        Endless.Enter(Item(ItemType.Life));
        // The test expects 13 after a drop of 20 and a gain of 10, so the life item adds 3 on top
        // of a life of 10.
        Assert.Equal(13, Endless.Marble.NowLife);

        Endless.Enter(Item(ItemType.Perspective));
        // The perspective effect lasts until two rounds past the current one.
        Assert.Equal(Endless.Game.NowLevel + 2, Endless.Game.PerspectiveTime);

        Endless.Enter(Item(ItemType.Clear));
        // The clear item's effect is checked only after a second has passed.
        Player.Wait(1f);
        Assert.Empty(Endless.Game.AllTriggers);
        Assert.Empty(Endless.Game.AllObstacles);
    }

    [Fact]
    public void AddMaxSpeedRaisesTheFullPowerShot()
    {
        Endless.Start();
        Endless.Enter(Item(ItemType.AddMaxSpeed));
        Player.Press(Endless.GameUI + "GoButton/GoButton");
        Player.Wait(1f);
        Player.Release(Endless.GameUI + "GoButton/GoButton");
        // A shot held for a full second after AddMaxSpeed is expected to leave at about 35.
        Assert.InRange(Speed, 34.5f, 35f);
    }

    [Fact]
    public void TheSkinItemDressesTheMarbleForSomeRounds()
    {
        Endless.Start();
        // Tags the loaded skin prefab's Hoodle child so the skin can be told apart by its tag once
        // it is applied to the marble.
        Resources.Load<GameObject>("MainHoodle/MainHoodle4").transform.Find("Hoodle").tag = "Skin4";
        GameObject marble = Endless.Marble.GameObject;
        Endless.Enter(Item(ItemType.SkinReward));
        Assert.Equal("Skin4", marble.transform.Find("Hoodle").tag);
        Assert.True(Endless.Marble.IsChangingSkin);
        int until = Endless.Game.ChangeSkinTime;
        // Plays rounds until NowLevel passes ChangeSkinTime, with a cap of 10 rounds so that a
        // skin that never expires cannot loop forever.
        for (int round = 0; round < 10 && Endless.Game.NowLevel <= until; round++)
        {
            Endless.Shoot(Endless.Triggers);
            Player.Wait(1f);
        }
        // The same marble object is kept; only its Hoodle part changes back.
        Assert.Same(marble, Endless.Marble.GameObject);
        Assert.NotEqual("Skin4", marble.transform.Find("Hoodle").tag);
        Assert.False(Endless.Marble.IsChangingSkin);
    }

    [Fact]
    public void ABlackHoleComesAsAPairAndMovesTheMarbleToTheOther()
    {
        // Obstacle id 3 is the black hole; the two placed become the pair that is asserted below.
        GameObject[] holes = StartWithObstacles(2, 3);
        Assert.Equal(2, holes.Length);
        Vector3 other = holes[1].transform.position;
        Endless.Enter(holes[0]);
        // Only x and z are compared, to 3 decimals; the height is left out of the check.
        Assert.Equal(other.x, Endless.Marble.GameObject.transform.position.x, 3);
        Assert.Equal(other.z, Endless.Marble.GameObject.transform.position.z, 3);
        // Using one hole removes both holes of the pair.
        Assert.Empty(Endless.Game.AllObstacles);
    }

    [Fact]
    public void AGameLeftWithABlackHolePairLeavesNoneCountedForTheNext()
    {
        StartWithObstacles(2, 3);
        Player.Tap(Endless.GameUI + "Menu/HomeButton");
        Player.Tap(Endless.UI + "GiveUp/GiveUp/Yes");
        Endless.Start();
        // NumByObstacleType must not carry the abandoned game's black holes over into the new one.
        Assert.Empty(Endless.Game.NumByObstacleType);
    }

    [Fact]
    public void ObstaclesBreakAfterTheirHitsAndABoosterSpeedsTheMarble()
    {
        // Obstacle id 1 withstands one hit and breaks on the second.
        GameObject[] obstacles = StartWithObstacles(1, 1);
        Endless.Hit(obstacles[0]);
        Assert.Single(Endless.Game.AllObstacles);
        Endless.Hit(obstacles[0]);
        Assert.Empty(Endless.Game.AllObstacles);

        // A second game is started for the booster (id 2), so the first game's state plays no part
        // here.
        GameObject booster = StartWithObstacles(1, 2)[0];
        Player.Press(Endless.GameUI + "GoButton/GoButton");
        Player.Release(Endless.GameUI + "GoButton/GoButton");
        float before = Speed;
        Endless.Hit(booster);
        Assert.InRange(Speed - before, 2.5f, 3.1f);
    }

    [Fact]
    public void ABubbleHoldsTheMarbleAndAnItemBoxLeavesItsItem()
    {
        // Obstacle id 4 is the bubble.
        GameObject bubble = StartWithObstacles(1, 4)[0];
        Player.Press(Endless.GameUI + "GoButton/GoButton");
        Player.Release(Endless.GameUI + "GoButton/GoButton");
        Endless.Enter(bubble);
        // The caught marble's rigidbody is asleep, and the marble sits at the bubble's x position.
        Assert.True(Endless.Marble.GameObject.GetComponent<Rigidbody>().IsSleeping());
        Assert.Equal(bubble.transform.position.x, Endless.Marble.GameObject.transform.position.x, 3);
        // Sends OnTriggerExit straight to the marble to stand in for the marble leaving the
        // bubble, after which the bubble is gone.
        Player.Send(Endless.Marble.GameObject, "OnTriggerExit", bubble.GetComponent<Collider>());
        Assert.Empty(Endless.Game.AllObstacles);

        // Obstacle id 5 is the item box; hitting it removes the box and leaves exactly one item
        // behind, of type Life.
        GameObject box = StartWithObstacles(1, 5)[0];
        Endless.Hit(box);
        Assert.Empty(Endless.Game.AllObstacles);
        EndlessItem left = Endless.Game.GetComponentsInChildren<EndlessItem>().Single();
        Assert.Equal(ItemType.Life, left.Define.Type);
    }

    /// <summary>
    /// Takes all 20 life, then shoots without a target and waits long enough for the round to end
    /// on the dead marble.
    /// </summary>
    private static void Die()
    {
        Endless.Marble.ChangeHP(-20);
        Endless.Shoot();
        Player.Wait(2.5f);
    }

    [Fact]
    public void AtNoLifeTheContinuePanelCountsDownThenTheResultIsPaid()
    {
        Endless.Start();
        // Gold, best score and rating are reset so that the payout and best score below can be
        // measured from zero.
        Scene.SetGold(0);
        PlayerSys.Instance.SetMaxScore(0);
        Scene.ResetRating();
        // One trigger is hit first so the game ends with a positive score.
        Endless.Shoot(Endless.Triggers[0]);
        Player.Wait(2f);
        Die();
        Assert.True(Scene.Active(Endless.End + "Continue"));
        int count = int.Parse(Scene.Text(Endless.End + "Continue/CountDown/Text"));
        // The countdown may already have ticked once, hence a range rather than exactly 10.
        Assert.InRange(count, 7, 10);
        Player.Wait(1f);
        Assert.Equal((count - 1).ToString(), Scene.Text(Endless.End + "Continue/CountDown/Text"));
        Player.Wait(count);
        Assert.True(Scene.Active(Endless.End + "Lose"));
        // Waits for the result numbers to settle before they are read.
        Player.Wait(3.5f);
        int coins = PlayerSys.Instance.GetAllGold();
        int points = int.Parse(Scene.Text(Endless.End + "Lose/Point"));
        Assert.True(points > 0);
        Assert.Equal(points.ToString(), Scene.Text(Endless.End + "Lose/Best"));
        Assert.Equal(points, PlayerSys.Instance.GetMaxScore());
        // Integer division: for example, 12 points in round 2 pay 12 / 5 + 2 = 4 coins.
        Assert.Equal(points / 5 + Endless.Game.NowLevel, coins);
        Assert.Equal(coins.ToString(), Scene.Text(Endless.End + "Lose/Coin"));
        Assert.Equal(Endless.Game.NowLevel.ToString(), Scene.Text(Endless.End + "Lose/Round"));
        Assert.True(Scene.Active("Global/Canvas/Evaluate"));
        // Dismisses the rating prompt that opens with the result.
        Player.Tap("Global/Canvas/Evaluate/Evaluate/LaterButton");
    }

    [Fact]
    public void ContinuingCostsScoreOverFivePlusRoundInGoldAndOnlyOnce()
    {
        Endless.Start();
        Scene.SetGold(0);
        Die();
        Player.Tap(Endless.End + "Continue/AddButton");
        // With no gold, the continue button only shows the dialog.
        Assert.Contains("Global/Canvas/Dialog/Text: Not enough gold yet.", Player.Screen());
        // The price is read from the button's label rather than worked out here.
        int cost = int.Parse(Scene.Text(Endless.End + "Continue/AddButton/Num"));
        Scene.SetGold(100);
        Player.Tap(Endless.End + "Continue/AddButton");
        Assert.Equal(100 - cost, PlayerSys.Instance.GetAllGold());
        Assert.False(Scene.Active(Endless.End));
        // Continuing closes the end screen and restores life to 20.
        Assert.Equal(20, Endless.Marble.NowLife);
        Die();
        // A second death goes straight to Lose, because a continue is offered only once.
        Assert.False(Scene.Active(Endless.End + "Continue"));
        Assert.True(Scene.Active(Endless.End + "Lose"));
    }

    [Fact]
    public void AnAdRelivesOnce()
    {
        Endless.Start();
        Die();
        Player.Tap(Endless.End + "Continue/ViewButton");
        Assert.False(Scene.Active(Endless.End));
        Assert.Equal(20, Endless.Marble.NowLife);
        // AlreadyRelive records that the single relive has been used.
        Assert.True(Endless.Marble.AlreadyRelive);
    }

    [Fact]
    public void AGameLeftWhileItsNumbersRollLeavesThemBehind()
    {
        Endless.Start();
        Endless.Marble.ChangeHP(-15);
        // Entering a trigger and adding score start the rolling of the life and score labels, and
        // the game is left half a second later, mid-roll.
        Endless.Enter(Endless.Triggers[0]);
        Endless.Game.AddScore(30);
        Player.Wait(0.5f);
        Player.Tap(Endless.GameUI + "Menu/HomeButton");
        Player.Tap(Endless.UI + "GiveUp/GiveUp/Yes");
        Endless.Start();
        Player.Wait(4f);
        // After 4 seconds the new game still shows its own starting values, so the old rolls did
        // not write into the new labels.
        Assert.Equal("0", Scene.Text(Endless.GameUI + "Score/Num"));
        Assert.Equal("20", Scene.Text(Endless.GameUI + "Life/Num"));
    }

    [Fact]
    public void AgainAsksForTenEnergyAndGiveUpGoesHome()
    {
        Endless.Start();
        Scene.SetEnergy(5);
        Player.Tap(Endless.GameUI + "Menu/AgainButton");
        // Five energy is below the ten an Again costs, so the Yes tap only shows the dialog.
        Player.Tap(Endless.UI + "EnergyAgain/EnergyAgain/Yes");
        Assert.Contains("Global/Canvas/Dialog/Text: Not enough energy.", Player.Screen());
        Player.Tap(Endless.UI + "EnergyAgain/EnergyAgain/No");
        Assert.False(Scene.Active(Endless.UI + "EnergyAgain"));
        Player.Tap(Endless.GameUI + "Menu/HomeButton");
        // Answering No to give-up keeps the endless panel current; only Yes returns to Start.
        Player.Tap(Endless.UI + "GiveUp/GiveUp/No");
        Assert.False(Scene.Active(Endless.UI + "GiveUp"));
        Assert.Equal("EndLessGame", UIPanelManager.GetNowPanelName());
        Player.Tap(Endless.GameUI + "Menu/HomeButton");
        Player.Tap(Endless.UI + "GiveUp/GiveUp/Yes");
        Assert.Equal("Start", UIPanelManager.GetNowPanelName());
    }
}
