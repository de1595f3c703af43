/*
 * Keeps one instance per panel type, keyed by the type's name, plus a navigation stack of names.
 * Show hides the current panel, then either reuses the cached instance or instantiates the prefab
 * at Scenes/<name> and adds T to it, and pushes the name. Back pops the top entry and shows the
 * one now on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI界面管理器
/// </summary>
public class UIPanelManager
{
    /// <summary>
    /// 当前显示的界面
    /// </summary>
    static string _NowPanel = string.Empty;
    static Dictionary<string, UIPanelBehaviour> _Panels = new Dictionary<string, UIPanelBehaviour>();
    static Stack<string> _AllPanels = new Stack<string>();

    /// <summary>
    /// 显示UI界面T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static void Show<T>() where T : UIPanelBehaviour
    {
        if(_NowPanel != string.Empty){
            _Panels[_NowPanel].Hide();
        }
        var name = typeof(T).Name;
        if(_Panels.ContainsKey(name)){
            _NowPanel = name;
            _Panels[name].Show();
        }else{
            var _panel_prefab = Resources.Load<GameObject>("Scenes/" + name);
            var _panel = GameObject.Instantiate(_panel_prefab);
            UIPanelBehaviour _panel_behaviour = _panel.AddComponent<T>();
            _panel_behaviour.SetInformation(_panel);
            _NowPanel = name;
            _Panels.Add(name, _panel_behaviour);
            _panel_behaviour.Show();
        }
        // Pushes on every call, so showing the same panel twice leaves two entries and needs two
        // Back calls to leave it.
        _AllPanels.Push(name);//加入navation栈
    }

    /// <summary>
    /// 返回上层视图
    /// </summary>
    public static void Back()
    {
        // Pops the current panel and shows the one beneath it, so the stack needs at least two
        // entries.
        _AllPanels.Pop();
        var name = _AllPanels.Peek();
        if (_NowPanel != string.Empty)
        {
            _Panels[_NowPanel].Hide();
        }
        //显示面板
        if (_Panels.ContainsKey(name))
        {
            _NowPanel = name;
            _Panels[name].Show();
        }
    }

    /// <summary>
    /// 隐藏界面T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public static void Hint<T>() where T : UIPanelBehaviour
    {
        Type t = typeof(T);
        String name = t.Name;
        // Hides the panel without changing _NowPanel or the stack, so it stays current and the
        // next Show or Back hides it again.
        if(_Panels.ContainsKey(name) && _Panels[name].IsShow()){
            _Panels[name].Hide();
        }
    }

    /// <summary>
    /// 返回当前的panel name
    /// </summary>
    public static string GetNowPanelName()
    {
        return _NowPanel;
    }
}
