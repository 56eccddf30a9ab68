/*
 * Builds the in-app purchase offer panels. Each one is registered with the GlobalCanvas through
 * AddPanel or opened by a button placed in an existing panel. OfferPanel reads its offers as
 * triples of button name, handler name and product id. It adds a buy button with a price label for
 * each triple and a close button at the end.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static void BuildStorePanels(Transform root, GlobalCanvas global)
    {
        // The search starts at root's parent and includes inactive children. An IAPManager must
        // exist there, or the product-id reads below fail on null.
        IAPManager iap = root.parent.GetComponentInChildren<IAPManager>(true);

        AddPanel(global, UIPanelID.AllWorlds, OfferPanel("AllWorldsPanel", root, "UNLOCK ALL WORLDS", null,
            "BuyAllWorldsButton", "OnBuyAllWorldsButtonClicked", iap.allWorldsID));
        AddPanel(global, UIPanelID.AllPack, OfferPanel("AllPackPanel", root, "ALL WORLDS AND ALL HEROES", null,
            "BuyAllPackButton", "OnBuyAllStuffButtonClicked", iap.allStuffID,
            "BuyAllHeroesButton", "OnBuyAllHeroesButtonClicked", iap.allHeroesID));

        // Only this panel routes its buy handler to the GlobalCanvas; the others pass null, so the
        // panel itself handles the purchase.
        UIPanel noAds = OfferPanel("NoAdsPanel", root, "NO MORE ADS", global, "BuyNoAdsButton", "OnNoAdsButtonClicked", iap.noAdsID);
        // The no-ads panel is not registered through AddPanel. It is opened from a button inside
        // "PausePanel", which must already be a direct child of root.
        ButtonNode("NoAdsOfferButton", root.Find("PausePanel"), noAds, "Open", "REMOVE ADS");

        UIPanel vials = OfferPanel("VialsPanel", root, "VIALS", null,
            "BuyVialsPack1Button", "OnBuyVialsPack1ButtonClicked", iap.vialsPack1,
            "BuyVialsPack2Button", "OnBuyVialsPack2ButtonClicked", iap.vialsPack2,
            "BuyVialsPack3Button", "OnBuyVialsPack3ButtonClicked", iap.vialsPack3);
        ButtonNode("BuyVialsButton", root.Find("Vials"), vials, "Open", "+");
    }

    // offers: button name, handler on buyTarget (the panel when null), product id; repeated
    static UIPanel OfferPanel(string name, Transform parent, string title, Object buyTarget, params string[] offers)
    {
        GameObject node = Inactive(UINode(name, parent));
        UIPanelOffer panel = node.AddComponent<UIPanelOffer>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        Label("Title", node.transform, title);
        // The loop steps through the offers three at a time. VialsPanel passes 9 strings, so i =
        // 0, 3, 6 and it gets three buy buttons. A count that is not a multiple of 3 throws
        // IndexOutOfRangeException.
        for (int i = 0; i < offers.Length; i += 3)
        {
            Button buy = ButtonNode(offers[i], node.transform, buyTarget ?? panel, offers[i + 1], "BUY");
            Text text = Label("Price", buy.transform, "PRICE");
            UILabelPrice price = text.gameObject.AddComponent<UILabelPrice>();
            price.targetText = text;
            // The price label keeps its text reference and product id, with "PRICE" as its initial
            // text.
            price.productID = offers[i + 2];
        }
        // The close button is named after the panel, for example "VialsPanelClose".
        ButtonNode(name + "Close", node.transform, panel, "Close", "CLOSE");
        return panel;
    }
}
