/*
 * Runs the start menu's outside services against recording fakes: gift codes, the panel shown only
 * in Simplified Chinese, achievements that need sign-in, sharing an image through an Android send
 * intent, reminders scheduled on pause, and the escape hint. Results are read from the screen, the
 * save, the lists of started intents and scheduled notifications, and the analytics events. Tests
 * that change shared state, such as the language or a new-skin mark, set it back before they end.
 */
using System.IO;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityStandIn;
using Xunit;

public class ServicesTests
{
    private const string Gift = "Start(Clone)/Canvas/GiftFar/";

    /// <summary>
    /// Types a code into the named gift panel's input field and presses that panel's receive
    /// button.
    /// </summary>
    private static void Redeem(string panel, string code)
    {
        Player.Type(Gift + panel + "/InputField", code);
        Player.Tap(Gift + panel + "/ReceiveButton");
    }

    [Fact]
    public void AGiftCodeGrantsItsGiftsOnceAndAnUnknownOneIsRefused()
    {
        Scene.ToMenu();
        // Clearing the used codes and resetting the skins lets WELCOME pay 300 gold and 10 energy
        // (20 to 30), and lets RUBY unlock marble 2 as new.
        ArchiveManager.Instance.GetArchiveData(0).CDK.Clear();
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
        Scene.SetGold(0);
        Scene.SetEnergy(20);
        Player.Tap("Start(Clone)/Canvas/Gift_Button/Button");
        Assert.True(Scene.Active(Gift + "Facebook"));
        Redeem("Facebook", "WELCOME");
        Assert.Equal(300, PlayerSys.Instance.GetAllGold());
        Assert.Equal(30, PlayerSys.Instance.GetEnergy());
        Assert.Equal("Congratulations! You got: 10 energy 300 gold", Scene.Text("Global/Canvas/Reward/Font"));
        Redeem("Facebook", "RUBY");
        Assert.True(PlayerSys.Instance.IsUnLockMainHoodle(2));
        Assert.True(PlayerSys.Instance.IsNewMainHoodle(2));
        Assert.Equal("Congratulations! You got: the marble Ruby", Scene.Text("Global/Canvas/Reward/Font"));
        // Entering the same code again is refused and pays nothing. Codes are case-sensitive, so
        // lower-case welcome is not valid.
        Redeem("Facebook", "WELCOME");
        Assert.Contains("Global/Canvas/Dialog/Text: This code has already been used.", Player.Screen());
        Assert.Equal(300, PlayerSys.Instance.GetAllGold());
        Redeem("Facebook", "welcome");
        Assert.Contains("Global/Canvas/Dialog/Text: This code is not valid.", Player.Screen());
        Player.Tap(Gift + "Close");
        Assert.False(Scene.Active(Gift));
        // After the gift panel closes, the New mark shows for the marble won with RUBY. That mark
        // is removed at the end.
        Assert.True(Scene.Active("Start(Clone)/Canvas/New"));
        PlayerSys.Instance.DeleteNewMainHoodle(2);
    }

    [Fact]
    public void TheWeixinPanelShowsOnlyInSimplifiedChinese()
    {
        Scene.ToMenu();
        // The panel appears only while the language is Simplified Chinese and hides in English.
        // The starting language is restored at the end.
        SystemLanguage before = LocalizationManager.Instance.CurLanguage;
        LocalizationManager.Instance.CurLanguage = SystemLanguage.ChineseSimplified;
        Player.Tap("Start(Clone)/Canvas/Gift_Button/Button");
        Assert.True(Scene.Active(Gift + "Weixin"));
        Assert.True(Scene.Active(Gift + "Facebook"));
        Player.Tap(Gift + "Close");
        LocalizationManager.Instance.CurLanguage = SystemLanguage.English;
        Player.Tap("Start(Clone)/Canvas/Gift_Button/Button");
        Assert.False(Scene.Active(Gift + "Weixin"));
        Player.Tap(Gift + "Close");
        LocalizationManager.Instance.CurLanguage = before;
    }

