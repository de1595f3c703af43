/*
 * Runs a prize wheel of six reward slots drawn from PlayerSys's reward list, where -1 marks a slot
 * already taken. A spin starts from the Play button, or from ActivityEvent raised after a
 * completed activity ad. Roll lights the remaining slots in turn and lands on a slot picked by
 * weighted chance. GetReward then marks the slot, opens a popup and credits the prize. For gold
 * and energy the popup offers an ad that credits the same amount once more through
 * DoubleRewardEvent and PlayVideoCallback. CustomShow and CustomHide start and stop the coroutines
 * and add and remove the ActivityEvent handler, while ShowEject and OnEjectCloseButtonClick do the
 * same for DoubleRewardEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Activity : UIPanelBehaviour
{
    /// <summary>
    /// Slot count: CustomAwake finds this many lights, taken overlays and icons, named 0 to 5.
    /// RefreshButton uses it as the threshold for the Play button, and the ad counter shows this
    /// value minus one as its maximum.
    /// </summary>
    private const int MAX_REWARD_NUM = 6;
    private const int CHANGE_SPEED_TIMES = 6;
    /// <summary>
    /// Wait in seconds between lit slots at full speed, and the base wait of every slowing step.
    /// </summary>
    private const float SPEED = 0.1f;
    /// <summary>
    /// Extra wait per slowing step. Step i (0 to 6) waits 0.1 + (i + 1) * 0.0625 seconds, so 0.1625
    /// s, then 0.225 s, up to 0.5375 s, plus 0.5 s on the last step.
    /// </summary>
    private const float CHANGE_SPEED_COEFFICIENT = 0.0625f;

    /// <summary>
    /// Spin coroutine; checked before a new one starts, so only one spin drives the lights at a
    /// time.
    /// </summary>
    private Task _RollTask = null;

    private Button _Button = null;
    private GameObject _ActivityGameObject = null;
    private Text _ActivityTimes = null;
    private GameObject _PlayButtonGameObject = null;
    private Button _ActivityButton = null;
    private Button _PlayButton = null;

    private Animator _LampAnimator = null;
    private Text _Time = null;
    /// <summary>
    /// Countdown coroutine that redraws the wheel at each refresh time; created in CustomShow and
    /// stopped in CustomHide.
    /// </summary>
    private Task _RefreshTimeTask = null;

    /// <summary>
    /// The three lists run in parallel by slot: light, taken overlay and icon for slot i share
    /// index i, which is also the index into PlayerSys's reward list.
    /// </summary>
    private List<GameObject> _LightList = new List<GameObject>();
    private List<GameObject> _DestroyList = new List<GameObject>();
    private List<ActivityElement> _ActivityElements = new List<ActivityElement>();

    /// <summary>
    /// Reward shown in the open popup; PlayVideoCallback reads it to credit the doubled amount.
    /// </summary>
    private GameDef.RandomLibraryDefine _NowRewardDefine;
    private GameObject EjectMask = null;
    private GameObject EjectGameObject = null;
    private GameObject _IsNewSkin = null;
    private Text _NumText = null;
    private Image _Sprite = null;
    /// <summary>
    /// Set once the double-reward ad has paid out for the current popup. It blocks a second payout
    /// and is cleared when the popup closes.
    /// </summary>
    private bool _PlayedVideo = false;
    private GameObject _NewMark = null;
    private GameObject _VideoGameObject = null;
    /// <summary>
    /// Count-up animation on the popup's number, stopped if the popup closes while it is still
    /// running.
    /// </summary>
    private Task _DoubleRewardTask = null;

    private GameObject _EjectCloseButton = null;
    private Animator CardAnimator = null;
    /// <summary>
    /// Looks up every child by a fixed path, so a renamed or moved child leaves Find returning
    /// null, and the following call fails with a null reference. _Button is reused for several
    /// lookups; each listener stays attached after the field is overwritten.
    /// </summary>
    protected override void CustomAwake()
    {
        transform.Find("Canvas").GetComponent<Canvas>().worldCamera = Camera.main;
        _Button = transform.Find("Canvas/Root/Back").GetComponent<Button>();
        _Button.onClick.AddListener(OnBackButtonClick);
        _PlayButtonGameObject = transform.Find("Canvas/Root/Play").gameObject;
        _ActivityGameObject = transform.Find("Canvas/Root/Activity").gameObject;
        _ActivityTimes = transform.Find("Canvas/Root/Activity/Font/Num").GetComponent<Text>();
        _ActivityButton = transform.Find("Canvas/Root/Activity/ActivityButton").GetComponent<Button>();
        _ActivityButton.onClick.AddListener(OnActivityButtonClick);
        _PlayButton = transform.Find("Canvas/Root/Play/PLayButton").GetComponent<Button>();
        _PlayButton.onClick.AddListener(OnPlayButtonClick);

        _Time = transform.transform.Find("Canvas/Root/Time/Time").GetComponent<Text>();
        _LampAnimator = transform.Find("Canvas/Root/BackGround/Lamp").GetComponent<Animator>();
        for (int i = 0; i < MAX_REWARD_NUM; i++)
        {
            // Children are named by slot number, so slot i's light, overlay and icon are the
            // children named i.
            _LightList.Add(transform.Find("Canvas/Root/TurLight/" + i).gameObject);
            _DestroyList.Add(transform.Find("Canvas/Root/TurDestroy/" + i).gameObject);
            _ActivityElements.Add(new ActivityElement(transform.Find("Canvas/Root/Icon/" + i).gameObject));
        }

        // Both popup layers start hidden; ShowEject opens them and OnEjectCloseButtonClick hides
        // them again.
        EjectMask = transform.Find("Canvas/Root/Ejected").gameObject;
        EjectMask.SetActive(false);
        EjectGameObject = transform.Find("EjectCanvas/Ejected").gameObject;
        EjectGameObject.SetActive(false);
        // Clicking the mask behind the popup closes it through the same handler as the close
        // button.
        _Button = EjectMask.transform.Find("Mask").GetComponent<Button>();
        _Button.onClick.AddListener(OnEjectCloseButtonClick);
        _EjectCloseButton = EjectGameObject.transform.Find("EjectFace/Close").gameObject;
        // The close button stays hidden until ShowEject shows a skin, or PlayVideoCallback has
        // paid the bonus.
        _EjectCloseButton.gameObject.SetActive(false);
        _EjectCloseButton.GetComponent<Button>().onClick.AddListener(OnEjectCloseButtonClick);
        _Button = EjectGameObject.transform.Find("EjectFace/PlayVideo/PlayButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnEjectVideoButtonClick);
        _IsNewSkin = EjectGameObject.transform.Find("EjectFace/Card/Font").gameObject;
        _NumText = EjectGameObject.transform.Find("EjectFace/Card/Number").GetComponent<Text>();
        _Sprite = EjectGameObject.transform.Find("EjectFace/Card/Icon").GetComponent<Image>();
        _NewMark = EjectGameObject.transform.Find("EjectFace/Card/New").gameObject;
        _VideoGameObject = EjectGameObject.transform.Find("EjectFace/PlayVideo").gameObject;
        CardAnimator = EjectGameObject.transform.Find("EjectFace/Card").GetComponent<Animator>();
    }

    /// <summary>
    /// Redraws the slots and buttons, closes the energy display and shows the pull title, then
    /// starts the countdown. It also subscribes OnRollButtonClick to ActivityEvent so that a
    /// finished activity ad spins the wheel; CustomHide removes that handler.
    /// </summary>
    protected override void CustomShow()
    {
        Refresh();
        //隐藏体力
        Global.Instance.Energy.Close();
        //显示抽奖按钮
        Global.Instance.ShowTitle(Global.TitleType.Pull);
        //开始倒计时
        _RefreshTimeTask = new Task(RefreshTime());
        //设置转动监听
        UnityAdsManager.Instance.ActivityEvent += OnRollButtonClick;
    }

    /// <summary>
    /// Picks the spin control from the number of plays left. With 6 or more, the Play button that
    /// spins directly is shown and the ad counter is hidden. With 1 to 5, the counter is shown, so
    /// 3 reads "3/5", and the activity ad scene is reported as shown. With 0 or less, both are
    /// hidden.
    /// </summary>
    private void RefreshButton()
    {
        int times = PlayerSys.Instance.GetActivityLeftTimes();
        _PlayButtonGameObject.SetActive(times >= MAX_REWARD_NUM);
        if (times <= 0 || times >= MAX_REWARD_NUM)
        {
            _ActivityGameObject.SetActive(false);
        }
        else
        {
            _ActivityGameObject.SetActive(true);
            _ActivityTimes.text = times.ToString() + "/" + (MAX_REWARD_NUM - 1).ToString();
        }

        // CustomHide checks the same 1 to 5 range when it reports the rejection, so the shown and
        // rejected reports pair up.
        if (times < MAX_REWARD_NUM && times > 0)
        {
            UnityAdsManager.Instance.AlreadyShowAd(UnityAdsManager.AdType.Activity);
        }
    }

    /// <summary>
    /// Redraws the slots from PlayerSys's reward list. A -1 entry shows the taken overlay and hides
    /// the icon; any other value is a reward id drawn into the icon. Each listed slot's light is
    /// switched off, which clears the last lit slot after a spin. The list must hold no more than
    /// six entries, or the slot lists are indexed out of range.
    /// </summary>
    private void Refresh()
    {
        RefreshButton();
        List<int> rewards = PlayerSys.Instance.GetRewards();
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i] == -1)
            {
                _DestroyList[i].SetActive(true);
                _ActivityElements[i].SetActive(false);
            }
            else
            {
                _ActivityElements[i].SetInformation(rewards[i]);
                _DestroyList[i].SetActive(false);
            }
            _LightList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Loops while the panel is shown. It picks the label for the current hour band from
    /// Def.RefreshActivityTime, sleeps for PlayerSys's remaining refresh time, then redraws the
    /// slots and repeats. Hours before First and hours from Third onward both show FirstText,
    /// matching Roll, where the next refresh after Third is First on the following day.
    /// </summary>
    private IEnumerator RefreshTime()
    {
        while (true)
        {
            if (System.DateTime.Now.Hour < Def.RefreshActivityTime.First)
            {
                _Time.text = Def.RefreshActivityTime.FirstText;
            }
            else if (System.DateTime.Now.Hour >= Def.RefreshActivityTime.First && System.DateTime.Now.Hour < Def.RefreshActivityTime.Second)
            {
                _Time.text = Def.RefreshActivityTime.SecondText;
            }
            else if (System.DateTime.Now.Hour >= Def.RefreshActivityTime.Second && System.DateTime.Now.Hour < Def.RefreshActivityTime.Third)
            {
                _Time.text = Def.RefreshActivityTime.ThirdText;
            }
            else if (System.DateTime.Now.Hour >= Def.RefreshActivityTime.Third && System.DateTime.Now.Hour <= 24)
            {
                _Time.text = Def.RefreshActivityTime.FirstText;
            }
            // The wait is read again on each pass, so every loop sleeps only until the refresh
            // time PlayerSys reports at that moment.
            yield return new WaitForSeconds((float)PlayerSys.Instance.GetLeftActivityRefreshTime().TotalSeconds);
            Refresh();
        }
    }

    /// <summary>
    /// Stopping a running spin here means Roll does not reach the GetReward call at its end.
    /// </summary>
    protected override void CustomHide()
    {
        if (_RollTask != null && _RollTask.Running)
        {
            _RollTask.Stop();
        }
        if (_RefreshTimeTask != null)
        {
            _RefreshTimeTask.Stop();
        }
        Global.Instance.CloseTitle();
        // Pairs with the += in CustomShow, so ActivityEvent keeps no handler for a hidden panel.
        UnityAdsManager.Instance.ActivityEvent -= OnRollButtonClick;
        if (PlayerSys.Instance.GetActivityLeftTimes() < MAX_REWARD_NUM && PlayerSys.Instance.GetActivityLeftTimes() > 0)
        {
            UnityAdsManager.Instance.RejectShowAd(UnityAdsManager.AdType.Activity);
        }
    }

    /// <summary>
    /// Entry point for a spin, from both the Play button and a completed activity ad. The running
    /// check drops a request that arrives mid-spin instead of starting a second coroutine over the
    /// same lights.
    /// </summary>
    private void OnRollButtonClick()
    {
        Debugger.Log("收到消息");
        //只有不在旋转中才转动
        if (_RollTask == null || !_RollTask.Running)
        {
            _LampAnimator.SetTrigger("Start");
            _RollTask = new Task(Roll());
        }
    }

    /// <summary>
    /// Does not spin by itself: the spin starts only when the ad completes and UnityAdsManager
    /// raises ActivityEvent.
    /// </summary>
    private void OnActivityButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Debugger.Log("点击按钮");
        //观看广告
        UnityAdsManager.Instance.ShowActivityAd();
    }

    private void OnPlayButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        OnRollButtonClick();
    }

    /// <summary>
    /// Collects the slot numbers not yet taken, then branches on how many remain. With none, it
    /// shows the next refresh hour; with one, that slot is granted at once without animation; with
    /// two or more, the wheel spins. The winner is drawn first by weighted chance. The spin then
    /// runs at full speed for at least constantSpeedTimes steps until it reaches a start position
    /// from GetIndex, and slows over seven more steps that end on the winner.
    /// </summary>
    private IEnumerator Roll()
    {
        //获取列表奖励
        List<int> rewards = PlayerSys.Instance.GetRewards();
        //获取没拿过的
        List<int> leftRewards = new List<int>();
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i] != -1)
            {
                leftRewards.Add(i);
            }
        }
        //没有奖励了显示排期文字
        if (leftRewards.Count < 1)
        {
            // The next refresh is the first threshold still ahead today, or First on the following
            // day once Third has passed; AddDays carries over month and year ends.
            System.DateTime nowDateTime = System.DateTime.Now;
            System.DateTime nextDateTime = System.DateTime.MaxValue;
            //获取下次刷新时间
            if (nowDateTime.Hour < Def.RefreshActivityTime.First)
            {
                nextDateTime = new System.DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, Def.RefreshActivityTime.First, 0, 0);
            }
            else if (nowDateTime.Hour >= Def.RefreshActivityTime.First && nowDateTime.Hour < Def.RefreshActivityTime.Second)
            {
                nextDateTime = new System.DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, Def.RefreshActivityTime.Second, 0, 0);
            }
            else if (nowDateTime.Hour >= Def.RefreshActivityTime.Second && nowDateTime.Hour < Def.RefreshActivityTime.Third)
            {
                nextDateTime = new System.DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, Def.RefreshActivityTime.Third, 0, 0);
            }
            else if (nowDateTime.Hour >= Def.RefreshActivityTime.Third && nowDateTime.Hour < 21)
            {
                nextDateTime = new System.DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, Def.RefreshActivityTime.First, 0, 0).AddDays(1);
            }
            else if (nowDateTime.Hour >= 21 && nowDateTime.Hour <= 24)
            {
                System.DateTime tempDateTime = nowDateTime.AddDays(1);
                nextDateTime = new System.DateTime(tempDateTime.Year, tempDateTime.Month, tempDateTime.Day, Def.RefreshActivityTime.First, 0, 0);
            }
            // Only the hour of the next refresh is passed on.
            Global.Instance.ShowRefreshText(nextDateTime.Hour);
            yield break;
        }
        else if (leftRewards.Count == 1)
        {
            // A single remaining slot needs no draw and no animation.
            int rewardId = rewards[leftRewards[0]];
            GetReward(leftRewards[0], rewardId);
        }
        else
        {
            //获取转盘可能随到的物品的概率
            List<float> probabilities = new List<float>();
            for (int i = 0; i < leftRewards.Count; i++)
            {
                // Weights are added in the same order as leftRewards, so the drawn index selects
                // an entry of leftRewards.
                probabilities.Add(GlobalConfig.GetProtoRandomLibraryById(rewards[leftRewards[i]]).GetProbability);
            }
            //根据概率获取转到的物品索引
            int rewardIndex = Utility.RandomByProbability(probabilities);
            // The minimum number of full-speed steps grows with the remaining slots: 2 remaining
            // gives 6 steps, and 5 gives 2 + 4 * 4 = 18.
            int constantSpeedTimes = 2 + (leftRewards.Count - 1) * 4;

            // -1 means no slot has been lit yet, so the first step has nothing to switch off.
            int lastBrightIndex = -1;
            // The spin starts at a random remaining position. index walks leftRewards in a circle
            // and names the next position to light. The full-speed loop ends only after at least
            // constantSpeedTimes steps, and only when that next position is GetIndex's start
            // position.
            int index = Random.Range(0, leftRewards.Count);
            int pointIndex = 0;
            //全速转动到目标位置上面
            for (int i = 0; i < constantSpeedTimes || index != GetIndex(rewardIndex, leftRewards.Count); i++)
            {
                // leftRewards turns the circle position into the slot number whose light is
                // toggled.
                pointIndex = leftRewards[index];
                if (lastBrightIndex != -1)
                {
                    _LightList[lastBrightIndex].SetActive(false);
                }
                _LightList[pointIndex].SetActive(true);
                //播放提示音
                AudioControl.Instance.PlaySound(AudioControl.SoundType.Activity);
                lastBrightIndex = pointIndex;
                index++;
                if (index >= leftRewards.Count)
                {
                    index = 0;
                }
                yield return new WaitForSeconds(SPEED);
            }
            //减速转动到目标位置
            for (int i = 0; i < 7; i++)
            {
                // The first slowing step lights the start position left by the full-speed loop.
                // The seven steps then move six positions past it, which GetIndex arranged to be
                // the winner.
                pointIndex = leftRewards[index];

                if (lastBrightIndex != -1)
                {
                    _LightList[lastBrightIndex].SetActive(false);
                }
                _LightList[pointIndex].SetActive(true);
                AudioControl.Instance.PlaySound(AudioControl.SoundType.Activity); //播放提示音
                lastBrightIndex = pointIndex;
                Debugger.Log("变速转到:" + index);
                index++;
                if (index >= leftRewards.Count)
                {
                    index = 0;
                }
                // Waits grow by 0.0625 s per step, and the last step adds a 0.5 s pause before the
                // popup.
                yield return new WaitForSeconds(SPEED + (i + 1) * CHANGE_SPEED_COEFFICIENT + (i >= 6 ? 0.5f : 0));
            }
            // After the slowing loop, the last lit slot is leftRewards[rewardIndex], so the
            // highlight and the credited reward match.
            int rewardId = rewards[leftRewards[rewardIndex]];
            GetReward(leftRewards[rewardIndex], rewardId);
        }
    }

    /// <summary>
    /// Returns the circle position from which six more steps land on finalIndex: it subtracts 6 mod
    /// leftNum and wraps below zero. With 4 remaining, 6 % 4 = 2, so finalIndex 3 gives 1, and
    /// finalIndex 1 gives 4 - (2 - 1) = 3. From 3 the slowing loop lights 3, 0, 1, 2, 3, 0, 1 and
    /// stops on 1. Six minus (6 mod leftNum) is a whole number of turns, so the end is always
    /// finalIndex.
    /// </summary>
    private int GetIndex(int finalIndex, int leftNum)
    {
        if (finalIndex >= MAX_REWARD_NUM % leftNum)
        {
            return finalIndex - MAX_REWARD_NUM % leftNum;
        }
        return leftNum - ((MAX_REWARD_NUM % leftNum) - finalIndex);
    }

    /// <summary>
    /// index is the slot number and rewardId the library id stored in that slot. The slot is marked
    /// before anything else. The popup is then set up and the prize credited by type, and Refresh
    /// redraws the wheel from the updated list.
    /// </summary>
    private void GetReward(int index, int rewardId)
    {
        //设置抽了的奖励
        PlayerSys.Instance.SetRewardIsGotten(index);
        //获取抽到的物品
        GameDef.RandomLibraryDefine randomLibrary = GlobalConfig.GetProtoRandomLibraryById(rewardId);
        // Kept for PlayVideoCallback, which credits this reward again if the popup's ad is
        // watched.
        _NowRewardDefine = randomLibrary;
        ShowEject(randomLibrary);
        // SkinIdOrNum holds an amount for gold and energy rewards, and a skin id for skin rewards.
        switch (randomLibrary.Type)
        {
            case GameDef.RewardType.Gold:
                PlayerSys.Instance.ChangeGold(randomLibrary.SkinIdOrNum);
                TDGAManager.Instance.OnEvent("获取转盘物品", "金币:" + randomLibrary.SkinIdOrNum, 1);
                TDGAManager.Instance.OnReward(randomLibrary.SkinIdOrNum, "转盘");
                break;
            case GameDef.RewardType.Skin:
                // A skin already owned is not unlocked again; dialog 104 is shown instead and
                // nothing else is credited.
                if (!PlayerSys.Instance.IsUnLockMainHoodle(randomLibrary.SkinIdOrNum))
                {
                    PlayerSys.Instance.UnLockMainHoodle(randomLibrary.SkinIdOrNum);
                    PlayerSys.Instance.AddNewMainHoodle(randomLibrary.SkinIdOrNum);
                }
                else
                {
                    Global.Instance.ShowDialog(104);
                }

                TDGAManager.Instance.OnEvent("获取转盘物品", "皮肤:" + randomLibrary.SkinIdOrNum, 1);
                break;
            case GameDef.RewardType.EnergyLib:
                PlayerSys.Instance.ChangeEnergy(randomLibrary.SkinIdOrNum);
                TDGAManager.Instance.OnEvent("获取转盘物品", "体力:" + randomLibrary.SkinIdOrNum, 1);
                break;
        }
        // Redraws after marking, so the wheel reflects the taken slot and the lights go off.
        Refresh();

        /* Achievement */
        GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_ACTIVITY_1", 1);
        // Every prize that reaches this point reports progress of 1 to each activity achievement,
        // including a skin that was already owned.
        GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_ACTIVITY_2", 1);
        GameCenterManager.ReportProgress("YOUR_ACHIEVEMENT_ID_ACTIVITY_3", 1);
    }

    private void OnBackButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        UIPanelManager.Show<Start>();
    }

    private void OnShopButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.OpenShopPanel();
    }

    /// <summary>
    /// Sets the popup up for the reward type and subscribes PlayVideoCallback to DoubleRewardEvent;
    /// OnEjectCloseButtonClick removes that handler. Gold and energy show the amount and the video
    /// button, hide the close button and report the double-reward scene as shown. Skins hide the
    /// number, show the new mark and the close button, and offer no video.
    /// </summary>
    private void ShowEject(GameDef.RandomLibraryDefine rewardDefine)
    {
        // The title stays hidden while the popup is open; closing it restores the normal title.
        Global.Instance.CloseTitle();
        EjectGameObject.SetActive(true);
        EjectMask.SetActive(true);
        switch (rewardDefine.Type)
        {
            case GameDef.RewardType.Gold:
                _IsNewSkin.SetActive(false);
                _NumText.gameObject.SetActive(true);
                _NumText.text = rewardDefine.SkinIdOrNum.ToString();
                _Sprite.sprite = SpriteManager.Instance.GetSprite("Money_2");
                _Sprite.SetNativeSize();
                _NewMark.SetActive(false);
                //播放视频
                _VideoGameObject.SetActive(true);
                _EjectCloseButton.gameObject.SetActive(false);
                UnityAdsManager.Instance.AlreadyShowAd(UnityAdsManager.AdType.Double);
                break;
            case GameDef.RewardType.Skin:
                _IsNewSkin.SetActive(true);
                _NumText.gameObject.SetActive(false);
                _Sprite.sprite = SpriteManager.Instance.GetSprite(GlobalConfig.GetProtoMainHoodleById(rewardDefine.SkinIdOrNum).Resource);
                _Sprite.SetNativeSize();
                _NewMark.SetActive(true);
                //没有视频
                _VideoGameObject.SetActive(false);
                _EjectCloseButton.gameObject.SetActive(true);
                Global.Instance.ShowEvaluatePanel(Global.EvaluateType.Skin);
                break;
            case GameDef.RewardType.EnergyLib:
                _IsNewSkin.SetActive(false);
                _NumText.gameObject.SetActive(true);
                _NumText.text = rewardDefine.SkinIdOrNum.ToString();
                _Sprite.sprite = SpriteManager.Instance.GetSprite("Energy2");
                _Sprite.SetNativeSize();
                _NewMark.SetActive(false);
                _VideoGameObject.SetActive(true);
                _EjectCloseButton.gameObject.SetActive(false);
                UnityAdsManager.Instance.AlreadyShowAd(UnityAdsManager.AdType.Double);
                break;
        }
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Luck);
        UnityAdsManager.Instance.DoubleRewardEvent += PlayVideoCallback;
    }

    /// <summary>
    /// Closing without a watched video reports the double-reward scene as rejected. This pairs with
    /// the shown report in ShowEject.
    /// </summary>
    private void OnEjectCloseButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        if (!_PlayedVideo)
        {
            UnityAdsManager.Instance.RejectShowAd(UnityAdsManager.AdType.Double);
        }
        // Cleared so that the next popup can be doubled once again.
        _PlayedVideo = false;
        EjectGameObject.SetActive(false);
        EjectMask.SetActive(false);
        Global.Instance.ShowTitle(Global.TitleType.Normal);
        if (_DoubleRewardTask != null && _DoubleRewardTask.Running)
        {
            _DoubleRewardTask.Stop();
        }
        // Removes the handler added in ShowEject, so a later double-reward ad does not credit this
        // closed popup.
        UnityAdsManager.Instance.DoubleRewardEvent -= PlayVideoCallback;
    }

    private void OnEjectVideoButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // Only starts the ad; the doubling happens in PlayVideoCallback when DoubleRewardEvent
        // fires.
        UnityAdsManager.Instance.ShowDoubleAd();
    }

    /// <summary>
    /// Runs when a double-reward ad completes while the popup is subscribed, and the _PlayedVideo
    /// guard limits it to one payout per popup. GetReward has already credited the base amount, so
    /// crediting it again doubles the prize. For 50 gold, the label counts from 50 to 100 over 0.5
    /// s and 50 more gold is added. Skins have no case here and receive nothing more.
    /// </summary>
    private void PlayVideoCallback()
    {
        if (!_PlayedVideo)
        {
            _DoubleRewardTask = new Task(Utility.RollingIntLabel(_NumText, _NowRewardDefine.SkinIdOrNum, (_NowRewardDefine.SkinIdOrNum * 2), 0.5f));
            _PlayedVideo = true;
            EjectMask.SetActive(false);
            EjectMask.SetActive(true);
            switch (_NowRewardDefine.Type)
            {
                case GameDef.RewardType.Gold:
                    PlayerSys.Instance.ChangeGold(_NowRewardDefine.SkinIdOrNum);
                    TDGAManager.Instance.OnReward(_NowRewardDefine.SkinIdOrNum, "转盘看广告加倍");
                    break;
                case GameDef.RewardType.EnergyLib:
                    PlayerSys.Instance.ChangeEnergy(_NowRewardDefine.SkinIdOrNum);
                    break;
            }
            // With the bonus paid, the video button hides and the close button appears.
            _VideoGameObject.SetActive(false);
            _EjectCloseButton.gameObject.SetActive(true);
            CardAnimator.Play(Def.Animation.Card_animation);
        }
    }
}

