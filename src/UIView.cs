/*
 * The screen ids of the UI framework, one per UIDatabase entry.
 */
public enum UIView
{
    StartView,
}
