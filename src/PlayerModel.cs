/// <summary>
/// Holds the player's money as a bindable int property.
/// </summary>
public class PlayerModel : BaseModel
{
    public BindableProperty<int> Money = new BindableProperty<int>();
}
