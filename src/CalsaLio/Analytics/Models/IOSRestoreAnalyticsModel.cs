/*
 * Turns the four iOS restore signals into analytics events. The two button clicks are logged under
 * the menu options category. Completion and failure are logged under the in-app purchase category,
 * with menu as the first slot. Init subscribes the handlers to the injected signals, so nothing is
 * logged before Init runs. Each handler builds its event through the factory and passes it to the
 * analytics service.
 */
using CalsaLio.Purchases.Implementation;
using CalsaLio.Purchases.Implementation.Signals.IOS;
using JetBrains.Annotations;

namespace CalsaLio.Analytics.Models
{
    /// <summary>
    /// Logs the iPhone restore clicks and results under menu / options. Init must run once after
    /// injection.
    /// </summary>
    [UsedImplicitly]
    public class IOSRestoreAnalyticsModel
    {
        [Inject]
        private IAnalyticsService analytics;

        [Inject]
        private AnalyticsEventFactory factory;

        [Inject]
        private OnRestoreClickSignal restoreClick;

        [Inject]
        private OnRestoreClickAfterRestoreSignal restoreClickAfterRestore;

        [Inject]
        private OnIOSRestoreCompleteSignal restoreComplete;

        [Inject]
        private OnIOSRestoreFailureSignal restoreFailure;

        public void Init()
        {
            restoreClick.AddListener(OnRestoreClick);
            restoreClickAfterRestore.AddListener(OnRestoreClickAfterRestore);
            restoreComplete.AddListener(OnRestoreComplete);
            restoreFailure.AddListener(OnRestoreFailure);
        }

        private void OnRestoreClick()
        {
            LogEvent(AnalyticsCategory.Menu.Options.RESTORE_IOS_CLICKED);
        }

        private void OnRestoreClickAfterRestore()
        {
            LogEvent(AnalyticsCategory.Menu.Options.RESTORE_IOS_CLICKED_AFTER_RESTORE);
        }

        /// <summary>
        /// Like the Google Play restore, the shop id travels in the third slot.
        /// </summary>
        private void OnRestoreComplete(ProductInfo productInfo)
        {
            // Only the first slot is set here, unlike the click events, which also fill the second
            // slot with the options subcategory.
            var e = factory.CreateEvent(AnalyticsCategory.IApPurchase.RESTORE_IOS_COMPLETED).ST1(AnalyticsCategory.MENU);
            // A null product still logs the completion, only without a shop id and a value.
            // Otherwise PriceCents becomes the event value unchanged.
            if (productInfo != null)
            {
                e.ST3(productInfo.ShopId).Value(productInfo.PriceCents);
            }

            analytics.LogEvent(e);
        }

        private void OnRestoreFailure()
        {
            analytics.LogEvent(factory.CreateEvent(AnalyticsCategory.IApPurchase.RESTORE_IOS_FAILED)
                .ST1(AnalyticsCategory.MENU));
        }

        /// <summary>
        /// Used by both click handlers, so the two click events always share the same first and
        /// second slots and differ only in the event name.
        /// </summary>
        private void LogEvent(string eventName)
        {
            analytics.LogEvent(factory.CreateEvent(eventName)
                .ST1(AnalyticsCategory.MENU)
                .ST2(AnalyticsCategory.Menu.OPTIONS));
        }
    }
}
