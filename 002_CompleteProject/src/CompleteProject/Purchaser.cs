/*
 * Persists a no-ads flag in PlayerPrefs and registers a catalogue of consumable, non-consumable
 * and subscription products with Unity Purchasing, then applies completed purchases to game state.
 * Start calls Load first, then starts initialization only when the shared static controller is
 * still null, and finally finds the Game Manager object by tag. Initialization is asynchronous:
 * the store controller and extension provider are stored only when OnInitialized is called, and
 * until then buying and restoring just log a failure. Each public Buy method passes one id to
 * BuyProductID, which starts a purchase. Unity Purchasing later reports it through
 * ProcessPurchase, which credits coins to Game_Manager or sets and saves NoAds, or through
 * OnPurchaseFailed.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

namespace CompleteProject
{
    // Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
    public class Purchaser : MonoBehaviour, IStoreListener
    {
        /// <summary>
        /// Static, so every Purchaser instance shares one controller; it stays null until
        /// OnInitialized, and Start uses that null check to skip registering the catalogue again.
        /// </summary>
        private static IStoreController m_StoreController;          // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        // Product identifiers for all products capable of being purchased: 
        // "convenience" general identifiers for use with Purchasing, and their store-specific identifier 
        // counterparts for use with and outside of Unity Purchasing. Define store-specific identifiers 
        // also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

        // General product identifiers for the consumable, non-consumable, and subscription products.
        // Use these handles in the code to reference which product to purchase. Also use these values 
        // when defining the Product Identifiers on the store. Except, for illustration purposes, the 
        // kProductIDSubscription - it has custom Apple and Google identifiers. We declare their store-
        // specific mapping to Unity Purchasing's AddProduct, below.
        public static string kProductIDConsumable    		= "consumable";
		/// <summary>
		/// ProcessPurchase compares purchased ids with these strings ordinally, so the registered
		/// id, the store entry and the comparison must match exactly.
		/// </summary>
		public static string kProductIDConsumable200    		= "200";
		public static string kProductIDConsumable500    		= "500";
		public static string kProductIDConsumable3000    		= "3000";
		public static string kProductIDConsumable10000    		= "10000";
		public static string kProductIDConsumable30000    		= "30000";
		public static string kProductIDConsumable50000    		= "50000";
		public static string kProductIDConsumable100000    		= "100000";
		public static string kProductIDNonConsumable = "nonconsumable";
		public static string kProductIDNonConsumableNoAds = "no_ads";
		public static string kProductIDSubscription  		= "subscription";

        // Apple App Store-specific product identifier for the subscription product.
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

        // Google Play Store-specific product identifier subscription product.
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";
		/// <summary>
		/// Set to 1 once the no_ads product is processed; PlayerPrefs.GetInt returns 0 for a
		/// missing key, so a fresh install reads as ads enabled.
		/// </summary>
		public int NoAds;
		/// <summary>
		/// ProcessPurchase takes Game_Manager from this object to credit coins, so it must carry
		/// that component.
		/// </summary>
		public GameObject gameController;
		public GameObject NoAdsButton;
		public GameObject Ads;

		void Start()
        {
			// Runs before store initialization, so a saved no-ads state hides the button and
			// removes the ad object whether or not the store ever initializes.
			Load ();
            if (m_StoreController == null)
            {
                InitializePurchasing ();
            }
			gameController = GameObject.FindWithTag ("Game Manager");
        }
			
		void Update(){
		}
		public void Save()
		{
			PlayerPrefs.SetInt("NoAds",NoAds);
		}
		public void Load()
		{
			NoAds = PlayerPrefs.GetInt("NoAds");
			if (NoAds == 1) {
				NoAdsButton.active = false;
				Destroy (Ads);
			}
		}
		// Initializes Unity Purchasing
        public void InitializePurchasing() 
        {
            // The early return keeps the catalogue from being registered a second time once the
            // controller and extensions are stored.
            if (IsInitialized())
            {
                return;
            }
            // Every product must be added before Initialize; an id left out here makes
            // products.WithID return null, and BuyProductID then logs a failure.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			builder.AddProduct(kProductIDConsumable, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable200, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable500, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable3000, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable10000, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable30000, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable50000, ProductType.Consumable);
			builder.AddProduct(kProductIDConsumable100000, ProductType.Consumable);
			builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
			builder.AddProduct(kProductIDNonConsumableNoAds, ProductType.NonConsumable);
            // Only the subscription maps to separate App Store and Google Play ids; the other
            // products use the same id on every store.
            builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){
                { kProductNameAppleSubscription, AppleAppStore.Name },
                { kProductNameGooglePlaySubscription, GooglePlay.Name },
            });
            // Returns at once; the outcome arrives later through OnInitialized or
            // OnInitializeFailed on this listener.
            UnityPurchasing.Initialize(this, builder);
        }


        private bool IsInitialized()
        {
            // Both are assigned together in OnInitialized, so both must be non-null before any
            // purchase or restore is attempted.
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }


        public void BuyConsumable()
        {
            BuyProductID(kProductIDConsumable);
        }
		public void BuyConsumable200()
		{
			BuyProductID(kProductIDConsumable200);
		}
		public void BuyConsumable500()
		{
			BuyProductID(kProductIDConsumable500);
		}
		public void BuyConsumable3000()
		{
			BuyProductID(kProductIDConsumable3000);
		}
		public void BuyConsumable10000()
		{
			BuyProductID(kProductIDConsumable10000);
		}
		public void BuyConsumable30000()
		{
			BuyProductID(kProductIDConsumable30000);
		}
		public void BuyConsumable50000()
		{
			BuyProductID(kProductIDConsumable50000);
		}
		public void BuyConsumable100000()
		{
			BuyProductID(kProductIDConsumable100000);
		}
		public void BuyNonConsumable()
		{
			BuyProductID(kProductIDNonConsumable);
		}
		public void BuyNonConsumableNoAds()
		{
			BuyProductID(kProductIDNonConsumableNoAds);
		}
        public void BuySubscription()
        {
            BuyProductID(kProductIDSubscription);
        }

        /// <summary>
        /// The purchase only starts here, and nothing is returned; the result comes later through
        /// ProcessPurchase or OnPurchaseFailed. An unknown id or an unavailable product is logged
        /// and nothing happens.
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

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }
            // Restoring goes only through the Apple extension, so it runs only on iPhone and macOS
            // players; every other platform logs and returns.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback reports just whether the restore request finished; any restored
                // purchases arrive separately through ProcessPurchase.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }

            else
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            // Storing both references makes IsInitialized true, which enables BuyProductID and
            // RestorePurchases.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // The fields stay null after a failure, so later buy and restore calls keep logging
            // "Not initialized".
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }


		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{
			// Ids are checked in order with ordinal, case-sensitive comparison; for example,
			// buying "3000" matches this branch and adds 3000 to CurrentCoins on the Game_Manager
			// found through gameController.
			if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			} else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable200, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable500, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				gameController.GetComponent<Game_Manager>().CurrentCoins+=500;
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable3000, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				gameController.GetComponent<Game_Manager>().CurrentCoins+=3000;
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable10000, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				gameController.GetComponent<Game_Manager>().CurrentCoins+=10000;
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable30000, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable50000, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				gameController.GetComponent<Game_Manager>().CurrentCoins+=50000;
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDConsumable100000, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDNonConsumableNoAds, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
				// Only the flag is changed and saved; hiding the button and removing the Ads
				// object happens in Load, which runs from Start.
				NoAds = 1;
				Save();
			}else if (String.Equals (args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal)) {
				Debug.Log (string.Format ("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			} else {
				Debug.Log (string.Format ("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}

            // Complete tells Unity Purchasing the purchase is finished and should not be delivered
            // again; it is returned for every id, including unrecognized ones.
            return PurchaseProcessingResult.Complete;
        }
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
           // Logs the store-specific id, not the general id that the Buy methods use.
           Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        }
    }
}
