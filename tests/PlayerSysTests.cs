/*
 * Checks that spending one more energy than is held fails and leaves the count unchanged.
 */
using Xunit;

public class PlayerSysTests
{
    [Fact]
    public void SpendingMoreEnergyThanHeldIsRefused()
    {
        Scene.Boot();
        int energy = PlayerSys.Instance.GetEnergy();
        Assert.False(PlayerSys.Instance.ChangeEnergy(-(energy + 1)));
        Assert.Equal(energy, PlayerSys.Instance.GetEnergy());
    }
}
