/*
 * Keeps a UI Text showing the localized string for its ID, refreshing when the language changes or
 * when ChangeLocalID swaps the ID.
 */
using UnityEngine.UI;

public class TextLocalizer : ILocalizer
{
    private Text _Text;
    private int _LocalizerID;

    public TextLocalizer(Text text, int localizerID)
    {
        _Text = text;
        _LocalizerID = localizerID;
    }

    public void OnLanguageChanged()
    {
        _Text.text = LocalizationManager.Instance.GetCurLocal(_LocalizerID);
    }

    public void ChangeLocalID(int id)
    {
        _LocalizerID = id;
        OnLanguageChanged();
    }
}
