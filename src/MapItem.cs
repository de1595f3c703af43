/*
 * Runs one level button on the map. The constructor finds the Passed, Lock and DefLevel state
 * panels and sends each panel's button to the same click handler. SetInformation assigns a level
 * index, writes its 1-based number into all three labels and hides the item past the last level.
 * Refresh picks an Animator state from the player's max level and two one-shot flags in PlayerSys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class MapItem
{
    /// <summary>
    /// This index is zero-based, and the labels and StartGame use _LevelIndex + 1.
    /// </summary>
    private int _LevelIndex;
    private Transform _RootTransform;
    private Animator _Animator;
    private Button _PlayButton;

    //关卡状态的父物体
    private Transform PassedParent;
    private Text PassedLevelText;

    private Transform LockParent;
    private Text LockLevelText;

    private Transform DefLevelParent;
    private Text DefLevelText;


    public MapItem(Transform tran)
    {
        _RootTransform = tran;
        _Animator = tran.GetComponent<Animator>();

        PassedParent = tran.Find("Passed");
        PassedLevelText = PassedParent.transform.Find("Num").GetComponent<Text>();
        _PlayButton = PassedParent.Find("Red").GetComponent<Button>();
        _PlayButton.onClick.AddListener(OnPlayButtonClick);

        LockParent = tran.Find("Lock");
        LockLevelText = LockParent.transform.Find("Num").GetComponent<Text>();
        _PlayButton = LockParent.Find("Red").GetComponent<Button>();
        _PlayButton.onClick.AddListener(OnPlayButtonClick);

        DefLevelParent = tran.Find("DefLevel");
        DefLevelText = DefLevelParent.transform.Find("Num").GetComponent<Text>();
        _PlayButton = DefLevelParent.Find("Yew").GetComponent<Button>();
        _PlayButton.onClick.AddListener(OnPlayButtonClick);
    }


    public void SetInformation(int levelIndex)
    {
        _LevelIndex = levelIndex;

        LockLevelText.text = (_LevelIndex+1).ToString();
        DefLevelText.text = (_LevelIndex + 1).ToString();
        PassedLevelText.text = (_LevelIndex + 1).ToString();

        // With 12 configured levels, index 12 is past the end, so the item is hidden and not
        // animated.
        if (_LevelIndex >= GlobalConfig.GetProtoLevelNum())
        {
            _RootTransform.gameObject.SetActive(false);
        }
        else
        {
            _RootTransform.gameObject.SetActive(true);
            // Passing false plays the state without setting the one-shot flags, so filling a page
            // does not mark a level as already shown.
            Refresh(false);
        }
    }

    /// <summary>
    /// 如果是下一关,调用此函数并设置true
    /// </summary>
    /// <param name="setMark"></param>
    public void Refresh(bool setMark=true)
    {
        if (_LevelIndex < GlobalConfig.GetProtoLevelNum())
        {
            // With a max level of 5, indices 0 to 4 count as passed, index 5 is the current level,
            // and index 6 onward is locked.
            if (_LevelIndex < PlayerSys.Instance.GetMaxLevel())
            {
                //如果没有飞过并且是最大的pass关卡,表明刚刚通过
                if (!PlayerSys.Instance.GetAlreadyForwardLevel() && _LevelIndex == PlayerSys.Instance.GetMaxLevel() - 1)
                {
                    // In that example, index 4 plays LevelSuccess until a Refresh(true) sets the
                    // forward flag. After that it plays LevelPassed.
                    _Animator.Play(Def.Animation.LevelSuccess);
                    if (setMark)
                        PlayerSys.Instance.SetAlreadyForwardLevel(true);
                }
                else
                {
                    _Animator.Play(Def.Animation.LevelPassed);
                }
            }
            else if (_LevelIndex == PlayerSys.Instance.GetMaxLevel())
            {
                // The unlock flag works the same way: LevelOpening plays until a Refresh(true)
                // marks it, and LevelDoing plays after that.
                if (!PlayerSys.Instance.GetAlreadyUnlockLevel())
                {
                    _Animator.Play(Def.Animation.LevelOpening);
                    if (setMark)
                        PlayerSys.Instance.SetAlreadyUnlockLevel(true);
                }
                else
                {
                    _Animator.Play(Def.Animation.LevelDoing);
                }

            } else if (_LevelIndex > PlayerSys.Instance.GetMaxLevel())
            {
                _Animator.Play(Def.Animation.LevelLock);
            }
        } 
    }

    private void OnPlayButtonClick()
    {
        // While Global.IsNext is set, a click does nothing at all, not even the button sound.
        if (Global.Instance.IsNext)
            return;
        AudioControl.Instance.PlaySound(AudioControl.SoundType.Button);
        Ready.Instance.StartGame(_LevelIndex + 1);
    }

}
