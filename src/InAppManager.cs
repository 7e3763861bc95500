/*
 * Wraps Unity IAP for one store. InitializePurchasing takes the product list for the configured
 * store from the game settings, registers each SKU and starts UnityPurchasing, which answers
 * through OnInitialized or OnInitializeFailed. On success, the store's localized prices are copied
 * into the product entries. A purchase starts in BuyProductID, then the store calls
 * ProcessPurchase or OnPurchaseFailed, and either one answers the single pending callback.
 * IsInAppPurchased, GetInApp and RestorePurchase read the same list and controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Object = UnityEngine.Object;

public class InAppManager : Singleton<InAppManager>, IStoreListener
{
    /// <summary>
    /// Empty until InitializePurchasing finds an entry for the current store; after that it is that
    /// entry's own list, so prices written to its items also show in the game settings objects.
    /// </summary>
    private List<IAP> m_inAppList = new List<IAP>();

    /// <summary>
    /// Static, so an initialized store outlives this component, and Start on a new instance skips
    /// initializing again.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    
    [Serializable]
    public class IAP
    {
        public eInAppType Type;
        public string sku;
        public string Price;
        public int Quantity;
        public ProductType Consumer;
    }

    /// <summary>
    /// Only one purchase can wait for an answer; a second BuyProductID before the first ends
    /// replaces this callback, and the first is never called.
    /// </summary>
    private Action<bool> m_purchaseCallback;
    private AppStore m_store;

    private void Start()
    {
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

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        m_store = DataLoader.Instance.AppStore;

        // The first entry whose Store matches is used; if none matches, m_inAppList keeps its
        // earlier value, which may leave no products to register.
        InAppByStore inApp = DataLoader.Instance.GameSettings.PurchaseIds.Where(x => x.Store == m_store).FirstOrDefault();
        if (inApp != null)
        {
            m_inAppList = inApp.Iap;
        }

        foreach (IAP inAppItem in m_inAppList)
        {
            Debug.LogFormat("INAPP Manager: Init: sku={0}, consume={1}, store={2}", inAppItem.sku, inAppItem.Consumer, m_store);
            // Each SKU is registered under the same id, for the current store only.
            builder.AddProduct(inAppItem.sku, inAppItem.Consumer, new IDs
            {
                { inAppItem.sku, m_store }
            });
        }

        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        // Both are set together in OnInitialized, so either one being null means initialization
        // has not succeeded.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        UpdatePrices();
    }

    private void UpdatePrices()
    {
        if (m_StoreController == null)
        {
            return;
        }

        foreach (var item in m_inAppList)
        {
            var product = m_StoreController.products.WithID(item.sku);

            if (product == null)
            {
                continue;
            }

            // Tells AdsManager whether the remove-ads product already has a receipt.
            if (item.Type == eInAppType.RemoveAds)
            {
                AdsManager.Instance.InitBanner(product.hasReceipt);
            }

            item.Price = product.metadata.localizedPriceString;
            Debug.Log("IAP UPDATE: product: " + product.definition.id + ", price: " + item.Price);
        }
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);

        //purchase callback
        m_purchaseCallback?.Invoke(false);
        m_purchaseCallback = null;

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("ProcessPurchase: purchase args: " + args);

        UpdateItems(args.purchasedProduct);

        // Complete tells Unity IAP that the transaction is finished, so it is not delivered again
        // and a consumable is consumed at once.
        return PurchaseProcessingResult.Complete;
    }

    public void BuyProductID(eInAppType itemType, Action<bool> callback)
    {
        if (!IsInitialized())
        {
            Debug.LogError("BuyProductID FAIL. Not initialized.");

            callback?.Invoke(false);
            return;
        }

        try
        {
            // The first configured item of this type is bought; later items of the same type are
            // never reached.
            var item = m_inAppList.Where(x => x.Type == itemType).FirstOrDefault();
            if (item == null)
            {
                Debug.LogError("BuyProductID: FAIL. IAP not found");
                callback?.Invoke(false);
                return;
            }

            Product product = m_StoreController.products.WithID(item.sku);
            if (product != null && product.availableToPurchase)
            {
                // Stored only when a purchase actually starts; the result arrives later through
                // ProcessPurchase or OnPurchaseFailed.
                m_purchaseCallback = callback;

                Debug.Log(string.Format("Purchasing product asychronously: {0}", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");

                callback?.Invoke(false);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase. " + e);

            // Any exception from the lookup or from InitiatePurchase reports false to the caller
            // and does not propagate.
            callback?.Invoke(false);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: {0}, PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        m_purchaseCallback?.Invoke(false);
        m_purchaseCallback = null;
    }

    private void UpdateItems(Product product)
    {
        if (product == null)
        {
            return;
        }

        //purchase callback
        m_purchaseCallback?.Invoke(true);
        m_purchaseCallback = null;

        // The payment event is sent for every processed purchase, whether or not a callback was
        // waiting, for example when the store delivers a transaction that BuyProductID did not
        // start.
        AnalyticsManager.Instance.EventFire(new RealPaymentEvent
        {
            Currency = product.metadata.isoCurrencyCode,
            Price = (float) (product.metadata.localizedPrice),
            ProductName = product.metadata.localizedTitle,
            TransactionID = product.transactionID
        });
    }

    public void RestorePurchase(UnityAction<bool> callback)
    {
        // Restores go through the Apple extension; without initialization, or when that extension
        // is absent, the callback gets false at once.
        if (m_StoreExtensionProvider == null)
        {
            callback?.Invoke(false);
            return;
        }

        IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
        if (apple == null)
        {
            callback?.Invoke(false);
            return;
        }

        // The callback runs later, when the store finishes restoring; restored purchases
        // themselves arrive through ProcessPurchase.
        apple.RestoreTransactions((bool result) =>
        {
            if (result)
            {
                Debug.Log("Restore Purchase Success!");
            }
            else
            {
                Debug.Log("Restore Purchase Failed!");
            }

            if (callback != null)
            {
                callback(result);
            }
        });
    }

    public bool IsInAppPurchased(eInAppType type)
    {
        if (!IsInitialized())
        {
            return false;
        }

        var item = GetInApp(type);
        if (item == null)
        {
            return false;
        }

        Product product = m_StoreController.products.WithID(item.sku);
        if (product != null)
        {
            // Ownership is judged only by whether the store holds a receipt for the product.
            return product.hasReceipt;
        }

        return false;
    }


    public IAP GetInApp(eInAppType type)
    {
        // Returns null when no item has this type, which is always the case while the list is
        // still empty.
        return m_inAppList.Where(x => x.Type == type).FirstOrDefault();
    }
}
