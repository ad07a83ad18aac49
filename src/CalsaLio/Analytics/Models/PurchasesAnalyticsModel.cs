/*
 * Turns purchase signals into analytics events. Init subscribes one handler per signal. Attempt,
 * completion, failure and cancellation share LogPurchaseEvent, which tags the event iap_purchase
 * and puts the shop id in ST2. Restores log a separate event tagged menu, with the shop id in ST3.
 * Successful purchases also send a purchase event carrying revenue in dollars and a currency code.
 */
using System;
using strange.extensions.command.impl;
using CalsaLio.Purchases.Implementation;
using CalsaLio.Purchases.Implementation.Signals;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    [UsedImplicitly]
    public class PurchasesAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;
        
        [Inject]
        private AnalyticsEventFactory factory;
        
        [Inject]
        private OnPurchaseSuccessSignal purchaseSuccess;
        
        [Inject]
        private OnPurchaseFailureSignal purchaseFailure;
        
        [Inject]
        private OnPurchaseCancelSignal purchaseCancel;
        
        [Inject]
        private OnPurchaseInitSignal purchaseInit;
        
        [Inject]
        private OnGPPurchaseRestoreSignal purchaseRestore;
        
        /// <summary>
        /// Must run after injection; until then no purchase signal reaches this model.
        /// </summary>
        public void Init()
        {
            purchaseSuccess.AddListener(OnPurchaseSuccess);
            purchaseFailure.AddListener(OnPurchaseFailure);
            purchaseCancel.AddListener(OnPurchaseCancel);
            purchaseInit.AddListener(OnPurchaseInitiated);
            purchaseRestore.AddListener(OnPurchaseRestored);
        }

        private void OnPurchaseInitiated(ProductInfo productInfo)
        {
            LogPurchaseEvent(productInfo, "attempt");
        }

        private void OnPurchaseSuccess(ProductInfo productInfo)
        {
            LogPurchaseEvent(productInfo, "completed");
            LogAppsFlyerEvent(productInfo.PriceCents);
        }
        
        /// <summary>
        /// The failure message is not included in the event.
        /// </summary>
        private void OnPurchaseFailure(ProductInfo productInfo, string message)
        {
            LogPurchaseEvent(productInfo, "failed");
        }

        private void OnPurchaseCancel(ProductInfo productInfo)
        {
            LogPurchaseEvent(productInfo, "cancelled");
        }

        private void OnPurchaseRestored(ProductInfo productInfo)
        {
            LogAnalytics("restore_gp_iap_completed", "menu", null, productInfo.ShopId, productInfo.PriceCents);
        }

        private void LogPurchaseEvent(ProductInfo productInfo, string eventName)
        {
            if(productInfo == null) return;

            LogAnalytics(eventName, "iap_purchase", productInfo.ShopId, null, productInfo.PriceCents);
        }

        private void LogAppsFlyerEvent(int localizedPriceCents)
        {
            var e = AnalyticsEvent
                .Create("af_purchase")
                .Parameter("af_revenue", Math.Round(localizedPriceCents / 100f, 2, MidpointRounding.AwayFromZero)) //In dollars
                .Parameter("af_currency", "USD");
            
            analytics.LogEvent(e);
        }

        private void LogAnalytics(string eventName, string st1, [CanBeNull] string st2, [CanBeNull] string st3,
            int value)
        {
            // Empty strings and values of zero or less are left out rather than sent blank. For
            // example, a 0-cent product with no st2 or st3 yields an event with only ST1 set.
            AnalyticsEvent e = factory.CreateEvent(eventName).ST1(st1);

            if (!String.IsNullOrEmpty(st2)) {
                e.ST2(st2);
            }
            
            if (!String.IsNullOrEmpty(st3))
            {
                e.ST3(st3);
            }

            if (value > 0)
            {
                e.Value(value);
            }
            
            analytics.LogEvent(e);
        }
    }
}
