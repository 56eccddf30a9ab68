/*
 * Checks in-app purchases through the store buttons. Declined payments change nothing, paid ones
 * grant vials, no ads, heroes, worlds or both, and bundles come back from their saved flags at the
 * next boot. Buy sets whether the next purchase is paid and clicks the button.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : TestGame
{
    /// <summary>
    /// True only when every model in GameManager's list is unlocked.
    /// </summary>
    static bool AllHeroesUnlocked() => GameManager.self.avialablePlayerModels.TrueForAll(model => PlayerData.IsNPCUnlocked(model.characterID));

    static bool AllWorldsOpen() => PlayerData.IsWorldUnlocked(1) && PlayerData.IsLevelUnlocked(1, 1);

    static void Buy(string button, bool paid = true)
    {
        UnityPurchasing.payNextPurchase = paid;
        Commands.Execute("click " + button);
        // The flag must have been consumed, which proves the click reached a purchase.
        Assert.False(UnityPurchasing.payNextPurchase);
    }

    [Fact]
    public void UnpaidPurchasesGrantNothingAndRestoreIsNotSupportedHere()
    {
        string prefs = TestGame.Start();
        // The prefs file is read before any purchase so the end of the test can check it is
        // unchanged.
        string saved = File.ReadAllText(prefs);
        string log = "";
        Application.LogCallback collect = (message, trace, type) => log += message;
        Application.logMessageReceived += collect;

        GlobalCanvas.OpenPanel(UIPanelID.AllWorlds);
        Buy("BuyAllWorldsButton", false);
        GlobalCanvas.OpenPanel(UIPanelID.AllPack);
        Buy("BuyAllPackButton", false);
        Buy("BuyAllHeroesButton", false);
        GlobalCanvas.OpenPanel(UIPanelID.Settings);
        Buy("NoAdsButton", false);
        Commands.Execute("click RestorePurchasesButton");
        Application.logMessageReceived -= collect;

        Assert.Contains("FAIL. Product: 'com.elrolio.all_worlds', PurchaseFailureReason: PaymentDeclined", log);
        // Restoring purchases is rejected on this platform with a logged failure.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log);
        Assert.False(AllWorldsOpen());
        Assert.False(AllHeroesUnlocked());
        Assert.Equal(saved, File.ReadAllText(prefs));
    }

    [Fact]
    public void PaidProductsGrantTheirContent()
    {
        TestGame.Start();
        GlobalCanvas.ShowWidget(UIWidgetID.Vials);
        Commands.Execute("click BuyVialsButton");
        Buy("BuyVialsPack1Button");
        // Pack 1 adds 50; packs 2 and 3 then bring the total to 500.
        Assert.Equal(50, PlayerData.GetTotalVialsCount());
        Buy("BuyVialsPack2Button");
        Buy("BuyVialsPack3Button");
        Assert.Equal(500, PlayerData.GetTotalVialsCount());
        Assert.Equal("500", Text("Vials/Count"));

        GlobalCanvas.OpenPanel(UIPanelID.Pause);
        Commands.Execute("click NoAdsOfferButton");
        Buy("BuyNoAdsButton");
        Assert.True(PlayerData.GetFlagStatus("NAU"));

        GlobalCanvas.OpenPanel(UIPanelID.AllPack);
        Buy("BuyAllHeroesButton");
        Assert.True(PlayerData.GetFlagStatus("AHU"));
        Assert.True(AllHeroesUnlocked());
        Assert.False(AllWorldsOpen());

        GlobalCanvas.OpenPanel(UIPanelID.AllWorlds);
        Buy("BuyAllWorldsButton");
        Assert.True(PlayerData.GetFlagStatus("AWU"));
        Assert.True(AllWorldsOpen());

        // This is a fresh boot with new prefs, so the all pack has to grant both worlds and heroes
        // from scratch.
        TestGame.Start();
        GlobalCanvas.OpenPanel(UIPanelID.AllPack);
        Buy("BuyAllPackButton");
        Assert.True(PlayerData.GetFlagStatus("ASU"));
        Assert.True(AllWorldsOpen());
        Assert.True(AllHeroesUnlocked());
    }

    [Theory]
    [InlineData("AWU", true, false)]
    [InlineData("AHU", false, true)]
    [InlineData("ASU", true, true)]
    public void BoughtBundlesAreReappliedAtTheNextStart(string flag, bool worlds, bool heroes)
    {
        string prefs = TestGame.Start();
        // Deleting all prefs and setting only the flag shows that the content is reapplied from
        // the flag alone.
        PlayerPrefs.DeleteAll();
        PlayerData.SetFlagStatus(flag, true);
        TestGame.Start(prefs);

        Assert.Equal(worlds, AllWorldsOpen());
        Assert.Equal(heroes, AllHeroesUnlocked());
    }
}
