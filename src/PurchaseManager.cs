/*
 * Connects the game to Unity Purchasing. Start begins initialization unless a controller already
 * exists, registering each store character except the main one, plus a remove-ads item, as
 * non-consumables under the same store id for the App Store and Google Play; the controller from
 * OnInitialized is kept in static fields shared by all instances. Purchases and restores lock the
 * screen until a store callback unlocks it, and each processed purchase is recorded in a
 * comma-separated PlayerPrefs list and broadcast to listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Deriving the PurchaseManager class from IStoreListener enables it to receive messages from Unity Purchasing.
public class PurchaseManager :  MonoBehaviour, IStoreListener {
    [SerializeField]
    private StoreManager storeManager = null;

    [SerializeField]
    private GameObject screenLock = null;

    [SerializeField]
    private GameObject restoreButton = null;

    /// <summary>
    /// Static, so the connection made by one instance is reused by later ones and Start skips
    /// reinitializing.
    /// </summary>
    private static IStoreController storeController;              // The Unity Purchasing system.
    private static IExtensionProvider storeExtensionProvider;     // The store-specific Purchasing subsystems.

    void Awake () {
        restoreButton.SetActive (false);
    }

    void Start () {        
        if (storeController == null) {
            InitializePurchasing ();
        }
    }

    public void InitializePurchasing () {
        if (IsInitialized ()) {
            return;
        }

        var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

        StoreCharacter sc;
        IDs ids;
        // The catalog id is the character's productName; its productId becomes the store-specific
        // id on both stores.
        foreach (GameObject g in storeManager.characters) {
            sc = g.GetComponent<StoreCharacter> ();
            // This id is skipped and never registered for sale.
            if (sc.productId == "com.bridevo.hmtt.maincharacter") {
                continue;
            }
            Debug.Log ("Registering: " + sc.productName);
            ids = new IDs ();
            ids.Add (sc.productId, AppleAppStore.Name);
            ids.Add (sc.productId, GooglePlay.Name);
            builder.AddProduct (sc.productName, ProductType.NonConsumable, ids);
        }

        ids = new IDs ();
        ids.Add ("com.bridevo.hmtt.removeadverts", AppleAppStore.Name);
        ids.Add ("com.bridevo.hmtt.removeadverts", GooglePlay.Name);
        builder.AddProduct ("Remove ads", ProductType.NonConsumable, ids);

        // Asynchronous: the result arrives later via OnInitialized or OnInitializeFailed on this
        // object.
        UnityPurchasing.Initialize (this, builder);
    }

    private bool IsInitialized () {
        return storeController != null && storeExtensionProvider != null;
    }

    public void BuyProduct (string productId) {
        Debug.Log ("Buy product no: " + productId);

        Messenger.Broadcast ("UI:click", "buyCharacter:" + productId);

        try {
            if (IsInitialized ()) {
                // Once a purchase is started, ProcessPurchase or OnPurchaseFailed turns the lock
                // off again.
                screenLock.SetActive (true);
                Product product = storeController.products.WithID (productId);

                if (product != null && product.availableToPurchase) {
                    Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));

                    storeController.InitiatePurchase (product);
                } else {
                    Debug.Log ("BuyProduct: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            } else {
                Debug.Log ("BuyProduct FAIL. Not initialized.");
            }
        } catch (Exception e) {
            Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases () {
        if (!IsInitialized ()) {
            Debug.Log ("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restoring runs only on iPhone and macOS players; the callback unlocks the screen
        // whatever the result, and restored items come back through ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            Debug.Log ("RestorePurchases started ...");
            screenLock.SetActive (true);
            var apple = storeExtensionProvider.GetExtension<IAppleExtensions> ();
            apple.RestoreTransactions ((result) => {
                Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                screenLock.SetActive (false);
            });
        } else {
            Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
        Debug.Log ("OnInitialized: PASS");
        // Setting both fields makes IsInitialized true.
        storeController = controller;
        storeExtensionProvider = extensions;
    }


    public void OnInitializeFailed (InitializationFailureReason error) {
        Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Records the catalog id, announces it, asks listeners to reset the character animation,
    /// unlocks the screen and returns Complete so Unity Purchasing treats the transaction as
    /// finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
        Debug.Log (args.purchasedProduct.definition);
        var product_id = args.purchasedProduct.definition.id;
        SetBoughtItems (product_id);

        Messenger.Broadcast ("PurchaseManager:product:bought", product_id);

        Messenger.Broadcast ("reset character animation");
        screenLock.SetActive (false);
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
        Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        screenLock.SetActive (false);
    }

    private string GetProductIdByName () {
        return string.Empty;
    }
    private List<string> GetBoughtItems () {
        // First use seeds the list with "Main Character", so a fresh install reports it as owned.
        if (!PlayerPrefs.HasKey ("BoughtItems")) {
            PlayerPrefs.SetString ("BoughtItems", "Main Character");
        }

        // A stored empty string gives an empty list rather than one blank entry.
        if (PlayerPrefs.GetString ("BoughtItems").Length > 0) {
            return PlayerPrefs.GetString ("BoughtItems").Split (',').ToList ();
        }
        return (new List<string> ());
    }

    public void SetBoughtItems (string productId) {
        List<string> items = GetBoughtItems ();
        items.Add (productId);

        // Distinct drops repeats, e.g. "Main Character,A" plus "A" is saved as "Main Character,A".
        PlayerPrefs.SetString ("BoughtItems", string.Join (",", items.Distinct ().ToArray ()));
    }

    public bool HasBoughtItem (string productId) {
        // Substring match: an entry counts if it contains productId, so "Remove ads" satisfies
        // "ads".
        return GetBoughtItems ().Any (str => str.Contains (productId));
    }

}
