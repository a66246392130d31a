/*
 * Wraps Unity IAP for four products loaded from a Resources asset: three consumable currency packs
 * and one non-consumable ad removal. The constructor starts asynchronous initialization with this
 * object as listener. OnInitialized or OnInitializeFailed later sets state and stores the
 * controller, and purchases can only start after that. ProcessPurchase matches the bought product,
 * broadcasts a congratulations message, credits ShopManager or removes ads, and reports the
 * purchase complete.
 */
using UnityEngine;
using UnityEngine.Purchasing;

using TORRORIX.Data;

namespace TORRORIX.InApp
{
    public class InAppManager : IStoreListener
    {
        private IStoreController controller;
        private IExtensionProvider extensions;

        /// <summary>
        /// Stays Initializing until one of the two initialization callbacks sets Initialized or
        /// Failed.
        /// </summary>
        public ManagerState state;

        public InAppItemInfo tusk5000;
        public InAppItemInfo tusk15000;
        public InAppItemInfo tusk30000;
        public InAppItemInfo removeAd;

        public InAppManager()
        {
            state = ManagerState.Initializing;

            var IAPsInfo = Resources.Load("Content/In-App Shop Content") as InAppShopContent;

            tusk5000 = IAPsInfo.tusk5000;
            tusk15000 = IAPsInfo.tusk15000;
            tusk30000 = IAPsInfo.tusk30000;
            removeAd = IAPsInfo.removeAd;

            // Consumables can be bought again and again. The non-consumable is owned once, and its
            // receipt is what OnInitialized checks.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(tusk5000.ID, ProductType.Consumable);
            builder.AddProduct(tusk15000.ID, ProductType.Consumable);
            builder.AddProduct(tusk30000.ID, ProductType.Consumable);
            builder.AddProduct(removeAd.ID, ProductType.NonConsumable);

            // Initialization finishes later through the callbacks, and until then controller and
            // extensions are null.
            UnityPurchasing.Initialize(this, builder);
        }

        public IStoreController GetController
        {
            get { return controller; }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.controller = controller;
            this.extensions = extensions;

            state = ManagerState.Initialized;

            // A receipt already held for ad removal turns ads off again at every start, not only
            // right after buying.
            if (controller.products.WithID(removeAd.ID).hasReceipt)
                AdsManager.Instance.RemoveAds();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            state = ManagerState.Failed;
        }

        /// <summary>
        /// IDs are compared ordinally. A product that matches none of the four is still reported
        /// Complete, with nothing granted. Complete tells Unity IAP the transaction is finished, so
        /// it is not delivered again.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            if (string.Equals(args.purchasedProduct.definition.id, tusk5000.ID, System.StringComparison.Ordinal))
            {
                var data = new CongratulationsData()
                {
                    message = "Congratulations!\nYou have purchased 5000 tusks!",
                    image = null
                };

                Messenger<CongratulationsData>.Broadcast(Events.CONGRATULATIONS_REQUESTED, data);

                // With a positive amount the negativity check cannot refuse the credit.
                ShopManager.Instance.AddScore(5000);
            }
            else if (string.Equals(args.purchasedProduct.definition.id, tusk15000.ID, System.StringComparison.Ordinal))
            {
                var data = new CongratulationsData()
                {
                    message = "Congratulations!\nYou have purchased 15000 tusks!",
                    image = null
                };

                Messenger<CongratulationsData>.Broadcast(Events.CONGRATULATIONS_REQUESTED, data);

                ShopManager.Instance.AddScore(15000);
            }
            else if (string.Equals(args.purchasedProduct.definition.id, tusk30000.ID, System.StringComparison.Ordinal))
            {
                var data = new CongratulationsData()
                {
                    message = "Congratulations!\nYou have purchased 30000 tusks!",
                    image = null
                };

                Messenger<CongratulationsData>.Broadcast(Events.CONGRATULATIONS_REQUESTED, data);

                ShopManager.Instance.AddScore(30000);
            }
            else if (string.Equals(args.purchasedProduct.definition.id, removeAd.ID, System.StringComparison.Ordinal))
            {
                var data = new CongratulationsData()
                {
                    message = "Congratulations!\nAdvertisement was removed!",
                    image = null
                };

                Messenger<CongratulationsData>.Broadcast(Events.CONGRATULATIONS_REQUESTED, data);

                AdsManager.Instance.RemoveAds();
            }

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
        }

        public bool IsInitialized()
        {
            // Both values are set together in OnInitialized, so either one being null means
            // initialization has not succeeded.
            return controller != null && extensions != null;
        }

        public void BuyTusk5000()
        {
            BuyProductID(tusk5000.ID);
        }

        public void BuyTusk15000()
        {
            BuyProductID(tusk15000.ID);
        }

        public void BuyTusk30000()
        {
            BuyProductID(tusk30000.ID);
        }

        public void BuyRemoveAd()
        {
            BuyProductID(removeAd.ID);
        }

        public void BuyProductID(string productId)
        {
            // Does nothing if the store isn't ready, the product is unknown, or it isn't
            // available. Any result arrives later in ProcessPurchase or OnPurchaseFailed.
            if (IsInitialized())
            {
                Product product = controller.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    controller.InitiatePurchase(product);
                }
            }
        }
    }
}
