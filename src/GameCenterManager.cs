/*
 * Static helpers for Google Play Games, used through Unity's Social API. Authenticate must run
 * first: on Android it configures and activates PlayGamesPlatform as the Social provider and
 * starts sign-in. The other methods check Social.localUser.authenticated before calling the
 * service. Results arrive through callbacks that only log success or failure, and the nested
 * Achievement class holds score thresholds as constants.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames.BasicApi;

/// <summary>
/// 谷歌服务类
/// </summary>
public class GameCenterManager
{

	/// <summary>
    /// 初始化play服务
    /// </summary>
    public static void Authenticate()
    {
        // Everything below runs only on Android; on any other platform this method does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            //初始化谷歌play
            PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration.Builder().Build();

            // The configuration is applied before Activate, which makes Play Games the platform
            // behind Social, so Social.localUser below refers to the Play Games user.
            PlayGamesPlatform.InitializeInstance(configuration);

            PlayGamesPlatform.DebugLogEnabled = false;

            PlayGamesPlatform.Activate();

            // Sign-in completes later through AuthenticateCallBack. Until it succeeds,
            // IsAuthenticated returns false, so the report methods skip their calls and
            // GetAchievementProgress returns -1.
            Social.localUser.Authenticate(AuthenticateCallBack);
        }
    }

    /// <summary>
    /// 登录回调
    /// </summary>
    private static void AuthenticateCallBack(bool success)
    {
        if (success)
        {
            Debugger.Log("登陆成功，ID:" + Social.localUser.id);
        }
        else
        {
            Debugger.Log("登陆失败");
        }
    }

    /// <summary>
    /// 查看是否登录
    /// </summary>
    public static bool IsAuthenticated()
    {
        return Social.localUser.authenticated;
    }

    /// <summary>
    /// 展示成就
    /// </summary>
    public static void ShowAchievements()
    {
        if (Application.platform == RuntimePlatform.Android && Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();  
        }
    }

    /// <summary>
    /// 获取成就进度
    /// </summary>
    public static int GetAchievementProgress(string id)
    {
        if (Application.platform == RuntimePlatform.Android && IsAuthenticated())
        {
            // An achievement not loaded yet, or an unknown id, comes back as null.
            GooglePlayGames.BasicApi.Achievement achievement = PlayGamesPlatform.Instance.GetAchievement(id);
            if (achievement != null)
            {
                return achievement.CurrentSteps;
            }
        }

        // The same -1 comes back off Android, without sign-in, or when no achievement is returned,
        // so callers cannot tell these cases apart.
        return -1;
    }

    /// <summary>
    /// 上报进度
    /// 用于更新进度型成就
    /// </summary>
    public static void ReportProgress(string achievementId, int newNum)
    {
        if (Application.platform == RuntimePlatform.Android && IsAuthenticated())
        {
            Debugger.Log("谷歌开始上报成就进度:" + achievementId);
            // IncrementAchievement adds newNum steps to the stored count; it does not set the
            // count to newNum.
            PlayGamesPlatform.Instance.IncrementAchievement(achievementId, newNum, CallBack);
        }
    }
    /// <summary>
    /// 解锁成就
    /// </summary>
    public static void UnlockAchievement(string achievementId)
    {
        // The log runs before the check, so it appears even without sign-in, and unlike
        // ReportProgress there is no Android check. Reporting 100 through Social.ReportProgress
        // marks the achievement as unlocked.
        Debugger.Log("谷歌开始上报解锁进度:" + achievementId);
        if (IsAuthenticated())
        {
            Social.ReportProgress(achievementId, 100, CallBack);
        }
    }

    /// <summary>
    /// 上报结果回调
    /// </summary>
    private static void CallBackReport(bool success)
    {
        if (success)
        {
            Debugger.Log("上报成功");
        }
        else
        {
            Debugger.Log("上报失败");
        }
    }

    /// <summary>
    /// 回调
    /// </summary>
    private static void CallBack(bool success)
    {
        if (success)
        {
            Debugger.Log("通用回调成功");
        }
        else
        {
            Debugger.Log("通用回调失败");
        }
    }

    /// <summary>
    /// 成就
    /// </summary>
    public class Achievement
    {
        /// <summary>
        /// 一周目-200分
        /// </summary>
        public const int EndlessjourneyI_Num = 200;

        /// <summary>
        /// 纯粹追求-500分
        /// </summary>
        public const int EndlessjourneyII_Num = 500;

        /// <summary>
        /// 在一个无尽的旅途上抵达-1000分
        /// </summary>
        public const int EndlessjourneyIII_Num = 1000;

        /// <summary>
        /// 严于律己-2000分
        /// </summary>
        public const int EndlessjourneyIV_Num = 2000;

        /// <summary>
        /// 苛求完美-5000分
        /// </summary>
        public const int EndlessjourneyV_Num = 5000;
    }
}
