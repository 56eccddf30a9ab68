/// <summary>
/// Panel of purchase buttons. Each handler forwards one click straight to the matching IAPManager
/// purchase call, and the panel keeps no state and makes no checks of its own.
/// </summary>
public class UIPanelOffer : UIPanel
{
    public void OnBuyAllWorldsButtonClicked()
    {
        IAPManager.BuyAllWorlds();
    }

    public void OnBuyAllHeroesButtonClicked()
    {
        IAPManager.BuyAllHeroes();
    }

    public void OnBuyAllStuffButtonClicked()
    {
        IAPManager.BuyAllStuff();
    }

    public void OnBuyVialsPack1ButtonClicked()
    {
        IAPManager.BuyVialsPack1();
    }

    public void OnBuyVialsPack2ButtonClicked()
    {
        IAPManager.BuyVialsPack2();
    }

    public void OnBuyVialsPack3ButtonClicked()
    {
        IAPManager.BuyVialsPack3();
    }
}
