/*
 * Inspector component that wraps its object's Text or Image in the matching localizer and
 * registers it with LocalizationManager in Awake. LocalizerID must be set before then, and Apply
 * switches the shown entry later.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILocalizer : MonoBehaviour
{
    public int LocalizerID;

    private ILocalizer _Localizer;

    private void Awake()
    {
        // Text is checked first, so an object with both gets a TextLocalizer; with neither, no
        // localizer is created.
        Text text = GetComponent<Text>();
        if (text != null)
        {
            _Localizer = new TextLocalizer(text, LocalizerID);
            LocalizationManager.Instance.Register(_Localizer);
            return;
        }
        Image image = GetComponent<Image>();

        if (image != null)
        {
            _Localizer = new ImageLocalizer(image, LocalizerID);
            LocalizationManager.Instance.Register(_Localizer);
            return;
        }

    }

    public void Apply(int id)
    {
        LocalizerID = id;
        // 本地化信息
        _Localizer.ChangeLocalID(id);
    }
}
