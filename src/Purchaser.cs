/*
 * Sells one non-consumable remove-ads product and three consumable coin packages through Unity
 * IAP. Awake publishes the component as Instance, and Start registers the products and starts
 * purchasing with this component as the store listener. OnInitialized keeps the controller that
 * BuyProductID needs. A purchase request either goes to the store or, if it cannot, ends at once
 * with a failed PurchaseFinish. The store answers through ProcessPurchase or OnPurchaseFailed, and
 * a bought remove-ads is also kept in PlayerPrefs, where IsBoughtRemoveAds reads it.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys the game's products through Unity IAP. Every purchase triggers PurchaseStart, then
/// PurchaseFinish with a PurchaseFinishEventData once the store answers, whether it succeeded or not.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener {
    public class PurchaseFinishEventData {
        public bool success;
        public string productId;
    }

    const string KeyBoughtRemoveAds = "Purchaser_KeyBoughtRemoveAds";

    public static Purchaser Instance { get; private set; }

    IStoreController storeController;

    void Awake() {
        Instance = this;
    }

    void Start() {
        if (storeController == null) {
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            // Remove-ads is non-consumable, so it is bought once; each coin package is consumable
            // and can be bought again.
            builder.AddProduct(PurchaseProducts.ID_RemoveAds, ProductType.NonConsumable);
            builder.AddProduct(PurchaseProducts.ID_PackageCoin1, ProductType.Consumable);
            builder.AddProduct(PurchaseProducts.ID_PackageCoin2, ProductType.Consumable);
            builder.AddProduct(PurchaseProducts.ID_PackageCoin3, ProductType.Consumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public bool IsBoughtRemoveAds() {
        // Reads 0 until ProcessPurchase stores 1 for a remove-ads purchase, so a new install
        // counts as not bought.
        return PlayerPrefs.GetInt(KeyBoughtRemoveAds, 0) == 1;
    }

    public void BuyProductID(string productId) {
        EventCtrl.Instance.TriggerEvent(EventDefine.PurchaseStart, this, productId);

        // storeController stays null until OnInitialized runs. Here and for an unavailable
        // product, a failed PurchaseFinish follows the PurchaseStart, so a listener waiting after
        // PurchaseStart still gets an end.
        Product product = storeController != null ? storeController.products.WithID(productId) : null;
        if (product != null && product.availableToPurchase) {
            storeController.InitiatePurchase(product);
        }
        else {
            Debug.Log("BuyProductID FAIL. Not initialized or product not available: " + productId);
            FinishPurchase(false, productId);
        }
    }

    void FinishPurchase(bool success, string productId) {
        EventCtrl.Instance.TriggerEvent(EventDefine.PurchaseFinish, this, new PurchaseFinishEventData { success = success, productId = productId });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
        string productId = args.purchasedProduct.definition.id;
        if (productId == PurchaseProducts.ID_RemoveAds) {
            // Only remove-ads is recorded here; a coin package changes nothing in this class and
            // is reported only through the PurchaseFinish event.
            PlayerPrefs.SetInt(KeyBoughtRemoveAds, 1);
        }
        FinishPurchase(true, productId);
        // Complete tells Unity IAP that the purchase is handled and need not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        Debug.Log("OnPurchaseFailed: " + product.definition.id + ", " + failureReason);
        FinishPurchase(false, product.definition.id);
    }
}
