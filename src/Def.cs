/// <summary>
/// 常量定义
/// </summary>
public class Def {

    /// <summary>
    /// 游戏模式：Debug 时 Debugger 才输出日志
    /// </summary>
    public enum GameMode
    {
        Debug,
        Release,
    }

    public const GameMode GAME_MODE = GameMode.Release;

    /// <summary>
    ///无效值
    /// </summary>
    public const int None = -1;

    /// <summary>
    /// 0
    /// </summary>
    public const int Zero = 0;

    /// <summary>
    ///浮点数0
    /// </summary>
    public const float FloatZero = 0.0001f;

    /// <summary>
    /// 字符串为空
    /// </summary>
    public const string Empty = "";

    /// <summary>
    /// 原始物体位置
    /// </summary>
    public static readonly UnityEngine.Vector3 OriginPosition = new UnityEngine.Vector3(0.00f, 0.25f, 1f);

	/// <summary>
	/// 活动数量
	/// </summary>
	public const int ACTIVITY_NUM = 6; 
    /// <summary>
    /// 层
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// 障碍物层
        /// </summary>
        public static readonly int ObstacleMask = UnityEngine.LayerMask.GetMask("Obstacle");
    }
	
	/// <summary>
    /// 动画名
    /// </summary>
    public class Animation
    {
        /// <summary>
        /// 播放动画
        /// </summary>
        public static readonly int anim_play = UnityEngine.Animator.StringToHash("Play");
        /// <summary>
        /// 能量动画
        /// </summary>
        public static readonly int EnergyAnimation = UnityEngine.Animator.StringToHash("Energy_ani");
        /// <summary>
        /// 金币动画
        /// </summary>
        public static readonly int MoneyAnimation = UnityEngine.Animator.StringToHash("Money_ani");
        /// <summary>
        /// 继续游戏动画
        /// </summary>
        public static readonly int GoDefAnimation = UnityEngine.Animator.StringToHash("Go_ani");
        /// <summary>
        /// 扭蛋动画
        /// </summary>
        public static readonly int Card_animation = UnityEngine.Animator.StringToHash("CardDob_ani");
        /// <summary>
        /// 菜单关闭
        /// </summary>
        public static readonly int MenuClose = UnityEngine.Animator.StringToHash("MenuClose_ani");
        /// <summary>
        /// 菜单打开
        /// </summary>
        public static readonly int Menu = UnityEngine.Animator.StringToHash("Menu_ani");
        /// <summary>
        /// 标题静止
        /// </summary>
        public static readonly int TitleNormal = UnityEngine.Animator.StringToHash("Normal");
        /// <summary>
        /// 标题向下拉动
        /// </summary>
        public static readonly int TitlePull = UnityEngine.Animator.StringToHash("Pull");
        /// <summary>
        /// 标题弹出
        /// </summary>
        public static readonly int TitlePop = UnityEngine.Animator.StringToHash("Pop");
        /// <summary>
        /// 乘号动画
        /// </summary>
        public static readonly int Times = UnityEngine.Animator.StringToHash("Times");
        /// <summary>
        /// 减少耐力动画
        /// </summary>
        public static readonly int ReduceEnergy = UnityEngine.Animator.StringToHash("Remind_ani");
        /// <summary>
        /// 场景切换
        /// </summary>
        public static readonly int SceneChange = UnityEngine.Animator.StringToHash("SceneChangeClose_ani");
        /// <summary>
        /// 关卡通过
        /// </summary>
        public static readonly int LevelPassed = UnityEngine.Animator.StringToHash("Passed");
        /// <summary>
        /// 关卡胜利
        /// </summary>
        public static readonly int LevelSuccess = UnityEngine.Animator.StringToHash("Success");
        /// <summary>
        /// 关卡开启中
        /// </summary>
        public static readonly int LevelOpening = UnityEngine.Animator.StringToHash("Opening");
        /// <summary>
        /// 关卡锁住中
        /// </summary>
        public static readonly int LevelLock = UnityEngine.Animator.StringToHash("Lock");
        /// <summary>
        /// 关卡进行中
        /// </summary>
        public static readonly int LevelDoing = UnityEngine.Animator.StringToHash("Doing");
        /// <summary>
        /// 点击下一关按钮，停住
        /// </summary>
        public static readonly int GoToStop = UnityEngine.Animator.StringToHash("GuidNext_ani");
        /// <summary>
        /// 点击下一关按钮，下滑开始游戏
        /// </summary>
        public static readonly int GoToGo = UnityEngine.Animator.StringToHash("GuidNextGo_ani");
        /// <summary>
        /// 点击菜单进入默认关卡，进入游戏
        /// </summary>
        public static readonly int GoDef = UnityEngine.Animator.StringToHash("GuidGoDef_ani");
        /// <summary>
        /// 复活
        /// </summary>
        public static readonly int Relive = UnityEngine.Animator.StringToHash("AlreadyRelive");
        /// <summary>
        /// 设置界面打开
        /// </summary>
        public static readonly int SettingOpen = UnityEngine.Animator.StringToHash("Setting2_ani");
        /// <summary>
        /// 设置界面关闭
        /// </summary>
        public static readonly int SettingClose = UnityEngine.Animator.StringToHash("Setting2Close_ani");
        /// <summary>
        /// 无尽关卡通过
        /// </summary>
        public static readonly int EndlessLevelAnimation = UnityEngine.Animator.StringToHash("Prompt2_ani");
        /// <summary>
        /// 道具透视
        /// </summary>
        public static readonly int ItemPerspective = UnityEngine.Animator.StringToHash("Skill_ani");
        /// <summary>
        /// 登录获得logo
        /// </summary>
        public static readonly int Logo = UnityEngine.Animator.StringToHash("Logo_ani");
        /// <summary>
        /// 能量UI提示
        /// </summary>
        public static readonly int Remind_ani = UnityEngine.Animator.StringToHash("Remind_ani");

    }

    public const int MaxEnergy = 20;
    public const int RecoverEnergy = 2;
    public const int MaxOverflowEnergy = 99;
    public const float MainHoodleBig = 0.25f;

    /// <summary>
    /// 刷新活动时间
    /// </summary>
    public class RefreshActivityTime
    {
        /// <summary>
        /// 第一时间点
        /// </summary>
        public const int First = 9;
        /// <summary>
        /// 第二时间点
        /// </summary>
        public const int Second = 12;
        /// <summary>
        /// 第三时间点
        /// </summary>
        public const int Third = 18;
        /// <summary>
        /// 第一时间点文本
        /// </summary>
        public const string FirstText = "9:00";
        /// <summary>
        /// 第二时间点文本
        /// </summary>
        public const string SecondText = "12:00";
        /// <summary>
        /// 第三时间点文本
        /// </summary>
        public const string ThirdText = "18:00";
    }
}
