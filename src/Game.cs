/*
 * Runs one level of a marble-flicking game as a UI panel. CustomShow builds the scene: it
 * instantiates the chosen level prefab, wraps its triggers, mounts the skinned main hoodle,
 * registers the other hoodles with it and picks the gold reward. While every hoodle is at rest,
 * CustomUpdate lets a drag rotate the aim direction _Dir, draws the aim line and a predicted
 * bounce line from three parallel raycasts, and fills a power ring while the Go button is held.
 * Releasing Go passes _Dir and the fill to AddForce and starts a stop timer, after which the same
 * button can put all moving hoodles to sleep. WaitShowEnd stops play and, two seconds later,
 * ShowEnd opens a win or lose panel whose buttons restart, buy or watch an ad for one more shot,
 * or leave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal class Game : UIPanelBehaviour
{
    private const int COUNT_DOWN = 5;

    // 球的实际大小比较小，计算比例用这个
    private const float BallBig = 100;

    /// <summary>
    /// Per-frame step of the power ring. Through PingPong the fill climbs from 0 to 1 in 50 held
    /// frames and falls back to 0 over the next 50.
    /// </summary>
    private const float SliderCoefficient = 0.02f;

    /// <summary>
    /// UI length that a full aim line covers. A scene distance d gives fillAmount d * 100 / 1570,
    /// so a 15.7-unit path fills the image completely.
    /// </summary>
    private const float LineLong = 1570;

    /// <summary>
    /// Set to this panel in CustomAwake so other code can reach the running game.
    /// </summary>
    public static Game Instance;

    private MeshRenderer _PlaneMesh;

    private GameObject _level;

    private Transform _HoodleParent;

    public MainHoodle _MainHoodle;

    private Image _LineImage;

    private GameObject _ReflectionLine;

    private Text _StepsText;

    private Transform _GuidTrans;

    private GameDef.LevelDefine _NowLevel;

    /// <summary>
    /// Filled in CustomShow and cleared in CustomHide, so each show starts from an empty list
    /// instead of appending to the last level's triggers.
    /// </summary>
    public List<Trigger> _Triggers = new List<Trigger>();
    /// <summary>
    /// Cleared by WaitShowEnd and set again by CustomShow, a purchase or an ad relive; aiming and
    /// shooting in CustomUpdate and OnGoUp require it.
    /// </summary>
    private bool IsGaming = true;

    private GameObject _PowerGameObject;

    private Image _PowerSlider;

    /// <summary>
    /// Counts the frames Go has been held and drives RefreshPower's ping-pong; reset on the first
    /// settled frame and on hide.
    /// </summary>
    private int _PowerCoefficient;

    private Transform _GoButton;

    private Animator _GoAnimator;

    private AudioSource _GoAudio;

    private float _OldCoefficient;

    /// <summary>
    /// Set only when a press starts away from the UI, so a drag that begins on a button never
    /// rotates the aim.
    /// </summary>
    private bool _CanCheck;

    /// <summary>
    /// Half the orthographic view width, already multiplied by BallBig, computed once in
    /// CustomAwake from the screen aspect ratio.
    /// </summary>
    private float HalfCameraWidth;

    private float HalfCameraHeight;

    private GameObject _EndPanel;

    private EventTrigger _GoEventTrigger;

    private Button _Button;

    private GameObject _Win;

    private Text _NowGetGoldText;

    private GameObject _Lose;

    private Text _OneMoreTimeConsume;

    private Transform _EffectParent;

    /// <summary>
    /// Aim direction on the XZ plane, rotated by drags, drawn by RefreshLine and handed to AddForce
    /// on release.
    /// </summary>
    private Vector3 _Dir;

    /// <summary>
    /// Vector from the main hoodle to the pointer's previous world position; each drag frame
    /// rotates _Dir by the angle between it and the new vector.
    /// </summary>
    private Vector3 _StartDir;

    private GameObject _RestartGameObject;

    private Text _ReduceNum2;

    private Toggle _ShowToggle;

    //菜单
    private Animator _MenuAnimator;

    private bool _IsOpen;

    /// <summary>
    /// True between OnGoDown and OnGoUp; CustomUpdate charges the power ring only while it is set.
    /// </summary>
    private bool _GoDown;

    private GameObject _GoMask;
    private Animator ReLiveVideoAnimator;


    /// <summary>
    /// Becomes true once the stop timer has expired while hoodles still move, and is cleared on
    /// every frame in which all have finished; OnGoUp only sleeps hoodles when it is set.
    /// </summary>
    private bool _CanStop;

    // 记录右划下
    private bool _PressStop;

    /// <summary>
    /// True while hoodles move; the first frame in which all are finished runs the reset block in
    /// CustomUpdate once and clears it.
    /// </summary>
    private bool FirstStop = true;

    /// <summary>
    /// Restarted with the level's MaxOverTime on each shot; its expiry is what enables the stop
    /// action.
    /// </summary>
    private Timer _StopTimer = new Timer();

    /// <summary>
    /// Raycast results reused by RefreshReflectionLine every frame instead of being allocated each
    /// time.
    /// </summary>
    private RaycastHit _MidHitInfo = new RaycastHit();

    private RaycastHit _SideHitInfo = new RaycastHit();

    private RaycastHit _OtherSideHitInfo = new RaycastHit();

    /// <summary>
    /// Caches UI and scene children by hierarchy path and wires every button; a missing path makes
    /// Find return null and the chained GetComponent throw. _Button is reused as a scratch variable
    /// for each listener.
    /// </summary>
    protected override void CustomAwake()
    {
        Instance = this;
        _HoodleParent = transform.Find("Scene/Hoodle").transform;
        _PlaneMesh = transform.Find("Scene/Desk/Plane").GetComponent<MeshRenderer>();

        _LineImage = transform.Find("UI/GameUI/LineImage").GetComponent<Image>();
        _ReflectionLine = transform.Find("UI/GameUI/ReflectionLine").gameObject;

        _StepsText = transform.Find("UI/GameUI/Steps/Num").GetComponent<Text>();

        _GoButton = transform.Find("UI/GameUI/GoButton/GoButton");
        _GoAnimator = transform.Find("UI/GameUI/GoButton").GetComponent<Animator>();
        _GoAudio = transform.Find("UI/GameUI/GoButton").GetComponent<AudioSource>();
        _GoMask = transform.Find("UI/GameUI/GoButton/GoMask").gameObject;

        // Press and release are handled separately, so holding Go charges the power ring and
        // letting go fires the shot.
        EventTriggerListener.Get(_GoButton.gameObject).onDown = OnGoDown;
        EventTriggerListener.Get(_GoButton.gameObject).onUp = OnGoUp;

        _MenuAnimator = transform.Find("UI/GameUI/Menu").GetComponent<Animator>();
        _Button = transform.Find("UI/GameUI/Menu/MenuButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnMenuClick);

        _Button = transform.Find("UI/GameUI/Menu/HomeButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnBackButtonClick);

        _Button = transform.Find("UI/GameUI/Menu/AgainButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnRestartButtonClick);

        _PowerGameObject = transform.Find("UI/GameUI/PowerSlider").gameObject;

        _PowerCoefficient = 0;
        _PowerSlider = transform.Find("UI/GameUI/PowerSlider/PowerCircle").GetComponent<Image>();
        _PowerSlider.fillAmount = 0f;
        _PowerGameObject.SetActive(false);

        // Converts the camera's half extents to UI units. For example, orthographicSize 5 on a
        // 1920x1080 screen gives 5 * 1.778 * 100 ≈ 888.9 for the width and 500 for the height.
        HalfCameraWidth = UnityEngine.Camera.main.orthographicSize * ((float)Screen.width / Screen.height) * BallBig;
        HalfCameraHeight = UnityEngine.Camera.main.orthographicSize * BallBig;

        _EndPanel = transform.Find("UI/EndUI").gameObject;
        _EndPanel.SetActive(false);
        _Win = _EndPanel.transform.Find("EndUI/Win").gameObject;
        _NowGetGoldText = _Win.transform.Find("Win_Mon/Number").GetComponent<Text>();
        _Button = _Win.transform.Find("NextButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnNextClick);
        _Button = _Win.transform.Find("HomeButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnHomeClick);

        _Lose = _EndPanel.transform.Find("EndUI/Lose").gameObject;
        _OneMoreTimeConsume = _Lose.transform.Find("AddButton/Num").GetComponent<Text>();
        _Button = _Lose.transform.Find("HomeButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnHomeClick);
        _Button = _Lose.transform.Find("AgainButton").GetComponent<Button>();
        _Button.onClick.AddListener(LoseRestartButtonClick);
        _Button = _Lose.transform.Find("AddButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnBuyClick);
        _Button = _Lose.transform.Find("ViewButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnVideoClick);
        ReLiveVideoAnimator = _Lose.transform.Find("ViewButton").GetComponent<Animator>();

        _EffectParent = transform.Find("Scene/Effect").transform;

        _RestartGameObject = transform.Find("UI/EnergyAgain").gameObject;
        _Button = _RestartGameObject.transform.Find("EnergyAgain/Yes").GetComponent<Button>();
        _Button.onClick.AddListener(OnYesButtonClick);
        _Button = _RestartGameObject.transform.Find("EnergyAgain/No").GetComponent<Button>();
        _Button.onClick.AddListener(OnNoButtonClick);
        _ReduceNum2 = _RestartGameObject.transform.Find("EnergyAgain/Reduce2Num").GetComponent<Text>();
        _ShowToggle = _RestartGameObject.transform.Find("EnergyAgain/Remind").GetComponent<Toggle>();
        _ShowToggle.onValueChanged.AddListener(OnShowRestartChange);
    }

    /// <summary>
    /// Resets panel state, then builds the level chosen in Global.Instance.NowChoiceLevel. The main
    /// hoodle must exist before the Hoodles block runs, because each hoodle is registered through
    /// it.
    /// </summary>
    protected override void CustomShow()
    {
        _RestartGameObject.SetActive(false);
        AudioControl.Instance.PlayMusic(AudioControl.MusicType.Game);

        _EndPanel.SetActive(false);
        IsGaming = true;
        _IsOpen = false;

        _CanCheck = false;
        _GoMask.SetActive(false);
        Global.Instance.CloseTitle();

        InspectorList _InspectorList = Resources.Load<InspectorList>("Levels/Levels");
        // Levels are numbered from 1 and the prefab list from 0, so level 1 loads LevelList[0].
        _level = GameObject.Instantiate(_InspectorList.LevelList[Global.Instance.NowChoiceLevel - 1]);
        _NowLevel = GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel);
        // The next unbeaten level pays FirstReward and any other level pays NormalReward. With max
        // level 4, choosing 5 gives the first reward, while choosing 3 gives the normal one.
        if (PlayerSys.Instance.GetMaxLevel() + 1 == Global.Instance.NowChoiceLevel)
        {
            //第一次通关
            Global.Instance.NowGold = _NowLevel.FirstReward;
        }
        else
        {
            // 重复关卡
            Global.Instance.NowGold = _NowLevel.NormalReward;
        }

        _PlaneMesh.sharedMaterial = Resources.Load<Material>("Material/" + _NowLevel.SceneMaterial);
        _level.transform.SetParent(_HoodleParent);

        _GuidTrans = _level.transform.Find("Canvas/Guid");

        // Trigger objects come from an InspectorList on the "Trigger" child when one is present,
        // otherwise from its direct children in hierarchy order.
        Transform _tf = _level.transform.Find("Trigger");
        InspectorList _il = _tf.GetComponent<InspectorList>();
        if (_il) //如果是通过InspectorList组织Trigger的话
        {
            for (int i = 0; i < _il.LevelList.Count; i++)
            {
                _Triggers.Add(new Trigger(_il.LevelList[i]));
            }
        }
        else
        {
            for (int i = 0; i < _tf.childCount; i++)
            {
                _Triggers.Add(new Trigger(_tf.GetChild(i).gameObject));
            }
        }

        // Mount point inside the level under which the skin's main hoodle prefab is placed.
        Transform _parent = _level.transform.Find("MainHoodle");

        TDGAManager.Instance.OnEvent("皮肤使用", "皮肤ID:" + PlayerSys.Instance.GetNowMainHoodleId(), 1);


        // The skin prefab is chosen by the player's current main-hoodle id, looked up in the
        // config and loaded from Resources/MainHoodle.
        string _resource = GlobalConfig.GetProtoMainHoodleById(PlayerSys.Instance.GetNowMainHoodleId()).Resource;
        GameObject _mainHoodleObject = Resources.Load<GameObject>("MainHoodle/" + _resource);
        GameObject _go = GameObject.Instantiate(_mainHoodleObject);
        if (_go != null)
        {
            Utility.AddChild(_parent, _go, false);
            _MainHoodle = _go.GetComponent<MainHoodle>();
            _MainHoodle.SetInformation(_go);
        }

        // A level may have no "Hoodles" child. Each object it lists gets a fresh Hoodle component
        // and is registered with the main hoodle.
        _tf = _level.transform.Find("Hoodles");
        if (_tf)
        {
            _il = _tf.GetComponent<InspectorList>();
            if (_il) //如果是通过InspectorList组织Hoodles的话
            {
                for (int i = 0; i < _il.LevelList.Count; i++)
                {
                    _MainHoodle.AddHoodle(_il.LevelList[i].AddComponent<Hoodle>());
                }
            }
            else
            {
                for (int i = 0; i < _tf.childCount; i++)
                {
                    _MainHoodle.AddHoodle(_tf.GetChild(i).gameObject.AddComponent<Hoodle>());
                }
            }
        }

        _LineImage.gameObject.SetActive(false);
        _ReflectionLine.SetActive(false);

        // Forces the reset block in CustomUpdate to run on the first frame the hoodles are at
        // rest.
        FirstStop = true;
        //如果是引导的花，设定默认方向
        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && GuideSys.Instance.Step > 1)
        {
            // During the normal guide past step 1 the aim is preset, and CustomUpdate returns
            // before input is read, so the player cannot change it.
            _Dir = new Vector3(2.25f, 0, 4.5f);
        }
        else
        {
            _Dir = Vector3.forward;
        }

        // The step counter shows the main hoodle's MaxStep and is refreshed after every shot,
        // purchase or relive.
        _StepsText.text = _MainHoodle.MaxStep.ToString();

        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal)
        {
            // Guide step 0 hides the Go hint, resets the Go animation and advances the guide to
            // step 1, the aiming step that CustomUpdate watches.
            if (GuideSys.Instance.Step == 0)
            {
                _level.transform.Find("Canvas/Guid/GuidGo").gameObject.SetActive(false);
                _GoAnimator.Play(Def.Animation.GoDef);
                GuideSys.Instance.FinishOneStep();
            }
            else if (GuideSys.Instance.Step > 1)
            {
                _level.transform.Find("Canvas/Guid/Guid").gameObject.SetActive(false);
            }
        }

        // Paired with the removal in CustomHide, so every show must be matched by a hide or
        // AutoPlay is subscribed twice.
        PlayerSys.Instance.BuyUnlimitEnergy += AutoPlay;
    }

    /// <summary>
    /// Has two modes. When every hoodle has finished it refreshes the aim and bounce lines, charges
    /// power if Go is held, runs guide checks and reads drags. Otherwise it hides the lines and,
    /// once the stop timer has run out, arms the stop action.
    /// </summary>
    protected override void CustomUpdate()
    {
        if (_MainHoodle != null && IsGaming && _MainHoodle.IsAllFinish())
        {
            _CanStop = false;
            RefreshLine();
            RefreshReflectionLine();

            if (_GoDown)
            {
                RefreshPower();
            }

            //第一次停下需要重置
            if (FirstStop)
            {
                // Within 1 unit of Def.OriginPosition the aim resets to forward. Otherwise it
                // points from the hoodle back toward that origin on the XZ plane; a hoodle 3 units
                // along x and 4 along z from it gets (-0.6, 0, -0.8).
                if (Vector3.Distance(Def.OriginPosition, _MainHoodle.GameObject.transform.position) < 1)
                {
                    _Dir = Vector3.forward;
                }
                else
                {
                    _Dir = new Vector3(Def.OriginPosition.x - _MainHoodle.GameObject.transform.position.x, 0.0f,
                            Def.OriginPosition.z - _MainHoodle.GameObject.transform.position.z)
                        .normalized;
                }

                _PowerCoefficient = 0;
                _PowerSlider.fillAmount = 0;
                _GoButton.localRotation = Quaternion.identity;

                FirstStop = false;

                // After a stop press, OnGoUp has already played GoToGo, so the default Go
                // animation is skipped once and the flag is cleared.
                if (!_PressStop)
                {
                    _GoAnimator.Play(Def.Animation.GoDef);
                }

                _PressStop = false;

                //如果是引导的花，设定默认方向
                if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && GuideSys.Instance.Step > 1)
                {
                    _Dir = new Vector3(2.25f, 0, 4.5f);
                }
            }

            if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal)
            {
                if (GuideSys.Instance.Step == 1)
                {
                    // Step 1 completes only when x is positive, since the opposite direction has
                    // the same ratio, and when z/x falls in the narrow window. An x of 0 gives an
                    // infinite or NaN ratio that fails the range check.
                    float _tan = _Dir.z / _Dir.x;
                    if (_Dir.x > 0 && _tan > 1.9111112f && _tan < 2.088889f)
                    {
                        GuideSys.Instance.FinishOneStep();
                    }
                }

                // At step 2 the guide swaps the arrow hint for the Go hint and plays its animation
                // every frame until OnGoDown advances the step.
                if (GuideSys.Instance.Step == 2)
                {
                    _level.transform.Find("Canvas/Guid/Guid").gameObject.SetActive(false);
                    _level.transform.Find("Canvas/Guid/GuidGo").gameObject.SetActive(true);
                    _GoAnimator.Play("GuidGo_ani");
                }

                // Past step 1 of the guide, drag input is never read, so only the Go button acts
                // on the preset direction.
                if (GuideSys.Instance.Step > 1)
                {
                    return;
                }
            }

            if (Input.GetMouseButtonDown(0))
            {
                // A press over the UI returns before _CanCheck is set, so the drag that follows is
                // ignored.
                if (Utility.IsPointerOverUI())
                {
                    Debugger.Log("在UI上");
                    return;
                }

                _StartDir = InputPositionToWorldPosition() - _MainHoodle.GameObject.transform.position;
                _CanCheck = true;
            }
            else if (Input.GetMouseButton(0))
            {
                if (!_CanCheck)
                {
                    Debugger.Log("不能检测");
                    return;
                }

                // The pointer's angular motion around the hoodle is applied to _Dir in the same
                // sense. Moving from ahead to the right gives cross.y > 0, and _Dir turns toward
                // Cross(up, _Dir), its right-hand side.
                var _nowMousePosition = InputPositionToWorldPosition();
                var _nowDir = _nowMousePosition - _MainHoodle.GameObject.transform.position;
                var _cross = Vector3.Cross(_StartDir, _nowDir);
                if (_cross.y > 0)
                {
                    //顺时针
                    _Dir = Vector3.RotateTowards(_Dir, Vector3.Cross(Vector3.up, _Dir),
                        2f * Mathf.PI * Vector3.Angle(_StartDir, _nowDir) / 360, 1);
                }
                else if (_cross.y < 0)
                {
                    //逆时针
                    _Dir = Vector3.RotateTowards(_Dir, Vector3.Cross(_Dir, Vector3.up),
                        2f * Mathf.PI * Vector3.Angle(_StartDir, _nowDir) / 360, 1);
                }

                // Storing the new vector means the next frame measures only the fresh increment,
                // not the whole drag.
                _StartDir = _nowDir;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _CanCheck = false;
            }
        }
        else
        {
            // Plays the stop-ready animation and arms _CanStop once the shot's MaxOverTime has
            // elapsed while hoodles are still moving.
            if (_MainHoodle != null && IsGaming && !_MainHoodle.IsAllFinish() && _StopTimer.TimeOver())
            {
                _CanStop = true;
                _GoAnimator.Play(Def.Animation.GoToStop);
                Debugger.Log("可以停止啦");
            }

            // Re-arms the settle reset and hides both guide lines for as long as anything moves.
            FirstStop = true;
            _LineImage.gameObject.SetActive(false);
            _ReflectionLine.SetActive(false);
        }
    }

    // 因为地面长度是真实长度的100倍，其他都按照该比例放大
    private void RefreshLine()
    {
        // The image sits at the hoodle's scaled x and z, placed into the UI's x and y.
        _LineImage.gameObject.transform.localPosition = new Vector3(
            _MainHoodle.GameObject.transform.position.x * BallBig,
            _MainHoodle.GameObject.transform.position.z * BallBig,
            0);

        // Vector3.Angle is unsigned (0–180), so the sign of this cross product chooses the turn
        // direction. Aiming at (1,0,0) gives y = -1 and turns the image 90° clockwise about the
        // screen normal.
        Vector3 _rotation = Vector3.Cross(_Dir, Vector3.forward);
        if (_rotation.y < 0)
        {
            _LineImage.gameObject.transform.localRotation =
                Quaternion.AngleAxis(Vector3.Angle(Vector3.forward, _Dir), Vector3.back);
        }
        else if (_rotation.y >= 0)
        {
            _LineImage.gameObject.transform.localRotation =
                Quaternion.AngleAxis(Vector3.Angle(Vector3.forward, _Dir), Vector3.forward);
        }

        _LineImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places the ring on the hoodle and fills it by ping-pong of the held-frame count. Frame 25
    /// gives 0.5, and frame 60 gives 1.2, which bounces back to 0.8.
    /// </summary>
    private void RefreshPower()
    {
        _PowerGameObject.SetActive(true);
        _PowerGameObject.transform.position = _MainHoodle.GameObject.transform.position;
        // The Go button turns up to 180° with the fill. It reads the fill before the new value is
        // written, so it lags by one frame.
        _GoButton.localRotation = Quaternion.AngleAxis(180f * _PowerSlider.fillAmount, Vector3.back);

        float _temp = Mathf.PingPong(SliderCoefficient * _PowerCoefficient, 1f);
        _PowerSlider.fillAmount = _temp;
        _PowerCoefficient++;
        _OldCoefficient = _temp;
    }

    private void RefreshReflectionLine()
    {
        // Horizontal unit vector perpendicular to the aim, used to offset the two side rays by
        // 0.25 on either side of the centre.
        Vector3 _normalVector = Vector3.Cross(_Dir, Vector3.up).normalized;

        //从三个方向射线
        bool _midIsTouch = Physics.Raycast(_MainHoodle.GameObject.transform.position,
            _Dir,
            out _MidHitInfo,
            20f,
            Def.Layer.ObstacleMask);

        bool _sideIsTouch = Physics.Raycast(_MainHoodle.GameObject.transform.position + _normalVector * 0.25f,
            _Dir,
            out _SideHitInfo,
            20f,
            Def.Layer.ObstacleMask);
        bool _otherSideIsTouch =
            Physics.Raycast(_MainHoodle.GameObject.transform.position - _normalVector * 0.25f,
                _Dir,
                out _OtherSideHitInfo,
                20f,
                Def.Layer.ObstacleMask);

        RaycastHit _finalHitInfo = _MidHitInfo;
        if (_midIsTouch || _sideIsTouch || _otherSideIsTouch)
        {
            //选取最近的碰撞点
            float _tempMid = float.MaxValue, _tempSide = float.MaxValue, _tempOtherSide = float.MaxValue,
                _minDis = float.MaxValue;
            Vector3 _tempStart = _MainHoodle.GameObject.transform.position;
            bool _tempIsMid = true;
            if (_midIsTouch)
            {
                _tempMid = Vector3.Distance(_MainHoodle.GameObject.transform.position, _MidHitInfo.point);
                _minDis = _tempMid;
            }

            if (_sideIsTouch)
            {
                _tempSide = Vector3.Distance(
                    _MainHoodle.GameObject.transform.position + _normalVector * 0.25f,
                    _SideHitInfo.point);
                if (_tempSide < _minDis)
                {
                    _finalHitInfo = _SideHitInfo;
                    _minDis = _tempSide;
                    _tempStart = _MainHoodle.GameObject.transform.position + _normalVector * 0.25f;
                    _tempIsMid = false;
                }
            }

            if (_otherSideIsTouch)
            {
                _tempOtherSide = Vector3.Distance(
                    _MainHoodle.GameObject.transform.position - _normalVector * 0.25f,
                    _OtherSideHitInfo.point);
                if (_tempOtherSide < _minDis)
                {
                    _finalHitInfo = _OtherSideHitInfo;
                    _tempStart = _MainHoodle.GameObject.transform.position - _normalVector * 0.25f;
                    _tempIsMid = false;
                }
            }

            // When the chosen hit is on the same collider as the centre ray's hit, the centre hit
            // is used instead, so its simpler back-off below applies.
            if (_finalHitInfo.collider == _MidHitInfo.collider)
            {
                _finalHitInfo = _MidHitInfo;
                _tempIsMid = true;
            }

            // 计算缆绳长度
            Vector3 _lineHit = Vector3.zero;

            // 如果碰到的是HOODLE的话
            if (_finalHitInfo.collider.tag == "Hoodle")
            {
                //计算碰撞点，解立场方程就完事儿了
                //先处理平行于Y轴的情况 直线的一般方程是 Ax + By + C = 0  这里就是Xx + Zz + C = 0，只剩三个点
                //先求半径
                float _radius = Vector3.Distance(_finalHitInfo.collider.transform.position,
                    _MainHoodle.GameObject.transform.position);

                // Writes the aim line as a·x + b·z + c = 0 with (a, b) = (Dir.z, -Dir.x).
                // Substituting the point hoodle + Dir makes the expression zero, so the line
                // passes through the hoodle along _Dir.
                float _a = _Dir.normalized.z;
                float _b = -_Dir.normalized.x;
                float _c = _Dir.normalized.x * (_MainHoodle.GameObject.transform.position + _Dir.normalized).z
                           - _Dir.normalized.z * (_MainHoodle.GameObject.transform.position + _Dir.normalized).x;

                // Perpendicular distance from the struck hoodle's centre to the aim line. The
                // square-root divisor is 1 for a unit Dir but keeps the formula general.
                float _d = Mathf.Abs(_a * _finalHitInfo.collider.transform.position.x
                                     + _b * _finalHitInfo.collider.transform.position.z
                                     + _c) / Mathf.Sqrt(_a * _a + _b * _b);

                // _radius is the centre-to-centre distance, so this gives how far along the aim
                // the perpendicular foot lies. The next line backs off to where the centres are
                // 0.5 apart: with target 4 ahead and d = 0.3, 3.989 - 0.4 = 3.589.
                float _distance = Mathf.Sqrt(_radius * _radius - _d * _d);
                _lineHit = _MainHoodle.GameObject.transform.position + _Dir.normalized * _distance;
                _lineHit -= Mathf.Sqrt(0.25f - _d * _d) * _Dir.normalized;
            }
            else
            {
                //如果碰到的不是HOODLE的话
                //先求出_Dir与平面的夹角
                float _angle = (90 - Vector3.Angle(_Dir, -_finalHitInfo.normal)) * Mathf.PI / 180f;
                if (_tempIsMid)
                {
                    // Backs off along _Dir until the centre is 0.25 from the surface. That is 0.25
                    // units head-on, and 0.5 units at 30°.
                    _lineHit = _finalHitInfo.point -
                               0.25f * _Dir.normalized / Mathf.Sin(_angle);
                }
                else
                {
                    // For a side ray, the hit point is shifted back by that ray's lateral offset,
                    // moving it onto the centre path.
                    _lineHit = _finalHitInfo.point - (_tempStart - _MainHoodle.GameObject.transform.position);
                }
            }

            // Aim-line length in UI units over LineLong; a contact 7.85 units away fills half the
            // image.
            _LineImage.fillAmount = Vector3.Distance(_MainHoodle.GameObject.transform.position, _lineHit) * BallBig /
                                    LineLong;

            // For a hoodle hit, the struck hoodle is pushed from the contact point toward its
            // centre. The main hoodle's drawn deflection is whichever perpendicular to that push
            // lies closer to _Dir, and a tie picks the left one.
            if (_finalHitInfo.collider.tag == "Hoodle")
            {
                //受影响的花的位置带入后
                //可以求出受影响的花作用力的方向
                Vector3 _effectDir = _finalHitInfo.collider.transform.position - _lineHit;

                //左右两个方向
                Vector3 _leftTran = Vector3.Cross(_effectDir, Vector3.down);
                Vector3 _rightTran = Vector3.Cross(_effectDir, Vector3.up);

                //左右两个方向和正方向的夹角
                float _leftAngle = Vector3.Angle(_Dir, _leftTran);
                float _rightAngle = Vector3.Angle(_Dir, _rightTran);

                Vector3 _finalForceDirection;

                // 拿最近的那个方向
                if (_leftAngle > _rightAngle)
                {
                    _finalForceDirection = _rightTran;
                }
                else
                {
                    _finalForceDirection = _leftTran;
                }

                _ReflectionLine.transform.localPosition = new Vector3(
                    _lineHit.x * BallBig,
                    _lineHit.z * BallBig,
                    0);

                //最终的方向求出来了
                Vector3 _LookVector = Vector3.Cross(Vector3.back, _finalForceDirection);
                float _angle = Vector3.Angle(Vector3.back, _finalForceDirection);
                if (_angle >= 89 && _angle <= 91)
                {
                    _ReflectionLine.transform.localRotation = Quaternion.identity;
                }
                else
                {
                    _ReflectionLine.transform.localRotation = Quaternion.Euler(0, 0,
                        _LookVector.y < 0 ? _angle : -_angle);
                }
            }
            else
            {
                //如果碰到的是家具，弹射
                Vector3 _ReflectionVector =
                    Vector3.Reflect(_Dir, -_finalHitInfo.normal); //_finalHitInfo.normal这个纪法反了 竟然
                _ReflectionLine.transform.localPosition = new Vector3(
                    _lineHit.x * BallBig,
                    _lineHit.z * BallBig,
                    0);

                //从上往下看方向
                Vector3 _LookVector = Vector3.Cross(Vector3.back, _ReflectionVector);
                float _Angle = Vector3.Angle(Vector3.back, _ReflectionVector);

                _ReflectionLine.transform.localRotation =
                    Quaternion.Euler(0, 0,
                        _LookVector.y < 0
                            ? _Angle
                            : -_Angle);
            }

            _ReflectionLine.SetActive(true);
        }
    }

    /// <summary>
    /// Maps the pointer's pixel position onto the XZ plane, treating the screen centre as x = z =
    /// 0. On a 1920-wide screen with half width 888.9, pixel x 1440 maps to (1333.3 - 888.9) / 100
    /// ≈ 4.44.
    /// </summary>
    private Vector3 InputPositionToWorldPosition()
    {
        return new Vector3(
            (Input.mousePosition.x * ((HalfCameraWidth * 2) / Screen.width) - HalfCameraWidth) / BallBig,
            0,
            (Input.mousePosition.y * ((HalfCameraHeight * 2) / Screen.height) - HalfCameraHeight) / BallBig);
    }

    /// <summary>
    /// Tears down what CustomShow built: effects, the trigger list, power state and the level
    /// instance, which includes the skinned main hoodle.
    /// </summary>
    protected override void CustomHide()
    {
        _MainHoodle.ClearAllEffect();
        _Triggers.Clear();
        _PowerSlider.fillAmount = 0;
        _PowerCoefficient = 0;
        Object.DestroyObject(_level);
        // The relive handler is only subscribed while the lose panel is up, so it is removed only
        // in that state; buying and relive remove it themselves.
        if (_EndPanel.activeSelf && _Lose.activeSelf)
        {
            UnityAdsManager.Instance.NormalReliveEvent -= VideoCallBack;
        }

        // Mirrors the subscription made in CustomShow.
        PlayerSys.Instance.BuyUnlimitEnergy -= AutoPlay;
        // A lost level left before its end screen shows drops that screen and its relive ad.
        if (!Global.Instance.LastResult)
        {
            CancelInvoke("ShowEnd");
        }
    }

    // UI的响应方法
    private void OnBackButtonClick()
    {
        //如果是引导
        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal)
        {
            return;
        }

        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.CloseTitle();
        Global.Instance.ShowRestart = true;

        UIPanelManager.Show<Ready>();
    }

    // 游戏逻辑 获取看看结局
    public void WaitShowEnd()
    {
        IsGaming = false;
        Invoke("ShowEnd", 2f);
    }

    // 游戏逻辑 开始展示结局啦
    private void ShowEnd()
    {
        if (IsGaming)
        {
            return;
        }

        if (Global.Instance.LastResult)
        {
            //游戏胜利了
            PlayerSys.Instance.ChangeGold(Global.Instance.NowGold); //金钱

            TDGAManager.Instance.OnReward(Global.Instance.NowGold, "通关奖励");
            //如果是新通关第一次到达终点，保存数据
            if (Global.Instance.NowChoiceLevel > PlayerSys.Instance.GetMaxLevel())
            {
                PlayerSys.Instance.SetMaxLevel(Global.Instance.NowChoiceLevel);
                PlayerSys.Instance.SetAlreadyUnlockLevel(false);
                PlayerSys.Instance.SetAlreadyForwardLevel(false);
                PlayerSys.Instance.ChangeEnergy(
                    GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).EndGameEnergyRecover);
            }

            // Each achievement is reported with the max level minus its current progress; a max
            // level of 7 against progress 5 reports 2.
            GameCenterManager.ReportProgress("ACHIEVEMENT_ID_1",
                PlayerSys.Instance.GetMaxLevel() - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_1"));
            GameCenterManager.ReportProgress("ACHIEVEMENT_ID_2",
                PlayerSys.Instance.GetMaxLevel() - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_2"));
            GameCenterManager.ReportProgress("ACHIEVEMENT_ID_3",
                PlayerSys.Instance.GetMaxLevel() - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_3"));
            GameCenterManager.ReportProgress("ACHIEVEMENT_ID_4",
                PlayerSys.Instance.GetMaxLevel() - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_4"));
            GameCenterManager.ReportProgress("ACHIEVEMENT_ID_5",
                PlayerSys.Instance.GetMaxLevel() - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_5"));

            _NowGetGoldText.text = Global.Instance.NowGold.ToString();

            _Win.SetActive(true);
            _Lose.SetActive(false);
            AudioControl.Instance.PlaySound(AudioControl.SoundType.Win);

            // Every twelfth level (12, 24, …) also opens the boss-level evaluation panel.
            if (Global.Instance.NowChoiceLevel % 12 == 0)
            {
                Global.Instance.ShowEvaluatePanel(Global.EvaluateType.BossLevel);
            }

            if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal)
            {
                GuideSys.Instance.EndGuide();
            }

            TDGAManager.Instance.OnMissionCompleted(Global.Instance.NowChoiceLevel);
        }
        else
        {
            //游戏失败了
            if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && GuideSys.Instance.Step == 3)
            {
                GuideSys.Instance.ForceSetStep(2);
                Global.Instance.ShowSceneChange(true);
                return;
            }

            Global.Instance.ShowTitle(Global.TitleType.Pop);
            _OneMoreTimeConsume.text = GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).OneMoreTimeConsume
                .ToString();

            _Win.SetActive(false);
            _Lose.SetActive(true);
            // Drives the video button's animation from whether a relive has already been used.
            ReLiveVideoAnimator.SetBool(Def.Animation.Relive, _MainHoodle.AlreadyRelive);
            // Removed again by OnBuyClick, VideoCallBack or CustomHide, so a finished ad only ever
            // grants one shot.
            UnityAdsManager.Instance.NormalReliveEvent += VideoCallBack;
        }

        _EndPanel.SetActive(true);
    }

    private void OnHomeClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.CloseTitle();
        if (!Global.Instance.LastResult)
        {
            // Only a lost level is reported as abandoned.
            TDGAManager.Instance.OnMissionFailed(Global.Instance.NowChoiceLevel, "放弃");
        }
        Global.Instance.ShowRestart = true;
        UIPanelManager.Show<Start>();
    }

    // 游戏逻辑
    private void OnNextClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.CloseTitle();
        Global.Instance.IsNext = true;
        Global.Instance.ShowRestart = true;
        UIPanelManager.Show<Ready>();
    }

    private void OnMenuClick()
    {
        //如果是引导
        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal)
        {
            return;
        }

        // _IsOpen tracks which animation played last, so each click alternates opening and
        // closing.
        if (_IsOpen)
        {
            _MenuAnimator.Play(Def.Animation.MenuClose);
        }
        else
        {
            _MenuAnimator.Play(Def.Animation.Menu);
        }

        _IsOpen = !_IsOpen;
    }

    private void OnBuyClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // ChangeGold returning false stops the purchase and shows dialog 102, with no shot
        // granted.
        if (!PlayerSys.Instance.ChangeGold(-GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel)
            .OneMoreTimeConsume))
        {
            Global.Instance.ShowDialog(102);
            return;
        }

        TDGAManager.Instance.OnPurchase("购买发射次数,关卡:" + Global.Instance.NowChoiceLevel, 1,
            GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).OneMoreTimeConsume);
        // Grants the shot, refreshes the counter, hides the end panel and resumes play, like
        // VideoCallBack but with false passed to AddOneTime.
        _MainHoodle.AddOneTime(false);
        _StepsText.text = _MainHoodle.MaxStep.ToString();
        _EndPanel.SetActive(false);

        IsGaming = true;
        Global.Instance.CloseTitle();

        UnityAdsManager.Instance.NormalReliveEvent -= VideoCallBack;
    }

    private void OnVideoClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // Once AlreadyRelive is set, dialog 147 shows instead of another ad.
        if (_MainHoodle.AlreadyRelive)
        {
            Global.Instance.ShowDialog(147);
        }
        else
        {
            UnityAdsManager.Instance.ShowNormalReliveAd();
        }
    }

    /// <summary>
    /// Raised by the ads manager after a relive ad; it grants a shot with true and unsubscribes
    /// itself.
    /// </summary>
    private void VideoCallBack()
    {
        _MainHoodle.AddOneTime(true);
        _StepsText.text = _MainHoodle.MaxStep.ToString();
        _EndPanel.SetActive(false);

        IsGaming = true;
        Global.Instance.CloseTitle();

        UnityAdsManager.Instance.NormalReliveEvent -= VideoCallBack;
    }

    private void LoseRestartButtonClick()
    {
        Global.Instance.CloseTitle();
        OnRestartButtonClick();
    }

    /// <summary>
    /// A restart is free with unlimited energy or on a level already cleared. Otherwise it confirms
    /// through the energy panel when ShowRestart is set, or charges directly through
    /// OnYesButtonClick. The cost text is written first so the panel shows it.
    /// </summary>
    private void OnRestartButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        _ReduceNum2.text = "-" + GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).RestartGameEnergy;
        if (PlayerSys.Instance.IsUnlimitedEnergy() || Global.Instance.NowChoiceLevel <= PlayerSys.Instance.GetMaxLevel())
        {
            TDGAManager.Instance.OnEvent("重新开始", "关卡:" + Global.Instance.NowChoiceLevel, 1);
            Global.Instance.ShowSceneChange(true);
        }
        else
        {
            if (Global.Instance.ShowRestart)
            {
                _RestartGameObject.SetActive(true);
                // ShowRestart is true in this branch, so the "don't remind" toggle always opens
                // unticked.
                _ShowToggle.isOn = !Global.Instance.ShowRestart;
                Global.Instance.ShowTitle(Global.TitleType.Pop);
            }
            else
            {
                OnYesButtonClick();
            }
        }
    }

    /// <summary>
    /// Fires when unlimited energy is bought; if the confirm panel is waiting, the restart goes
    /// ahead without another click.
    /// </summary>
    private void AutoPlay()
    {
        if (_RestartGameObject.activeSelf)
        {
            OnYesButtonClick();
        }
    }

    /// <summary>
    /// With unlimited energy the restart is free; otherwise it needs RestartGameEnergy in stock. In
    /// either case a ticked toggle turns the confirmation off for later restarts. Without enough
    /// energy the energy panel opens and the confirm panel stays up.
    /// </summary>
    private void OnYesButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            Global.Instance.CloseTitle();
            TDGAManager.Instance.OnEvent("重新开始", "关卡:" + Global.Instance.NowChoiceLevel, 1);
            if (_ShowToggle.isOn)
            {
                Global.Instance.ShowRestart = false;
            }

            Global.Instance.ShowSceneChange(true);
        }
        else
        {
            int energy = GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).RestartGameEnergy;
            if (PlayerSys.Instance.GetEnergy() >= energy)
            {
                PlayerSys.Instance.ChangeEnergy(-energy);
                Global.Instance.CloseTitle();
                TDGAManager.Instance.OnEvent("重新开始", "关卡:" + Global.Instance.NowChoiceLevel, 1);
                if (_ShowToggle.isOn)
                {
                    Global.Instance.ShowRestart = false;
                }

                Global.Instance.ShowReduceEnergy();
                Global.Instance.ShowSceneChange(true);
            }
            else
            {
                Global.Instance.OpenEnergyPanel();
            }
        }
    }

    private void OnNoButtonClick()
    {
        _RestartGameObject.SetActive(false);
        // The lose panel uses the same pop title, so the title is closed only when no end panel is
        // showing.
        if (!_EndPanel.activeSelf)
        {
            Global.Instance.CloseTitle();
        }
    }

    private void OnShowRestartChange(bool active)
    {
        _ShowToggle.isOn = active;
    }

    // 花花事件
    private void OnGoDown()
    {
        // Before guide step 2 the Go button is inert.
        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && GuideSys.Instance.Step < 2)
        {
            return;
        }

        _GoDown = true;
        _GoMask.SetActive(true);
        // Pressing Go at guide step 2 clears both hints and advances the guide.
        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && GuideSys.Instance.Step == 2)
        {
            _level.transform.Find("Canvas/Guid/Guid").gameObject.SetActive(false);
            _level.transform.Find("Canvas/Guid/GuidGo").gameObject.SetActive(false);
            _GoAnimator.Play(Def.Animation.GoDef);
            GuideSys.Instance.FinishOneStep();
        }
    }

    /// <summary>
    /// Releasing Go either fires or stops. It fires when all hoodles have finished, using the
    /// current ring fill as the power. It stops when they are moving and _CanStop is armed, and
    /// sets _PressStop so the next settle skips the default Go animation.
    /// </summary>
    private void OnGoUp()
    {
        if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && GuideSys.Instance.Step < 2)
        {
            return;
        }

        _GoMask.SetActive(false);
        //按下的标记
        _GoDown = false;
        _PowerGameObject.SetActive(false);
        if (_MainHoodle != null && IsGaming && _MainHoodle.IsAllFinish())
        {
            _GoAnimator.Play(Def.Animation.GoDefAnimation);
            _MainHoodle.AddForce(_Dir, _PowerSlider.fillAmount);
            // Starts the window after which a still-moving shot may be stopped.
            _StopTimer.Startup(_NowLevel.MaxOverTime);
            _LineImage.gameObject.SetActive(false);
            _ReflectionLine.SetActive(false);

            _StepsText.text = _MainHoodle.MaxStep.ToString();

            if (GuideSys.Instance.GuideTypeInst == GuideSys.GuideType.Normal && _GuidTrans &&
                _GuidTrans.gameObject.activeSelf)
            {
                _GuidTrans.gameObject.SetActive(false);
            }

            Debugger.Log("gogogo");
        }
        else if (_MainHoodle != null && IsGaming && !_MainHoodle.IsAllFinish() && _CanStop)
        {
            _GoAnimator.Play(Def.Animation.GoToGo);
            //右划下
            _PressStop = true;
            SleepAllHoodle();
        }
    }

    private void SleepAllHoodle()
    {
        _MainHoodle.SleepAllHoodle();
    }

    /// <summary>
    /// Parents a spawned effect under Scene/Effect so it sits with the level's other effects.
    /// </summary>
    public void SetParent(GameObject effect)
    {
        Utility.AddChild(_EffectParent, effect, true);
    }
}
