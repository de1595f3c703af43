/// <summary>
/// Base for list item views: ListControl sets ItemKey first, then calls Bind with the item's model.
/// </summary>
public class BaseItemView : BaseView
{
	public BaseItemView()
	{
	}

	public object ItemKey;

	public virtual void Bind(BaseModel model)
	{
	}
}
