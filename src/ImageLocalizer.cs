/*
 * Applies localized images: the localized string for its ID serves as a sprite name, fetched
 * through SpriteManager whenever the language or the ID changes.
 */
using UnityEngine.UI;

public class ImageLocalizer : ILocalizer
{
    private Image _Image;
    private int _LocalizerID;
    public ImageLocalizer(Image image, int localizerID)
    {
        _Image = image;
        _LocalizerID = localizerID;
    }

    public void OnLanguageChanged()
    {

        _Image.sprite = SpriteManager.Instance.GetSprite(LocalizationManager.Instance.GetCurLocal(_LocalizerID));
    }

    public void ChangeLocalID(int id)
    {
        _LocalizerID = id;
        OnLanguageChanged();
    }
}
