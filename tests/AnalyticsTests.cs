/*
 * Checks how analytics events are shaped before each service sends them, and what the purchases
 * analytics model logs for purchase signals. The converter tests call each service's private
 * static GetParameters by reflection and read the private Name and Value properties of the
 * results, so renaming those members breaks these tests. The model tests wire a
 * PurchasesAnalyticsModel through a StrangeIoC binder whose analytics service is a recorder,
 * dispatch purchase signals, and inspect the recorded events. Before every test the constructor
 * points EngineHost at one temp data directory and resets it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Models;
using CalsaLio.Analytics;
using CalsaLio.Analytics.Models;
using CalsaLio.Analytics.Services;
using CalsaLio.API;
using CalsaLio.Auth;
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.Economy;
using CalsaLio.Profile;
using CalsaLio.Purchases.Implementation;
using CalsaLio.Purchases.Implementation.Signals;
using CalsaLio.Score;
using CalsaLio.Statistics.API;
using CalsaLio.Statistics.Implementation;
using CalsaLio.Statistics.Implementation.Signals;
using strange.extensions.injector.impl;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AnalyticsTests
    {
        /// <summary>
        /// The random GUID suffix keeps this run's data apart from other runs. All tests in the
        /// class share it because the field is static.
        /// </summary>
        private static readonly string DataDir = Path.Combine(Path.GetTempPath(), "kj-analytics-" + Guid.NewGuid().ToString("N"));

        /// <summary>Records what the model logs.</summary>
        private class RecordingService : IAnalyticsService
        {
            /// <summary>
            /// Plain and monetization events both land here in call order, and the order assertions
            /// depend on that.
            /// </summary>
            public readonly List<AnalyticsEvent> events = new List<AnalyticsEvent>();
            public void LogEvent(AnalyticsEvent e) { events.Add(e); }
            public void LogMonetizationEvent(MonetizationAnalyticsEvent e) { events.Add(e); }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public AnalyticsTests()
        {
            EngineHost.DataPath = DataDir;
            EngineHost.Reset();
        }

        /// <summary>
        /// Returns whatever GetParameters builds for the event. The caller casts it to that
        /// service's shape: an Array of parameter objects for Firebase and a string dictionary for
        /// AppsFlyer.
        /// </summary>
        private static object Convert(Type service, AnalyticsEvent e) =>
            service.GetMethod("GetParameters", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { e });

        /// <summary>
        /// Reads a non-public instance property by name. A missing property fails with a null
        /// reference on the GetValue call.
        /// </summary>
        private static object Read(object parameter, string property) =>
            parameter.GetType().GetProperty(property, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(parameter);

        /// <summary>
        /// Holds one parameter of each kind the converters treat differently, in the order bool,
        /// int, double, string.
        /// </summary>
        private static AnalyticsEvent Sample() =>
            AnalyticsEvent.Create("e").Parameter("flag", true).Parameter("n", 5).Parameter("price", 1.99).Parameter("s", "x");

        [Fact]
        public void Firebase_SendsBoolsAsTextIntsAsLongAndKeepsOrder()
        {
            var parameters = (Array)Convert(typeof(FirebaseAnalyticsService), Sample());
            var pairs = parameters.Cast<object>().Select(p => (Read(p, "Name"), Read(p, "Value"))).ToArray();
            // The event name comes first as an "event" parameter, followed by the sample's
            // parameters in insertion order. true becomes the text "True" and the int 5 becomes
            // the long 5L, while 1.99 and "x" pass unchanged.
            Assert.Equal(new (object, object)[] { ("event", "e"), ("flag", "True"), ("n", 5L), ("price", 1.99), ("s", "x") }, pairs);
        }

        [Fact]
        public void AppsFlyer_SendsEveryValueAsText()
        {
            var previous = CultureInfo.CurrentCulture;
            // The text form of 1.99 depends on the current culture, and a comma-decimal culture
            // would give "1,99". The invariant culture fixes it, and the finally block restores
            // the previous culture even when the assertion fails.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(new Dictionary<string, string> { { "event", "e" }, { "flag", "True" }, { "n", "5" }, { "price", "1.99" }, { "s", "x" } },
                    (Dictionary<string, string>)Convert(typeof(AppsFlyerAnalyticsService), Sample()));
            }
            finally { CultureInfo.CurrentCulture = previous; }
        }

        /// <summary>
        /// Shows what each input type is stored as. bool, int and string keep their type, and a
        /// float widens to a double. 16777217 is 2^24 + 1, which single precision cannot hold, so
        /// the expected 16777216.0 means a long goes through float on its way to double. 7u becomes
        /// 7.0.
        /// </summary>
        [Theory]
        [InlineData(true, true)]
        [InlineData(5, 5)]
        [InlineData(1.5f, 1.5)]
        [InlineData(2.25, 2.25)]
        [InlineData("x", "x")]
        [InlineData(16777217L, 16777216.0)]
        [InlineData(7u, 7.0)]
        public void ParamData_AddsSupportedTypes(object value, object stored)
        {
            var e = AnalyticsEvent.Create("e");
            new AnalyticsParamData("p", value).TryAddToEvent(e);
            Assert.Equal(stored, e.parameters["p"]);
        }

        /// <summary>
        /// Builds the object graph the model's injections need. The recorder is bound by value so
        /// the test reads the same instance the model writes to.
        /// </summary>
        private static (InjectionBinder, RecordingService) PurchasesModel()
        {
            var binder = new InjectionBinder();
            var service = new RecordingService();
            binder.Bind<IAnalyticsService>().ToValue(service);
            binder.Bind<AnalyticsEventFactory>();
            binder.Bind<IAuthService>().To<LocalAuthService>();
            binder.Bind<ILifetimeStatistics>().To<LifetimeStatistics>();
            binder.Bind<IEconomyStatistics>().To<EconomyStatistics>();
            binder.Bind<IProfileModel>().To<ProfileModel>();
            binder.Bind<IConfigService>().To<ConfigService>().ToSingleton();
            binder.Bind<IEconomyModel>().To<EconomyModel>();
            binder.Bind<IScoreModel>().To<ScoreModel>();
            binder.Bind<IAdsEnabledModel>().To<AdsEnabledModel>();
            // Binding each signal as a singleton makes the test's GetInstance return the very
            // signal the model subscribed to in Init. Otherwise a dispatch would go to a fresh
            // instance with no listeners.
            foreach (var signal in new[] { typeof(GameEndSignal), typeof(TapSignal), typeof(NicknameChangedSignal),
                         typeof(AvatarChangedSignal), typeof(OnSoftCurrencySignal), typeof(OnCurrentScoreChangeSignal),
                         typeof(OnBestScoreChangeSignal), typeof(OnAdCompleteSignal), typeof(OnPurchaseSuccessSignal),
                         typeof(OnPurchaseFailureSignal), typeof(OnPurchaseCancelSignal), typeof(OnPurchaseInitSignal),
                         typeof(OnGPPurchaseRestoreSignal) })
                binder.Bind(signal).ToSingleton();
            binder.Bind<PurchasesAnalyticsModel>();
            // Init must run after every binding above, because it resolves the model's
            // dependencies and attaches its signal listeners.
            binder.GetInstance<PurchasesAnalyticsModel>().Init();
            return (binder, service);
        }

        /// <summary>
        /// The shopId is pasted into the JSON unescaped, so it must contain no quotes or
        /// backslashes.
        /// </summary>
        private static ProductInfo Product(string shopId, int cents) =>
            JsonUtility.FromJson<ProductInfo>("{\"shopId\":\"" + shopId + "\",\"priceCents\":" + cents + "}");

        [Fact]
        public void PurchaseRestore_CarriesTheShopIdInST3()
        {
            var (binder, service) = PurchasesModel();
            binder.GetInstance<OnGPPurchaseRestoreSignal>().Dispatch(Product("remove_ads", 299));

            var e = Assert.Single(service.events);
            Assert.Equal("restore_gp_iap_completed", e.EventName);
            Assert.Equal("menu", e.parameters["st1"]);
            Assert.False(e.parameters.ContainsKey("st2"));
            Assert.Equal("remove_ads", e.parameters["st3"]);
            // The value is the price in cents as an int, 299 and not 2.99. The sku is a fixed text
            // that is independent of the product.
            Assert.Equal(299, e.parameters["value"]);
            Assert.Equal("keepjumping", e.parameters["sku"]);
        }

        [Fact]
        public void PurchaseOutcomes_LogTheirNames_NullProductAndFreePriceAreSkipped()
        {
            var (binder, service) = PurchasesModel();
            binder.GetInstance<OnPurchaseInitSignal>().Dispatch(null);
            binder.GetInstance<OnPurchaseInitSignal>().Dispatch(Product("gems", 0));
            binder.GetInstance<OnPurchaseFailureSignal>().Dispatch(Product("gems", 199), "declined");
            binder.GetInstance<OnPurchaseCancelSignal>().Dispatch(Product("gems", 199));

            // Four dispatches give three events. The null product logs nothing, while the
            // zero-price product still logs an attempt.
            Assert.Equal(new[] { "attempt", "failed", "cancelled" }, service.events.Select(e => e.EventName));
            // This is the attempt for the zero-price "gems" product, which carries no value
            // parameter.
            Assert.False(service.events[0].parameters.ContainsKey("value"));
            // The failure reason text passed with the signal never appears among the logged
            // parameter values.
            Assert.DoesNotContain(service.events[1].parameters.Values, v => Equals(v, "declined"));
        }
    }
}
