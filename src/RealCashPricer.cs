/*
 * On Start, shows the store product storeKey's localized price followed by its ISO currency code.
 * It reads PurchaseManager's static controller, which is set only after store initialization
 * succeeds.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using TMPro;

public class RealCashPricer : MonoBehaviour
{
    public TextMeshProUGUI priceText;
    public string storeKey;

    void Start()
    {
        Product product = PurchaseManager.m_StoreController.products.WithID(storeKey);
        priceText.SetText(product.metadata.localizedPrice.ToString() + " " + product.metadata.isoCurrencyCode);
    }
}
