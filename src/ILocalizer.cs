/*
 * Shows one localized id on a widget and follows a change of language.
 */
public interface ILocalizer
{
    void OnLanguageChanged();

    void ChangeLocalID(int id);
}
