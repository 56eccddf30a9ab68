using UnityEngine;
using UnityEngine.UI;

public static partial class Game
{
    static void BuildStorePanels(Transform root, GlobalCanvas global)
    {
        IAPManager iap = root.parent.GetComponentInChildren<IAPManager>(true);

        AddPanel(global, UIPanelID.AllWorlds, OfferPanel("AllWorldsPanel", root, "UNLOCK ALL WORLDS", iap,
            "BuyAllWorldsButton", "BuyAllWorlds", iap.allWorldsID));
        AddPanel(global, UIPanelID.AllPack, OfferPanel("AllPackPanel", root, "ALL WORLDS AND ALL HEROES", iap,
            "BuyAllPackButton", "BuyAllStuff", iap.allStuffID,
            "BuyAllHeroesButton", "BuyAllHeroes", iap.allHeroesID));

        UIPanel noAds = OfferPanel("NoAdsPanel", root, "NO MORE ADS", iap, "BuyNoAdsButton", "BuyNoAds", iap.noAdsID);
        ButtonNode("NoAdsOfferButton", root.Find("PausePanel"), noAds, "Open", "REMOVE ADS");

        UIPanel vials = OfferPanel("VialsPanel", root, "VIALS", iap,
            "BuyVialsPack1Button", "BuyVialsPack1", iap.vialsPack1,
            "BuyVialsPack2Button", "BuyVialsPack2", iap.vialsPack2,
            "BuyVialsPack3Button", "BuyVialsPack3", iap.vialsPack3);
        ButtonNode("BuyVialsButton", root.Find("Vials"), vials, "Open", "+");
    }

    // offers: button name, IAPManager method, product id; repeated
    static UIPanel OfferPanel(string name, Transform parent, string title, IAPManager iap, params string[] offers)
    {
        GameObject node = Inactive(UINode(name, parent));
        UIPanel panel = node.AddComponent<UIPanel>();
        Overlay("Background", node.transform, new Color(0, 0, 0, 0.5f));
        Label("Title", node.transform, title);
        for (int i = 0; i < offers.Length; i += 3)
        {
            Button buy = ButtonNode(offers[i], node.transform, iap, offers[i + 1], "BUY");
            Text text = Label("Price", buy.transform, "PRICE");
            UILabelPrice price = text.gameObject.AddComponent<UILabelPrice>();
            price.targetText = text;
            price.productID = offers[i + 2];
        }
        ButtonNode(name + "Close", node.transform, panel, "Close", "CLOSE");
        return panel;
    }
}
