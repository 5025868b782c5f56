using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class SnakePurchaser : MonoBehaviour, IStoreListener
{
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public bool haltsMaul;
    
    private Button BuyButton;
    private Button RestoreButton;

    public PlayerSelector selector;

    private ParticleSystem fxOnUnlock;
    private AudioClip soundOnUnlock;

    public bool simulateDelay;

    public void UI_purchase_actualSnake()
    {
        if (selector != null)
        {
            string t = selector.getSelectedSnakeName();
            mLog("try buy: " + t);
            BuyProductID(t);
        } else {

            BuyProductID("missing selector for snakepurchaser");
        }
    }

    public void UI_restore()
    {
        RestorePurchases();
    }

    private void mLog(string txt)
    {
        if (!haltsMaul)
        {
            Debug.Log(txt);
        }
    }

    void Update()
    {

        if (IsInitialized())
        {
            if (BuyButton != null)
            {
                if (!BuyButton.IsInteractable())
                {
                    BuyButton.interactable = true;
                }
            }
        }
        else {
            if (BuyButton != null)
            {
                if (BuyButton.IsInteractable())
                {
                    BuyButton.interactable = false;
                }
            }
        }
    }


//=================================================================================================
//=================================================================================================
///________IAP________
//=================================================================================================
//=================================================================================================

	void Awake()
    {
    }

    void Start()
    {
    }

    // The store's listener is this object: a menu loaded again initializes anew with its own.
    void OnDestroy()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    public SnakePurchaseItem[] SnakePurchaseItems;
    public void InitializePurchasing(SnakePurchaseItem[] items)
    {
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        SnakePurchaseItems = items;

        if (items != null)
        {
            foreach (SnakePurchaseItem purchaseItem in items)
            {
                if (purchaseItem.isBuyable)
                {  
                    builder.AddProduct(purchaseItem.SnakeName, ProductType.NonConsumable, new IDs
                    {
                        { purchaseItem.purchaseKeyApple, AppleAppStore.Name },
                        { purchaseItem.purchaseKeyAndroid, GooglePlay.Name },
                        { purchaseItem.purchaseKeyWindows, WinRT.Name }
                    });
                    mLog("added '" + purchaseItem.SnakeName + "' to the purchasable List");
                }
            }
            UnityPurchasing.Initialize(this, builder);
        }
    }


    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyNonConsumable(string SnakeName)
    {
        BuyProductID(SnakeName);
    }


    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        try {
            if (IsInitialized())
            {
                // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
                Product product = m_StoreController.products.WithID(productId);


                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    mLog(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));// ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                    m_StoreController.InitiatePurchase(product);
                }
                else {
                    // ... report the product look-up failure situation  
                    mLog("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else {
                // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
                mLog("BuyProductID FAIL. Not initialized.");
            }
        } catch (System.Exception e) {
            mLog("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer or retrying initialization.
            mLog("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            mLog("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                mLog("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            mLog("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public bool isBuyable(string id)
    {
        if (m_StoreController != null)
        {
            if (m_StoreController.products.WithID(id) != null)
            {
                return m_StoreController.products.WithID(id).availableToPurchase;
            }}
        return false;
    }

    public string getPriceString(string id)
    {
        if (m_StoreController != null && m_StoreController.products.WithID(id) != null)
        {
            return m_StoreController.products.WithID(id).metadata.localizedPriceString;
        }
        return "$$";
    }

    //  
    // --- IStoreListener
    //
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        mLog("OnInitialized: PASS");

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        mLog("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A snake product has been purchased by this user.
        if (isPruductInList(args.purchasedProduct.definition.id))
        {

            mLog(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            if (!simulateDelay)
            {
                playerUnlockStuff();
                selector.unlockPlayerByName(args.purchasedProduct.definition.id);
                selector.onNewObjectInFocus();
                
            } else {

                StartCoroutine(testDelayedSuccess(args.purchasedProduct.definition.id));
            }

        }
        else {
            mLog(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs to be reminded of this purchase at next app launch.
        // Is useful when saving purchased products to the cloud, and when that save is delayed.
        return PurchaseProcessingResult.Complete;
    }

    IEnumerator testDelayedSuccess(string id)
    {
        yield return new WaitForSeconds(3.0f);
        playerUnlockStuff();
        selector.unlockPlayerByName(id);

    }

    void playerUnlockStuff()
    {
        if (fxOnUnlock != null)
        {
            fxOnUnlock.Play();
        }
        if (soundOnUnlock != null)
        {
            AudioSource.PlayClipAtPoint(soundOnUnlock, Camera.main.transform.position);
        }
    }

    private bool isPruductInList(string id)
    {
        if (SnakePurchaseItems != null)
        {
            foreach (SnakePurchaseItem purchaseItem in SnakePurchaseItems)
            {
                if (string.Equals(id, purchaseItem.SnakeName, System.StringComparison.Ordinal))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        mLog(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
