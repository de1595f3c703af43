/*
 * Base class for panels. The Unity Awake, Start, Update and OnDestroy messages forward to virtual
 * Custom hooks that subclasses override. Show, Hide and IsShow act on the panel object passed in
 * through SetInformation, which must be set before any of them runs.
 */
using UnityEngine;

/// <summary>
/// 所有UI界面的行为
/// </summary>
public abstract class UIPanelBehaviour : MonoBehaviour
{
    /// <summary>
    /// 该器的Panel
    /// </summary>
    protected GameObject PanelGameObject;

    /// <summary>
    /// 关闭的时候计时
    /// </summary>
    private Task _CloseTask;

    #region Component Life Cycle

    private void Awake()
    {
        CustomAwake();
    }

    protected virtual void CustomAwake(){}

    private void Start()
    {
        CustomStart();
    }

    protected virtual void CustomStart(){}

    private void Update()
    {
        CustomUpdate();
    }

    protected virtual void CustomUpdate(){}

    private void OnDestroy()
    {
        CustomOnDestroy();
    }

    protected virtual void CustomOnDestroy() { }

    #endregion
    #region Behaviour
    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        // Stops a close task that is still running before the panel is reactivated.
        if(null != _CloseTask){
            if(_CloseTask.Running){
                _CloseTask.Stop();
            }
        }
        PanelGameObject.SetActive(true);
        CustomShow();
    }

    protected virtual void CustomShow() { }

    public void SetInformation(GameObject gameObject)
    {
        PanelGameObject = gameObject;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide(bool delay = false)
    {
        // CustomHide runs while the panel is still active, so subclasses can read its visible
        // state.
        CustomHide();
        PanelGameObject.SetActive(false);
    }

    protected virtual void CustomHide() { }

    #endregion

    /// <summary>
    /// 返回该panel是不是显示状态
    /// </summary>
    public bool IsShow()
    {
        return PanelGameObject.activeSelf;
    }
}
