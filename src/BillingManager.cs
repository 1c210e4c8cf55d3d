using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Singleton around the store. Prices and purchases work only once the store has initialised, and
/// at most one purchase callback is pending.
/// </summary>
public class BillingManager : IStoreListener
{
    private static BillingManager g_instance = null;

    private IStoreController storeController;
    private string pendingProductId;
    private Action onPurchaseSuccess;

    public static BillingManager GetInstance()
    {
        if (g_instance == null)
        {
            g_instance = new BillingManager();
        }

        return g_instance;
    }

    public void Init()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("coins_pack_1", ProductType.Consumable);
        builder.AddProduct("coins_pack_2", ProductType.Consumable);
        builder.AddProduct("coins_pack_3", ProductType.Consumable);
        builder.AddProduct("coins_pack_4", ProductType.Consumable);
        builder.AddProduct("remove_ads", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The store's localised price text, or an empty string before the store is ready.
    /// </summary>
    public string GetProductPrice(string product_id)
    {
        if (storeController == null)
        {
            return "";
        }

        Product product = storeController.products.WithID(product_id);
        return product != null ? product.metadata.localizedPriceString : "";
    }

    /// <summary>
    /// on_success runs only when the store confirms this product; a failed purchase drops it.
    /// </summary>
    public void BuyItem(string product_id, Action on_success)
    {
        if (storeController == null)
        {
            return;
        }

        pendingProductId = product_id;
        onPurchaseSuccess = on_success;
        storeController.InitiatePurchase(product_id);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("billing init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        if (onPurchaseSuccess != null && e.purchasedProduct.definition.id == pendingProductId)
        {
            Action callback = onPurchaseSuccess;
            onPurchaseSuccess = null;
            callback();
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        onPurchaseSuccess = null;
        Debug.Log("purchase failed: " + reason);
    }
}
