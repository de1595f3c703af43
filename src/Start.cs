/*
 * Drives the main menu panel. CustomAwake finds each child by path and wires the buttons once;
 * CustomShow resets the sub-panels and reads PlayerSys every time the menu appears. The click
 * handlers open other panels through UIPanelManager or Global. Energy, the music flag, the
 * new-ball count and activity times all live in PlayerSys, and this class only reads or changes
 * them and redraws. RefreshView reschedules itself with Invoke at the next boundary from
 * GetNextRefreshTime, while the settings drawer's state is kept locally in _SettingIsOpen.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Start : UIPanelBehaviour
{
    /// <summary>
    /// Scratch reference reused while wiring each button in CustomAwake; afterwards it just holds
    /// the last button found.
    /// </summary>
    private Button _Button;

    private Image _MusicButtonImage;


    private GameObject _Bonus;

    private GameObject _NewMark;
    private RawImage _BallRawImage;

    private GameObject _ProducersGameobject;

    /// <summary>
    /// Records which settings clip was last played; it starts false, so the first Set_Button click
    /// plays SettingOpen, and CustomShow does not reset it.
    /// </summary>
    private bool _SettingIsOpen = false;

    private Animator _SettingAnimator;

    private GameObject _GiftGameObject;

    private GameObject _WeChatPanel;
    private GameObject _FBPanel;
    private InputField _WeChatCDKInput;
    private InputField _FBCDKInput;

    private GameObject _EndlessStartEnergy;

    protected override void CustomAwake()
    {
       
        // Every path below must match the panel's child hierarchy; Find returns null for a missing
        // child and the following gameObject or GetComponent access then throws, so renaming a
        // prefab object breaks CustomAwake.
        _NewMark = transform.Find("Canvas/New").gameObject;
        _Button = transform.Find("Canvas/Shop_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OpenShopPanel);

        _Button = transform.Find("Canvas/Level_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnPlayLevelButtonClick);

        _Button = transform.Find("Canvas/Endless_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnPlayEndlessButtonClick);

        _Button = transform.Find("Canvas/Skin_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnSkinButtonClick);

        _Button = transform.Find("Canvas/ViewOK_Button/Image").GetComponent<Button>();
        _Button.onClick.AddListener(OnViewOKButtonClick);

        _Button = transform.Find("Canvas/Gift_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnGiftButtonClick);
        

        _SettingAnimator = transform.Find("Canvas/Setting").GetComponent<Animator>();
        _Button = transform.Find("Canvas/Setting/Set_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnMenuButtonClick);

        _Button = transform.Find("Canvas/Setting/Music_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnMusicButtonClick);
        // The toggle's Image sits on the same object as its Button, and RefreshMusicButton swaps
        // this sprite to show the state.
        _MusicButtonImage = transform.Find("Canvas/Setting/Music_Button/Button").GetComponent<Image>();

        _Button = transform.Find("Canvas/Share_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnShareButtonClick);

        _Button = transform.Find("Canvas/Setting/Credits_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnProducersClick);

        _ProducersGameobject = transform.Find("Canvas/Credits").gameObject;
        _Button = _ProducersGameobject.transform.Find("Mask").GetComponent<Button>();
        _Button.onClick.AddListener(OnProducersHideClick);

        _Button = transform.transform.Find("Canvas/Setting/Achieve_Button/Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnAchievementClick);

        _Bonus = transform.Find("Canvas/ViewOK_Button/Font").gameObject;

        _BallRawImage = transform.Find("Canvas/Ball").GetComponent<RawImage>();

        _GiftGameObject = transform.Find("Canvas/GiftFar").gameObject;
        _WeChatPanel = transform.FindChild("Canvas/GiftFar/Weixin").gameObject;
        _WeChatCDKInput = transform.FindChild("Canvas/GiftFar/Weixin/InputField").GetComponent<InputField>();

        _FBPanel = transform.FindChild("Canvas/GiftFar/Facebook").gameObject;
        _FBCDKInput = transform.FindChild("Canvas/GiftFar/Facebook/InputField").GetComponent<InputField>();

        _Button = _WeChatPanel.transform.FindChild("ReceiveButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnWeChatReceive);

        _Button = _FBPanel.transform.FindChild("ReceiveButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnFBReceive);

        _Button = _GiftGameObject.transform.FindChild("Close").GetComponent<Button>();
        // Closing the gift panel re-reads the new-ball count before hiding, so _NewMark matches
        // PlayerSys when the menu is visible again.
        _Button.onClick.AddListener(()=> {
            RefreshThereIsNewBall();
            _GiftGameObject.SetActive(false);
        });

        _EndlessStartEnergy = transform.FindChild("Canvas/StartEnergy").gameObject;
        _Button = _EndlessStartEnergy.transform.FindChild("EnergyStart/PlayButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnPlayEndlessEnergyOkButtonClick);


        // Tapping the backdrop Mask dismisses the energy prompt without spending anything.
        _Button = _EndlessStartEnergy.transform.FindChild("Mask").GetComponent<Button>();
        _Button.onClick.AddListener(()=> {
            _EndlessStartEnergy.SetActive(false);
        });
    }

    protected override void CustomShow()
    {
        // Sub-panels are hidden on every show, so the menu never reopens with credits, gift or
        // energy prompts still up.
        _ProducersGameobject.SetActive(false);
        _GiftGameObject.SetActive(false);
        _EndlessStartEnergy.SetActive(false);

        // Login music starts unconditionally here; RefreshMusicButton, called just after, stops it
        // again when the player has music off.
        AudioControl.Instance.PlayMusic(AudioControl.MusicType.Login);
        

        RefreshView();
        RefreshMusicButton();
        Global.Instance.ShowTitle(Global.TitleType.Normal);

        // _NewMark shows only when PlayerSys reports at least one new main hoodle; zero hides it.
        if (PlayerSys.Instance.GetNewMainHoodleNum() > 0)
        {
            _NewMark.SetActive(true);
        }
        else
        {
            _NewMark.SetActive(false);
        }

        // The central ball shows the texture Global maps from the currently selected main hoodle
        // id, refreshed on every show.
        _BallRawImage.texture = Global.Instance.MappingMainHoodle(PlayerSys.Instance.GetNowMainHoodleId());

    }


    /// <summary>
    /// Applies the saved music flag to both playback and the button sprite; it is called on show
    /// and after each toggle, so sprite and playback follow the same flag.
    /// </summary>
    private void RefreshMusicButton()
    {
        if(PlayerSys.Instance.IsMusicOn())
        {
            AudioControl.Instance.PlayMusic(AudioControl.MusicType.Login);
            _MusicButtonImage.sprite = SpriteManager.Instance.GetSprite("Music");
        }
        else
        {
            AudioControl.Instance.StopMusic();
            _MusicButtonImage.sprite = SpriteManager.Instance.GetSprite("MusicOff");
        }
    }

    /**
     * ***********************************  刷新界面   *********************************************
     **/
    void RefreshView()
    {
        
        //主界面上的礼物按钮
        if (PlayerSys.Instance.GetActivityLeftTimes()>0)
        {
            // While activity uses remain, the bonus label stays on and no timer is set.
            _Bonus.gameObject.SetActive(true);
        }
        else{
            // Hides the label and schedules a recheck; for example, at 13:30 GetNextRefreshTime
            // returns 18:00 that day, so RefreshView runs again after 16200 seconds.
            _Bonus.gameObject.SetActive(false);
            //计算到下个刷新时间的时间差，设置定时器
            Invoke("RefreshView", (float)(GetNextRefreshTime() - DateTime.Now).TotalSeconds);
        }
    }

    //得到下次刷新活动的时间
    private DateTime GetNextRefreshTime()
    {
        // Boundaries are 09:00, 12:00, 18:00 and 21:00 local time, and each branch picks the first
        // boundary later than now.
        DateTime d = DateTime.Now;

        // Every hour from 0 to 23 matches one branch below, so MaxValue is always replaced.
        DateTime nextRefreshTime = DateTime.MaxValue;
       
        if (d.Hour>=0&&d.Hour<Def.RefreshActivityTime.First)
        {
             nextRefreshTime = new DateTime(d.Year, d.Month, d.Day, Def.RefreshActivityTime.First, 0, 0);
        }
        else if (d.Hour >= Def.RefreshActivityTime.First && d.Hour < Def.RefreshActivityTime.Second)
        {
            nextRefreshTime = new DateTime(d.Year, d.Month, d.Day, Def.RefreshActivityTime.Second, 0, 0);
        }
        else if (d.Hour >= Def.RefreshActivityTime.Second && d.Hour < Def.RefreshActivityTime.Third)
        {
            nextRefreshTime = new DateTime(d.Year, d.Month, d.Day, Def.RefreshActivityTime.Third, 0, 0);
        }
        else if (d.Hour >= Def.RefreshActivityTime.Third && d.Hour < 21)
        {
            nextRefreshTime = new DateTime(d.Year, d.Month, d.Day, 21, 0, 0);
        }
        else if (d.Hour >= 21 && d.Hour <= 24)
        {
            // From 21:00 on, the next boundary is 09:00 tomorrow; AddDays carries the month and
            // year, so 22:15 on a month's last day gives 09:00 on the next month's first day.
            DateTime tomorrow = d.AddDays(1);
            nextRefreshTime = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day, Def.RefreshActivityTime.First, 0, 0);
        }
        return nextRefreshTime;
    }

    /**
     * ***********************************  按钮处理   *********************************************
     **/
    void OpenShopPanel()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Global.Instance.OpenShopPanel();
    }

    void OnPlayLevelButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // Level mode goes through the Ready panel first, and no energy is checked here.
        UIPanelManager.Show<Ready>();
    }

    void OnPlayEndlessButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // Unlimited energy skips the prompt and starts endless mode at once; otherwise the
        // _EndlessStartEnergy prompt asks first.
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            Global.Instance.ShowSceneChange(false);
        }
        else
        {
            _EndlessStartEnergy.SetActive(true);
        }
    }

    void OnPlayEndlessEnergyOkButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // Checked again here, so the prompt's play button never charges a player who has unlimited
        // energy.
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            Global.Instance.ShowSceneChange(false);
        }
        else
        {
            // Endless costs 10 energy: with exactly 10 the player starts and drops to 0, while
            // with 9 dialog 101 shows and nothing is spent.
            if (PlayerSys.Instance.GetEnergy() >= 10)
            {
                // Energy is deducted before the scene change starts.
                PlayerSys.Instance.ChangeEnergy(-10);
                Global.Instance.ShowSceneChange(false);
            }
            else
            {
                Global.Instance.ShowDialog(101);
            }
        }
    }

    void OnSkinButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        UIPanelManager.Show<Skin>();
    }


    void OnMenuButtonClick()
    {
        if (_SettingIsOpen)
        {
            _SettingAnimator.Play(Def.Animation.SettingClose);
        }
        else
        {
            _SettingAnimator.Play(Def.Animation.SettingOpen);
        }
        // The flag flips after playing, so the next click plays the opposite clip.
        _SettingIsOpen = !_SettingIsOpen;
    }

    void OnMusicButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        // The inverted flag is stored first, so RefreshMusicButton reads the new value.
        PlayerSys.Instance.SetMusicOn(!PlayerSys.Instance.IsMusicOn());
        RefreshMusicButton();
    }

    void OnShareButtonClick()
    {
		AudioControl.Instance.PlaySound (AudioControl.SoundType.Button);
        // Logs an analytics event carrying the player's highest level before sharing.
        TDGAManager.Instance.OnEvent("分享", "分享时的等级:" + PlayerSys.Instance.GetMaxLevel(),1);
        // Shares the image named after the product, with localized text 2000 as the message;
        // GeneralSharing copies it from StreamingAssets on first use.
        GeneralSharing.Instance.Share(true, Application.productName + ".png",LocalizationManager.Instance.GetCurLocal(2000));
    }


    void OnViewOKButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        UIPanelManager.Show<Activity>();
    }

    void OnGiftButtonClick()
    {
        // Both redemption panels show only for Simplified Chinese; every other language sees just
        // _FBPanel.
        if (LocalizationManager.Instance.CurLanguage==SystemLanguage.ChineseSimplified)
        {
            _WeChatPanel.SetActive(true);
            _FBPanel.SetActive(true);
        }
        else{
            _WeChatPanel.SetActive(false);
            _FBPanel.SetActive(true);

        }

        _GiftGameObject.SetActive(true);
    }


    void OnWeChatReceive()
    {
        // Passes the raw input text to CDKSystem.Redeem; empty text is not filtered here.
        CDKSystem.Redeem(_WeChatCDKInput.text);
    }
    
    void OnFBReceive()
    {
        CDKSystem.Redeem(_FBCDKInput.text);
    }

    protected override void CustomHide()
    {
        // Closes the title that CustomShow opened, and drops the bonus recheck that the next show
        // sets again.
        Global.Instance.CloseTitle();
        CancelInvoke("RefreshView");
    }

    void OnProducersClick()
    {
        _ProducersGameobject.SetActive(true);
    }

    void OnProducersHideClick()
    {
        _ProducersGameobject.SetActive(false);
    }

    void OnAchievementClick()
    {
        // An unauthenticated player gets dialog 169 and an authentication request, and
        // achievements are not opened afterwards, so the player must tap again.
        if (GameCenterManager.IsAuthenticated())
            GameCenterManager.ShowAchievements();
        else
        {
            Global.Instance.ShowDialog(169);
            GameCenterManager.Authenticate();
        }
    }

    /// <summary>
    /// Called from the gift panel's Close handler; it repeats the new-mark check done in
    /// CustomShow.
    /// </summary>
    void RefreshThereIsNewBall()
    {
        if (PlayerSys.Instance.GetNewMainHoodleNum()>0)
        {
            _NewMark.SetActive(true);
        }
        else
        {
            _NewMark.SetActive(false);
        }

    }
}
