/*
 * Runs the game's persistent shell: it wires the shared canvas UI, drives startup, and schedules
 * Android notifications whenever the app is paused or quits. Awake resolves fixed child paths and
 * button listeners. Start launches the Init coroutine, which loads config, player data and
 * language behind a timed logo and then shows the Start panel. The title bar, shop and energy
 * panels, dialogs, rating prompt and scene transitions are exposed as public calls for other
 * screens, reached through the static Instance. Update only polls the Android back key, which
 * needs two presses to quit.
 */
using Area730.Notifications;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class Global : MonoBehaviour
{
    /// <summary>
    /// Running id counter for scheduled notifications; each notification takes the next value, and
    /// it returns to 0 when the app resumes and all notifications are cancelled.
    /// </summary>
    private int NotificationNum = 0;
    /// <summary>
    /// Assigned in Awake, so other scripts can use it only after this object has awoken; a later
    /// Awake on another copy replaces it.
    /// </summary>
    public static Global Instance;
    /// <summary>
    /// Holds the startup coroutine; once it exists and is no longer running, OnApplicationPause
    /// treats startup as finished.
    /// </summary>
    public Task InitTask;
    public int NowChoiceLevel;
    public bool LastResult;
    public int NowGold;

    private Text             RefreshText;
    private Animator         _RefreshAnimator;
    private UILocalizer      DialogLocalizer;
    private Text             _DialogText;
    private Animator         _DialogAnimator;
    private Text             _RewardText;
    private Animator         _RewardAnimator;
    private GameObject       _Logo;
    /// <summary>
    /// Measures the minimum time the logo stays visible while startup work runs.
    /// </summary>
    private Timer            _LogoTimer = new Timer();
    private GameObject       _Title;
    private Animator         _TitleAnimator;
    private Text             _MoneyText;
    private Animator         _MoneyAnimator;
    private Text             _EnergyText;
    private Image            _EnergyImage;
    private Animator         _EnergyAnimator;
    private Button           _Button;
    /// <summary>
    /// Always points at the newest energy-recovery run, because each run replaces it before waiting
    /// again, so Stop reaches the live one.
    /// </summary>
    private Task             _RefreshEnergyTask;
    private Shop             _Shop;
    public  Energy           Energy;
    private Camera           _MappingCamera;
    private Transform        _MappingParent;
    /// <summary>
    /// Created lazily on the first MappingMainHoodle call and reused after that.
    /// </summary>
    private RenderTexture    _MappingTexture;

    public bool              IsNext;
    private Animator         _ReduceEnergyAnimator;
    private Animator         _SceneChangeAnimator;

    private GameObject EvaluateGameObject;
    /// <summary>
    /// The prompt kind currently on screen; the No handler uses it to decide which refusal to
    /// record.
    /// </summary>
    private EvaluateType _EvaluateType;

    public bool ShowRestart = true;



    private Animator          _LogoAnimator;

    void Awake()
    {

        // Set first, so the rest of Awake and any later caller can reach this object through
        // Instance.
        Instance = this;

        Application.targetFrameRate = 30;

        // Every Find path here must exist under this object, or the chained GetComponent throws
        // and Awake stops partway.
        RefreshText              = transform.Find("Canvas/Prompt/Time").       GetComponent<Text>();
        _RefreshAnimator         = transform.Find("Canvas/Prompt").            GetComponent<Animator>();
        DialogLocalizer          = transform.Find("Canvas/Dialog/Text").       GetComponent<UILocalizer>();
        _DialogText              = transform.Find("Canvas/Dialog/Text").       GetComponent<Text>();
        _DialogAnimator          = transform.Find("Canvas/Dialog").            GetComponent<Animator>();
        _RewardText              = transform.Find("Canvas/Reward/Font").       GetComponent<Text>();
        _RewardAnimator          = transform.Find("Canvas/Reward").            GetComponent<Animator>();
        _Logo                    = transform.Find("Canvas/Logo").              gameObject;
        _LogoAnimator            = _Logo.transform                             .GetComponent<Animator>();
        _MappingCamera           = GameObject.Find("Camera")                   .GetComponent<Camera>();
        _MappingParent           = GameObject.Find("Camera/Mapping")           .transform;

        _Title                   = transform.Find("Canvas/Title").             gameObject;
        _TitleAnimator           = _Title                                     .GetComponent<Animator>();
        _MoneyText               = _Title.transform.Find("Money/Number").      GetComponent<Text>();
        _MoneyAnimator           = _Title.transform.Find("Money").             GetComponent<Animator>();
        _EnergyText              = _Title.transform.Find("Energy/Number").     GetComponent<Text>();
        _EnergyImage             = _Title.transform.Find("Energy/Coin").       GetComponent<Image>();
        _EnergyAnimator          = _Title.transform.Find("Energy").            GetComponent<Animator>();
        // _Button is only a scratch variable for wiring listeners; after Awake it is left holding
        // the rating prompt's Yes button.
        _Button                  = _Title.transform.Find("Money/Add").         GetComponent<Button>();
        _Button.onClick.AddListener(OpenShopPanel);
        _Button                  = _Title.transform.Find("Energy/Add").        GetComponent<Button>();
        _Button.onClick.AddListener(OpenEnergyPanel);

        // The title bar stays hidden until ShowTitle refreshes its numbers and subscribes it to
        // player changes.
        _Title.SetActive(false);

        _Shop                    = new Shop(transform.Find("Canvas/Shop"));
        Energy                   = new Energy(transform.Find("Canvas/Energy"));

        _ReduceEnergyAnimator    = transform.Find("Canvas/Remind").            GetComponent<Animator>();
        _SceneChangeAnimator     = transform.Find("Canvas/SceneChange").       GetComponent<Animator>();

        EvaluateGameObject       = transform.Find("Canvas/Evaluate").          gameObject;
        EvaluateGameObject                                                     .SetActive(false);
        _Button                  = EvaluateGameObject.transform.Find("Evaluate/NoButton").  GetComponent<Button>();
        _Button.onClick.AddListener(OnEvaluateNo);
        _Button                  = EvaluateGameObject.transform.Find("Evaluate/LaterButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnEvaluateLater); 
        _Button                  = EvaluateGameObject.transform.Find("Evaluate/YesButton").  GetComponent<Button>();
        _Button.onClick.AddListener(OnEvaluateYes);    

        gameObject                                                             .AddComponent<IAPManager>();

        GameCenterManager.Authenticate();

        EscapeStartTime_ = 0.0f;
        EscapeText_ = transform.Find("Canvas/Escape").GetComponent<Text>();
        EscapeTextStartColor_ = EscapeText_.color;
        // The end colour is the start colour with alpha 0, so the back-key hint can fade out by
        // interpolating between the two.
        EscapeTextEndColor_ = EscapeText_.color;
        EscapeTextEndColor_.a = 0.0f;
        EscapeText_.gameObject.SetActive( false );
    }

    /// <summary>
    /// Copies gold and energy from PlayerSys into the title bar and replays its bump animations. It
    /// is also the handler ShowTitle adds to the coin and energy events, so every change redraws
    /// both counters. Unlimited energy swaps the icon to the "Energy6" sprite; otherwise "Energy1"
    /// is used.
    /// </summary>
    private void RefreshTitleInformation()
    {
        _MoneyText.text          = PlayerSys.Instance.GetAllGold()     .ToString();
        _MoneyAnimator.Play(Def.Animation.MoneyAnimation);

        _EnergyText.text         = PlayerSys.Instance.GetEnergy().      ToString();
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            _EnergyImage.sprite      = SpriteManager.Instance.GetSprite("Energy6");

        }
        else
        {
            _EnergyImage.sprite      = SpriteManager.Instance.GetSprite("Energy1");

        }
        _EnergyAnimator.Play(Def.Animation.EnergyAnimation);

    }

    /// <summary>
    /// The data config load finishes before anything else runs. The logo timer then starts, and
    /// audio, save data and language load during the 2.5 seconds, so the logo shows for at least
    /// that long. Shop and energy panels are filled only after loading, then the Start panel opens.
    /// </summary>
    public IEnumerator Init()
    {
        yield return GlobalConfig.LoadDataConfig();

        _LogoAnimator.Play( Def.Animation.Logo );
        _LogoTimer.Startup(2.5f);

        CreateAudioControl();
        PlayerSys.Instance.LoadArchive();
        InitLocalizationManager();

        // Waits one frame at a time until the 2.5 seconds pass; if loading took longer, the loop
        // ends at once.
        while ( !_LogoTimer.TimeOver() )
        {
            yield return null;
        }
        _Logo.SetActive(false);

        _Shop.                                                                 SetInformation();
        Energy.                                                                SetInformation();
        UIPanelManager       .                                                 Show<Start>();
    }

    private void Start()
    {
        InitTask = new Task(Init(), true);
        Application.targetFrameRate  = 30;
    }

    /// <summary>
    /// Shows a fixed text through the plain-string dialog, waits three seconds of scaled time, then
    /// quits the application.
    /// </summary>
    private IEnumerator WaitQuit()
    {
        Instance.ShowDialog("测试已结束，敬请期待正式版本！");
        yield return new WaitForSeconds(3f);
        Application.Quit();
    }

    void Update()
    {
        QuitListen();
    }


    private void InitLocalizationManager()
    {
        LocalizationManager.Instance.CurLanguage = LocalizationManager.GetSystemLanguage();
    }
    private void CreateAudioControl()
    {
        AudioSource Sound      = transform.Find("Audio/Sound").GetComponent<AudioSource>();
        AudioSource Music      = transform.Find("Audio/Music").GetComponent<AudioSource>();
        AudioControl.CreateAudioControl(Music, Sound);
    }
    /// <summary>
    /// Shows the next refresh hour as "H:00" with no padding: 9 becomes "9:00" and 21 becomes
    /// "21:00".
    /// </summary>
    public void ShowRefreshText(int hour)
    {
        RefreshText.text = hour.ToString() + ":00";
        _RefreshAnimator.SetTrigger( Def.Animation.anim_play );
    }
    /// <summary>
    /// Text comes from the localizer by id, and the dialog animator is triggered rather than played
    /// directly.
    /// </summary>
    public void ShowDialog( int localizerId )
    {
        DialogLocalizer.Apply( localizerId );
        _DialogAnimator.SetTrigger( Def.Animation.anim_play );
    }
    public void ShowDialog( string dialogContext )
    {
        _DialogText.text = dialogContext;
        _DialogAnimator.SetTrigger( Def.Animation.anim_play );
    }
    public void ShowReward(string rewardContext)
    {
        _RewardText.text = rewardContext;
        _RewardAnimator.Play( Def.Animation.Remind_ani);
    }

    /// <summary>
    /// Renders a slowly spinning model of the chosen item into a shared 100×100 texture with a
    /// 24-bit depth buffer. The texture and camera target are set up once. Each call clears the
    /// previous model, so only one is shown. The same texture is returned every time, so earlier
    /// holders now show the new model.
    /// </summary>
    public RenderTexture MappingMainHoodle( int id )
    {
        if (_MappingTexture == null)
        {
            _MappingTexture = new RenderTexture( 100, 100, 24 );
            _MappingCamera.targetTexture = _MappingTexture;
        }
        Utility.ClearChild( _MappingParent );
        // The prefab path is "MainHoodle/" plus the Resource name from the config entry for id.
        GameObject obj                                                         = Instantiate(Resources.Load<GameObject>("MainHoodle/" + GlobalConfig.GetProtoMainHoodleById(  id ).Resource  )  );
        // The gameplay component is removed because the copy is only for display; Unity runs
        // Destroy at the end of the frame.
        Destroy(obj.GetComponent<MainHoodle>());
        Rigidbody rigidBody                                                    = obj.GetComponent<Rigidbody>();
        rigidBody.useGravity                                                   = false;
        rigidBody.freezeRotation                                               = false;
        // Gravity is off and the body keeps spinning about the z axis at 1.3 radians per second.
        rigidBody.angularVelocity                                              = Vector3.forward * 1.3f;

        Utility.AddChild( _MappingParent, obj, false );
        return _MappingTexture;
    }


    /// <summary>
    /// With timeScale at 0, scaled-time waits such as ToGame's delay and the energy recovery wait
    /// stall, and Time.time stops, which freezes the back-key fade.
    /// </summary>
    public void Pause()
    {
        Time.timeScale = 0.0f;    
    }
    public void UnPause()
    {
        Time.timeScale = 1.0f;
    }



    /// <summary>
    /// Shows the title bar with current numbers and restarts the energy-recovery countdown.
    /// RefreshTitleInformation is subscribed to the coin and energy events only if it is not
    /// already in the invocation list. Delegate equality compares target and method, so the new
    /// Action here matches an existing subscription, and repeated calls add no duplicates. Only the
    /// entry animation depends on type.
    /// </summary>
    public void ShowTitle(TitleType type = TitleType.Pull)
    {
        RefreshTitleInformation();
        _Title.SetActive( true );

        if (_RefreshEnergyTask != null && _RefreshEnergyTask.Running)
        {
            _RefreshEnergyTask.Stop();
        }
        _RefreshEnergyTask = new Task( RefreshEnergyCoroutine(), true );

        if (PlayerSys.Instance.RefreshCoin == null ||  Array.IndexOf(PlayerSys.Instance.RefreshCoin                                   .GetInvocationList(), new Action(RefreshTitleInformation))   < 0)
        {
            PlayerSys.Instance.RefreshCoin                                                       += RefreshTitleInformation;
        }
        if (PlayerSys.Instance.RefreshEnergy == null ||Array.IndexOf(PlayerSys.Instance.RefreshEnergy                      .GetInvocationList(), new Action(RefreshTitleInformation))   < 0)
        {
            PlayerSys.Instance.RefreshEnergy                                                     += RefreshTitleInformation;
        }

        switch (type)
        {
            case TitleType.Normal   : { _TitleAnimator.Play( Def.Animation.TitleNormal ); } break;
            case TitleType.Pull     : { _TitleAnimator.Play( Def.Animation.TitlePull ); } break;
            case TitleType.Pop      : { _TitleAnimator.Play( Def.Animation.TitlePop ); } break;
        }
    }
    /// <summary>
    /// When energy is below Def.MaxEnergy, waits the time PlayerSys reports until the next point
    /// recovers, then starts a fresh run that checks energy again. The chain ends once energy
    /// reaches the maximum. The coroutine updates no UI itself.
    /// </summary>
    private IEnumerator RefreshEnergyCoroutine()
    {
        if (PlayerSys.Instance.GetEnergy() < Def.MaxEnergy)
        {
            yield return new WaitForSeconds((float)PlayerSys.Instance.GetRecoverEnergy().TotalSeconds);
            _RefreshEnergyTask = new Task(RefreshEnergyCoroutine(), true);
        }

    }
    /// <summary>
    /// Reverses ShowTitle: it hides the bar, stops the recovery chain and removes the handler only
    /// if it is present, so calling it twice is harmless.
    /// </summary>
    public void CloseTitle()
    {
        _Title.SetActive(false);

        if (_RefreshEnergyTask != null && _RefreshEnergyTask.Running)
        {
            _RefreshEnergyTask                                                   .Stop();
        }

        if (PlayerSys.Instance.RefreshCoin != null && Array.IndexOf(PlayerSys.Instance.RefreshCoin                                   .GetInvocationList(), new Action(RefreshTitleInformation)) >= 0)
        {
            PlayerSys.Instance.RefreshCoin                                                     -= RefreshTitleInformation;
        }

        if (PlayerSys.Instance.RefreshEnergy != null && Array.IndexOf(PlayerSys.Instance.RefreshEnergy                      .GetInvocationList(), new Action(RefreshTitleInformation)) >= 0)
        {
            PlayerSys.Instance.RefreshEnergy                                                   -= RefreshTitleInformation;
        }
    }
    
    /// <summary>
    /// The shop is told whether the title bar is visible at the moment it opens.
    /// </summary>
    public void OpenShopPanel()
    {
        AudioControl.Instance                                                 .PlaySound(AudioControl.SoundType.Button);
        _Shop.                                                                 Show(_Title.activeSelf);
    }
    public void OpenEnergyPanel()
    {
        AudioControl.Instance                                                 .PlaySound(AudioControl.SoundType.Button);
        Energy.                                                                Show(_Title.activeSelf);
    }



    /// <summary>
    /// Only after startup has finished. Going to background schedules reminders; coming back
    /// cancels and clears all of them and restarts ids at 1, so the next pause schedules a full
    /// fresh set.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (InitTask != null && !InitTask.Running)
        {
            if (pauseStatus)
            {
                AddEverydayNotification();
            }
            else
            {
                AndroidNotifications.cancelAll();
                AndroidNotifications.clearAll();
                NotificationNum = 0;
            }
        }
    }

    /// <summary>
    /// Schedules the reminders again on quit, without the startup check used on pause.
    /// </summary>
    void OnApplicationQuit()
    {
        AddEverydayNotification();
    }

    /// <summary>
    /// Schedules three daily-repeating activity reminders, three one-off comeback reminders, and an
    /// energy-full reminder when energy is not at maximum. Which three offsets follow the next
    /// activity refresh depends on the current hour compared with the three refresh hours in
    /// Def.RefreshActivityTime.
    /// </summary>
    private void AddEverydayNotification()
    {
        if ( ( System.DateTime.Now.Hour < Def.RefreshActivityTime.First ) || (System.DateTime.Now.Hour >= Def.RefreshActivityTime.Third && System.DateTime.Now.Hour <= 24 )  )
        {
            // Before the first refresh hour or from the third on: the next refresh, then 3 and 9
            // hours after it.
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime());
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime() + new System.TimeSpan(3, 0, 0));
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime() + new System.TimeSpan(9, 0, 0));
        }
        else if (System.DateTime.Now.Hour >= Def.RefreshActivityTime.First && System.DateTime.Now.Hour < Def.RefreshActivityTime.Second)
        {
            // Between the first and second refresh hours: the next refresh, then 6 and 21 hours
            // after it.
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime());
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime() + new System.TimeSpan(6, 0, 0));
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime() + new System.TimeSpan(21, 0, 0));
        }
        else if (System.DateTime.Now.Hour >= Def.RefreshActivityTime.Second && System.DateTime.Now.Hour < Def.RefreshActivityTime.Third)
        {
            // Between the second and third refresh hours: the next refresh, then 15 and 18 hours
            // after it.
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime());
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime() + new System.TimeSpan(15, 0, 0));
            AddEverydayNotification(PlayerSys.Instance.GetLeftActivityRefreshTime() + new System.TimeSpan(18, 0, 0));
        }

        // Comeback reminders fire once, one, three and seven days from now.
        AddCallBackNotification(new System.TimeSpan(24, 0, 0));
        AddCallBackNotification(new System.TimeSpan(72, 0, 0));
        AddCallBackNotification(new System.TimeSpan(168, 0, 0));

        if (PlayerSys.Instance.GetEnergy() < Def.MaxEnergy)
        {
            NotificationBuilder notificationBuilder = new NotificationBuilder(++NotificationNum,
                          LocalizationManager.Instance.GetCurLocal(1002),
                          LocalizationManager.Instance.GetCurLocal(1003));
            // Time until full energy is the wait for the next point plus Def.RecoverEnergy minutes
            // for each further missing point. For example, with a maximum of 5, current 2, 10
            // minutes per point and 4 minutes until the next point, the delay is 4 + 10 × 2 = 24
            // minutes.
            System.TimeSpan delayTimeSpan = PlayerSys.Instance.GetRecoverEnergy() + new System.TimeSpan(0, Def.RecoverEnergy * (Def.MaxEnergy - PlayerSys.Instance.GetEnergy() - 1), 0);
            notificationBuilder.setDelay(delayTimeSpan);
            notificationBuilder.setDefaults(-1);
            notificationBuilder.setSmallIcon("icon");
            notificationBuilder.setLargeIcon("icon");
            notificationBuilder.setRepeating(false);
            Notification notification = notificationBuilder.build();
            AndroidNotifications.scheduleNotification(notification);
        }
    }

    /// <summary>
    /// Each call takes a new id from NotificationNum and schedules a reminder with text 1000/1001
    /// that repeats every 24 hours after the first delay.
    /// </summary>
    private void AddEverydayNotification(TimeSpan delayTimeSpan)
    {
        ++NotificationNum;
        NotificationBuilder notificationBuilder = new NotificationBuilder(NotificationNum,
    LocalizationManager.Instance.GetCurLocal(1000),
    LocalizationManager.Instance.GetCurLocal(1001));
        notificationBuilder.setDelay(delayTimeSpan);
        notificationBuilder.setDefaults(-1);
        notificationBuilder.setSmallIcon("icon");
        notificationBuilder.setLargeIcon("icon");
        notificationBuilder.setInterval(new System.TimeSpan(24,0,0));
        notificationBuilder.setRepeating(true);
        Notification notification = notificationBuilder.build();
        AndroidNotifications.scheduleNotification(notification);
    }

    /// <summary>
    /// Same as the daily reminder but with texts 1004/1005 and no repeat.
    /// </summary>
    private void AddCallBackNotification(TimeSpan delayTimeSpan)
    {
        ++NotificationNum;
        NotificationBuilder notificationBuilder = new NotificationBuilder(NotificationNum,
    LocalizationManager.Instance.GetCurLocal(1004),
    LocalizationManager.Instance.GetCurLocal(1005));
        notificationBuilder.setDelay(delayTimeSpan);
        notificationBuilder.setDefaults(-1);
        notificationBuilder.setSmallIcon("icon");
        notificationBuilder.setLargeIcon("icon");
        notificationBuilder.setRepeating(false);
        Notification notification = notificationBuilder.build();
        AndroidNotifications.scheduleNotification(notification);
    }

    public void ShowReduceEnergy()
    {
        _ReduceEnergyAnimator.Play(Def.Animation.ReduceEnergy);
    }

    /// <summary>
    /// The panel switches 0.6 seconds of scaled time after the transition animation starts, so the
    /// animation covers the swap. Normal mode opens Game; otherwise EndLessGame opens.
    /// </summary>
    public void ShowSceneChange(bool isNormal = true)
    {
        _SceneChangeAnimator.Play(Def.Animation.SceneChange);
        new Task(ToGame(isNormal), true);
    }
    private IEnumerator ToGame(bool isNormal)
    {
        yield return new WaitForSeconds(0.6f);
        if (isNormal)
        {
            UIPanelManager.Show<Game>();

        }
        else
        {
            UIPanelManager.Show<EndLessGame>();
        }
    }
    public enum TitleType
    {
        Normal,
        Pull,
        Pop,
    }


    public enum EvaluateType
    {
        Invalid,
        Skin,
        BossLevel,
        EndlessMaxScore,
    }
    /// <summary>
    /// Shows the rating prompt only if the player has never rated and has not declined the prompt
    /// for this type. Invalid matches no case, so it never opens the prompt.
    /// </summary>
    public void ShowEvaluatePanel(EvaluateType type)
    {
        if (!PlayerSys.Instance.IsAlreadyGiveScore())
        {
            bool isShow = false;
            switch (type)
            {
                case EvaluateType.Skin:
                    {
                        if (!PlayerSys.Instance.IsRejectGetSkinGiveScore())
                        {
                            isShow = true;
                        }
                    }
                    break;
                case EvaluateType.BossLevel:
                    {
                        if (!PlayerSys.Instance.IsRejectFinishBossLevelGiveScore())
                        {
                            isShow = true;
                        }
                    }
                    break;
                case EvaluateType.EndlessMaxScore:
                    {
                        if (!PlayerSys.Instance.IsRejectEndlessMaxScoreGiveScore())
                        {
                            isShow = true;
                        }
                    }
                    break;
            }
            if (isShow)
            {
                _EvaluateType = type;
                EvaluateGameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Declining records a refusal only for the kind shown, so the other kinds can still prompt
    /// later.
    /// </summary>
    private void OnEvaluateNo()
    {
        switch (_EvaluateType)
        {
            case EvaluateType.Skin:
                {
                    PlayerSys.Instance.SetAlreadyRejectGetSkinGiveScore();
                }
                break;
            case EvaluateType.BossLevel:
                {
                    PlayerSys.Instance.SetAlreadyRejectFinishBossLevelGiveScore();
                }
                break;
            case EvaluateType.EndlessMaxScore:
                {
                    PlayerSys.Instance.SetAlreadyRejectEndlessMaxScoreGiveScore();
                }
                break;
        }
        _EvaluateType = EvaluateType.Invalid;
        EvaluateGameObject.SetActive(false);
    }
    /// <summary>
    /// Closes the prompt without recording anything, so the same kind can appear again.
    /// </summary>
    private void OnEvaluateLater()
    {
        EvaluateGameObject.SetActive(false);
        _EvaluateType = EvaluateType.Invalid;
    }
    /// <summary>
    /// Records that the player rated, which stops every later prompt, then opens the store page.
    /// </summary>
    private void OnEvaluateYes()
    {
        PlayerSys.Instance.SetAlreadyGiveScore();
        EvaluateGameObject.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzlegame");

    }


    // ---- CALLBACK ESCAPE KEY
    // ---- ONLY ON ANDROID

    private float EscapeStartTime_;
    /// <summary>
    /// EscapeStartTime_ equal to 0 means no back-key press is pending; any other value is the
    /// Time.time of the first press.
    /// </summary>
    private Text EscapeText_;
    private Color EscapeTextStartColor_;
    private Color EscapeTextEndColor_;
    /// <summary>
    /// Becomes true only on a later frame without a press, so a single press cannot also count as
    /// the second press.
    /// </summary>
    private bool CanLeave_;

    /// <summary>
    /// Fade speed per second: with 0.5 the hint takes 2 seconds to fade out fully.
    /// </summary>
    private float DisappearCoefficient = 0.5f;

    /// <summary>
    /// On Android, a first back press starts the hint. Every following frame without a press shows
    /// it, allows leaving and fades it by (now − start) × 0.5. A second press before the fade ends
    /// quits. For example, with a first press at 10.0 s, the hint is half faded at 11.0 s and gone
    /// at 12.0 s. Then the timer and flag reset, and the next press starts over.
    /// </summary>
    public void QuitListen()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                {
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        if (EscapeStartTime_ == 0.0f)
                        {
                            EscapeStartTime_ = Time.time;
                            EscapeText_.color = EscapeTextStartColor_;
                        }
                        else
                        {
                            if (CanLeave_ == true)
                                Application.Quit();
                        }
                    }
                    else
                    {
                        if (EscapeStartTime_ != 0.0f)
                        {
                            CanLeave_ = true;
                            EscapeText_.gameObject.SetActive(true);
                            // Color.Lerp clamps its factor to 0..1, so the colour stops at full
                            // transparency rather than going past it.
                            EscapeText_.color = Color.Lerp(EscapeTextStartColor_, EscapeTextEndColor_, (Time.time - EscapeStartTime_) * DisappearCoefficient);
                            if (EscapeText_.color.a <= 0.0f)
                            {

                                // The hint stays active with alpha 0; only the timer and flag are
                                // reset.
                                EscapeStartTime_ = 0.0f;
                                CanLeave_ = false;
                            }
                        }
                    }

                }
                break;
            default:
                {

                }
                break;
        }
    }
}
