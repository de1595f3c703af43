/*
 * Checks that an open dialog's text changes each time the current language changes, and that
 * direct lookups by id fall back when a language has no text of its own.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void TextsFollowTheLanguageAndRegisteredLocalizersFollowAChange()
    {
        Scene.ToMenu();
        LocalizationManager localization = LocalizationManager.Instance;
        SystemLanguage before = localization.CurLanguage;
        Global.Instance.ShowDialog(102);
        localization.CurLanguage = SystemLanguage.English;
        Assert.Equal("Not enough gold.", Scene.Text("Global/Canvas/Dialog/Text"));
        localization.CurLanguage = SystemLanguage.ChineseSimplified;
        Assert.Equal("金币不足。", Scene.Text("Global/Canvas/Dialog/Text"));
        localization.CurLanguage = SystemLanguage.ChineseTraditional;
        Assert.Equal("金幣不足。", Scene.Text("Global/Canvas/Dialog/Text"));
        // Plain Chinese is expected to give the traditional text. French has no entry of its own
        // and gives the English one.
        localization.CurLanguage = SystemLanguage.Chinese;
        Assert.Equal("金幣不足。", localization.GetCurLocal(102));
        localization.CurLanguage = SystemLanguage.French;
        Assert.Equal("Not enough gold.", localization.GetCurLocal(102));
        Assert.Equal("^_^", localization.GetCurLocal(99999));
        // Restores the language read at the start, because the manager is shared by every later
        // test.
        localization.CurLanguage = before;
    }
}
