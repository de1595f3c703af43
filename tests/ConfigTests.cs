/*
 * Boots the game and checks that the config tables the game reads are loaded with the expected
 * counts and entries, including the coin products, level count, CDK gifts, deal libraries and a
 * localized format string. It also checks that endless rules for rounds past the end of the table
 * cycle through its last five levels.
 */
using GameDef;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void BootLoadsTheTablesThatTheJobsRead()
    {
        Scene.Boot();
        Assert.Equal(6, GlobalConfig.GetProtoCoinByType(CoinType.Coin).Count);
        Assert.Equal(IAPManager.IAPId.COIN_6, GlobalConfig.GetProtoCoinByType(CoinType.Coin)[5].ProductID);
        Assert.Single(GlobalConfig.GetProtoCoinByType(CoinType.Energy));
        Assert.Single(GlobalConfig.GetProtoCoinByType(CoinType.TimerEnergy));
        Assert.Equal(13, GlobalConfig.GetProtoLevelNum());
        Assert.NotNull(GlobalConfig.GetProtoMainHoodleById(1));
        Assert.Equal(GiftType.SkinType, GlobalConfig.GetCDKDefineByKey("RUBY").Gift[0].Type);
        Assert.Single(GlobalConfig.GetDealRandomLibrariesByType(RewardType.Gold, 1));
        Assert.Single(GlobalConfig.GetDealRandomLibrariesByType(RewardType.EnergyLib, 1));
        Assert.Equal("Round 3", string.Format(LocalizationManager.Instance.GetCurLocal((int)TextForMatType.TEXTFORMAT_ENDLESS_PROMPT), 3));
    }

    [Fact]
    public void RoundsPastTheTableReuseItsLastFiveRules()
    {
        Scene.Boot();
        Assert.Equal(8, GlobalConfig.GetProtoEndlessCreateRuleByLevel(8).Level);
        System.Collections.Generic.SortedSet<int> reused = new System.Collections.Generic.SortedSet<int>();
        // Rounds 9 to 13 must each take one of levels 4 to 8, and the set must hold all five.
        // Round 14 giving the same level as round 9 shows that the cycle repeats every five
        // rounds.
        for (int round = 9; round <= 13; round++)
        {
            reused.Add(GlobalConfig.GetProtoEndlessCreateRuleByLevel(round).Level);
        }
        Assert.Equal(new[] { 4, 5, 6, 7, 8 }, reused);
        Assert.Equal(GlobalConfig.GetProtoEndlessCreateRuleByLevel(9).Level, GlobalConfig.GetProtoEndlessCreateRuleByLevel(14).Level);
    }
}
