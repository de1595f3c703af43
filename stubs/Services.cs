// Stand-ins for the phone services src/ calls: sign-in and achievements (Google Play Games and
// Unity's Social), ads (Together TGSDK), analytics (TalkingData), notifications (Area730), the
// Android bridge (AndroidJavaClass, AndroidJavaObject) and LeanTween. Each keeps what it is told,
// writes it to the log and answers as the real service would on a phone with no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        string id { get; }
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    // Sign-in succeeds as a local player unless Refuse is set (a test sets it).
    public class LocalUser : ILocalUser
    {
        public static bool Refuse;

        public string id { get { return authenticated ? "local-player" : "0"; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !Refuse;
            Debug.Log("Sign-in " + (authenticated ? "succeeded" : "refused"));
            callback(authenticated);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        public static readonly ILocalUser localUser = new LocalUser();

        public static void ShowAchievementsUI()
        {
            Debug.Log("Achievements UI: " + string.Join(", ", GooglePlayGames.PlayGamesPlatform.Instance.Achievements
                .Select(a => a.Key + "=" + a.Value.CurrentSteps + (a.Value.IsUnlocked ? " unlocked" : ""))));
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            GooglePlayGames.BasicApi.Achievement a = GooglePlayGames.PlayGamesPlatform.Instance.GetAchievement(achievementId);
            if (progress >= 100) a.IsUnlocked = true;
            Debug.Log("Achievement " + achievementId + " progress " + progress);
            callback(localUser.authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }

    public class Achievement
    {
        public int CurrentSteps;
        internal bool IsUnlocked;
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    // Achievement increments and unlocks are kept in memory.
    public class PlayGamesPlatform
    {
        public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();
        public static bool DebugLogEnabled;

        internal readonly SortedDictionary<string, Achievement> Achievements = new SortedDictionary<string, Achievement>();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { }

        /// <summary>
        /// Only returns the instance, while the Play Games plugin's Activate also makes it
        /// Social.Active; InitializeInstance above also keeps no configuration.
        /// </summary>
        public static PlayGamesPlatform Activate() { return Instance; }

        public Achievement GetAchievement(string id)
        {
            if (!Achievements.TryGetValue(id, out Achievement a)) Achievements[id] = a = new Achievement();
            return a;
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            GetAchievement(id).CurrentSteps += steps;
            Debug.Log("Achievement " + id + " +" + steps);
            callback(true);
        }
    }
}

namespace Together
{
    // Ads: after Initialize an ad can be shown; ShowAd plays it at once and rewards.
    public static class TGSDK
    {
        private static bool _initialized;

        public static Action<string> AdRewardSuccessCallback;
        public static Action<string> AdRewardFailedCallback;

        public static void Initialize(string appId) { _initialized = true; }

        public static void PreloadAdOnlyWIFI() { }

        public static bool CouldShowAd(string sceneId) { return _initialized; }

        public static void ShowAd(string sceneId)
        {
            Debug.Log("Ad played " + sceneId);
            AdRewardSuccessCallback?.Invoke(sceneId);
        }

        public static void ShowAdScene(string sceneId) { Debug.Log("Ad scene shown " + sceneId); }

        public static void ReportAdRejected(string sceneId) { Debug.Log("Ad rejected " + sceneId); }
    }
}

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id;
        public string Title;
        public string Body;
        public TimeSpan Delay;
        public TimeSpan Interval;
        public bool Repeating;

        public override string ToString()
        {
            return "#" + Id + " \"" + Title + "\" in " + Delay.ToString(@"d\.hh\:mm\:ss") + (Repeating ? " every " + Interval : "");
        }
    }

    public class NotificationBuilder
    {
        private readonly Notification _notification;

        public NotificationBuilder(int id, string title, string body)
        {
            _notification = new Notification { Id = id, Title = title, Body = body };
        }

        public NotificationBuilder setDelay(TimeSpan delay) { _notification.Delay = delay; return this; }
        public NotificationBuilder setInterval(TimeSpan interval) { _notification.Interval = interval; return this; }
        public NotificationBuilder setRepeating(bool repeating) { _notification.Repeating = repeating; return this; }
        /// <summary>
        /// These three setters drop their values, whereas Area730's builder puts them into the
        /// notification.
        /// </summary>
        public NotificationBuilder setDefaults(int defaults) { return this; }
        public NotificationBuilder setSmallIcon(string icon) { return this; }
        public NotificationBuilder setLargeIcon(string icon) { return this; }

        public Notification build() { return _notification; }
    }

    // Scheduled notifications are listed and cancelled.
    public static class AndroidNotifications
    {
        public static readonly List<Notification> Scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            Scheduled.Add(notification);
            Debug.Log("Notification scheduled " + notification);
        }

        public static void cancelAll()
        {
            Debug.Log("Notifications cancelled: " + Scheduled.Count);
            Scheduled.Clear();
        }

        /// <summary>
        /// Empty here, whereas Area730 removes the notifications already shown.
        /// </summary>
        public static void clearAll() { }
    }
}

// Analytics (TalkingData): calls are kept in Events and written to the log.
public static class TalkingDataGA
{
    public static readonly List<string> Events = new List<string>();

    internal static void Record(string line)
    {
        Events.Add(line);
        Debug.Log("Analytics " + line);
    }

    public static void OnStart(string appId, string channelId) { Record("start " + channelId); }

    public static void OnEnd() { Record("end"); }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Record("event " + actionId + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public class TDGAAccount
{
    private readonly string _id;

    private TDGAAccount(string id) { _id = id; }

    public static TDGAAccount SetAccount(string accountId) { return new TDGAAccount(accountId); }

    public void SetLevel(int level) { TalkingDataGA.Record("level " + level); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        TalkingDataGA.Record("charge request " + iapId + " " + currencyAmount + " " + currencyType);
    }

    public static void OnChargeSuccess(string orderId) { TalkingDataGA.Record("charge success " + orderId); }

    public static void OnReward(double virtualCurrencyAmount, string reason) { TalkingDataGA.Record("reward " + virtualCurrencyAmount + " " + reason); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { TalkingDataGA.Record("item purchase " + item + " x" + itemNumber); }

    public static void OnUse(string item, int itemNumber) { TalkingDataGA.Record("item use " + item + " x" + itemNumber); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Record("mission begin " + missionId); }

    public static void OnCompleted(string missionId) { TalkingDataGA.Record("mission completed " + missionId); }

    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("mission failed " + missionId + " " + cause); }
}

// LeanTween: a tween runs over simulated time and calls its setOnComplete action when done.
public class LTDescr
{
    internal readonly GameObject Target;
    internal readonly Vector3 From, To;
    internal readonly float Duration;
    internal float Elapsed;
    internal Action OnComplete;

    internal LTDescr(GameObject target, Vector3 from, Vector3 to, float duration)
    {
        Target = target;
        From = from;
        To = to;
        Duration = duration;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        OnComplete = onComplete;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween _runner;
    private readonly List<LTDescr> _running = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        if (_runner == null) _runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        LTDescr tween = new LTDescr(gameObject, gameObject.transform.localScale, to, time);
        _runner._running.Add(tween);
        return tween;
    }

    private void Update()
    {
        foreach (LTDescr tween in _running.ToList())
        {
            tween.Elapsed += Time.deltaTime;
            float t = tween.Duration <= 0f ? 1f : Mathf.Clamp01(tween.Elapsed / tween.Duration);
            if (tween.Target != null) tween.Target.transform.localScale = Vector3.Lerp(tween.From, tween.To, t);
            if (t < 1f) continue;
            _running.Remove(tween);
            tween.OnComplete?.Invoke();
        }
    }
}

// The Android bridge: objects keep their calls; startActivity writes the intent to the log and
// java.io.File.exists asks the file system.
public class AndroidJavaObject
{
    internal readonly string ClassName;
    internal readonly object[] Args;
    internal readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
    public static readonly List<string> Started = new List<string>();

    public AndroidJavaObject(string className, params object[] args)
    {
        ClassName = className;
        Args = args;
    }

    /// <summary>
    /// No Java method is called. java.io.File.exists becomes File.Exists on the constructor's first
    /// argument, putExtra and one-argument calls are stored in Fields, and any other call returns
    /// this object as T, so a value-typed T throws InvalidCastException. Unity returns the Java
    /// result instead.
    /// </summary>
    public T Call<T>(string methodName, params object[] args)
    {
        if (ClassName == "java.io.File" && methodName == "exists") return (T)(object)File.Exists((string)Args[0]);
        if (methodName == "putExtra") Fields["extra " + args[0]] = args[1];
        else if (args.Length == 1) Fields[methodName] = args[0];
        return (T)(object)this;
    }

    public void Call(string methodName, params object[] args)
    {
        // Only startActivity is handled, by logging the intent's stored Fields; Unity calls any
        // named Java method.
        if (methodName != "startActivity") return;
        AndroidJavaObject intent = (AndroidJavaObject)args[0];
        string line = string.Join("; ", intent.Fields.Select(f => f.Key + "=" + f.Value));
        Started.Add(line);
        Debug.Log("startActivity " + line);
    }

    public T GetStatic<T>(string fieldName)
    {
        // String fields are made from the name, not read: ACTION_SEND gives
        // android.intent.action.SEND and EXTRA_TEXT gives android.intent.extra.TEXT. Any other
        // type gets a new object named after the class and field.
        if (typeof(T) == typeof(string))
            return (T)(object)(fieldName.StartsWith("ACTION_") ? "android.intent.action." + fieldName.Substring(7)
                : "android.intent.extra." + fieldName.Replace("EXTRA_", ""));
        return (T)(object)new AndroidJavaObject(ClassName + "." + fieldName);
    }

    public T CallStatic<T>(string methodName, params object[] args)
    {
        if (ClassName == "android.net.Uri" && methodName == "fromFile")
            return (T)(object)new AndroidJavaObject("android.net.Uri", "file://" + ((AndroidJavaObject)args[0]).Args[0]);
        return default(T);
    }

    public override string ToString() { return Args.Length > 0 ? Convert.ToString(Args[0]) : ClassName; }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className) { }
}
