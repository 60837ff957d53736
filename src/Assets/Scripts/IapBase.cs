/*
 * Connects the game to Unity IAP as the store listener. Start registers eight consumable products
 * and initializes once per run, because the controller and extension provider are static and
 * shared by every instance. Purchase shows a waiting panel, checks the product and starts the
 * store purchase. The store answers through ProcessPurchase, which routes to the virtual success
 * hooks, or through OnPurchaseFailed. Each outcome ends in WaitHide, directly or through
 * FinalResultProblem.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;



public class IapBase : MonoBehaviour, IStoreListener {
    /// <summary>
    /// Store product identifiers; derived success handlers compare incoming ids against these same
    /// constants.
    /// </summary>
    public const string coins300 = "300_coins";

    public const string coins700 = "700_coins";

    public const string coins2400 = "2400_coins";

    public const string coins3300 = "3300_coins";

    public const string coins9900 = "9900_coins";

    public const string blueBox = "box_blue";

    public const string blackBox = "box_black";

    public const string purpleBox = "box_purple";

    public const string redBox = "box_red";

    public const string greenBox = "box_green";

    /// <summary>
    /// Display strings set in OnInitialized; they stay null until initialization succeeds.
    /// </summary>
    public string coins300price;
    public string coins700price;
    public string coins2400price;
    public string coins3300price;
    public string coins9900price;
    public string blueBoxprice;
    public string blackBoxprice;
    public string purpleBoxprice;

    /// <summary>
    /// Static, so a later IapBase instance, such as one in a reloaded scene, reuses the initialized
    /// store instead of initializing again.
    /// </summary>
    private static IStoreController iStoreController;
    private static IExtensionProvider iExtensionProvider;

    /// <summary>
    /// The base hooks only log; a derived class overrides them to grant purchases and to show or
    /// hide the waiting panel.
    /// </summary>
    protected virtual void SuccessNONConsumable(string pid) {
        Debug.Log("In your derive you must write the processing to actually pay-out for " + pid);
    }
    protected virtual void SuccessCONSUMABLE(string pid) {
        Debug.Log("In your derive you must write the processing to actually give the " + pid);
    }
    protected virtual void WaitShow() {
        Debug.Log("In your derive you must display an 'iap waiting' panel");
    }
    protected virtual void WaitHide() {
        Debug.Log("In your derive you must hide the 'iap waiting' panel");
    }

    /// <summary>
    /// Shared exit for the failure paths, so the waiting panel that Purchase showed gets hidden.
    /// </summary>
    private void FinalResultProblem() {
        Debug.Log("IAP    FinalResultProblem in IapBase .......");
        WaitHide();
    }

    /// <summary>
    /// UnityPurchasing.Initialize completes asynchronously, so on the first start the restore below
    /// finds the store not yet ready and returns early; later instances find it ready.
    /// </summary>
    private void Start() {
        if (iStoreController == null) {
            InitializePurchasing();
        }
        RestorePurchases();
    }

    public void InitializePurchasing() {
        if (IsInitialized()) {
            Debug.Log("Couldn't initialize purchasing as IsInitialized failed.");
            return;
        }

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);
        builder.AddProduct(coins300, ProductType.Consumable);
        builder.AddProduct(coins700, ProductType.Consumable);
        builder.AddProduct(coins2400, ProductType.Consumable);
        builder.AddProduct(coins3300, ProductType.Consumable);
        builder.AddProduct(coins9900, ProductType.Consumable);
        builder.AddProduct(blueBox, ProductType.Consumable);
        builder.AddProduct(blackBox, ProductType.Consumable);
        builder.AddProduct(purpleBox, ProductType.Consumable);

        // The result arrives later through OnInitialized or OnInitializeFailed on this listener.
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized() {
        return
            iStoreController != null
                &&
            iExtensionProvider != null;
    }



    void tragicCommsFailuePIDS(string error) {
        Debug.Log("productListRequestFailedEvent: " + error);
    }

    public void RestorePurchases() {
        if (!IsInitialized()) {
            Debug.Log("RestorePurchases fail, not initialized. Try later?");
            return;
        }

        // Only Apple players get an explicit restore; on other platforms this method does nothing
        // after the check.
        if ((Application.platform == RuntimePlatform.IPhonePlayer) ||
            (Application.platform == RuntimePlatform.OSXPlayer)) {
            Debug.Log("Since this is an Apple device, restoring purchases explicitly...");

            var apple = iExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((bool result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");

            });
        }
    }

    public void Purchase(string code) {
        Debug.Log("IAP    Purchase " + code);

        // The panel is shown before any check, so each failing branch below must reach
        // FinalResultProblem to hide it.
        WaitShow();

        // Exceptions thrown while starting the purchase are caught and sent down the same failure
        // path.
        try {
            BuyProductID(code);
        } catch (System.Exception e) {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            FinalResultProblem();
        }

    }

    void BuyProductID(string productId) {
        if (!IsInitialized()) {
            Debug.Log("BuyProductID fail, not initialized " + productId);
            FinalResultProblem();
            return;
        }

        Product product = iStoreController.products.WithID(productId);
        if (product == null) {
            Debug.Log("BuyProductID: fail, not found " + productId);
            FinalResultProblem();
            return;
        }

        if (product.availableToPurchase == false) {
            Debug.Log("BuyProductID: fail, not available for purchase (on this platform?) " + productId);
            FinalResultProblem();
            return;
        }

        Debug.Log("Purchasing product async, thanks Unity... " + product.definition.id);
        // Returns immediately; the outcome comes back through ProcessPurchase or OnPurchaseFailed,
        // and the waiting panel stays up until then.
        iStoreController.InitiatePurchase(product);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
        Debug.Log("OnInitialized: PASS");
        iStoreController = controller;
        iExtensionProvider = extensions;

        // localizedPrice is the store's decimal price, and a fixed currency symbol is appended to
        // its text, e.g. 0.99 becomes 0.99 followed by that symbol.
        coins300price = iStoreController.products.WithID(coins300).metadata.localizedPrice.ToString() + "€";
        coins700price = iStoreController.products.WithID(coins700).metadata.localizedPrice.ToString() + "€";
        coins2400price = iStoreController.products.WithID(coins2400).metadata.localizedPrice.ToString() + "€";
        coins3300price = iStoreController.products.WithID(coins3300).metadata.localizedPrice.ToString() + "€";
        coins9900price = iStoreController.products.WithID(coins9900).metadata.localizedPrice.ToString() + "€";
        blueBoxprice = iStoreController.products.WithID(blueBox).metadata.localizedPrice.ToString() + "€";
        blackBoxprice = iStoreController.products.WithID(blackBox).metadata.localizedPrice.ToString() + "€";
        purpleBoxprice = iStoreController.products.WithID(purpleBox).metadata.localizedPrice.ToString() + "€";
    }
    /// <summary>
    /// Only logs; the static fields stay null, so later purchases stop at BuyProductID's
    /// initialization check.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {

        Product product = args.purchasedProduct;
        Debug.Log("calledback from store to ProcessPurchase! --> " + product.definition.id);

        PurchaseSUCCESSFUL(product);

        // Complete tells Unity IAP the transaction is finished and will not be delivered again, so
        // the grant in PurchaseSUCCESSFUL must be done before this returns.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
        // Product has failed purchased
        string failedItemName = product.definition.id;
        Debug.Log("FAILED buying ... " + failedItemName);
        Debug.Log("FAILED buying ... error is " + failureReason);

        FinalResultProblem();
    }

    /// <summary>
    /// Routes by product type. Every product registered in InitializePurchasing is consumable, so
    /// the first branch is taken; any other type, such as a subscription, ends in
    /// FinalResultProblem.
    /// </summary>
    void PurchaseSUCCESSFUL(Product pp) {
        Debug.Log("PurchaseSUCCESSFUL ....");

        if (pp.definition.type == ProductType.Consumable) {
            Debug.Log("actual PurchaseSUCCESSFUL, consumable, routing " + pp.definition.id);
            SuccessCONSUMABLE(pp.definition.id);
            WaitHide();
            return;
        } else if (pp.definition.type == ProductType.NonConsumable) {
            Debug.Log("actual PurchaseSUCCESSFUL, NONconsumable, routing " + pp.definition.id);
            SuccessNONConsumable(pp.definition.id);
            WaitHide();
            return;
        }

        Debug.Log("Disaster?  " + pp.definition.id);
        FinalResultProblem();
    }
}
