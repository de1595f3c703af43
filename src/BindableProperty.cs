/// <summary>
/// Holds one value and pushes it to every IBinder. AddBinder sends the current value at once, and
/// the setter skips notifying only when a non-null current value Equals the new one.
/// </summary>
public class BindableProperty<T> : BindablePropertyBase
{
	public BindableProperty()
	{
	}

	private T _Value;

	public T Value
	{
		get { return _Value; }
		set 
		{
			if (Value != null && _Value.Equals(value))
			{
				return;
			}

			_Value = value;

			for(int i=0; i<Binders.Count; ++i)
			{
				IBinder binder = Binders[i];
				binder.OnValueChange(_Value);
			}
		}
	}

	public void AddBinder(IBinder binder)
	{
		Binders.Add(binder);

		binder.OnValueChange(_Value);
	}

	public static implicit operator T (BindableProperty<T> property)
	{
		return property.Value;
	}
}
