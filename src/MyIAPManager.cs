using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Asks the store for the four gem packs' prices. Lives in MainMenu and is kept across scenes; later
/// copies destroy themselves.
/// </summary>
public class MyIAPManager : MonoBehaviour, IStoreListener
{
    public static MyIAPManager instance;

    // Store product ids of the four gem packs.
    public string idPackage1;
    public string idPackage2;
    public string idPackage3;
    public string idPackage4;

    /// <summary>
    /// Product id to localized price; null until the store has answered.
    /// </summary>
    public Dictionary<string, string> ListIAPMetadata;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            UnityPurchasing.Initialize(this, ConfigurationBuilder.Instance(StandardPurchasingModule.Instance())
                .AddProduct(idPackage1, ProductType.Consumable)
                .AddProduct(idPackage2, ProductType.Consumable)
                .AddProduct(idPackage3, ProductType.Consumable)
                .AddProduct(idPackage4, ProductType.Consumable));
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Dictionary<string, string> prices = new Dictionary<string, string>();
        foreach (string id in new[] { idPackage1, idPackage2, idPackage3, idPackage4 })
        {
            prices[id] = controller.products.WithID(id).metadata.localizedPriceString;
        }
        ListIAPMetadata = prices;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialisation failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase: " + e.purchasedProduct.definition.id);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + ", " + failureReason);
    }
}