/// <summary>
/// Drives one wheel slot's icon and amount label from a random-library id.
/// </summary>
public class ActivityElement
{
    private GameObject _Root;
    private Image _icon;
    private Text _Num;

    public ActivityElement(GameObject root)
    {
        _Root = root;
        _icon = root.GetComponent<Image>();
        // The slot object needs a child named Text for the amount label.
        _Num = root.transform.Find("Text").GetComponent<Text>();
    }

    public void SetInformation(int id)
    {
        // Shows the slot first, reversing the hide that Refresh applies to taken slots.
        SetActive(true);
        GameDef.RandomLibraryDefine randomLibraryDefine = GlobalConfig.GetProtoRandomLibraryById(id);
        switch (randomLibraryDefine.Type)
        {
            case GameDef.RewardType.Gold:
                // Gold uses one of three sprites by amount: up to 100, 101 to 300, or above 300,
                // so 250 takes the middle sprite.
                if (randomLibraryDefine.SkinIdOrNum <= 100)
                {
                    _icon.sprite = SpriteManager.Instance.GetSprite("RainbowMoney");
                }
                else if (randomLibraryDefine.SkinIdOrNum > 300)
                {
                    _icon.sprite = SpriteManager.Instance.GetSprite("RainbowMoney3");
                }
                else
                {
                    _icon.sprite = SpriteManager.Instance.GetSprite("RainbowMoney2");
                }
                _Num.gameObject.SetActive(true);
                _Num.text = randomLibraryDefine.SkinIdOrNum.ToString();
                break;
            // Skins show the skin's own sprite and no number.
            case GameDef.RewardType.Skin:
                GameDef.MainHoodleDefine mainHoodleDefine = GlobalConfig.GetProtoMainHoodleById(randomLibraryDefine.SkinIdOrNum);
                _icon.sprite = SpriteManager.Instance.GetSprite(mainHoodleDefine.Resource);
                _Num.gameObject.SetActive(false);
                break;
            case GameDef.RewardType.EnergyLib:
                _icon.sprite = SpriteManager.Instance.GetSprite("Energy1");
                _Num.gameObject.SetActive(true);
                _Num.text = randomLibraryDefine.SkinIdOrNum.ToString();
                break;
        }
        // Resizes the image to whichever sprite was chosen, since the reward types use different
        // sprites.
        _icon.SetNativeSize();
    }

    public void SetActive(bool active)
    {
        _Root.SetActive(active);
    }
}
