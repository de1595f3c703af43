/*
 * Covers the rating prompt. A new skin from the wheel asks for a rating, and No stops that kind of
 * prompt only. Later just closes the prompt, while Yes records the rating, opens the store page
 * and stops later prompts of every kind.
 */
using System.Linq;
using UnityStandIn;
using Xunit;

public class RatingTests
{
    private const string Prompt = "Global/Canvas/Evaluate";

    [Fact]
    public void ANewSkinFromTheWheelAsksAndNoRefusesThatKindForGood()
    {
        Scene.Boot();
        Scene.ResetRating();
        // Resets the unlocked skins to AddBinary(0, 1) so that a skin won on the wheel counts as
        // new.
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
        PlayerSys.Instance.SetLastRefreshTime(0);
        Scene.ToMenu();
        // Finds the first of the six wheel slots that holds a skin and marks every other slot as
        // taken, so the spin can only give that skin.
        int skin = Enumerable.Range(0, 6).First(i => GlobalConfig.GetProtoRandomLibraryById(PlayerSys.Instance.GetRewards()[i]).Type == GameDef.RewardType.Skin);
        for (int i = 0; i < 6; i++)
            if (i != skin) PlayerSys.Instance.SetRewardIsGotten(i);
        Player.Tap("Start(Clone)/Canvas/ViewOK_Button/Image");
        Player.Tap("Activity(Clone)/Canvas/Root/Activity/ActivityButton");
        Player.RunFrame();
        Assert.True(Scene.Active(Prompt));
        // No sets the skin refusal flag. After that a skin prompt stays hidden, while the
        // endless-score kind still shows.
        Player.Tap(Prompt + "/Evaluate/NoButton");
        Assert.False(Scene.Active(Prompt));
        Assert.True(ArchiveManager.Instance.GetArchiveData(0).AlreadyRejectGetSkinGiveScore);
        Global.Instance.ShowEvaluatePanel(Global.EvaluateType.Skin);
        Assert.False(Scene.Active(Prompt));
        Global.Instance.ShowEvaluatePanel(Global.EvaluateType.EndlessMaxScore);
        Assert.True(Scene.Active(Prompt));
        Player.Tap(Prompt + "/Evaluate/LaterButton");
        // Closes the prompt and the wheel's reward popup so later tests start from the menu alone.
        Player.Tap("Activity(Clone)/EjectCanvas/Ejected/EjectFace/Close");
    }

    [Fact]
    public void LaterOnlyClosesAndYesRatesAndOpensTheStorePage()
    {
        Scene.ToMenu();
        Scene.ResetRating();
        Global.Instance.ShowEvaluatePanel(Global.EvaluateType.BossLevel);
        Player.Tap(Prompt + "/Evaluate/LaterButton");
        Assert.False(Scene.Active(Prompt));
        Global.Instance.ShowEvaluatePanel(Global.EvaluateType.BossLevel);
        Assert.True(Scene.Active(Prompt));
        Player.Tap(Prompt + "/Evaluate/YesButton");
        Assert.False(Scene.Active(Prompt));
        Assert.True(PlayerSys.Instance.IsAlreadyGiveScore());
        Assert.Contains(Player.NewLog(), l => l.StartsWith("OpenURL https://play.google.com/store/apps/details?id="));
        Global.Instance.ShowEvaluatePanel(Global.EvaluateType.EndlessMaxScore);
        Assert.False(Scene.Active(Prompt));
    }
}
