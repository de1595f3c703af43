/*
 * Runs an energy shop panel. It finds its widgets under the given transform, shows either the
 * current energy with a recovery countdown or an unlimited-energy countdown, and sells a fixed
 * energy top-up or 24 hours of unlimited energy for gold. SetInformation must run before Show,
 * because Show reads the two coin definitions it loads. Show activates the panel, may start a
 * once-per-second refresh coroutine and subscribes RefreshEnergy to the player's energy event.
 * Close undoes all of that and closes the title bar unless Show was called with titleActive true.
 */
using GameDef;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Energy
{
    [HideInInspector]
    public List<CoinItem> CoinItems = new List<CoinItem>();

    /// <summary>
    /// Holds Show's titleActive argument so Close knows whether to leave the title bar open.
    /// </summary>
    private bool ShowTitleBeforeShowEnergyPanel;
    private Transform _Trans;
    private Button _Button;
    private Text EnergyText;
    private Text EnergyCost;
    private Text TimeEnergyText;
    private Text TimeEnergyCost;
    private UILocalizer TimeCountText;
    private Text TimeText;
    private GameObject _EnergyTitle;
    private Text _EnergyText;
    private GameObject _NoEnergyTitle;
    private GameObject _EnergyUnlimit;
    /// <summary>
    /// Reused buffer for the HH:MM:SS countdown text, cleared before each use.
    /// </summary>
    private StringBuilder _Time = new StringBuilder();
    private CoinDefine EnergyCoinDefine;
    private CoinDefine TimeEnergyCoinDefine;
    /// <summary>
    /// Handle to the RefreshTime coroutine, checked before starting another so a second loop is not
    /// started while one runs.
    /// </summary>
    private Task RefreshTimeTask;

    public Energy(Transform trans)
    {
        _Trans = trans;
        // The panel starts hidden and becomes visible only through Show.
        _Trans.gameObject.SetActive(false);

        // _Button is reassigned for each of the three buttons, and each listener stays attached
        // after the field moves on.
        _Button = _Trans.transform.Find("EnergyEvery/CloseButton").GetComponent<Button>();
        _Button.onClick.AddListener(() =>
        {
            AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
            Close();
        });

        EnergyText = _Trans.transform.Find("EnergyEvery/EnergyNum").GetComponent<Text>();
        EnergyCost = _Trans.transform.Find("EnergyEvery/ReduceNum").GetComponent<Text>();

        TimeEnergyText = _Trans.transform.Find("EnergyEvery/Energy2Num").GetComponent<Text>();
        TimeEnergyCost = _Trans.transform.Find("EnergyEvery/Reduce2Num").GetComponent<Text>();

        _Button = _Trans.transform.Find("EnergyEvery/BackGroup/EnergyButton").GetComponent<Button>();
        _Button.onClick.AddListener(OnEnergyButtonClick);

        _Button = _Trans.transform.Find("EnergyEvery/BackGroup/Energy2Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnEnergyButton2Click);

        TimeText = _Trans.transform.Find("EnergyEvery/Time/Time").GetComponent<Text>();
        TimeCountText = _Trans.transform.Find("EnergyEvery/Time/CountFont").GetComponent<UILocalizer>();

        _EnergyTitle = _Trans.transform.Find("EnergyEvery/EnergyTittle").gameObject;
        _EnergyText = _EnergyTitle.transform.Find("Num").GetComponent<Text>();
        _NoEnergyTitle = _Trans.transform.Find("EnergyEvery/NoEnergyTittle").gameObject;
        _EnergyUnlimit = _Trans.transform.Find("EnergyEvery/EnergyUnlimit").gameObject;
    }

    public void SetInformation()
    {
        // Takes the first definition of each coin type, so an empty result would throw here.
        EnergyCoinDefine = GlobalConfig.GetProtoCoinByType(CoinType.Energy)[0];
        TimeEnergyCoinDefine = GlobalConfig.GetProtoCoinByType(CoinType.TimerEnergy)[0];
    }

    public void Show(bool titleActive)
    {
        ShowTitleBeforeShowEnergyPanel = titleActive;
        Global.Instance.ShowTitle(Global.TitleType.Pop);
        RefreshEnergy();
        // The timer loop is needed only when there is a countdown to show: recovery below the
        // energy cap, or expiry of unlimited energy. At full energy the single RefreshEnergy call
        // above is enough.
        if (PlayerSys.Instance.GetEnergy() < Def.MaxEnergy || PlayerSys.Instance.IsUnlimitedEnergy())
        {
            if (RefreshTimeTask == null || (RefreshTimeTask != null && !RefreshTimeTask.Running))
            {
                RefreshTimeTask = new Task(RefreshTime(), true);
            }
        }
        EnergyText.text = "+" + EnergyCoinDefine.Num.ToString();
        EnergyCost.text = "-" + EnergyCoinDefine.Price.ToString();

        TimeEnergyText.text = TimeEnergyCoinDefine.Num.ToString();
        TimeEnergyCost.text = "-" + TimeEnergyCoinDefine.Price.ToString();
        _Trans.gameObject.SetActive(true);
        // Keeps the panel in step with energy changes made elsewhere; Close removes this handler.
        PlayerSys.Instance.RefreshEnergy += RefreshEnergy;
    }

    private IEnumerator RefreshTime()
    {
        while (true)
        {
            RefreshEnergy();
            // The loop has no exit of its own and is ended by Close stopping the Task.
            yield return new WaitForSeconds(1);
        }
    }

    private void RefreshEnergy()
    {
        if (PlayerSys.Instance.IsUnlimitedEnergy())
        {
            _EnergyUnlimit.SetActive(true);
            _EnergyTitle.SetActive(false);
            _NoEnergyTitle.SetActive(false);

            // The countdown label gets a different localized entry in each branch, so it always
            // matches the mode being shown.
            TimeCountText.Apply(129);
            // Only the hours, minutes and seconds parts are formatted, so whole days are dropped.
            // A 24-hour purchase stacked on 10 remaining hours gives 34 hours, which shows as
            // 10:00:00.
            TimeSpan ts = PlayerSys.Instance.GetUnlimitedDateTime() - DateTime.Now;
            _Time.Remove(0, _Time.Length);
            _Time.Append(ts.Hours.ToString("00"));
            _Time.Append(":");
            _Time.Append(ts.Minutes.ToString("00"));
            _Time.Append(":");
            _Time.Append(ts.Seconds.ToString("00"));
            TimeText.text = _Time.ToString();
        }
        else
        {
            if (PlayerSys.Instance.GetEnergy() > 0)
            {
                _EnergyUnlimit.SetActive(false);
                _EnergyTitle.SetActive(true);
                _EnergyText.text = PlayerSys.Instance.GetEnergy().ToString();
                _NoEnergyTitle.SetActive(false);
            }
            else
            {
                _EnergyUnlimit.SetActive(false);
                _EnergyTitle.SetActive(false);
                _NoEnergyTitle.SetActive(true);
            }

            TimeCountText.Apply(110);
            // Once the reported span reaches Def.RecoverEnergy minutes, the text is pinned to zero
            // instead of formatting the span.
            TimeSpan ts = PlayerSys.Instance.GetRecoverEnergy();
            if (ts.TotalMinutes >= Def.RecoverEnergy)
            {
                TimeText.text = "00:00:00";
            }
            else
            {
                _Time.Remove(0, _Time.Length);
                _Time.Append(ts.Hours.ToString("00"));
                _Time.Append(":");
                _Time.Append(ts.Minutes.ToString("00"));
                _Time.Append(":");
                _Time.Append(ts.Seconds.ToString("00"));
                TimeText.text = _Time.ToString();
            }
        }
    }

    private void OnEnergyButtonClick()
    {
        // Only energy exactly at the overflow cap blocks the purchase. Below it, gold is taken
        // first and the gain is clamped afterwards.
        if (PlayerSys.Instance.GetEnergy() == Def.MaxOverflowEnergy)
        {
            Global.Instance.ShowDialog(125);  //体力满了
        }
        else
        {
            // ChangeGold is passed the negated price, and a false return leads to the dialog
            // branch below.
            if (PlayerSys.Instance.ChangeGold(-(int)EnergyCoinDefine.Price))
            {
                // Worked example: with energy 5 below Def.MaxOverflowEnergy and Num of 20, only 5
                // is added, so energy ends exactly at the cap.
                if (PlayerSys.Instance.GetEnergy()+ EnergyCoinDefine.Num > Def.MaxOverflowEnergy)
                {
                    PlayerSys.Instance.ChangeEnergy(Def.MaxOverflowEnergy - PlayerSys.Instance.GetEnergy());
                }
                else
                {
                    PlayerSys.Instance.ChangeEnergy(EnergyCoinDefine.Num);
                }
                TDGAManager.Instance.OnEvent("购买20点体力", "当前打过的关卡:" + PlayerSys.Instance.GetMaxLevel(), 1);
                TDGAManager.Instance.OnPurchase("购买20点体力", 1, EnergyCoinDefine.Price);
            }
            else
            {
                Global.Instance.ShowDialog(102);  //元宝不足
            }
        }
    }

    private void OnEnergyButton2Click()
    {
        // Unlimited energy can be bought only once the previous end time has passed.
        if (PlayerSys.Instance.GetUnlimitedDateTime() < DateTime.Now)
        {
            if (PlayerSys.Instance.ChangeGold(-(int)TimeEnergyCoinDefine.Price))
            {
                // Starts the 24 hours from now if the end time has passed, and otherwise adds 24
                // hours to the stored end time.
                if (PlayerSys.Instance.GetUnlimitedDateTime() < DateTime.Now)
                {
                    PlayerSys.Instance.SetUnlimitedDateTime(DateTime.Now.AddHours(24));
                }
                else
                {
                    PlayerSys.Instance.SetUnlimitedDateTime(PlayerSys.Instance.GetUnlimitedDateTime().AddHours(24));
                }

                // Starts the countdown at once, since Show may have skipped it when energy was
                // full.
                if (RefreshTimeTask == null || (RefreshTimeTask != null && !RefreshTimeTask.Running))
                {
                    RefreshTimeTask = new Task(RefreshTime(), true);
                }
                TDGAManager.Instance.OnEvent("购买无限体力", "当前打过的关卡:" + PlayerSys.Instance.GetMaxLevel(), 1);
                TDGAManager.Instance.OnPurchase("购买无限体力", 1, TimeEnergyCoinDefine.Price);
            }
            else
            {
                Global.Instance.ShowDialog(102);  //元宝不足
            }
        }
        else
        {
            Global.Instance.ShowDialog(146);  //无限体力时间未到
        }
    }

    /// <summary>
    /// Visibility is read from the panel's own active flag, not from its parents.
    /// </summary>
    public bool IsShowing()
    {
        return _Trans.gameObject.activeSelf;
    }

    public void Close()
    {
        if (RefreshTimeTask != null && RefreshTimeTask.Running)
        {
            RefreshTimeTask.Stop();
        }
        _Trans.gameObject.SetActive(false);
        // Copies the invocation list, treating null as empty, and removes this handler only when a
        // delegate whose method is named RefreshEnergy is present. The match is by method name
        // alone.
        Delegate[] tempDelegates = PlayerSys.Instance.RefreshEnergy == null ? new Delegate[0] : PlayerSys.Instance.RefreshEnergy.GetInvocationList();
        foreach (var item in tempDelegates)
        {
            if (item.Method.Name == "RefreshEnergy")
            {
                PlayerSys.Instance.RefreshEnergy -= RefreshEnergy;
                break;
            }
        }
        // Leaves the title bar up when it was already showing before this panel opened.
        if (!ShowTitleBeforeShowEnergyPanel)
        {
            Global.Instance.CloseTitle();
        }
    }
}
