/*
 * Wraps Unity IAP. Start initializes the store with four consumable products, and OnInitialized
 * keeps the controller and extensions in static fields. The Buy methods start a purchase only
 * after both are set, and ProcessPurchase applies the reward and saves. The object survives scene
 * loads through DontDestroyOnLoad, and the static controller is shared with RealCashPricer. Every
 * purchase that reaches ProcessPurchase is reported Complete, including unrecognized IDs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class PurchaseManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Singleton slot: the first instance keeps it, and later ones destroy their GameObject before
    /// reaching DontDestroyOnLoad.
    /// </summary>
    public static PurchaseManager instance { get; set; }

    static public IStoreController m_StoreController;
    static public IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Product IDs registered with the builder and compared in ProcessPurchase.
    /// </summary>
    public static string Product_100coins = "100coins";
    public static string Product_300coins = "300coins";
    public static string Product_500coins = "500coins";
    public static string Product_Premium = "noads";

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this);
    }

    void Start()
    {
        // The controller is static, so once a store session exists, later Start calls skip
        // initialization.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // StandardPurchasingModule selects the store for the platform the game runs on.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(Product_Premium, ProductType.Consumable);
        builder.AddProduct(Product_100coins, ProductType.Consumable);
        builder.AddProduct(Product_300coins, ProductType.Consumable);
        builder.AddProduct(Product_500coins, ProductType.Consumable);

        // Initialization is asynchronous. Its outcome arrives through OnInitialized or
        // OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both fields are set together in OnInitialized, so this is false until that callback has
        // run.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyPremium()
    {
        BuyProductID(Product_Premium);
    }

    public void Buy100Coins()
    {
        BuyProductID(Product_100coins);
    }

    public void Buy300Coins()
    {
        BuyProductID(Product_300coins);
    }

    public void Buy500Coins()
    {
        BuyProductID(Product_500coins);
    }

    /// <summary>
    /// Starts a purchase only for a product that exists and is available. The outcome comes back
    /// later through ProcessPurchase or OnPurchaseFailed, and every other path here only logs.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

    }

    /// <summary>
    /// On failure the static fields stay null. Buy calls then keep logging "Not initialized", and
    /// Start on a new instance would try again.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the purchased ID ordinally against the known products. Premium sets the flag, saves
    /// and removes the banner. Coin packs add their amount, refresh both menu coin labels and save.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, Product_Premium, System.StringComparison.Ordinal))
        {
            Debug.Log("Eso es! Te has hecho premium! YEET *Dabs away*");
            GameData.instance.premium = true;
            GameData.instance.SaveData();
            AdmobManager.instance.QuitarBanner();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Product_100coins, System.StringComparison.Ordinal))
        {
            Debug.Log("Te has gastado el dinero en 100 monedicas equisde");
            GameData.instance.coins += 100;
            // The label is the localized "CoinsStat" prefix plus the count padded to four digits.
            // For example, 42 shows as "0042", while 12345 stays "12345".
            MenuController.instance.coinsText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            MenuController.instance.bootlegText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            GameData.instance.SaveData();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Product_300coins, System.StringComparison.Ordinal))
        {
            Debug.Log("Te has gastado el dinero en 300 monedicas equisde");
            GameData.instance.coins += 300;
            MenuController.instance.coinsText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            MenuController.instance.bootlegText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            GameData.instance.SaveData();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Product_500coins, System.StringComparison.Ordinal))
        {
            Debug.Log("Te has gastado el dinero en 500 monedicas equisde");
            GameData.instance.coins += 500;
            MenuController.instance.coinsText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            MenuController.instance.bootlegText.SetText(Dictionary.instance.GetText("CoinsStat") + GameData.instance.coins.ToString("0000"));
            GameData.instance.SaveData();
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        // Complete tells the store this transaction is finished.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific product ID and the reason; no state changes.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