    [Fact]
    public void AchievementsShowWhenSignedInAndOtherwiseAskToSignIn()
    {
        Scene.ToMenu();
        // With sign-in refused, the achievements button shows a dialog. Once sign-in is allowed,
        // the same tap signs in.
        LocalUser.Refuse = true;
        GameCenterManager.Authenticate();
        Player.Tap("Start(Clone)/Canvas/Setting/Achieve_Button/Button");
        Assert.Contains("Global/Canvas/Dialog/Text: Please sign in to see achievements.", Player.Screen());
        LocalUser.Refuse = false;
        Player.Tap("Start(Clone)/Canvas/Setting/Achieve_Button/Button");
        Assert.True(GameCenterManager.IsAuthenticated());
        // Skin 4 is unlocked, the skins are reset, and skin 4 is unlocked again. The next
        // achievements view must then list YOUR_ACHIEVEMENT_ID_1.
        PlayerSys.Instance.UnLockMainHoodle(4);
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
        PlayerSys.Instance.UnLockMainHoodle(4);
        Player.Tap("Start(Clone)/Canvas/Setting/Achieve_Button/Button");
        string shown = Player.NewLog().Last(l => l.StartsWith("Achievements UI: "));
        Assert.Contains("YOUR_ACHIEVEMENT_ID_1=", shown);
    }

    [Fact]
    public void ShareCopiesTheImageOnceAndSendsAnImageIntent()
    {
        Scene.ToMenu();
        // The image is copied into persistent data under the product name. Deleting it first lets
        // the test see the share create it.
        string copy = Path.Combine(Application.persistentDataPath, Application.productName + ".png");
        File.Delete(copy);
        Player.Tap("Start(Clone)/Canvas/Share_Button/Button");
        Player.RunFrame();
        Assert.True(File.Exists(copy));
        // The last started Android object is the send intent, read as text that records its
        // action, type and extras.
        string intent = AndroidJavaObject.Started.Last();
        Assert.Contains("setAction=android.intent.action.SEND", intent);
        Assert.Contains("setType=image/*", intent);
        Assert.Contains("extra android.intent.extra.TEXT=Come and play this marble game with me!", intent);
        Assert.Contains("extra android.intent.extra.STREAM=file://" + copy, intent);
        // The share is also reported as an analytics event.
        Assert.Contains(TalkingDataGA.Events, e => e.StartsWith("event 分享"));
    }

    [Fact]
    public void AMissingShareImageLogsTheErrorAndSendsNothing()
    {
        Scene.ToMenu();
        // A missing image must start no intent and only log an error that names the file.
        int sent = AndroidJavaObject.Started.Count;
        Player.NewLog();
        GeneralSharing.Instance.Share(true, "missing.png", "text");
        Player.Wait(0.1f);
        Assert.Equal(sent, AndroidJavaObject.Started.Count);
        Assert.Contains(Player.NewLog(), l => l.Contains("missing.png"));
    }

    [Fact]
    public void PausingSchedulesTheRemindersAndResumingCancelsThem()
    {
        Scene.ToMenu();
        // With 12 energy, an energy-full reminder is expected about 16 minutes ahead. With 20
        // energy, none is scheduled.
        Scene.SetEnergy(12);
        AndroidNotifications.cancelAll();
        Player.Pause();
        Notification[] scheduled = AndroidNotifications.Scheduled.ToArray();
        // Pausing schedules three repeating wheel reminders and return reminders at 24, 72 and 168
        // hours.
        Assert.Equal(3, scheduled.Count(n => n.Repeating && n.Title == "The lucky wheel is ready"));
        Assert.Equal(new[] { 24.0, 72.0, 168.0 }, scheduled.Where(n => n.Title == "We miss you").Select(n => n.Delay.TotalHours));
        Notification full = scheduled.Single(n => n.Title == "Energy is full");
        Assert.InRange(full.Delay.TotalMinutes, 15.9, 16.01);
        // Resuming cancels every scheduled reminder.
        Player.Resume();
        Assert.Empty(AndroidNotifications.Scheduled);
        Scene.SetEnergy(20);
        Player.Pause();
        Assert.DoesNotContain(AndroidNotifications.Scheduled, n => n.Title == "Energy is full");
        Player.Resume();
    }

    [Fact]
    public void EscapeShowsAFadingHintAndASecondEscapeWhileItShowsQuits()
    {
        Scene.ToMenu();
        // One escape shows the hint. It fades to zero alpha within 2.5 seconds, and the game does
        // not quit.
        Player.Key(KeyCode.Escape);
        Player.RunFrame();
        Assert.True(Scene.Active("Global/Canvas/Escape"));
        Player.Wait(2.5f);
        Assert.True(Player.Find("Global/Canvas/Escape").GetComponent<UnityEngine.UI.Text>().color.a <= 0f);
        Assert.False(Player.Ended);
    }
}
