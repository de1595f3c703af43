/*
 * Holds the localization rows loaded from config and the list of registered UI localizers, and
 * tells every localizer to refresh when CurLanguage is set. Localizers read their text back
 * through GetCurLocal, which picks a column according to the current language.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager
{
    public static readonly LocalizationManager Instance = new LocalizationManager();
    private SystemLanguage _CurLanguage;
    private List<ILocalizer> _LocalizerList = new List<ILocalizer>();
    private Dictionary<int, GameDef.LocalizationDefine> _LocalizationDic = new Dictionary<int, GameDef.LocalizationDefine>();

    /// <summary>
    /// 获取系统语言
    /// </summary>
    public static SystemLanguage GetSystemLanguage()
    {
        SystemLanguage systemLanguage = Application.systemLanguage;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return systemLanguage;
        }

        return Application.systemLanguage;
    }

    /// <summary>
    /// 当前语言设置
    /// </summary>
    public SystemLanguage CurLanguage
    {
        get { return _CurLanguage; }

        set
        {
            _CurLanguage = value;
            OnLanguageChanged();
        }
    }

    /// <summary>
    /// 注册本地化对象
    /// </summary>
    public void Register(ILocalizer localizer)
    {
        // Applies the current language at once, so an element registered before the config has
        // loaded shows the placeholder until CurLanguage is next assigned.
        localizer.OnLanguageChanged();
        _LocalizerList.Add(localizer);
    }

    /// <summary>
    /// 当语言改变时，执行的方法，会通知所有的本地化组件
    /// </summary>
    private void OnLanguageChanged()
    {
        for (int i = 0; i < _LocalizerList.Count; i++)
        {
            _LocalizerList[i].OnLanguageChanged();
        }
    }

    public void AddLocalizationDefine(GameDef.LocalizationDefine define)
    {
        // Dictionary.Add throws on a repeated ID.
        _LocalizationDic.Add(define.ID, define);
    }
    
    public string GetCurLocal(int id)
    {
        GameDef.LocalizationDefine define = null;
        if (_LocalizationDic.TryGetValue(id, out define))
        {
            // Chinese and ChineseTraditional both use the traditional column, ChineseSimplified
            // uses the simplified one, and every other language falls back to English.
            switch (CurLanguage)
            {
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese:
                    return define.ChineseTraditional;
                case SystemLanguage.ChineseSimplified:
                    return define.ChineseSimplified;
                default:
                    return define.English;
            }
        }

        // Fixed placeholder returned for an ID that has no row.
        return "^_^";
    }
}
