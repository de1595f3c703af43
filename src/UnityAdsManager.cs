/*
 * Wraps TGSDK rewarded ads for four placements and turns each completed ad into an event that
 * other code subscribes to. Each Show method checks the placement, records its AdType and pauses
 * music before showing the ad. The SDK's success callback uses the recorded AdType to pick a
 * handler, which raises the matching event, and then resets it to Invalid. Only one AdType is
 * held, so a second show call before the callback replaces the first. AlreadyShowAd and
 * RejectShowAd tell the SDK that a placement's entry point was shown or passed up.
 */
using UnityEngine;
using Together;

public class UnityAdsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other code reaches the manager through this field.
    /// </summary>
    public static UnityAdsManager Instance;

    /// <summary>
    /// Placement of the ad now showing. OnAdRewardSuccess reads it to route the reward, and it is
    /// Invalid when no ad is pending.
    /// </summary>
    private AdType _AdType = AdType.Invalid;

    /// <summary>
    /// The app id and placement ids are serialized, so they can be set in the inspector.
    /// </summary>
    [SerializeField]
    private string AppId = "YOUR_TGSDK_APP_ID";
    [SerializeField]
    private string ActivityId = "YOUR_ACTIVITY_SCENE_ID";
    [SerializeField]
    private string DoubleRewardId = "YOUR_DOUBLE_REWARD_SCENE_ID";
    [SerializeField]
    private string NormalReliveId = "YOUR_NORMAL_RELIVE_SCENE_ID";
    [SerializeField]
    private string EndlessReliveId = "YOUR_ENDLESS_RELIVE_SCENE_ID";

    /// <summary>
    /// Each event is raised after a completed ad of the matching type; it is null until something
    /// subscribes, so every raise checks for null first.
    /// </summary>
    public System.Action DoubleRewardEvent;
    public System.Action ActivityEvent;
    public System.Action NormalReliveEvent;
    public System.Action EndlessReliveEvent;

    /// <summary>
    /// Outside the editor, initializes the SDK, hooks its reward callbacks and preloads ads on
    /// Wi-Fi only. In the editor none of this runs, so the callbacks are not hooked there.
    /// </summary>
    void Awake()
    {
        Instance = this;

        // Keeps the manager, and the event handlers attached to it, across scene loads.
        DontDestroyOnLoad(this);
        if (!Application.isEditor)
        {
            TGSDK.Initialize(AppId);
            TGSDK.AdRewardSuccessCallback = OnAdRewardSuccess;
            TGSDK.AdRewardFailedCallback = OnAdRewardFailed;
            TGSDK.PreloadAdOnlyWIFI();
        }
    }

    /// <summary>
    /// When the placement can show, it records Double so that the callback routes correctly, and
    /// pauses music until a callback unpauses it. Otherwise it shows dialog 131 and logs the miss,
    /// and no event fires.
    /// </summary>
    public void ShowDoubleAd()
    {
        TDGAManager.Instance.OnEvent("点击双倍奖励广告", "点击次数", 1);
        if (TGSDK.CouldShowAd(DoubleRewardId))
        {
            _AdType = AdType.Double;
            Debugger.Log("准备好了");
            AudioControl.Instance.PauseMusic();
            TGSDK.ShowAd(DoubleRewardId);
        }
        else
        {
            Debugger.Log("还没准备好");
            Global.Instance.ShowDialog(131);
            TDGAManager.Instance.OnEvent("广告未准备好", "次数", 1);
        }
    }

    /// <summary>
    /// Same flow as ShowDoubleAd, for the activity placement.
    /// </summary>
    public void ShowActivityAd()
    {
        TDGAManager.Instance.OnEvent("点击转盘奖励广告", "点击次数", 1);
        if (TGSDK.CouldShowAd(ActivityId))
        {
            _AdType = AdType.Activity;
            Debugger.Log("准备好了");
            AudioControl.Instance.PauseMusic();
            TGSDK.ShowAd(ActivityId);
        }
        else
        {
            Debugger.Log("还没准备好");
            Global.Instance.ShowDialog(131);
            TDGAManager.Instance.OnEvent("广告未准备好", "次数", 1);
        }
    }

    /// <summary>
    /// Same flow as ShowDoubleAd, for the normal-mode relive placement.
    /// </summary>
    public void ShowNormalReliveAd()
    {
        TDGAManager.Instance.OnEvent("点击普通模式复活奖励广告", "点击次数", 1);
        if (TGSDK.CouldShowAd(NormalReliveId))
        {
            _AdType = AdType.NormalRelive;
            Debugger.Log("准备好了");
            AudioControl.Instance.PauseMusic();
            TGSDK.ShowAd(NormalReliveId);
        }
        else
        {
            Debugger.Log("还没准备好");
            Global.Instance.ShowDialog(131);
            TDGAManager.Instance.OnEvent("广告未准备好", "次数", 1);
        }
    }

    /// <summary>
    /// Same flow as ShowDoubleAd, for the endless-mode relive placement.
    /// </summary>
    public void ShowEndlessReliveAd()
    {
        TDGAManager.Instance.OnEvent("点击无尽模式复活奖励广告", "点击次数", 1);
        if (TGSDK.CouldShowAd(EndlessReliveId))
        {
            _AdType = AdType.EndlessRelive;
            Debugger.Log("准备好了");
            AudioControl.Instance.PauseMusic();
            TGSDK.ShowAd(EndlessReliveId);
        }
        else
        {
            Debugger.Log("还没准备好");
            Global.Instance.ShowDialog(131);
            TDGAManager.Instance.OnEvent("广告未准备好", "次数", 1);
        }
    }

    /// <summary>
    /// Routes by the AdType recorded when the ad was shown; Invalid matches no case, so nothing is
    /// raised. The reset afterwards makes a repeated callback do nothing.
    /// </summary>
    public void OnAdRewardSuccess(string ret)
    {
        Debugger.Log(ret);
        Debugger.Log("广告回调成功");
        switch (_AdType)
        {
            case UnityAdsManager.AdType.Activity:
                TDGAManager.Instance.OnEvent("成功播放转盘奖励广告", "播放次数", 1);
                HandleActivityAdResult();
                break;
            case UnityAdsManager.AdType.Double:
                TDGAManager.Instance.OnEvent("成功播放双倍奖励广告", "播放次数", 1);
                HandleRewardAdResult();
                break;
            case UnityAdsManager.AdType.NormalRelive:
                TDGAManager.Instance.OnEvent("成功播放普通模式复活奖励广告", "播放次数", 1);
                HandleReliveAdResult();
                break;
            case UnityAdsManager.AdType.EndlessRelive:
                TDGAManager.Instance.OnEvent("成功播放无尽模式复活奖励广告", "播放次数", 1);
                HandleEndlessReliveAdResult();
                break;
        }
        _AdType = AdType.Invalid;
        AudioControl.Instance.UnPauseMusic();
    }

    /// <summary>
    /// Raises no event, so no reward is given; only the music is restored.
    /// </summary>
    public void OnAdRewardFailed(string error)
    {
        Debugger.Log("广告回调失败");
        TDGAManager.Instance.OnEvent("广告未达成领奖条件", "未达成原因", error);
        AudioControl.Instance.UnPauseMusic();
    }

    private void HandleRewardAdResult()
    {
        Debugger.Log("双倍广告完成");
        ReportAchievement();
        // Subscribers such as the activity popup's PlayVideoCallback run synchronously inside this
        // call.
        if (DoubleRewardEvent != null)
        {
            DoubleRewardEvent();
        }
        AudioControl.Instance.UnPauseMusic();
    }

    /// <summary>
    /// Raising ActivityEvent is what starts a wheel spin while the activity panel is subscribed.
    /// </summary>
    private void HandleActivityAdResult()
    {
        Debugger.Log("转盘广告完成");
        ReportAchievement();
        if (ActivityEvent != null)
        {
            Debugger.Log("转盘广告向下发消息");
            ActivityEvent();
        }
    }

    private void HandleReliveAdResult()
    {
        Debugger.Log("普通模式复活广告完成");
        ReportAchievement();
        if (NormalReliveEvent != null)
        {
            Debugger.Log("普通模式复活广告向下发消息");
            NormalReliveEvent();
        }
        AudioControl.Instance.UnPauseMusic();
    }

    private void HandleEndlessReliveAdResult()
    {
        Debugger.Log("无尽模式复活广告完成");
        ReportAchievement();
        if (EndlessReliveEvent != null)
        {
            Debugger.Log("无尽模式复活广告向下发消息");
            EndlessReliveEvent();
        }
    }

    /// <summary>
    /// Reports the matching placement's entry point as shown; Invalid matches no case.
    /// </summary>
    public void AlreadyShowAd(AdType type)
    {
        switch (type)
        {
            case AdType.Activity:
                TGSDK.ShowAdScene(ActivityId);
                break;
            case AdType.Double:
                TGSDK.ShowAdScene(DoubleRewardId);
                break;
            case AdType.NormalRelive:
                TGSDK.ShowAdScene(NormalReliveId);
                break;
            case AdType.EndlessRelive:
                TGSDK.ShowAdScene(EndlessReliveId);
                break;
        }
    }

    /// <summary>
    /// Reports that the player passed up the matching placement; Invalid matches no case.
    /// </summary>
    public void RejectShowAd(AdType type)
    {
        switch (type)
        {
            case AdType.Activity:
                TGSDK.ReportAdRejected(ActivityId);
                break;
            case AdType.Double:
                TGSDK.ReportAdRejected(DoubleRewardId);
                break;
            case AdType.NormalRelive:
                TGSDK.ReportAdRejected(NormalReliveId);
                break;
            case AdType.EndlessRelive:
                TGSDK.ReportAdRejected(EndlessReliveId);
                break;
        }
    }

    /// <summary>
    /// Every completed ad of any type adds progress of 1 to three achievements.
    /// </summary>
    private void ReportAchievement()
    {
        GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_AD_1", 1);
        GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_AD_2", 1);
        GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_AD_3", 1);
    }

    /// <summary>
    /// Invalid means no ad is pending.
    /// </summary>
    public enum AdType
    {
        Invalid,
        Activity,
        Double,
        NormalRelive,
        EndlessRelive,
    }
}
