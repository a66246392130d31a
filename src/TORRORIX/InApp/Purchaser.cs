/*
 * Sets up Unity IAP with three products and serves as the listener for its callbacks. Start calls
 * InitializePurchasing, which registers the products and starts initialization asynchronously.
 * OnInitialized then stores the controller and extension provider in static fields. The Buy
 * methods and RestorePurchases check those fields first and only log when they are unset.
 * ProcessPurchase and OnPurchaseFailed are called back by the store after a purchase has started.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using System;

namespace TORRORIX.InApp
{
	public class Purchaser : MonoBehaviour, IStoreListener
	{
		/// <summary>
		/// Static, so a store connection made by one instance is reused by later instances;
		/// assigned only in OnInitialized.
		/// </summary>
		private static IStoreController m_StoreController;
		private static IExtensionProvider m_StoreExtensionProvider;

		public static string kProductIDConsumable = "consumable";
		public static string kProductIDNonConsumable = "nonconsumable";
		public static string kProductIDSubscription = "subscription";

		private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
		private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

		private void Start()
		{
			// Skips setup when an earlier instance has already connected; InitializePurchasing
			// makes the same check again through IsInitialized.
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

			var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

			builder.AddProduct(kProductIDConsumable, ProductType.Consumable);

			builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);

			// The subscription maps its generic ID to a different product ID for each store, the
			// Apple App Store and Google Play.
			builder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs(){{ kProductNameAppleSubscription, AppleAppStore.Name },{ kProductNameGooglePlaySubscription, GooglePlay.Name },});

			// Returns before the store answers; until OnInitialized runs, IsInitialized stays
			// false and purchases are refused with a log message.
			UnityPurchasing.Initialize(this, builder);
		}

		private bool IsInitialized()
		{
			return m_StoreController != null && m_StoreExtensionProvider != null;
		}

		public void BuyConsumable()
		{
			BuyProductID(kProductIDConsumable);
		}

		public void BuyNonConsumable()
		{
			BuyProductID(kProductIDNonConsumable);
		}

		public void BuySubscription()
		{
			BuyProductID(kProductIDSubscription);
		}

		private void BuyProductID(string productId)
		{
			if (IsInitialized())
			{
				Product product = m_StoreController.products.WithID(productId);

				// WithID gives null for an ID the builder never added, and availableToPurchase is
				// false for a product the store does not offer.
				if (product != null && product.availableToPurchase)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

					// The result arrives later, through ProcessPurchase on success or
					// OnPurchaseFailed on failure.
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

			// Restore goes only through the Apple extension, so any other platform just logs a
			// failure.
			if (Application.platform == RuntimePlatform.IPhonePlayer ||
				Application.platform == RuntimePlatform.OSXPlayer)
			{
				Debug.Log("RestorePurchases started ...");

				var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

				// The callback reports only whether the restore ran; each restored transaction is
				// delivered separately to ProcessPurchase.
				apple.RestoreTransactions((result) =>
				{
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

			m_StoreController = controller;
			m_StoreExtensionProvider = extensions;
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			if (string.Equals(args.purchasedProduct.definition.id, kProductIDConsumable, StringComparison.Ordinal))
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}
			else if (string.Equals(args.purchasedProduct.definition.id, kProductIDNonConsumable, StringComparison.Ordinal))
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}
			else if (string.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, StringComparison.Ordinal))
			{
				Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			}
			else
			{
				Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
			}

			// Returned for every product, recognized or not, which tells Unity IAP the transaction
			// is finished and need not be delivered again.
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
		}
	}
}
