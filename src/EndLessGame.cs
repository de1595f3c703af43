/*
 * Runs one round of the endless mode on a 14 by 21 grid of cells. It spawns the player's ball,
 * places triggers, obstacles and items on free cells each time Create moves to a new level, and
 * lets the player aim by dragging and shoot with a charged Go button. The free cells live in
 * AllEmptyLattice; every Create and Release method takes cells from that list or gives them back,
 * so the list and the three object dictionaries must change together. CustomShow and CustomHide
 * bracket a round. WaitShowEnd leads through ShowEnd to either a paid or ad-based relive, or the
 * lose panel with its score and coin reward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GameDef;

public class EndLessGame : UIPanelBehaviour
{
    /// <summary>
    /// 这个类是全局中唯一的.
    /// </summary>
    public static EndLessGame Instance;

    /// <summary>
    /// Read by WaitLosePanel, which counts it down one step per second before showing the lose
    /// panel.
    /// </summary>
    private const int COUNT_DOWN = 10;   //页面倒计时秒数

    /// <summary>
    /// Cell index = row * 一行几个 + column, so 一行几个 is the number of columns per row and 一行几个 * 一列几个 =
    /// 294 cells in all.
    /// </summary>
    private const int 一行几个 = 14;
    private const int 一列几个 = 21;
    /// <summary>
    /// Cell size in world units; GetPositionByLattice and GetIndexByPosition both step by these.
    /// </summary>
    private const float everyLatticeHeight = 0.5f;
    private const float everyLatticeWidth = 0.5f;

    public const float TimeBetweenAddAndReduce = 1f;

    public const int RestartEndlessEnergy = 10;                          //再玩一局无限玩法消耗的体力
    private int AllScore;                                           //玩家的当场游戏的得分
    private Text ScoreText;
    /// <summary>
    /// The score currently shown, which RefreshScoreAnimation counts up toward AllScore one point
    /// at a time.
    /// </summary>
    private int NowScore;
    private Task ScoreRollingTask;
    /// <summary>
    /// Number of frame steps the power bar takes to fill; RefreshPower fills it in 26 held frames,
    /// from 0/25 to 25/25.
    /// </summary>
    private const int SliderCoefficient = 25;
    /// <summary>
    /// Divisor that turns the aim distance (times 100) into the aim line's fillAmount.
    /// </summary>
    private const float LineLong = 1570f;
    private Task _PointRollTask;
    private Text _Point;
    private Text _Best;
    private Task _RoundRollTask;
    private Text _Round;
    private Task _CoinRollTask;
    private Text _Coin;
    private Button _Button;
    /// <summary>
    /// Last level at which perspective effects stay shown; Create compares NowLevel against it.
    /// </summary>
    public int PerspectiveTime;
    /// <summary>
    /// Last level at which a changed skin is kept; Create restores the player's chosen skin once
    /// NowLevel passes it.
    /// </summary>
    public int ChangeSkinTime;
    /// <summary>
    /// CustomShow sets this to -1, so the Create call there only brings it to 0 and places nothing.
    /// </summary>
    public int NowLevel = 1;                                       //玩家的当前等级
    private Text _OneMoreTimeConsume;
    private Image EnergyImage;
    private GameObject Continue;
    private Text _CountDownTime;
    private Task _WaitLosePanelTask;
    private Animator _LevelAnimator;
    private Text _LevelText;
    private Task RollingTask;
    /// <summary>
    /// The life value currently shown, which RefreshHPAnimation steps toward the ball's real
    /// NowLife.
    /// </summary>
    private int RollingNum;
    private Transform _HoodleParent;
    private Transform _EffectParent;
    private Transform _TriggerParent;
    private Transform _ObstacleParent;
    private Transform _ItemParent;

    public EndlessMainHoodle _MainHoodle;                   //主角
    private Image _LineImage;                               //提示线
    private GameObject _ReflectionLine;                     //反射线
    /// <summary>
    /// Current aim direction on the x-z plane. Dragging rotates it, and OnGoUp passes it to
    /// AddForce.
    /// </summary>
    private Vector3 _Dir;                                   //方向
    /// <summary>
    /// Pointer offset from the ball on the previous drag frame; each drag frame turns _Dir by the
    /// angle between this and the new offset.
    /// </summary>
    private Vector3 _StartDir;                                   //方向

    private Animator _MenuAnimator;                                         //菜单右上角ui动画
    private bool _IsMenuOpen;                                        //菜单右上角ui是否开启

    private Text _LifeText;                                 //生命显示
    private Animator RollingAnimator;

    private bool _GoDown;                             //go按键是否按下
    private Animator ReLiveVideoAnimator;

    private GameObject _PowerGameObject;                            //力度条挂载点
    private Image _PowerSlider;                                     //力度条显示
    private int _PowerCoefficient;                                  //力度条增加系数
    private Transform _GoButton;                                    //go按键
    private Animator _GoAnimator;
    private AudioSource _GoAudio;

    private GameObject _TriggerCreateEffect;                        //杂质生成特效
    private GameObject RestartEnergy;

    private GameObject _GoMask;                                     //go遮罩层

    private bool _CanCheck = false;                                 //鼠标是否按下

    private float HalfCameraWidth;
    private float HalfCameraHeight;

    private GameObject _GiveUpPanel;                                //放弃panel
    private GameObject _EndPanel;                                   //结束panel
    private GameObject _LosePanel;                                   //结束panel
    private GameObject _HurtEffect;                                 //受伤特效

    /// <summary>
    /// Reused every frame by RefreshReflectionLine for the centre ray and the two side rays.
    /// </summary>
    RaycastHit _MidHitInfo = new RaycastHit();
    RaycastHit _SideHitInfo = new RaycastHit();
    RaycastHit _OtherSideHitInfo = new RaycastHit();

    /// <summary>
    /// True until the first frame the ball is at rest; that frame resets the aim and the power bar,
    /// and any frame of motion sets it back to true.
    /// </summary>
    private bool FirstStop = true;                                //是否是第一次停下
    /// <summary>
    /// Indices of cells with nothing placed on them. Create takes from it, and the Release methods
    /// put indices back.
    /// </summary>
    private List<int> AllEmptyLattice = new List<int>();            //所有空格编号
    public Dictionary<GameObject, EndlessTrigger> AllTriggers = new Dictionary<GameObject, EndlessTrigger>();               //所有杂质
    public Dictionary<GameObject, EndlessObstacle> AllObstacles = new Dictionary<GameObject, EndlessObstacle>();            //所有障碍
    private Dictionary<GameObject, EndlessItem> AllItems = new Dictionary<GameObject, EndlessItem>();
    public Dictionary<GameObject, GameObject> PerspectiveDictionary = new Dictionary<GameObject, GameObject>();                   //透视镜列表

    private bool IsGaming = true; //是否在游戏中

    /// <summary>
    /// Live count per obstacle type, kept by CreateObstacle, CreateObstacleById and
    /// ReleaseObstacle; CreateObstacle reads the black hole count to cap them.
    /// </summary>
    public Dictionary<ObstacleType, int> NumByObstacleType = new Dictionary<ObstacleType, int>(); //每个种类障碍的数量

    /// <summary>
    /// Finds all scene roots and UI parts by path and wires button handlers. It also works out half
    /// the camera size, which InputPositionToWorldPosition needs.
    /// </summary>
    protected override void CustomAwake()
    {
        Instance = this;

        _HoodleParent = transform.Find("Scene/Hoodle");
        _EffectParent = transform.Find("Scene/Effect");
        _TriggerParent = transform.Find("Scene/Trigger");
        _ObstacleParent = transform.Find("Scene/Obstacle");
        _ItemParent = transform.Find("Scene/Item");

        _LineImage = transform.Find("UI/GameUI/LineImage").GetComponent<Image>();
        _ReflectionLine = transform.Find("UI/GameUI/ReflectionLine").gameObject;
        _LifeText = transform.Find("UI/GameUI/Life/Num").GetComponent<Text>();
        RollingAnimator = transform.Find("UI/GameUI/Life").GetComponent<Animator>();
        EnergyImage = transform.Find("UI/GameUI/Life/Energy/Energy").GetComponent<Image>();
        _GoButton = transform.Find("UI/GameUI/GoButton/GoButton");
        _GoAnimator = transform.Find("UI/GameUI/GoButton").GetComponent<Animator>();
        _GoAudio = transform.Find("UI/GameUI/GoButton").GetComponent<AudioSource>();
        _GoMask = transform.Find("UI/GameUI/GoButton/GoMask").gameObject;
        EventTriggerListener.Get(_GoButton.gameObject).onDown = OnGoDown;
        EventTriggerListener.Get(_GoButton.gameObject).onUp = OnGoUp;

        _MenuAnimator = transform.Find("UI/GameUI/Menu").GetComponent<Animator>();
        // _Button is reused only as a scratch slot while wiring listeners; after CustomAwake it
        // holds the Continue close button.
        _Button = transform.Find("UI/GameUI/Menu/MenuButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnMenuClick);
        _Button = transform.Find("UI/GameUI/Menu/HomeButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnBackButtonClick);
        _Button = transform.Find("UI/GameUI/Menu/AgainButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnRestartButtonClick);

        _PowerGameObject = transform.Find("UI/GameUI/PowerSlider").gameObject;
        _PowerCoefficient = 0;
        _PowerSlider = transform.Find("UI/GameUI/PowerSlider/PowerCircle").GetComponent<Image>();
        _PowerSlider.fillAmount = 0;
        _PowerGameObject.SetActive(false);
        // Computed once from the orthographic size and screen aspect, then scaled by 100, so later
        // screen size changes are not reflected.
        HalfCameraWidth = Camera.main.orthographicSize * ((float)Screen.width / Screen.height) * 100;
        HalfCameraHeight = Camera.main.orthographicSize * 100;

        _GiveUpPanel = transform.Find("UI/GiveUp").gameObject;
        _Button = _GiveUpPanel.transform.Find("GiveUp/Yes").GetComponent<Button>();
        _Button.onClick.AddListener(OnGiveUpYesClick);
        _Button = _GiveUpPanel.transform.Find("GiveUp/No").GetComponent<Button>();
        _Button.onClick.AddListener(OnGiveUpNoClick);
        _EndPanel = transform.Find("UI/EndUI").gameObject;
        _EndPanel.SetActive(false);
        _LosePanel = _EndPanel.transform.Find("EndUI/Lose").gameObject;
        _Point = _EndPanel.transform.Find("EndUI/Lose/Point").GetComponent<Text>();
        _Best = _EndPanel.transform.Find("EndUI/Lose/Best").GetComponent<Text>();
        _Round = _EndPanel.transform.Find("EndUI/Lose/Round").GetComponent<Text>();
        _Coin = _EndPanel.transform.Find("EndUI/Lose/Coin").GetComponent<Text>();

        _Button = _EndPanel.transform.Find("EndUI/Lose/HomeButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnHomeClick);
        _Button = _EndPanel.transform.Find("EndUI/Lose/AgainButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnRestartButtonClick);

        _LevelAnimator = transform.Find("UI/GameUI/Prompt").GetComponent<Animator>();
        _LevelText = transform.Find("UI/GameUI/Prompt/Time").GetComponent<Text>();

        ScoreText = transform.Find("UI/GameUI/Score/Num").GetComponent<Text>();

        _TriggerCreateEffect = Resources.Load<GameObject>("Effect/Refresh");

        RestartEnergy = transform.FindChild("UI/EnergyAgain").gameObject;
        _Button = RestartEnergy.transform.FindChild("EnergyAgain/Yes").GetComponent<Button>();
        _Button.onClick.AddListener(OnRestartOKButtonClick);
        _Button = RestartEnergy.transform.FindChild("EnergyAgain/No").GetComponent<Button>();
        _Button.onClick.AddListener(OnRestartNoButtonClick);

        Continue = _EndPanel.transform.Find("EndUI/Continue").gameObject;
        _OneMoreTimeConsume = _EndPanel.transform.Find("EndUI/Continue/AddButton/Num").GetComponent<Text>();
        _Button = _EndPanel.transform.Find("EndUI/Continue/AddButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnBuyClick);
        _Button = _EndPanel.transform.Find("EndUI/Continue/ViewButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnVideoClick);
        ReLiveVideoAnimator = _EndPanel.transform.Find("EndUI/Continue/ViewButton").GetComponent<Animator>();
        _CountDownTime = Continue.transform.Find("CountDown/Text").GetComponent<Text>();
        _Button = Continue.transform.Find("CloseButton").GetComponent<Button>();
        _Button.onClick.AddListener(SkipVideoViewPanel);

        _HurtEffect = Resources.Load<GameObject>("Effect/ReduceLife");
    }

    /// <summary>
    /// Resets all round state, refills the free cell list, spawns the ball for the player's chosen
    /// skin and syncs the life display before the first Create.
    /// </summary>
    protected override void CustomShow()
    {
        // Static event; CustomHide removes the same handler, which keeps repeated show and hide
        // cycles from stacking calls.
        EndlessMainHoodle.RefreshHP += RefreshHP;

        AudioControl.Instance.PlayMusic(AudioControl.MusicType.Game);
        // Starts at -1 so the Create call below only advances it to 0; the first real level comes
        // from the next Create call.
        NowLevel = -1;
        AllScore = 0;
        ScoreText.text = AllScore.ToString();
        PerspectiveTime = 0;
        ChangeSkinTime = 0;
        NowScore = 0;
        _EndPanel.SetActive(false);
        _GiveUpPanel.SetActive(false);
        RestartEnergy.SetActive(false);
        _GoMask.SetActive(false);
        IsGaming = true;
        _IsMenuOpen = false;
        Global.Instance.CloseTitle();

        // Every index from 0 to 293 starts free.
        AllEmptyLattice.Clear();
        for (int i = 0, max = 一行几个 * 一列几个; i < max; i++)
        {
            AllEmptyLattice.Add(i);
        }

        //生成主角
        string path = GlobalConfig.GetProtoMainHoodleById(PlayerSys.Instance.GetNowMainHoodleId()).Resource;
        GameObject _MainHoodleGameObject = Instantiate(Resources.Load<GameObject>("MainHoodle/" + path));
        if (_MainHoodleGameObject != null)
        {
            Utility.AddChild(_HoodleParent, _MainHoodleGameObject, false);
            // The prefab's MainHoodle component is swapped for EndlessMainHoodle. Unity destroys
            // components at the end of the frame, so both exist briefly.
            Destroy(_MainHoodleGameObject.GetComponent<MainHoodle>());
            _MainHoodle = _MainHoodleGameObject.AddComponent<EndlessMainHoodle>();
            _MainHoodle.SetInformation(_MainHoodleGameObject);
        }

        _LineImage.gameObject.SetActive(false);
        _ReflectionLine.SetActive(false);


        FirstStop = true;
        _Dir = Vector3.forward;

        _LifeText.text = _MainHoodle.NowLife.ToString();
        RollingNum = _MainHoodle.NowLife;
        EnergyImage.fillAmount = _MainHoodle.NowLife / (float)EndlessMainHoodle.MaxLife;
        // With NowLevel at -1, this call returns right after the increment.
        Create();

        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_ENDLESS_1", 1);
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_ENDLESS_2", 1);
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_ENDLESS_3", 1);
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_ENDLESS_4", 1);
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_ENDLESS_5", 1);
    }


    /// <summary>
    /// Handler for EndlessMainHoodle.RefreshHP. It plays the add or minus animation and starts a
    /// new count from the shown value RollingNum toward the real life.
    /// </summary>
    private void RefreshHP(bool isAddHP)
    {
        // A running count is stopped first. RollingNum keeps its partial value, so the new count
        // starts from where the old one was cut off.
        if (RollingTask != null)
        {
            if (RollingTask.Running)
            {
                RollingTask.Stop();
                RollingAnimator.Play("Energy02Def_ani");
            }
        }
        if (isAddHP)
            RollingAnimator.Play("Energy02_ani");
        else
            RollingAnimator.Play("Energy02Minus_ani");


        // The step delay is 1 / |difference|, so any change takes about one second; from 3 to 7
        // that is four steps of 0.25 s. With no difference the float division gives infinity, but
        // the loop never runs.
        RollingTask = new Task(RefreshHPAnimation(_MainHoodle.NowLife, 1f / Mathf.Abs(_MainHoodle.NowLife - RollingNum)), true);
    }

    /// <summary>
    /// Moves RollingNum one step at a time toward end, updating the bar and text each step. It
    /// plays the add-life sound only on upward steps and waits only between steps, not after the
    /// last one.
    /// </summary>
    private IEnumerator RefreshHPAnimation(int end, float eachTime)
    {
        while (RollingNum != end)
        {
            if (end > RollingNum)
            {
                AudioControl.Instance.PlaySound(AudioControl.SoundType.AddLife);
                RollingNum++;
            }
            else if (end < RollingNum)
            {
                RollingNum--;
            }
            EnergyImage.fillAmount = RollingNum / (float)EndlessMainHoodle.MaxLife;
            _LifeText.text = RollingNum.ToString();
            if (RollingNum != end)
                yield return new WaitForSeconds(eachTime);
        }
        RollingAnimator.Play("Energy02Def_ani");
    }

    /// <summary>
    /// Advances one level and fills free cells using the create rule for that level. It then shows
    /// or clears perspective effects depending on PerspectiveTime.
    /// </summary>
    public void Create()
    {
        NowLevel++;
        // Covers the -1 to 0 step made by CustomShow; nothing is placed at level 0.
        if (NowLevel <= 0) return;

        //播放等级UI
        _LevelText.text = string.Format(LocalizationManager.Instance.GetCurLocal((int)TextForMatType.TEXTFORMAT_ENDLESS_PROMPT), NowLevel);
        _LevelAnimator.Play(Def.Animation.EndlessLevelAnimation);

        // Once a temporary skin's last level is passed, it is replaced by the player's stored skin
        // and the flag is cleared.
        if (NowLevel > ChangeSkinTime && _MainHoodle.IsChangingSkin)
        {
            _MainHoodle.ChangeMainHoodle(PlayerSys.Instance.GetNowMainHoodleId());
            _MainHoodle.IsChangingSkin = false;
        }

        EndLessCreateRuleDefine rule = GlobalConfig.GetProtoEndlessCreateRuleByLevel(NowLevel);

        // The sparse path is taken when fewer free cells remain than the rule's total plus a
        // margin of 9, which covers the ball's cell and its up to 8 neighbours.
        if (AllEmptyLattice.Count < 9 + rule.TriggerNum + rule.ItemNum + rule.ObstacleNum)
        {
            // Each pass uses up a cell, so Count shrinks while i grows. With 10 free cells and
            // every pick succeeding, the loop runs 5 times.
            for (int i = 0; i < AllEmptyLattice.Count; i++)
            {
                // A weighted pick over the rule's counts. With TriggerNum 3, ObstacleNum 2 and
                // ItemNum 1, values 0 to 2 give a trigger, 3 and 4 an obstacle, and 5 an item.
                int randomType = UnityEngine.Random.Range(0, rule.TriggerNum + rule.ItemNum + rule.ObstacleNum);
                if (randomType < rule.TriggerNum)
                {//杂质
                    List<int> indexs = GetEmptyIndex(1);
                    for (int j = 0, jmax = indexs.Count; j < jmax; j++)
                        CreateTrigger(indexs[j], rule.Trigger);
                }
                else if (randomType < rule.TriggerNum + rule.ObstacleNum)
                {//障碍
                    // GetEmptyIndex(1) returns at most one cell, so j < indexs.Count - 1 never
                    // holds. In this path the else branch always runs and black holes are never
                    // placed.
                    List<int> indexs = GetEmptyIndex(1);
                    for (int j = 0, jmax = indexs.Count; j < jmax; j++)
                    {
                        if (j < indexs.Count - 1)
                        {
                            EndLessObstacleDefine define = CreateObstacle(indexs[j], rule.Obstacle);
                            if (define.Type == ObstacleType.BlackHole)
                            {
                                CreateObstacleById(indexs[j + 1], define.ID);
                                j++;
                            }
                        }
                        else
                        {
                            CreateObstacle(indexs[j], rule.Obstacle, false);
                        }
                    }
                }
                else
                {
                    List<int> indexs = GetEmptyIndex(1);
                    for (int j = 0, jmax = indexs.Count; j < jmax; j++)
                        //道具
                        CreateItem(indexs[j], rule.Item);
                }
            }
        }
        else
        {
            // Normal path: cells for each kind are drawn up front, each batch taken from what
            // earlier batches left.
            List<int> triggerLattice = GetEmptyIndex(rule.TriggerNum);
            List<int> obstacleLattice = GetEmptyIndex(rule.ObstacleNum);
            List<int> itemLattice = GetEmptyIndex(rule.ItemNum);
            for (int i = 0, max = triggerLattice.Count; i < max; i++)
                CreateTrigger(triggerLattice[i], rule.Trigger);
            // A black hole takes two cells: its partner, built from the same define ID, goes in
            // the next cell, and i skips it. The last cell may not start a pair, so it is created
            // with canBlackHole false.
            for (int i = 0, max = obstacleLattice.Count; i < max; i++)
            {
                if (i < obstacleLattice.Count - 1)
                {
                    EndLessObstacleDefine define = CreateObstacle(obstacleLattice[i], rule.Obstacle);
                    if (define.Type == ObstacleType.BlackHole)
                    {
                        CreateObstacleById(obstacleLattice[i + 1], define.ID);
                        i++;
                    }
                }
                else
                {
                    CreateObstacle(obstacleLattice[i], rule.Obstacle, false);
                }
            }
            for (int i = 0, max = itemLattice.Count; i < max; i++)
                CreateItem(itemLattice[i], rule.Item);
        }

        // Past the last perspective level, existing effects are removed; within it, effects are
        // added over any Item-type obstacle still without one.
        if (NowLevel > PerspectiveTime&&PerspectiveDictionary.Count > 0)
        {
            ReleaseAllPerspective();
        }
        else if (NowLevel <= PerspectiveTime)
        {
            PerspectiveStart();
        }



    }

    /// <summary>
    /// Spawns an item-preview effect one unit above each Item-type obstacle, using the item that
    /// Define.Parm1 points to. It records each effect by obstacle so repeat calls skip obstacles
    /// that already have one.
    /// </summary>
    public void PerspectiveStart()
    {
        foreach (KeyValuePair<GameObject, EndlessObstacle> obstacle in AllObstacles)
        {
            if (obstacle.Value.Define.Type == ObstacleType.Item)
            {
                if (PerspectiveDictionary.ContainsKey(obstacle.Key))
                {
                    continue;
                }
                else
                {
                    GameObject perspective = GameObject.Instantiate(Resources.Load<GameObject>("Item/" + GlobalConfig.GetProtoEndLessItemById(obstacle.Value.Define.Parm1).Resource));
                    //生成的位置应该是障碍物上方
                    perspective.transform.position = obstacle.Key.transform.position + Vector3.up;
                    SetEffectParent(perspective);
                    perspective.GetComponent<Animator>().Play(Def.Animation.ItemPerspective);
                    PerspectiveDictionary.Add(obstacle.Key, perspective);
                }
            }
        }
    }

    //获得num个地图上可用的格子
    private List<int> GetEmptyIndex(int num)
    {
        // Picks up to num random free cells, never the ball's cell or its 8 neighbours; it can
        // return fewer when the free list runs dry.
        List<int> indexs = new List<int>();
        List<int> aroundIndex = new List<int>();//与主角周围一圈的点
        // The exclusion set is built from the ball's cell. Neighbours past the left or right edge
        // (dis) and above or below the grid (canUp, canDown) are left out. For cell 0 that gives
        // {0, 1, 15, 14}.
        int myIndex = GetIndexByPosition(_MainHoodle.GameObject.transform.position);
        aroundIndex.Add(myIndex);
        int dis = myIndex % 一行几个;
        bool canUp = myIndex - 一行几个 >= 0;
        bool canDown = myIndex + 一行几个 < 一行几个 * 一列几个;
        if (dis != 一行几个 - 1)
        {
            aroundIndex.Add(myIndex + 1);
            if (canUp)
                aroundIndex.Add(myIndex - 一行几个 + 1);
            if (canDown)
                aroundIndex.Add(myIndex + 一行几个 + 1);
        }

        if (dis != 0)
        {
            aroundIndex.Add(myIndex - 1);
            if (canUp)
                aroundIndex.Add(myIndex - 一行几个 - 1);
            if (canDown)
                aroundIndex.Add(myIndex + 一行几个 - 1);
        }
        if (canUp)
            aroundIndex.Add(myIndex - 一行几个);
        if (canDown)
            aroundIndex.Add(myIndex + 一行几个);

        List<int> tempDeleteIndex = new List<int>();
        // Stops early at the first -1, meaning no usable free cell is left.
        for (int i = 0; i < num; i++)
        {
            int index = GetEmptyExcept(tempDeleteIndex, aroundIndex);
            if (index != -1)
                indexs.Add(index);
            else
                break;
        }

        // Excluded cells that GetEmptyExcept pulled out of the free list are returned here, so
        // they stay free for later calls.
        AllEmptyLattice.AddRange(tempDeleteIndex);
        //AllEmptyLattice被删除的格子要被临时记起来, 方便添加
        return indexs;
    }

    //除去except外随机获得一个空格子的编号, 并将该格子删除
    private int GetEmptyExcept(List<int> tempDeleteIndex, List<int> exceptList)
    {
        // Removes and returns one random free index. When the pick lands on an excluded cell, it
        // moves that cell to tempDeleteIndex and tries again, so each retry shrinks the list until
        // it succeeds or the list is empty and it returns -1.
        if (AllEmptyLattice.Count <= 0) return -1;
        int randomIndex = UnityEngine.Random.Range(0, AllEmptyLattice.Count);
        int gettedIndex = AllEmptyLattice[randomIndex];
        for (int i = 0; i < exceptList.Count; i++)
        {
            if (gettedIndex == exceptList[i])
            {
                AllEmptyLattice.RemoveAt(randomIndex);
                tempDeleteIndex.Add(gettedIndex);
                gettedIndex = GetEmptyExcept(tempDeleteIndex, exceptList);
                return gettedIndex;
            }
        }
        AllEmptyLattice.RemoveAt(randomIndex);
        return gettedIndex;
    }

    //将格子编号转换为世界地图上的位置
    private Vector2 GetPositionByLattice(int index)
    {
        // Returns the world x and z of a cell's centre as a Vector2. Cell 175 is row 12 and column
        // 7, giving x = -3.25 + 7 * 0.5 = 0.25 and y = 6.05 - 12 * 0.5 = 0.05.
        int lineIndex = index / 一行几个;
        //最左边是0 列
        int rowIndex = index % 一行几个;
        //左上角是0 行
        Vector2 originPosition = new Vector2(-3.25f, 6.05f);
        return new Vector2(originPosition.x + rowIndex * everyLatticeWidth, originPosition.y - lineIndex * everyLatticeHeight);
    }



    /// <summary>
    /// Removes a single trigger from tracking, frees its cell and destroys the object.
    /// </summary>
    public void ReleaseTrigger(int index, GameObject gameObject)
    {
        if (AllTriggers.ContainsKey(gameObject)) AllTriggers.Remove(gameObject);
        ReleaseLattice(index);
        Destroy(gameObject);
    }

    /// <summary>
    /// Plays the clear sound and effect at the ball, then removes every trigger after a 0.5 s
    /// delay.
    /// </summary>
    public void ReleaseAllTrigger()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Clear);
        GameObject Clear = Resources.Load<GameObject>("Effect/Clear");
        GameObjectPool.Instance.GetGameObject(Clear, _MainHoodle.GameObject.transform.position, Clear.transform.rotation);
        new Task(ReleaseAllTriggerInvoke(), true);
    }

    /// <summary>
    /// Adds up the score of all triggers, deactivates and destroys them, and frees their cells; the
    /// total is then added in one AddScore call.
    /// </summary>
    private IEnumerator ReleaseAllTriggerInvoke()
    {
        yield return new WaitForSeconds(0.5f);
        int allScore = 0;
        foreach (KeyValuePair<GameObject, EndlessTrigger> endlessTrigger in AllTriggers)
        {
            allScore += endlessTrigger.Value.Define.Score;
            endlessTrigger.Value.TriggerInst.Active(false);
            ReleaseLattice(endlessTrigger.Value.Index);
            Destroy(endlessTrigger.Key);
        }
        AddScore(allScore);

        AllTriggers.Clear();
        // The ball's collision and touch-effect lists are cleared along with the dictionary, so no
        // entries remain for destroyed triggers.
        _MainHoodle._ColliderHoodle.Clear();
        _MainHoodle._ColliderTouchEffect.Clear();
    }

    /// <summary>
    /// Destroys every obstacle for its summed score and frees every cell. It also clears the
    /// per-type counts, which resets the black hole cap.
    /// </summary>
    public void ReleaseAllObstacle()
    {
        int allScore = 0;
        foreach (KeyValuePair<GameObject, EndlessObstacle> endlessObstacle in AllObstacles)
        {
            allScore += endlessObstacle.Value.Define.Score;
            ReleaseLattice(endlessObstacle.Value.Index);
            Destroy(endlessObstacle.Key);
        }
        AddScore(allScore);
        AllObstacles.Clear();
        NumByObstacleType.Clear();
    }

    public void ReleaseAllPerspective()
    {
        foreach (KeyValuePair<GameObject, GameObject> perspective in PerspectiveDictionary)
        {
            Destroy(perspective.Value);
        }
        PerspectiveDictionary.Clear();
    }

    /// <summary>
    /// Lowers the type count and forgets the obstacle, then removes any perspective effect attached
    /// to it and destroys the object.
    /// </summary>
    public void ReleaseObstacle(int index, GameObject gameObject)
    {
        if (AllObstacles.ContainsKey(gameObject) && NumByObstacleType.ContainsKey(AllObstacles[gameObject].Define.Type))
        {
            NumByObstacleType[AllObstacles[gameObject].Define.Type]--;
        }
        if (AllObstacles.ContainsKey(gameObject))
        {
            // Only obstacles whose type is not Item give their cell back to the free list.
            if (AllObstacles[gameObject].Define.Type != ObstacleType.Item)
            {
                ReleaseLattice(index);
            }
            AllObstacles.Remove(gameObject);
        }
        else
        {
            Debugger.LogError("障碍列表里没有找到对应的障碍");
        }
        ReleasePerspective(gameObject);
        Destroy(gameObject);
    }

    public void ReleaseItem(int index, GameObject gameObject)
    {
        if (AllItems.ContainsKey(gameObject)) AllItems.Remove(gameObject);
        ReleaseLattice(index);
        Destroy(gameObject);
    }

    public void ReleasePerspective(GameObject gameObject)
    {
        if (PerspectiveDictionary.ContainsKey(gameObject))
        {
            GameObject itemEffect = PerspectiveDictionary[gameObject];
            PerspectiveDictionary.Remove(gameObject);
            Destroy(itemEffect);
        }
    }

    private void ReleaseLattice(int index)
    {
        AllEmptyLattice.Add(index);
    }

    /// <summary>
    /// Turns a world position into a cell index, using edges at x = -3.5 and z = 6.3. For (0, 0,
    /// 0): z = (int)12.6 + 1 = 13 and x = 7 + 1 = 8, so the index is 12 * 14 + 7 = 175. The int
    /// cast truncates toward zero, so it acts as a floor only inside the grid.
    /// </summary>
    public int GetIndexByPosition(Vector3 position)
    {
        /**
         * 以左上角为原点从右往下, 越往右 X 越大, 越往下Z 越小
         * 给出坐标位置, 算出在容器中的下标
         */
        int z = ((int)((6.3f - position.z) / everyLatticeHeight)) + 1;
        int x = ((int)((position.x + 3.5f) / everyLatticeWidth)) + 1;
        return (z - 1) * 一行几个 + (x - 1);
    }

    /// <summary>
    /// 生成杂质, index代表格子的编号
    /// </summary>
    private void CreateTrigger(int index, List<int> list)
    {
        // Chooses a random trigger define from list, shows the spawn effect at once and builds the
        // trigger 0.4 s later through the coroutine overload. The cell was already taken from the
        // free list by the caller.
        int randomIndex = UnityEngine.Random.Range(0, list.Count);
        EndLessTriggerDefine endLessTriggerDefine = GlobalConfig.GetProtoEndLessTriggerById(list[randomIndex]);
        Vector2 position = GetPositionByLattice(index);

        SetEffectParent(GameObjectPool.Instance.GetGameObject(_TriggerCreateEffect, new Vector3(position.x, 0.25f, position.y), _TriggerCreateEffect.transform.rotation));
        new Task(CreateTrigger(endLessTriggerDefine, position, index), true);
    }

    /// <summary>
    /// Until the delay ends, the trigger is not in AllTriggers, so ReleaseAllTrigger and
    /// HurtMainHoodle do not see it yet.
    /// </summary>
    private IEnumerator CreateTrigger(EndLessTriggerDefine endLessTriggerDefine, Vector2 position, int index)
    {
        yield return new WaitForSeconds(0.4f);

        GameObject trigger = Instantiate(Resources.Load<GameObject>("Trigger/" + endLessTriggerDefine.Resource));
        EndlessTrigger endlessTrigger = trigger.GetComponent<EndlessTrigger>();
        endlessTrigger.Define = endLessTriggerDefine;
        endlessTrigger.Root = trigger;
        endlessTrigger.Index = index;
        endlessTrigger.TriggerInst = new Trigger(trigger);

        AllTriggers.Add(trigger, endlessTrigger);
        trigger.transform.position = new Vector3(position.x, trigger.transform.position.y, position.y);
        Utility.AddChild(_TriggerParent, trigger);
    }

    /// <summary>
    /// Draws random defines until one is allowed. A black hole is allowed only when canBlackHole is
    /// true and fewer than 2 are on the board. Because the pair's second half is created by
    /// CreateObstacleById, one pair at a time is the limit.
    /// </summary>
    private EndLessObstacleDefine CreateObstacle(int index, List<int> list, bool canBlackHole = true)
    {
        EndLessObstacleDefine endLessObstacleDefine = null;
        bool isEnd = false;
        while (!isEnd)
        {
            int randomIndex = UnityEngine.Random.Range(0, list.Count);
            endLessObstacleDefine = GlobalConfig.GetProtoEndLessObstacleById(list[randomIndex]);
            if (endLessObstacleDefine.Type != ObstacleType.BlackHole || (canBlackHole && (!NumByObstacleType.ContainsKey(ObstacleType.BlackHole) || NumByObstacleType[ObstacleType.BlackHole] < 2)))
            {
                isEnd = true;
            }
        }
        // The count is raised before the object exists; ReleaseObstacle lowers it.
        if (NumByObstacleType.ContainsKey(endLessObstacleDefine.Type))
        {
            NumByObstacleType[endLessObstacleDefine.Type]++;
        }
        else
        {
            NumByObstacleType.Add(endLessObstacleDefine.Type, 1);
        }

        Vector2 position = GetPositionByLattice(index);

        GameObject obstacle = Instantiate(Resources.Load<GameObject>("Obstacle/" + endLessObstacleDefine.Resource));
        EndlessObstacle endlessObstacle = obstacle.GetComponent<EndlessObstacle>();
        endlessObstacle.Define = endLessObstacleDefine;
        endlessObstacle.Root = obstacle;
        endlessObstacle.BrokenTimes = endLessObstacleDefine.BrokenTimes;
        endlessObstacle.Index = index;

        AllObstacles.Add(obstacle, endlessObstacle);
        obstacle.transform.position = new Vector3(position.x, obstacle.transform.position.y, position.y);
        Utility.AddChild(_ObstacleParent, obstacle);
        return endLessObstacleDefine;
    }

    /// <summary>
    /// Like CreateObstacle but with a fixed define and no black hole check; Create uses it to place
    /// the second half of a black hole pair.
    /// </summary>
    private void CreateObstacleById(int index, int id)
    {
        EndLessObstacleDefine endLessObstacleDefine = GlobalConfig.GetProtoEndLessObstacleById(id);
        if (NumByObstacleType.ContainsKey(endLessObstacleDefine.Type))
        {
            NumByObstacleType[endLessObstacleDefine.Type]++;
        }
        else
        {
            NumByObstacleType.Add(endLessObstacleDefine.Type, 1);
        }
        Vector2 position = GetPositionByLattice(index);

        GameObject obstacle = Instantiate(Resources.Load<GameObject>("Obstacle/" + endLessObstacleDefine.Resource));
        EndlessObstacle endlessObstacle = obstacle.GetComponent<EndlessObstacle>();
        endlessObstacle.Define = endLessObstacleDefine;
        endlessObstacle.Root = obstacle;
        endlessObstacle.BrokenTimes = endLessObstacleDefine.BrokenTimes;
        endlessObstacle.Index = index;

        AllObstacles.Add(obstacle, endlessObstacle);
        obstacle.transform.position = new Vector3(position.x, obstacle.transform.position.y, position.y);
        Utility.AddChild(_ObstacleParent, obstacle);
    }

    /// <summary>
    /// Chooses a random item define from list, instantiates it on the given cell and tracks it in
    /// AllItems.
    /// </summary>
    public void CreateItem(int index, List<int> list)
    {
        int randomIndex = UnityEngine.Random.Range(0, list.Count);
        EndLessItemDefine endLessItemDefine = GlobalConfig.GetProtoEndLessItemById(list[randomIndex]);
        Vector2 position = GetPositionByLattice(index);

        GameObject item = Instantiate(Resources.Load<GameObject>("Item/" + endLessItemDefine.Resource));
        EndlessItem endlessItem = item.GetComponent<EndlessItem>();
        endlessItem.Define = endLessItemDefine;
        endlessItem.Root = item;
        endlessItem.Index = index;

        AllItems.Add(item, endlessItem);
        item.transform.position = new Vector3(position.x, item.transform.position.y, position.y);
        Utility.AddChild(_ItemParent, item);
    }

    /// <summary>
    /// Once the effect has run out, the new window counts from the current level; otherwise it is
    /// extended. At level 5 with PerspectiveTime 3, adding 2 gives 7, so Create shows effects
    /// through level 7 and clears them at 8.
    /// </summary>
    public void AddPerspectiveTime(int addTime)
    {
        if (PerspectiveTime < NowLevel)
        {
            PerspectiveTime = NowLevel + addTime;
        }
        else
        {
            PerspectiveTime += addTime;
        }
    }

    /// <summary>
    /// Sets a new window from the current level and does not extend one that is still running. At
    /// level 4, adding 3 keeps the skin until Create reaches level 8.
    /// </summary>
    public void AddChangeSkinTime(int addTime)
    {
        ChangeSkinTime = NowLevel + addTime;
    }

    /// <summary>
    /// 主角与 杂质碰撞后调用
    /// </summary>
    public void HurtMainHoodle()
    {
        // Every trigger on the board deals its Attacke damage to the ball and spawns a hurt effect
        // above itself. The sound plays once when at least one trigger exists.
        if (AllTriggers.Count > 0)
        {
            AudioControl.Instance.PlaySound(AudioControl.SoundType.ReduceLife);
        }
        foreach (KeyValuePair<GameObject, EndlessTrigger> endlessTrigger in AllTriggers)
        {
            _MainHoodle.ChangeHP(-endlessTrigger.Value.Define.Attacke);
            GameObject hurt = GameObjectPool.Instance.GetGameObject(_HurtEffect, endlessTrigger.Value.Root.transform.position + Vector3.up, _HurtEffect.transform.rotation);
            Instance.SetEffectParent(hurt);
        }
    }


    /// <summary>
    /// Aiming only works while the round is on and the ball is at rest. It redraws both lines,
    /// charges power while Go is held and turns _Dir as the pointer drags around the ball; any
    /// other state hides the lines and re-arms FirstStop.
    /// </summary>
    protected override void CustomUpdate()
    {
        if (_MainHoodle != null && IsGaming && _MainHoodle.IsAllFinish())
        {
            RefreshLine();
            RefreshReflectionLine();
            if (_GoDown)
            {
                RefreshPower();
            }

            if (FirstStop)
            {
                // On the first frame at rest, the aim points back toward Def.OriginPosition, or
                // straight forward when the ball is within 1 unit of it.
                if (Vector3.Distance(Def.OriginPosition, _MainHoodle.GameObject.transform.position) < 1)
                {
                    _Dir = Vector3.forward;
                }
                else
                {
                    _Dir = new Vector3(Def.OriginPosition.x - _MainHoodle.GameObject.transform.position.x, 0, Def.OriginPosition.z - _MainHoodle.GameObject.transform.position.z).normalized;
                }
                _PowerCoefficient = 0;
                _PowerSlider.fillAmount = 0;
                _GoButton.localRotation = Quaternion.identity;
                FirstStop = false;
            }

            if (Input.GetMouseButtonDown(0))
            {
                // A press that starts on UI leaves _CanCheck false, so dragging from there never
                // turns the aim.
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
                Vector3 position = InputPositionToWorldPosition();
                Vector3 dir = position - _MainHoodle.GameObject.transform.position;
                // The sign of the cross product's y tells which way the pointer swept around the
                // ball. Forward to right gives y > 0, and the aim turns toward its own right (up ×
                // _Dir).
                Vector3 crossResult = Vector3.Cross(_StartDir, dir);
                if (crossResult.y > 0)
                {
                    // The turn is the swept angle converted to radians, so the aim rotates by
                    // exactly the angle the pointer moved around the ball this frame.
                    _Dir = Vector3.RotateTowards(_Dir, Vector3.Cross(Vector3.up, _Dir), 2 * Mathf.PI * Vector3.Angle(_StartDir, dir) / 360, 1);
                }
                else if (crossResult.y < 0)
                {
                    _Dir = Vector3.RotateTowards(_Dir, Vector3.Cross(_Dir, Vector3.up), 2 * Mathf.PI * Vector3.Angle(_StartDir, dir) / 360, 1);
                }
                _StartDir = dir;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                _CanCheck = false;
            }
        }
        else
        {
            FirstStop = true;
            _LineImage.gameObject.SetActive(false);
            _ReflectionLine.SetActive(false);
        }
    }

    /// <summary>
    /// Adds to the real total at once and restarts the display count from the current NowScore.
    /// </summary>
    public void AddScore(int num)
    {
        AllScore += num;
        if (ScoreRollingTask != null)
            if (ScoreRollingTask.Running)
                ScoreRollingTask.Stop();
        ScoreRollingTask = new Task(RefreshScoreAnimation(), true);
    }

    /// <summary>
    /// Adds one displayed point every 0.1 s, so a 50-point gain takes about 5 seconds to show.
    /// </summary>
    private IEnumerator RefreshScoreAnimation()
    {
        while (NowScore != AllScore)
        {
            yield return new WaitForSeconds(0.1f);
            NowScore++;
            ScoreText.text = NowScore.ToString();
        }
    }

    /// <summary>
    /// Places the aim line at the ball's x and z scaled by 100 in UI space and turns it to match
    /// _Dir.
    /// </summary>
    private void RefreshLine()
    {
        _LineImage.gameObject.transform.localPosition = new Vector3(_MainHoodle.GameObject.transform.position.x * 100, _MainHoodle.GameObject.transform.position.z * 100, 0);
        // Vector3.Angle is unsigned, so the cross product's sign picks the turn direction. _Dir =
        // right gives y < 0 and a 90° turn about back, which is clockwise on screen.
        Vector3 tempCross = Vector3.Cross(_Dir, Vector3.forward);
        if (tempCross.y < 0)
        {
            _LineImage.gameObject.transform.localRotation = Quaternion.AngleAxis(Vector3.Angle(Vector3.forward, _Dir), Vector3.back);
        }
        else if (tempCross.y >= 0)
        {
            _LineImage.gameObject.transform.localRotation = Quaternion.AngleAxis(Vector3.Angle(Vector3.forward, _Dir), Vector3.forward);
        }
        _LineImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the power ring to the ball and raises its fill by 1/25 each frame until full. The Go
    /// button turns up to 180°, using the fill from the previous frame.
    /// </summary>
    private void RefreshPower()
    {
        _PowerGameObject.SetActive(true);
        _PowerGameObject.transform.position = _MainHoodle.GameObject.transform.position;
        _GoButton.localRotation = Quaternion.AngleAxis(180 * _PowerSlider.fillAmount, Vector3.back);
        if (_PowerCoefficient <= SliderCoefficient)
        {
            _PowerSlider.fillAmount = _PowerCoefficient / (float)SliderCoefficient;
            _PowerCoefficient++;
        }
    }

    /// <summary>
    /// Casts three rays along _Dir, from the ball's centre and 0.25 to each side, to find where the
    /// ball will first touch something. It sets the aim line's length to that point and aims the
    /// reflection line at the bounce.
    /// </summary>
    private void RefreshReflectionLine()
    {
        Vector3 lrpoint = Vector3.Cross(_Dir, Vector3.up).normalized * 0.25f;
        bool isFindMid = Physics.Raycast(_MainHoodle.GameObject.transform.position, _Dir, out _MidHitInfo, 20, Def.Layer.ObstacleMask);
        bool isFindSide = Physics.Raycast(_MainHoodle.GameObject.transform.position + lrpoint, _Dir, out _SideHitInfo, 20, Def.Layer.ObstacleMask);
        bool isFindOtherSide = Physics.Raycast(_MainHoodle.GameObject.transform.position - lrpoint, _Dir, out _OtherSideHitInfo, 20, Def.Layer.ObstacleMask);
        // Defaults to the centre hit; a side hit replaces it only when it is closer.
        RaycastHit hit = _MidHitInfo;
        if (isFindMid || isFindSide || isFindOtherSide)
        {
            float midDistance = float.MaxValue;
            float sideDistance = float.MaxValue;
            float otherSideDistance = float.MaxValue;
            float minDistance = float.MaxValue;
            Vector3 pos = _MainHoodle.GameObject.transform.position;
            bool isFromMid = true;
            if (isFindMid)
            {
                midDistance = Vector3.Distance(_MainHoodle.GameObject.transform.position, _MidHitInfo.point);
                minDistance = midDistance;

            }
            if (isFindSide)
            {
                sideDistance = Vector3.Distance(_MainHoodle.GameObject.transform.position + lrpoint, _SideHitInfo.point);
                if (sideDistance < minDistance)
                {
                    hit = _SideHitInfo;
                    minDistance = sideDistance;
                    pos = _MainHoodle.GameObject.transform.position + lrpoint;
                    isFromMid = false;
                }
            }
            if (isFindOtherSide)
            {
                otherSideDistance = Vector3.Distance(_MainHoodle.GameObject.transform.position - lrpoint, _OtherSideHitInfo.point);
                if (otherSideDistance < minDistance)
                {
                    hit = _OtherSideHitInfo;
                    pos = _MainHoodle.GameObject.transform.position - lrpoint;
                    isFromMid = false;
                }
            }
            // When the nearest hit is the same collider the centre ray hit, the centre ray's data
            // is used instead, which selects the isFromMid formula below.
            if (hit.collider == _MidHitInfo.collider)
            {
                hit = _MidHitInfo;
                isFromMid = true;
            }
            Vector3 lineHit = Vector3.zero;
            if (hit.collider.tag == "Hoodle")
            {
                // For another ball: realDis is the distance from its centre to the aim line, and
                // transDist is how far along the line its centre lies. The contact point is 0.5
                // before that (0.25 = 0.5²). Centre 2 ahead and 0.3 aside gives 2 - √(0.25 - 0.09)
                // = 1.6.
                float radius = Vector3.Distance(hit.collider.transform.position, _MainHoodle.GameObject.transform.position);
                float A = _Dir.normalized.z;
                float B = -_Dir.normalized.x;
                float C = _Dir.normalized.x * (_MainHoodle.GameObject.transform.position + _Dir.normalized).z - _Dir.normalized.z * (_MainHoodle.GameObject.transform.position + _Dir.normalized).x;
                float realDis = Mathf.Abs(A * hit.collider.transform.position.x + B * hit.collider.transform.position.z + C) / Mathf.Sqrt(A * A + B * B);
                float transDist = Mathf.Sqrt(radius * radius - realDis * realDis);
                lineHit = _MainHoodle.GameObject.transform.position + _Dir.normalized * transDist;
                lineHit -= Mathf.Sqrt(0.25f - realDis * realDis) * _Dir.normalized;
            }
            else
            {
                // ang is the angle between the aim and the surface. Backing off 0.25 / sin(ang)
                // along the aim leaves the ball's centre 0.25 from the wall: 0.25 head-on and 0.5
                // at a 30° grazing angle.
                float ang = (90 - Vector3.Angle(_Dir, -hit.normal)) * Mathf.PI / 180;
                if (isFromMid)
                {
                    lineHit = hit.point - 0.25f * _Dir.normalized / Mathf.Sin(ang);
                }
                else
                {
                    // A side ray's hit point is moved back by that ray's sideways offset, which
                    // gives the centre position.
                    lineHit = hit.point - (pos - _MainHoodle.GameObject.transform.position);
                }
            }
            // World distance times 100 over LineLong; a distance of 3.14 gives a fill of 0.2.
            _LineImage.fillAmount = Vector3.Distance(_MainHoodle.GameObject.transform.position, lineHit) * 100 / LineLong;
            if (hit.collider.tag == "Hoodle")
            {
                // The struck ball leaves along the line between centres, so the moving ball's new
                // path is one of the two perpendiculars to it. The code picks the one closer in
                // angle to _Dir.
                Vector3 v = hit.collider.transform.position - lineHit;
                Vector3 tempV = Vector3.Cross(v, Vector3.down);
                Vector3 tempV1 = Vector3.Cross(v, Vector3.up);
                float angle = Vector3.Angle(_Dir, tempV);
                float angle1 = Vector3.Angle(_Dir, tempV1);
                Vector3 lastV;
                if (angle > angle1)
                {
                    lastV = tempV1;
                }
                else
                {
                    lastV = tempV;
                }
                _ReflectionLine.transform.localPosition = new Vector3(lineHit.x * 100, lineHit.z * 100, 0);
                Vector3 trueV = Vector3.Cross(Vector3.back, lastV);
                float angle2 = Vector3.Angle(Vector3.back, lastV);
                // Angles within 89 to 91 degrees of back use the identity rotation instead of the
                // signed angle.
                if (angle2 >= 89.0f && angle2 <= 91.0f)
                {
                    _ReflectionLine.transform.localRotation = Quaternion.identity;
                }
                else
                {
                    _ReflectionLine.transform.localRotation = Quaternion.Euler(0f, 0f, trueV.y < 0 ? angle2 : -angle2);
                }
            }
            else
            {
                // Reflecting about -normal gives the same result as about normal, because the sign
                // cancels in the reflection formula.
                Vector3 dirV = Vector3.Reflect(_Dir, -hit.normal);
                _ReflectionLine.transform.localPosition = new Vector3(lineHit.x * 100, lineHit.z * 100, 0);
                Vector3 trueV = Vector3.Cross(Vector3.back, dirV);
                float angle2 = Vector3.Angle(Vector3.back, dirV);
                _ReflectionLine.transform.localRotation = Quaternion.Euler(0f, 0f, trueV.y < 0 ? angle2 : -angle2);
            }
            _ReflectionLine.SetActive(true);
        }
    }

    /// <summary>
    /// Maps pointer pixels to world x and z, with the screen centre at x = z = 0. A pointer at the
    /// right edge gives x = orthographic size × aspect.
    /// </summary>
    private Vector3 InputPositionToWorldPosition()
    {
        return new Vector3((Input.mousePosition.x * (HalfCameraWidth * 2f / Screen.width) - HalfCameraWidth) / 100f, 0,
            (Input.mousePosition.y * (HalfCameraHeight * 2f / Screen.height) - HalfCameraHeight) / 100f);
    }

    /// <summary>
    /// Clears all tracking, destroys everything under the scene roots and stops every running
    /// count. It removes the ad relive handler only when the end panel is showing, because ShowEnd
    /// added it when it opened that panel.
    /// </summary>
    protected override void CustomHide()
    {
        _MainHoodle.ClearAllEffect();
        AllEmptyLattice.Clear();
        AllTriggers.Clear();
        AllObstacles.Clear();
        NumByObstacleType.Clear();
        AllItems.Clear();
        PerspectiveDictionary.Clear();
        _PowerSlider.fillAmount = 0f;
        _PowerCoefficient = 0;

        Utility.ClearChild(_HoodleParent);
        Utility.ClearChild(_EffectParent);
        Utility.ClearChild(_TriggerParent);
        Utility.ClearChild(_ObstacleParent);
        Utility.ClearChild(_ItemParent);
        if (_PointRollTask != null)
            if (_PointRollTask.Running)
                _PointRollTask.Stop();
        if (_RoundRollTask != null)
            if (_RoundRollTask.Running)
                _RoundRollTask.Stop();
        if (_CoinRollTask != null)
            if (_CoinRollTask.Running)
                _CoinRollTask.Stop();
        if (ScoreRollingTask != null)
            if (ScoreRollingTask.Running)
                ScoreRollingTask.Stop();
        if (RollingTask != null)
            if (RollingTask.Running)
                RollingTask.Stop();
        if (_EndPanel.activeSelf)
            UnityAdsManager.Instance.EndlessReliveEvent -= OnVideoReliveCallBack;
        EndlessMainHoodle.RefreshHP -= RefreshHP;
    }

    private void OnBackButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.CloseTitle();
        _GiveUpPanel.SetActive(true);
    }

    /// <summary>
    /// With unlimited energy the restart starts at once; otherwise the energy dialog asks the
    /// player to confirm the cost.
    /// </summary>
    private void OnRestartButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            Global.Instance.ShowSceneChange(false);
        }
        else
        {
            RestartEnergy.SetActive(true);
            Global.Instance.ShowTitle(Global.TitleType.Pop);
        }
    }

    private void OnGiveUpYesClick()
    {
        UIPanelManager.Show<Start>();
    }

    private void OnGiveUpNoClick()
    {
        _GiveUpPanel.SetActive(false);
    }

    /// <summary>
    /// Stops input and opens the end screen 2 seconds later.
    /// </summary>
    public void WaitShowEnd()
    {
        IsGaming = false;
        Invoke("ShowEnd", 2f);
    }

    private void ShowEnd()
    {
        // A relive during the 2-second wait sets IsGaming back to true, which cancels this.
        if (IsGaming) return;
        _EndPanel.SetActive(true);
        _LosePanel.SetActive(false);
        Continue.SetActive(true);
        Global.Instance.ShowTitle(Global.TitleType.Pop);
        // The relive price uses the same formula as the coin reward, with integer division: score
        // 123 at level 4 costs 24 + 4 = 28.
        _OneMoreTimeConsume.text = (AllScore / 5 + NowLevel).ToString();
        ReLiveVideoAnimator.SetBool(Def.Animation.Relive, _MainHoodle.AlreadyRelive);
        // A ball that has already been revived gets no countdown and goes straight to the lose
        // panel.
        if (_MainHoodle.AlreadyRelive)
        {
            ShowLosePanel();
        }
        else
        {
            _WaitLosePanelTask = new Task(WaitLosePanel(), true);
        }
        // Paired with the removals in OnBuyClick, OnVideoReliveCallBack and CustomHide.
        UnityAdsManager.Instance.EndlessReliveEvent += OnVideoReliveCallBack;
    }

    /// <summary>
    /// Shows 10 down to 0, one step per second, then the lose panel; buying, watching the ad or
    /// skipping stops it first.
    /// </summary>
    private IEnumerator WaitLosePanel()
    {
        int i = COUNT_DOWN;
        _CountDownTime.text = i.ToString();
        while (i > 0)
        {
            yield return new WaitForSeconds(1f);
            i--;
            _CountDownTime.text = i.ToString();
        }
        ShowLosePanel();
    }

    private void SkipVideoViewPanel()
    {
        if (_WaitLosePanelTask != null) _WaitLosePanelTask.Stop();
        ShowLosePanel();
    }

    private void ShowLosePanel()
    {
        Continue.SetActive(false);
        _LosePanel.SetActive(true);
        // The best score is saved before the Best text is set, so a new record shows as the best.
        if (AllScore > PlayerSys.Instance.GetMaxScore())
        {
            PlayerSys.Instance.SetMaxScore(AllScore);
            Global.Instance.ShowEvaluatePanel(Global.EvaluateType.EndlessMaxScore);
        }
        _PointRollTask = new Task(Utility.RollingIntLabel(_Point, 0, AllScore, 3), true);
        _Best.text = PlayerSys.Instance.GetMaxScore().ToString();
        _RoundRollTask = new Task(Utility.RollingIntLabel(_Round, 0, NowLevel, 3), true);

        // The reward is AllScore / 5 + NowLevel, the same value as the relive price, and it is
        // added to gold here.
        int coin = AllScore / 5 + NowLevel;
        PlayerSys.Instance.ChangeGold(coin);
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Score);
        _CoinRollTask = new Task(Utility.RollingIntLabel(_Coin, 0, coin, 3), true);
        Global.Instance.CloseTitle();

        // Each threshold is checked separately, so a score of 600 unlocks both the 200 and the 500
        // achievements.
        if (AllScore >= 200) GameCenterManager.UnlockAchievement("ACHIEVEMENT_ID_SCORE_200");
        if (AllScore >= 500) GameCenterManager.UnlockAchievement("ACHIEVEMENT_ID_SCORE_500");
        if (AllScore >= 1000) GameCenterManager.UnlockAchievement("ACHIEVEMENT_ID_SCORE_1000");
        if (AllScore >= 2000) GameCenterManager.UnlockAchievement("ACHIEVEMENT_ID_SCORE_2000");
        if (AllScore >= 5000) GameCenterManager.UnlockAchievement("ACHIEVEMENT_ID_SCORE_5000");
    }

    private void OnHomeClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.CloseTitle();
        UIPanelManager.Show<Start>();
    }

    private void OnMenuClick()
    {
        if (_IsMenuOpen)
        {
            _MenuAnimator.Play(Def.Animation.MenuClose);
        }
        else
        {
            _MenuAnimator.Play(Def.Animation.Menu);
        }
        _IsMenuOpen = !_IsMenuOpen;
    }

    /// <summary>
    /// Pays the relive price in gold, if ChangeGold accepts it, then revives and resumes. A failed
    /// payment returns early, so the countdown and the ad handler stay active.
    /// </summary>
    private void OnBuyClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        if (_MainHoodle.AlreadyRelive)
        {
            Global.Instance.ShowDialog((int)TextForMatType.TEXTFORMAT_ENDLESS_RELIVE);
        }
        else
        {
            if (PlayerSys.Instance.ChangeGold(-(AllScore / 5 + NowLevel)))
            {
                if (_WaitLosePanelTask != null) _WaitLosePanelTask.Stop();
                _MainHoodle.Relive();
                _EndPanel.SetActive(false);
                IsGaming = true;
                Global.Instance.CloseTitle();
            }
            else
            {
                Global.Instance.ShowDialog((int)TextForMatType.TEXTFORMAT_NOT_YET);
                return;
            }
        }
        // Also reached after the already-revived dialog, so from then on an ad reward no longer
        // revives the ball.
        UnityAdsManager.Instance.EndlessReliveEvent -= OnVideoReliveCallBack;
    }

    private void OnVideoClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        if (_MainHoodle.AlreadyRelive)
            Global.Instance.ShowDialog((int)TextForMatType.TEXTFORMAT_ENDLESS_RELIVE);
        else
            UnityAdsManager.Instance.ShowEndlessReliveAd();
    }

    /// <summary>
    /// Ad reward path: revives and resumes like a paid relive, stops the countdown and removes its
    /// own handler.
    /// </summary>
    private void OnVideoReliveCallBack()
    {
        _MainHoodle.Relive();
        _EndPanel.SetActive(false);
        IsGaming = true;
        Global.Instance.CloseTitle();
        if (_WaitLosePanelTask != null) _WaitLosePanelTask.Stop();
        UnityAdsManager.Instance.EndlessReliveEvent -= OnVideoReliveCallBack;
    }

    /// <summary>
    /// Rechecks unlimited energy, then requires at least RestartEndlessEnergy energy and deducts it
    /// before the scene changes.
    /// </summary>
    private void OnRestartOKButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            RestartEnergy.SetActive(false);
            Global.Instance.CloseTitle();
            Global.Instance.ShowSceneChange(false);
        }
        else if (PlayerSys.Instance.GetEnergy() >= RestartEndlessEnergy)
        {
            PlayerSys.Instance.ChangeEnergy(-RestartEndlessEnergy);
            RestartEnergy.SetActive(false);
            Global.Instance.CloseTitle();
            Global.Instance.ShowSceneChange(false);
        }
        else
        {
            Global.Instance.ShowDialog((int)TextForMatType.TEXTFORMAT_ENERGY_NOT_ENOUGH);
        }
    }

    private void OnRestartNoButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        RestartEnergy.SetActive(false);
        // While the end panel is open, the popup title belongs to it, so it is only closed when
        // the end panel is hidden.
        if (!_EndPanel.activeSelf) Global.Instance.CloseTitle();
    }


    #region EventListener

    /// <summary>
    /// Starts charging; CustomUpdate calls RefreshPower on each frame while this flag is set.
    /// </summary>
    private void OnGoDown()
    {
        _GoDown = true;
        _GoMask.SetActive(true);
    }

    /// <summary>
    /// Releasing Go always hides the power ring and mask, but it shoots only if the ball is at
    /// rest.
    /// </summary>
    private void OnGoUp()
    {
        _GoDown = false;
        _PowerGameObject.SetActive(false);
        _GoMask.SetActive(false);

        if (_MainHoodle != null && IsGaming && _MainHoodle.IsAllFinish())
        {
            _GoAnimator.Play(Def.Animation.GoDefAnimation);
            // The force scale is the power fill from 0 to 1. It is zeroed again on the first frame
            // of the next rest, through FirstStop.
            _MainHoodle.AddForce(_Dir, _PowerSlider.fillAmount);
            _LineImage.gameObject.SetActive(false);
            _ReflectionLine.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Puts an effect under the Effect root so CustomHide clears it with the rest of the round.
    /// </summary>
    public void SetEffectParent(GameObject effect)
    {
        Utility.AddChild(_EffectParent, effect);
    }

    public void SetMainHoodleParent(GameObject mainHoodle)
    {
        Utility.AddChild(_HoodleParent, mainHoodle);
    }
}
