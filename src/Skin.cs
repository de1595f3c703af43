/*
 * Runs the skin panel: one card per main hoodle definition, plus a popup for the selected card.
 * The popup shows an equipped, equip or buy view depending on the player's state. Buying spends
 * gold, unlocks the skin and equips it in one step. Closing the popup refreshes every card so they
 * show the new state. On each show the panel also reports achievement progress based on how many
 * cards return true from SetInformation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Skin : UIPanelBehaviour
{
    public static Skin Instance;

    private Transform _ContentParent;
    private GameObject _Ejected;
    private Button _Button;
    private RawImage _Icon;

    /// <summary>
    /// Id of the skin whose popup is open. The buy and equip handlers act on this id.
    /// </summary>
    private int EjectMainHoodleId;

    private UILocalizer _Name;

    private UILocalizer _Description;

    private Transform _DefaultParent;
    private Text _Money;

    private Transform _EquipParent;

    private Transform _EquipedParent;

    private List<MainHoodleElement> MainHoodleElements = new List<MainHoodleElement>();

    protected override void CustomAwake()
    {
        Instance = this;
        _ContentParent = transform.Find("Canvas/Skin/Scroll View/Viewport/Content");
        _Ejected = transform.Find("Canvas/Ejected").gameObject;
        _Ejected.SetActive(false);

        _Button = transform.Find("Canvas/Skin/Back").GetComponent<Button>();
        _Button.onClick.AddListener(Back);
        _Button = transform.Find("Canvas/Ejected/Back").GetComponent<Button>();
        _Button.onClick.AddListener(CloseEject);

        Dictionary<int, GameDef.MainHoodleDefine> _MainHoodleDefine = GlobalConfig.GetProtoMainHoodles();
        // Cards are created once, in the definitions' enumeration order. CustomShow and CloseEject
        // refresh them but never add new ones.
        foreach (var pair in _MainHoodleDefine)
        {
            GameObject _SkinCard = Instantiate(Resources.Load("Element/SkinCard")) as GameObject;
            MainHoodleElement _MainHoodleElement = new MainHoodleElement(_SkinCard.transform, pair.Key);
            Utility.AddChild(_ContentParent, _SkinCard);

            MainHoodleElements.Add(_MainHoodleElement);
        }

        _Icon = _Ejected.transform.Find("Card/Icon").GetComponent<RawImage>();
        _Name = _Ejected.transform.Find("Card/Name").GetComponent<UILocalizer>();
        _Description = _Ejected.transform.Find("Card/Description").GetComponent<UILocalizer>();

        _DefaultParent = _Ejected.transform.Find("Card/default");
        _Money = _DefaultParent.Find("Money/Number").GetComponent<Text>();

        _Button = _DefaultParent.Find("YesBut").GetComponent<Button>();
        _Button.onClick.AddListener(OnYesButtonClick);
        _Button = _DefaultParent.Find("NoBut").GetComponent<Button>();
        _Button.onClick.AddListener(CloseEject);

        _EquipParent = _Ejected.transform.Find("Card/Equip");
        _Button = _EquipParent.Find("Button").GetComponent<Button>();
        _Button.onClick.AddListener(OnEquipButtonClick);

        _EquipedParent = _Ejected.transform.Find("Card/Equiped");

        _Button = _Ejected.transform.Find("Mask").GetComponent<Button>();
        _Button.onClick.AddListener(CloseEject);
    }

    protected override void CustomShow()
    {
        _Ejected.SetActive(false);

        int Num = 0;

        for (int i = 0; i < MainHoodleElements.Count; i++)
        {
            // Counts the cards whose SetInformation returns true.
            if (MainHoodleElements[i].SetInformation())
            {
                Num++;
            }
        }

        Global.Instance.ShowTitle(Global.TitleType.Pull);

        // Each achievement is reported with Num - 1 minus its current progress.
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_1", Num - 1 - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_1"));
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_2", Num - 1 - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_2"));
        GameCenterManager.ReportProgress("ACHIEVEMENT_ID_3", Num - 1 - GameCenterManager.GetAchievementProgress("ACHIEVEMENT_ID_3"));
    }

    public void ShowEject(int id)
    {
        EjectMainHoodleId = id;
        GameDef.MainHoodleDefine _MainHoodleDefine = GlobalConfig.GetProtoMainHoodleById(id);

        _Icon.texture = Global.Instance.MappingMainHoodle(id);
        _Name.Apply(_MainHoodleDefine.NameId);
        _Description.Apply(_MainHoodleDefine.Introduce);

        // Only one of the three sub-views is active. The equipped check comes first, so an
        // equipped skin never shows the equip button.
        if (PlayerSys.Instance.GetNowMainHoodleId() == id)
        {
            _DefaultParent.gameObject.SetActive(false);
            _EquipParent.gameObject.SetActive(false);
            _EquipedParent.gameObject.SetActive(true);
        }
        else if (PlayerSys.Instance.IsUnLockMainHoodle(id))
        {
            _DefaultParent.gameObject.SetActive(false);
            _EquipParent.gameObject.SetActive(true);
            _EquipedParent.gameObject.SetActive(false);
        }
        else
        {
            _DefaultParent.gameObject.SetActive(true);
            _EquipParent.gameObject.SetActive(false);
            _EquipedParent.gameObject.SetActive(false);

            _Money.text = _MainHoodleDefine.Money.ToString();
        }

        _Ejected.SetActive(true);
    }

    void OnYesButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);

        GameDef.MainHoodleDefine _MainHoodleDefine = GlobalConfig.GetProtoMainHoodleById(EjectMainHoodleId);

        // ChangeGold returns false when the purchase cannot be paid. In that case dialog 102 is
        // shown and nothing is unlocked.
        if (!PlayerSys.Instance.ChangeGold(-_MainHoodleDefine.Money))
        {
            Global.Instance.ShowDialog(102);
            return;
        }

        TDGAManager.Instance.OnPurchase("皮肤：" + _MainHoodleDefine.Name, 1, _MainHoodleDefine.Money);
        PlayerSys.Instance.UnLockMainHoodle(EjectMainHoodleId);
        // After the unlock, the skin is equipped at once, which also closes the popup and
        // refreshes the cards.
        OnEquipButtonClick();
    }

    void OnEquipButtonClick()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);

        PlayerSys.Instance.SetNowMainHoodleId(EjectMainHoodleId);

        CloseEject();
    }

    void CloseEject()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        _Ejected.SetActive(false);

        for (int i = 0; i < MainHoodleElements.Count; i++)
        {
            // Refreshes all cards because buying or equipping may have changed which card is
            // equipped.
            MainHoodleElements[i].SetInformation();
        }
    }

    protected override void CustomHide()
    {
        Global.Instance.CloseTitle();
    }

    void Back()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        UIPanelManager.Show<Start>();
    }
}
