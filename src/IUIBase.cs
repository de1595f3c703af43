/*
 * Marks a screen of the UI framework.
 */
public interface IUIBase
{
}
