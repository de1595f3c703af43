/// <summary>
/// Extends UIBehaviour with a virtual Bind whose body is empty, for subclasses to override.
/// </summary>
public class BaseView : UIBehaviour
{
	public BaseView()
	{
	}

	public virtual void Bind()
	{
	}	
}
