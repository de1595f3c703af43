using System.Collections.Generic;

/// <summary>
/// Holds the IBinder list used by BindableProperty; assigning Binders replaces the whole list.
/// </summary>
public class BindablePropertyBase
{
	public BindablePropertyBase()
	{
	}

	private List<IBinder> _BinderList = new List<IBinder>();

	public List<IBinder> Binders
	{
		get { return _BinderList; } 
		set { _BinderList = value; }
	}
}
