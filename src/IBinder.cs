/*
 * Takes each new value of a BindableProperty to a widget.
 */
public interface IBinder
{
    void OnValueChange<T>(T value);
}
