/// <summary>
/// Empty base class for the models that ModelManager, ListControl and BindingUtility accept.
/// </summary>
public class BaseModel
{
	public BaseModel()
	{
	}
}
