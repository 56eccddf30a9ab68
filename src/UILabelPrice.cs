/*
 * Shows the localized price of one store product. It fills the text when enabled, and again
 * whenever IAPManager reports that initialization has finished.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class UILabelPrice : UILabel
{
    [Header("Settings")]
    public string productID = string.Empty;

    private void UpdatePriceText()
    {
        SetText(IAPManager.GetProductLocalizedPriceString(productID));
    }

    private void OnIAPInitialized()
    {
        UpdatePriceText();
    }

    private void OnEnable()
    {
        // Subscribed only while enabled. The immediate update covers the case where initialization
        // finished before this label was enabled.
        IAPManager.OnInitializationFinished += OnIAPInitialized;

        UpdatePriceText();
    }
    private void OnDisable()
    {
        IAPManager.OnInitializationFinished -= OnIAPInitialized;
    }
}
