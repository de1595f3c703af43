/*
 * Runs the level-select panel: a horizontally paged scroll list of level pages, with one indicator
 * dot per page and arrows to the previous and next page. CustomUpdate turns mouse presses and
 * releases into a swipe state, then eases the ScrollRect toward a page and updates the dots and
 * arrows. CustomShow adds any pages that are now needed, restores the saved page and may start the
 * next level on its own. StartGame and the energy popup's buttons decide whether a level starts at
 * once or must first spend energy. CustomHide saves the current page and undoes the event
 * subscription that CustomShow adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Ready : UIPanelBehaviour
{
    /// <summary>
    /// Fraction of the remaining distance covered in each frame while easing toward a target page.
    /// The speed therefore depends on the frame rate.
    /// </summary>
    public const float SlideCoefficient = 0.2F;
    public static Ready Instance;

    private Button _Button;
    /// <summary>
    /// At most one auto-start coroutine runs at a time, because CustomShow stops the old one before
    /// creating a new one.
    /// </summary>
    Task _AutoNextTask;

    private Dictionary<int, LevelPage> Levels = new Dictionary<int, LevelPage>();

    private GameObject _StartEnergy;
    private Text _EnergyText;

    private Dictionary<int, Image> ChoiceImage = new Dictionary<int, Image>();
    /// <summary>
    /// Index of the highlighted indicator dot, or -1 before the first frame without a press.
    /// CustomHide saves this value as the last page index.
    /// </summary>
    private int OldChoice = -1;

    float _OriginX;

    GameObject _LevelPage;
    int _AllPageCount;
    Transform _Content;
    ScrollRect _ScrollRect;
    Transform _ChoiceList;
    Vector2 _BeginPosition;
    DateTime _BeginDateTime;

    public enum Move
    {
        Elastic,
        Left,
        Right
    }
    /// <summary>
    /// Swipe result from the last release. It is reset to Elastic on each press.
    /// </summary>
    Move _Move;
    /// <summary>
    /// Page nearest to the scroll position at the moment of the press. Left and Right swipes move
    /// one page away from it.
    /// </summary>
    int NowIndex;
    GameObject _NextGameObject;
    GameObject _LastGameObject;


    protected override void CustomAwake()
    {
        Instance = this;

        _Button = transform.Find("Canvas/Back").GetComponent<Button>();
        _Button.onClick.AddListener(Back);

        _StartEnergy = transform.Find("Canvas/StartEnergy").gameObject;
        _Button = _StartEnergy.transform.Find("EnergyStart/PlayButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnPlayButtonClick);
        _Button = _StartEnergy.transform.Find("Mask").GetComponent<Button>();
        _Button.onClick.AddListener(OnGiveUpClick);
        _EnergyText = _StartEnergy.transform.Find("EnergyStart/ReduceNum").GetComponent<Text>();

        _Content = transform.Find("Canvas/List/Viewport/Content");
        _ScrollRect = transform.Find("Canvas/List").GetComponent<ScrollRect>();
        _LevelPage = Resources.Load<GameObject>("Element/Page");
        _NextGameObject = transform.Find("Canvas/Next").gameObject;
        _LastGameObject = transform.Find("Canvas/Last").gameObject;

        // Pages needed = (max level + page size) / page size in integer division, so there is
        // always a page for the level after the max. For example, with 20 levels per page and max
        // level 25: (25+20)/20 = 2 pages.
        for (int i = 0; i < (PlayerSys.Instance.GetMaxLevel() + LevelPage.Max_Level_One_Page) / LevelPage.Max_Level_One_Page; i++)
        {
            AddNewLevel(i);
        }



        _ChoiceList = transform.Find("Canvas/ChoiceList/Viewport/Content");
        GameObject choicePrefab = Resources.Load<GameObject>("Element/Choice");
        // One dot for every page the full level table can fill, even when fewer pages exist yet.
        // This is why the dot indexes used in CustomUpdate stay within range.
        for (int i = 0; i < (GlobalConfig.GetProtoLevelNum() + LevelPage.Max_Level_One_Page) / LevelPage.Max_Level_One_Page; i++)
        {
            ChoiceImage.Add(i, Utility.AddChild(_ChoiceList, UnityEngine.Object.Instantiate<GameObject>(choicePrefab)).GetComponent<Image>());
        }
    }

    protected override void CustomUpdate()
    {
        // When the list is scrolled fully right, one more page is appended per frame until the
        // count matches the max level.
        if (_ScrollRect.horizontalNormalizedPosition >= 1F && _AllPageCount < (PlayerSys.Instance.GetMaxLevel() + LevelPage.Max_Level_One_Page) / LevelPage.Max_Level_One_Page)
        {
            AddNewLevel(_AllPageCount);
        }

        if (Input.GetMouseButtonDown(0))
        {
            _Move = Move.Elastic;
            
            if (_AllPageCount == 1)
            {
                NowIndex = 0;
            }
            else
            {
                // With N pages, page k sits at normalized position k/(N-1). Adding half a step
                // before truncating rounds to the nearest page. For example, with 3 pages Val is
                // 0.5, and position 0.7 gives (0.7+0.25)/0.5 = 1.9, so page 1.
                float Val = 1F / (_AllPageCount - 1);
                NowIndex = (int)((_ScrollRect.horizontalNormalizedPosition + Val / 2F) / Val);

            }

            _BeginPosition = Input.mousePosition;
            _BeginDateTime = DateTime.Now;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Only a horizontal drag longer than 20 pixels counts as a swipe. A shorter drag keeps
            // the Elastic state set on press and snaps back to the nearest page.
            if (Mathf.Abs(Input.mousePosition.x - _BeginPosition.x) > 20F)
            {
                // A slow drag of more than half a second snaps to whichever page is nearest. A
                // quicker one is a flick that moves one page from NowIndex.
                if ((DateTime.Now - _BeginDateTime).TotalSeconds > 0.5F)
                {
                    _Move = Move.Elastic;
                }
                else
                {
                    if ((DateTime.Now - _BeginDateTime).TotalSeconds <= 0.5F && Input.mousePosition.x - _BeginPosition.x > 0F)
                    {
                        // Dragging right shows the previous page, so Right lowers the index and
                        // Left raises it.
                        _Move = Move.Right;            
                    }
                    else if ((DateTime.Now - _BeginDateTime).TotalSeconds <= 0.5F && Input.mousePosition.x - _BeginPosition.x < 0F)
                    {
                        _Move = Move.Left;
                    }
                }
            }
        }

        // Easing and indicator updates run only while the button is up, so the list follows the
        // finger freely during a drag.
        if (!Input.GetMouseButton(0))
        {
            switch(_Move)
            {
                case Move.Elastic:
                    if (_AllPageCount == 1)
                    {
                        // With a single page the target is always 0, and it is reached faster by
                        // using 0.5 instead of SlideCoefficient.
                        _ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(_ScrollRect.horizontalNormalizedPosition, 0F, SlideCoefficient + 0.3F);
                    }
                    else
                    {
                        float Val = 1F / (_AllPageCount - 1);
                        _ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(_ScrollRect.horizontalNormalizedPosition, (int)((_ScrollRect.horizontalNormalizedPosition + Val / 2F) / Val) * Val, SlideCoefficient);
                    }
                    break;
                case Move.Left:
                    float LeftVal = _AllPageCount > 1 ? 1F / (_AllPageCount - 1) : 0F;
                    // A Left flick on the last page, or a Right flick on the first, eases to the
                    // same page instead of going past the end.
                    if (NowIndex == _AllPageCount - 1)
                    {
                        _ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(_ScrollRect.horizontalNormalizedPosition, (_AllPageCount - 1) * LeftVal, SlideCoefficient);
                    }
                    else
                    {
                        _ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(_ScrollRect.horizontalNormalizedPosition, (NowIndex + 1) * LeftVal, SlideCoefficient);
                    }
                    break;
                case Move.Right:
                    if (NowIndex == 0)
                    {
                        _ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(_ScrollRect.horizontalNormalizedPosition, 0F, SlideCoefficient);
                    }
                    else
                    {
                        float RightVal = 1F / (_AllPageCount - 1);
                        _ScrollRect.horizontalNormalizedPosition = Mathf.Lerp(_ScrollRect.horizontalNormalizedPosition, (NowIndex - 1) * RightVal, SlideCoefficient);
                    }
                    break;
            }

            // On the first frame without a press, dot 0 is highlighted before any position is
            // computed.
            if (OldChoice == -1)
            {
                ChoiceImage[0].color = new Color(ChoiceImage[0].color.r, ChoiceImage[0].color.g, ChoiceImage[0].color.b, 1);
                OldChoice = 0;            
            }
            else if (OldChoice != -1 && _AllPageCount > 1)
            {
                float Val = 1F / (_AllPageCount - 1);
                int i = (int)((_ScrollRect.horizontalNormalizedPosition + Val / 2F) / Val);
                if (OldChoice != i)
                {
                    // The previous dot is dimmed to alpha 120/255 and the current one is set to
                    // full alpha.
                    ChoiceImage[OldChoice].color = new Color(ChoiceImage[i].color.r, ChoiceImage[i].color.g, ChoiceImage[i].color.b, 120F / 255F);
                    ChoiceImage[i].color = new Color(ChoiceImage[i].color.r, ChoiceImage[i].color.g, ChoiceImage[i].color.b, 1);
                    OldChoice = i;
                }
            }

            
            // The Last arrow is hidden on page 0 and the Next arrow on the final page. Each arrow
            // is toggled only when its state needs to change.
            if (OldChoice <= 0 && _LastGameObject.activeSelf)
            {
                _LastGameObject.SetActive(false);
            }
            else if (OldChoice > 0 && !_LastGameObject.activeSelf)
            {
                _LastGameObject.SetActive(true);
            }

            if (OldChoice >= _AllPageCount - 1 && _NextGameObject.activeSelf)
            {
                _NextGameObject.SetActive(false);
            }
            else if (OldChoice < _AllPageCount - 1 && !_NextGameObject.activeSelf)
            {
                _NextGameObject.SetActive(true);
            }
        }
    }

    

    protected override void CustomShow()
    {
        _StartEnergy.SetActive(false);

        Global.Instance.ShowTitle(Global.TitleType.Pull);

        // Adds the pages unlocked since the last show, starting after the ones that already exist.
        for (int i = _AllPageCount; i < (PlayerSys.Instance.GetMaxLevel() + LevelPage.Max_Level_One_Page) / LevelPage.Max_Level_One_Page; i++)
        {
            AddNewLevel(i);
        }

        if (Global.Instance.IsNext)
        {
            // Coming back with IsNext set stores the page of the level just played. The scroll
            // position below then opens on that page.
            PlayerSys.Instance.SetLastPageIndex(Global.Instance.NowChoiceLevel / LevelPage.Max_Level_One_Page);
        }


        if (_AllPageCount == 1)
        {
            _ScrollRect.horizontalNormalizedPosition = 0F;
        }
        else
        {
            // Saved page index k is placed at k/(N-1), the same spacing that the snapping code
            // uses.
            _ScrollRect.horizontalNormalizedPosition = (1F / (_AllPageCount - 1)) * PlayerSys.Instance.GetLastPageIndex();
        }

        if (Global.Instance.IsNext)
        {
            if (Global.Instance.NowChoiceLevel < GlobalConfig.GetProtoLevelNum())
            {
                if (_AutoNextTask != null && _AutoNextTask.Running)
                {
                    _AutoNextTask.Stop();
                }

                // Advances to the following level before the coroutine starts it. When already at
                // the last level, IsNext is cleared instead.
                Global.Instance.NowChoiceLevel++;

                _AutoNextTask = new Task(AutoNext(PlayerSys.Instance.GetAlreadyUnlockLevel()), true);
            }
            else
            {
                Global.Instance.IsNext = false;
            }
        }

        // Refreshes the page of the max level, the level before it and the level after it, each
        // inside the valid level range. The page for max+1 always exists because of the page-count
        // formula.
        if (PlayerSys.Instance.GetMaxLevel() > 1)
        {
            RefreshMap(PlayerSys.Instance.GetMaxLevel() - 1);
        }

        if (PlayerSys.Instance.GetMaxLevel() < GlobalConfig.GetProtoLevelNum())
        {
            RefreshMap(PlayerSys.Instance.GetMaxLevel() + 1);
        }

        if (PlayerSys.Instance.GetMaxLevel() > 0)
        {
            RefreshMap(PlayerSys.Instance.GetMaxLevel());
        }

        // Balanced by the -= in CustomHide, so repeated shows do not stack handlers.
        PlayerSys.Instance.BuyUnlimitEnergy += AutoPlay;
    }

    void AddNewLevel(int index)
    {
        GameObject _Level = UnityEngine.Object.Instantiate(_LevelPage);
        Utility.AddChild(_Content, _Level);
        LevelPage page = new LevelPage(_Level);
        page.SetInformation(index);
        Levels.Add(index, page);
        _AllPageCount++;
    }

    void RefreshMap(int level)
    {
        // Levels are 1-based. The page index is (level-1)/page size, and the page gets the 0-based
        // level. For example, with 20 per page, level 21 goes to page 1 as index 20.
        Levels[(level - 1)/LevelPage.Max_Level_One_Page].RefreshMap(level - 1);
    }

    IEnumerator AutoNext(bool alreadyUnlockLevel)
    {
        // Waits 2.2 seconds before starting only when the level lies past the max level and was
        // not already unlocked. Otherwise it starts at once.
        if (Global.Instance.NowChoiceLevel > PlayerSys.Instance.GetMaxLevel() && !alreadyUnlockLevel)
        {
            yield return new WaitForSeconds(2.2F);
        }

        Global.Instance.IsNext = false;
        StartGame(Global.Instance.NowChoiceLevel);
    }

    protected override void CustomHide()
    {
        Global.Instance.CloseTitle();
        Global.Instance.IsNext = false;

        PlayerSys.Instance.SetLastPageIndex(OldChoice);
        PlayerSys.Instance.BuyUnlimitEnergy -= AutoPlay;

        if (_AutoNextTask != null && _AutoNextTask.Running)
        {
            _AutoNextTask.Stop();
        }
    }

    void Back()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        UIPanelManager.Show<Start>();
    }

    public void StartGame(int levelNum)
    {
        Global.Instance.NowChoiceLevel = levelNum;

        // The level starts with no energy check when energy is unlimited or the level is not above
        // the max level. Otherwise the energy popup opens, showing the cost, and the title
        // switches to its Pop style.
        if (PlayerSys.Instance.IsUnlimitedEnergy() || levelNum <= PlayerSys.Instance.GetMaxLevel())
        {
            if (Global.Instance.NowChoiceLevel == 1)
            {
                GuideSys.Instance.BeginGuide(GuideSys.GuideType.Normal);
            }

            TDGAManager.Instance.OnMissionBegin(Global.Instance.NowChoiceLevel);

            Global.Instance.ShowSceneChange(true);
        }
        else
        {
            _EnergyText.text = "-" + GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).BeginGameEnergy.ToString();

            _StartEnergy.SetActive(true);

            Global.Instance.CloseTitle();
            Global.Instance.ShowTitle(Global.TitleType.Pop);
        }
    }

    void AutoPlay()
    {
        // Invoked through BuyUnlimitEnergy. It continues a pending start only while the energy
        // popup is open.
        if (_StartEnergy.activeSelf)
        {
            OnPlayButtonClick();
        }
    }

    void OnPlayButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);

        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            if (Global.Instance.NowChoiceLevel == 1)
            {
                GuideSys.Instance.BeginGuide(GuideSys.GuideType.Normal);
            }
            TDGAManager.Instance.OnMissionBegin(Global.Instance.NowChoiceLevel);

            Global.Instance.ShowSceneChange(true);
        }
        else
        {
            int Cost = GlobalConfig.GetProtoLevelById(Global.Instance.NowChoiceLevel).BeginGameEnergy;

            // The cost is taken only when the player has enough energy. Otherwise the energy panel
            // opens and the level does not start.
            if (PlayerSys.Instance.GetEnergy() >= Cost)
            {
                PlayerSys.Instance.ChangeEnergy(-Cost);

                if (Global.Instance.NowChoiceLevel == 1)
                {
                    GuideSys.Instance.BeginGuide(GuideSys.GuideType.Normal);
                }
                TDGAManager.Instance.OnMissionBegin(Global.Instance.NowChoiceLevel);

                Global.Instance.ShowSceneChange(true);
            }
            else
            {
                Global.Instance.OpenEnergyPanel();
            }
        }
    }

    void OnGiveUpClick()
    {
        _StartEnergy.SetActive(false);
    }
}
