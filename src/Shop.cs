/*
 * Controls the coin shop overlay, which is a plain object wrapping an existing transform rather
 * than a panel. The constructor hides it and wires its buttons. SetInformation builds one CoinItem
 * per coin definition. Show refreshes prices and remembers whether the title bar was already
 * showing, so Back can restore that state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop 
{
    private Transform _Trans;
    private Transform CoinParent;

    private Button _Button;

    public List<CoinItem> CoinItems = new List<CoinItem>();

    /// <summary>
    /// Holds the titleActive argument of the last Show. Back closes the title bar only when this is
    /// false.
    /// </summary>
    private bool ShowTitleBeforeShowEnergyPanel;

    public Shop(Transform trans)
    {
        _Trans = trans;
        _Trans.gameObject.SetActive(false);
        CoinParent = _Trans.Find("ScrollView/Viewport/Content/Shop");

        _Button = _Trans.Find("ScrollView/Viewport/Content/Skill/View").GetComponent<Button>();
        _Button.onClick.AddListener(ShowActivity);

        _Button = _Trans.Find("Back").GetComponent<Button>();
        _Button.onClick.AddListener(Back);
    }

    public void SetInformation()
    {
        List<GameDef.CoinDefine> _CoinDefine = GlobalConfig.GetProtoCoinByType(GameDef.CoinType.Coin);

        for (int i = 0; i < _CoinDefine.Count; i++)
        {
            // Definition i is bound to the child named "Shop" followed by i. Calling this more
            // than once appends duplicate items.
            CoinItem _CoinItem = new CoinItem(CoinParent.Find("Shop" + i), _CoinDefine[i]);
            CoinItems.Add(_CoinItem);
            _CoinItem.SetInformation();
        }
    }

    public void Show(bool titleActive)
    {
        ShowTitleBeforeShowEnergyPanel = titleActive;
        Global.Instance.Energy.Close();

        Global.Instance.ShowTitle(Global.TitleType.Pull);

        for (int i = 0; i < CoinItems.Count; i++)
        {
            CoinItems[i].UpdatePrice();
        }

        _Trans.gameObject.SetActive(true);
    }

    void ShowActivity()
    {
        UIPanelManager.Show<Activity>();
        // Opens the Activity panel, then closes the shop through the usual Back path.
        Back();
    }

    void Back()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        _Trans.gameObject.SetActive(false);

        if (!ShowTitleBeforeShowEnergyPanel)
        {
            Global.Instance.CloseTitle();
        }
    }
}
