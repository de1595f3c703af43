/*
 * Runs one entry in the main hoodle selection list. The constructor caches the entry's child nodes
 * and wires the buttons of all three state panels to the same Click. SetInformation reads
 * PlayerSys to choose the panel to show, the sprite icon or ball texture, and the price label.
 * Click opens the skin view's eject display for this id and clears the entry's new flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class MainHoodleElement
{
    private Transform Parent;
    private int ID;
    private Image _Icon;
    private RawImage _Ball;
    private GameObject _DefaultStatus;
    private Text _CoinText;
    private GameObject _UnEquipStatus;
    private GameObject _EquipedStatus;
    private GameObject _NewIdentify;
    private Button _Button;

    //构造函数拿到节点
    public MainHoodleElement(Transform parentTransform, int id)
    {
        Parent = parentTransform;
        ID = id;
        _Icon = parentTransform.Find("Icon").GetComponent<Image>();
        _Ball = parentTransform.Find("Ball").GetComponent<RawImage>();
        _NewIdentify = parentTransform.Find("New").gameObject;

        _DefaultStatus = parentTransform.Find("default").gameObject;
        _CoinText = _DefaultStatus.transform.Find("Money/Number").GetComponent<Text>();
        _Button = _DefaultStatus.GetComponent<Button>();
        _Button.onClick.AddListener(Click);

        _UnEquipStatus = parentTransform.Find("Equip").gameObject;
        // _Button is reused for each panel, so after the constructor it refers only to the
        // "Equiped" panel's button. The listeners stay attached to all three buttons.
        _Button = _UnEquipStatus.GetComponent<Button>();
        _Button.onClick.AddListener(Click);

        _EquipedStatus = parentTransform.Find("Equiped").gameObject;
        _Button = _EquipedStatus.GetComponent<Button>();
        _Button.onClick.AddListener(Click);
    }

    //如果是现在使用的弹珠,返回true
    public bool SetInformation()
    {
        bool returnValue = false;
        // The "New" badge follows PlayerSys' new flag for this id, and Click clears that flag.
        if (PlayerSys.Instance.IsNewMainHoodle(ID))
        {
            _NewIdentify.SetActive(true);
        }
        else
        {
            _NewIdentify.SetActive(false);
        }

        // The equipped hoodle shows a texture from Global on the Ball node instead of the config
        // sprite on the Icon node.
        if (PlayerSys.Instance.GetNowMainHoodleId() == ID)
        {
            _DefaultStatus.SetActive(false);
            _UnEquipStatus.SetActive(false);
            _EquipedStatus.SetActive(true);

            //修改图层
            _Ball.gameObject.SetActive(true);
            _Icon.gameObject.SetActive(false);

            _Ball.texture = Global.Instance.MappingMainHoodle(ID);
            returnValue = true;
        }
        else {
            _Ball.gameObject.SetActive(false);
            _Icon.gameObject.SetActive(true);
            _Icon.sprite = SpriteManager.Instance.GetSprite(GlobalConfig.GetProtoMainHoodleById(ID).Resource);


            // An unlocked entry that is not equipped shows the Equip panel and still returns true.
            // Only locked entries return false and show the price from their config entry.
            if (PlayerSys.Instance.IsUnLockMainHoodle(ID))
            {
                _DefaultStatus.SetActive(false);
                _UnEquipStatus.SetActive(true);
                _EquipedStatus.SetActive(false);
                returnValue = true;
            }
            else
            {
                _DefaultStatus.SetActive(true);
                _UnEquipStatus.SetActive(false);
                _EquipedStatus.SetActive(false);
                _CoinText.text = GlobalConfig.GetProtoMainHoodleById(ID).Money.ToString();
            }
        }

        return returnValue;
    }

    private void Click()
    {
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        //显示弹簧
        Skin.Instance.ShowEject(ID);
        //取消这个主弹珠的new状态
        PlayerSys.Instance.DeleteNewMainHoodle(ID);

        Global.Instance.ShowTitle(Global.TitleType.Pop);
    }

}
