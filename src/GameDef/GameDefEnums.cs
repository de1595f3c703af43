/*
 * The enums that the configuration tables use. Each is written as its underlying integer, and the
 * member that a DefaultValue attribute names is the zero one, so it is left out of the data.
 */
namespace GameDef
{
    /// <summary>
    /// What a lucky-wheel slot gives.
    /// </summary>
    public enum RewardType
    {
        Gold = 0,
        Skin = 1,
        EnergyLib = 2,
    }

    /// <summary>
    /// A shop pack: coins bought in the store, energy for gold, or a time of unlimited energy for gold.
    /// </summary>
    public enum CoinType
    {
        Coin = 0,
        Energy = 1,
        TimerEnergy = 2,
    }

    /// <summary>
    /// What one gift of a redeem code gives.
    /// </summary>
    public enum GiftType
    {
        EnergyType = 0,
        ResourceType = 1,
        SkinType = 2,
    }

    /// <summary>
    /// An endless-mode obstacle.
    /// </summary>
    public enum ObstacleType
    {
        Normal = 0,
        Accelerate = 1,
        BlackHole = 2,
        Bubble = 3,
        Item = 4,
    }

    /// <summary>
    /// An endless-mode item.
    /// </summary>
    public enum ItemType
    {
        AddNowSpeed = 0,
        AddMaxSpeed = 1,
        Clear = 2,
        Perspective = 3,
        Life = 4,
        SkinReward = 5,
    }
}
