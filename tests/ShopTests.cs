/*
 * Drives the skin screen, the coin shop and the energy panel through taps on scene paths, then
 * checks the player's gold, energy, skins and visible texts. Each test starts from Scene.Boot or
 * Scene.ToMenu and sets gold or energy itself. Tests that change shared player state put it back
 * at the end, so a later test starts the same whatever order the tests run in. In the default
 * setup a coin pack tap gives no gold. One test installs a store of its own that pays at once, and
 * removes it afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// The SkinCard(Clone)[n] suffix picks a card by index; the tests below expect card [1] to hold
    /// skin 2, card [2] skin 3 and card [4] skin 5.
    /// </summary>
    private const string Cards = "Skin(Clone)/Canvas/Skin/Scroll View/Viewport/Content/";
    private const string Card = "Skin(Clone)/Canvas/Ejected/Card/";
    private const string Shop = "Global/Canvas/Shop/";
    private const string Panel = "Global/Canvas/Energy/EnergyEvery/";

    private static void OpenSkins()
    {
        Scene.ToMenu();
        Player.Tap("Start(Clone)/Canvas/Skin_Button/Button");
    }

    [Fact]
    public void ASkinIsBoughtWithGoldThenEquipped()
    {
        Scene.Boot();
        // Replaces the owned-skin set left by earlier tests, so skin 2 starts unowned and only the
        // purchase below can unlock it.
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
        PlayerSys.Instance.SetNowMainHoodleId(1);
        Scene.SetGold(250);
        // Reads the log once before the screen opens, so the later NewLog call checks lines
        // written while the skins opened.
        Player.NewLog();
        OpenSkins();
        Assert.Contains(Player.NewLog(), l => l.StartsWith("Achievement ACHIEVEMENT_ID_1 +"));
        // Card [1] costs 200, so buying it with 250 gold leaves the 50 checked after YesBut.
        Assert.Equal("200", Scene.Text(Cards + "SkinCard(Clone)[1]/default/Money/Number"));
        Player.Tap(Cards + "SkinCard(Clone)[1]/default");
        Assert.Equal("Ruby", Scene.Text(Card + "Name"));
        Assert.Equal("A deep red marble.", Scene.Text(Card + "Description"));
        Player.Tap(Card + "default/YesBut");
        Assert.Equal(50, PlayerSys.Instance.GetAllGold());
        Assert.True(PlayerSys.Instance.IsUnLockMainHoodle(2));
        Assert.Equal(2, PlayerSys.Instance.GetNowMainHoodleId());
        Assert.False(Scene.Active("Skin(Clone)/Canvas/Ejected"));
        // Skin 2 is equipped at once, and the first card, skin 1, falls back to an Equip button.
        Assert.True(Scene.Active(Cards + "SkinCard(Clone)[1]/Equiped"));
        Assert.True(Scene.Active(Cards + "SkinCard(Clone)/Equip"));
    }

    [Fact]
    public void TooLittleGoldShowsDialog102AndBuysNothing()
    {
        Scene.Boot();
        ArchiveManager.Instance.GetArchiveData(0).UnLockMainHoodles = Utility.AddBinary(0, 1);
        // 10 gold is below the price of card [4], so YesBut must refuse and leave both the gold
        // and skin 5 untouched.
        Scene.SetGold(10);
        OpenSkins();
        Player.Tap(Cards + "SkinCard(Clone)[4]/default");
        Player.Tap(Card + "default/YesBut");
        Assert.Contains("Global/Canvas/Dialog/Text: Not enough gold.", Player.Screen());
        Assert.False(PlayerSys.Instance.IsUnLockMainHoodle(5));
        Assert.Equal(10, PlayerSys.Instance.GetAllGold());
        // NoBut still closes the card window after the refusal.
        Player.Tap(Card + "default/NoBut");
        Assert.False(Scene.Active("Skin(Clone)/Canvas/Ejected"));
    }

    [Fact]
    public void AnOwnedSkinIsEquippedAndItsNewMarkCleared()
    {
        Scene.Boot();
        // Clears every new mark so only skin 3, added next, shows one.
        ArchiveManager.Instance.GetArchiveData(0).NewMainHoodles.Clear();
        PlayerSys.Instance.UnLockMainHoodle(3);
        PlayerSys.Instance.AddNewMainHoodle(3);
        PlayerSys.Instance.SetNowMainHoodleId(1);
        OpenSkins();
        Assert.True(Scene.Active(Cards + "SkinCard(Clone)[2]/New"));
        // Opening the card through Equip already clears the new mark, before the equip button
        // inside the card is tapped.
        Player.Tap(Cards + "SkinCard(Clone)[2]/Equip");
        Assert.False(PlayerSys.Instance.IsNewMainHoodle(3));
        Player.Tap(Card + "Equip/Button");
        Assert.Equal(3, PlayerSys.Instance.GetNowMainHoodleId());
        Assert.False(Scene.Active(Cards + "SkinCard(Clone)[2]/New"));
        Player.Tap("Skin(Clone)/Canvas/Skin/Back");
        Assert.Equal("Start", UIPanelManager.GetNowPanelName());
        // Puts skin 1 back as equipped so later tests do not start with skin 3.
        PlayerSys.Instance.SetNowMainHoodleId(1);
    }

    [Fact]
    public void TheShopListsTheCoinPacksAndTheUnpaidStoreGivesNoGold()
    {
        Scene.ToMenu();
        Scene.SetGold(0);
        Player.Tap("Global/Canvas/Title/Money/Add");
        Assert.Equal("0.99", Scene.Text(Shop + "ScrollView/Viewport/Content/Shop/Shop0/Number"));
        Assert.Equal("14000", Scene.Text(Shop + "ScrollView/Viewport/Content/Shop/Shop5/Amount"));
        // Shop2 is the third pack, so the recorded event names COIN_3, while gold stays at 0 with
        // no paying store installed.
        Player.Tap(Shop + "ScrollView/Viewport/Content/Shop/Shop2");
        Assert.Equal(0, PlayerSys.Instance.GetAllGold());
        Assert.Contains(TalkingDataGA.Events, e => e.Contains(IAPManager.IAPId.COIN_3));
        Player.Tap(Shop + "Back");
        Assert.False(Scene.Active(Shop));
        Assert.True(Scene.Active("Global/Canvas/Title"));
    }

    // A store of the test's own that pays at once.
    private class PayingStore : IStoreController, IExtensionProvider
    {
        /// <summary>
        /// Builds one consumable product per coin pack from the config, keyed by its ProductID,
        /// with the pack price as its price string.
        /// </summary>
        public ProductCollection products { get; } = new ProductCollection(
            GlobalConfig.GetProtoCoinByType(GameDef.CoinType.Coin).Select(coin => Priced(new Product(new ProductDefinition(coin.ProductID, ProductType.Consumable)), coin)));

        private static Product Priced(Product product, GameDef.CoinDefine coin)
        {
            product.metadata.localizedPriceString = coin.Price.ToString();
            return product;
        }

        public void InitiatePurchase(string productId)
        {
            // Hands the purchase straight back to IAPManager within the same call, so the coins
            // arrive before the tap returns and the test needs no wait.
            IAPManager.Instance.ProcessPurchase(new PurchaseEventArgs(products.WithID(productId)));
        }

        public T GetExtension<T>() where T : IStoreExtension { return default(T); }
    }

    [Fact]
    public void APaidPurchaseAddsThePacksCoins()
    {
        Scene.ToMenu();
        Scene.SetGold(0);
        PayingStore store = new PayingStore();
        // Installs the store as both controller and extension provider; the finally block clears
        // it so other tests again get no gold from a pack.
        IAPManager.Instance.OnInitialized(store, store);
        try
        {
            Player.Tap("Global/Canvas/Title/Money/Add");
            Player.Tap(Shop + "ScrollView/Viewport/Content/Shop/Shop1");
            // Shop1 is the second pack, which the test expects to give 550 coins from 0; the title
            // counter must show the same number.
            Assert.Equal(550, PlayerSys.Instance.GetAllGold());
            Assert.Equal("550", Scene.Text("Global/Canvas/Title/Money/Number"));
            Player.Tap(Shop + "Back");
        }
        finally
        {
            IAPManager.Instance.OnInitialized(null, null);
        }
    }

    [Fact]
    public void TheShopsViewOpensTheWheel()
    {
        Scene.ToMenu();
        Player.Tap("Global/Canvas/Title/Money/Add");
        Player.Tap(Shop + "ScrollView/Viewport/Content/Skill/View");
        Assert.Equal("Activity", UIPanelManager.GetNowPanelName());
        Assert.False(Scene.Active(Shop));
    }

    [Fact]
    public void EnergyIsBoughtWithGoldUpToNinetyNine()
    {
        Scene.ToMenu();
        // 85 energy plus the pack's 20 would be 105, so the energy is capped at 99 while the full
        // 100 gold is still charged: 250 becomes 150.
        Scene.SetEnergy(85);
        Scene.SetGold(250);
        Player.Tap("Global/Canvas/Title/Energy/Add");
        Assert.Equal("+20", Scene.Text(Panel + "EnergyNum"));
        Assert.Equal("-100", Scene.Text(Panel + "ReduceNum"));
        Player.Tap(Panel + "BackGroup/EnergyButton");
        Assert.Equal(99, PlayerSys.Instance.GetEnergy());
        Assert.Equal(150, PlayerSys.Instance.GetAllGold());
        // At 99 the second purchase is refused and charges nothing.
        Player.Tap(Panel + "BackGroup/EnergyButton");
        Assert.Contains("Global/Canvas/Dialog/Text: Your energy is full.", Player.Screen());
        Assert.Equal(150, PlayerSys.Instance.GetAllGold());
        // 50 gold is under the 100 price, so the refusal must leave energy at 10.
        Scene.SetEnergy(10);
        Scene.SetGold(50);
        Player.Tap(Panel + "BackGroup/EnergyButton");
        Assert.Contains("Global/Canvas/Dialog/Text: Not enough gold.", Player.Screen());
        Assert.Equal(10, PlayerSys.Instance.GetEnergy());
        Player.Tap(Panel + "CloseButton");
        Assert.False(Scene.Active("Global/Canvas/Energy"));
    }

    [Fact]
    public void UnlimitedEnergyIsBoughtOnceAndCountsDown()
    {
        Scene.ToMenu();
        Scene.SetEnergy(5);
        // 1200 gold minus the 500 price of unlimited energy gives the 700 checked below.
        Scene.SetGold(1200);
        Player.Tap("Global/Canvas/Title/Energy/Add");
        Assert.Equal("Next energy in", Scene.Text(Panel + "Time/CountFont"));
        Assert.StartsWith("00:01:", Scene.Text(Panel + "Time/Time"));
        Player.Tap(Panel + "BackGroup/Energy2Button");
        Assert.Equal(700, PlayerSys.Instance.GetAllGold());
        Assert.True(PlayerSys.Instance.IsUnlimitedEnergy());
        // The wait lets the panel timer refresh; it then counts down a 24-hour span that starts at
        // 23:59.
        Player.Wait(1.1f);
        Assert.Equal("Unlimited energy ends in", Scene.Text(Panel + "Time/CountFont"));
        Assert.StartsWith("23:59:", Scene.Text(Panel + "Time/Time"));
        Assert.True(Scene.Active(Panel + "EnergyUnlimit"));
        Player.Tap(Panel + "BackGroup/Energy2Button");
        Assert.Contains("Global/Canvas/Dialog/Text: Unlimited energy is still running.", Player.Screen());
        Assert.Equal(700, PlayerSys.Instance.GetAllGold());
        Player.Tap(Panel + "CloseButton");
        // Ends the unlimited period an hour ago so later tests see ordinary energy.
        PlayerSys.Instance.SetUnlimitedDateTime(System.DateTime.Now.AddHours(-1));
    }
}
