/*
 * Plays the game through GameRun and checks how ads behave. Each test starts its own run with
 * GameRun.Start before it resolves services or sends input. Input is a script of commands: "wait
 * N" advances N seconds, "tap", and "click Name". The tests then check the printed output, bound
 * services, session statistics and scene objects. They cover the choice of provider, the death and
 * restart interstitials, rewarded ads, the loading overlay and music, banner layout, the
 * remove-ads gate and the MoPub service. SDK callbacks are faked by invoking MoPubManager's
 * private static event delegates through reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Ads.Implementation.Services.MoPubService;
using CalsaLio.API;
using CalsaLio.AsyncLoader;
using CalsaLio.Audio.API;
using CalsaLio.Audio.Commands;
using CalsaLio.Config;
using CalsaLio.Statistics.API;
using CalsaLio.Utils.UI;
using DeviseDisplay;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AdsTests
    {
        /// <summary>The first round (with the tutorial's slow motion) until the player has fallen.</summary>
        private static readonly string[] FirstRound = { "wait 1", "tap", "wait 6", "tap", "wait 10" };

        /// <summary>A restart and a round without taps until the player has fallen.</summary>
        private static readonly string[] NextRound = { "click RestartButton", "wait 1", "tap", "wait 4" };

        /// <summary>
        /// Resolves from the run started last, so it only means something after GameRun.Start in
        /// the same test.
        /// </summary>
        private static T Get<T>() => GameRun.Get<T>();

        /// <summary>Collects every ad completion of this run.</summary>
        private static List<AdResultData> Completions()
        {
            // The list only sees completions dispatched after this call. Tests therefore create it
            // after their set-up waits, so earlier results stay out.
            var results = new List<AdResultData>();
            Get<OnAdCompleteSignal>().AddListener(results.Add);
            return results;
        }

        /// <summary>Raises an SDK event, as the MoPub plugin does.</summary>
        private static void Raise(string sdkEvent, params object[] args) =>
            ((Delegate)typeof(MoPubManager).GetField(sdkEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.DynamicInvoke(args);

        /// <summary>
        /// True while any AsyncLoaderWindow object exists in the scene.
        /// </summary>
        private static bool LoaderShown => UnityEngine.Object.FindObjectOfType<AsyncLoaderWindow>() != null;

        /// <summary>
        /// The y position of the first VerticalPositionChanger found. This throws
        /// NullReferenceException when there is none.
        /// </summary>
        private static float Fitted => UnityEngine.Object.FindObjectOfType<VerticalPositionChanger>().transform.position.y;

        // ---- the jobs, through the game ----

        [Theory]
        [InlineData(false, "editor")]
        [InlineData(true, "mopub")]
        public void Providers_EditorSimulatesAdsWithItsOverlayADeviceUsesMoPub(bool device, string provider)
        {
            // A device run is a run without the editor flag, so the device row expects the "mopub"
            // provider. It also expects no EditorAdView under Core.
            GameRun.Start(editor: !device);
            Assert.Equal(provider, Get<IFullscreenAdsProviderService>().ProviderID);
            Assert.Equal(device, GameObject.Find("Core").transform.Find("EditorAdView") == null);
        }

        [Fact]
        public void Providers_WithoutAnAdsConfigThereAreNoAds()
        {
            var resources = EngineHost.ResourcesPath;
            // A "N" Guid is 32 hex digits with no dashes, so every run gets its own folder and
            // runs cannot collide.
            var copy = Path.Combine(Path.GetTempPath(), "kj-ads-res-" + Guid.NewGuid().ToString("N"));
            // Copies every resource file except AdsConfig.json, keeping the same relative layout,
            // so the game loads all of its resources except that config.
            foreach (var file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories).Where(f => Path.GetFileName(f) != "AdsConfig.json"))
            {
                var target = Path.Combine(copy, Path.GetRelativePath(resources, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The path is swapped before GameRun.Start because the resources are read when the run
            // starts.
            EngineHost.ResourcesPath = copy;
            try
            {
                GameRun.Start();
                Assert.IsType<MockFullscreenAdsService>(Get<IFullscreenAdsProviderService>());
                Assert.IsType<MockBannerAdsService>(Get<IBannerAdsProviderService>());
            }
            finally
            {
                // Restores the real path even when an assertion fails, so later tests load
                // AdsConfig.json again.
                EngineHost.ResourcesPath = resources;
            }
        }

        [Fact]
        public void DeathAd_ShownAtTheGameEndOnceTheThresholdsArePassed()
        {
            GameRun.Start();
            // Two full games: fall, decline the continue offer, restart, then fall again. This
            // leaves the second game's offer waiting to be declined.
            GameRun.Run(FirstRound.Concat(new[] { "click NoThanksButton" }).Concat(NextRound).ToArray());
            // Declining the second offer ends the second game, and this is when the death ad is
            // expected.
            var output = GameRun.Run("click NoThanksButton");
            Assert.Contains("[MoPub] ShowInterstitialAd death-android", output);
            Assert.Contains("Ad complete: Death from: mopub", output);
            var statistics = Get<ISessionStatistics>();
            Assert.Equal(1, statistics.InterstitialAdsCount);
            // The death count recorded at the ad is 2, one for each game played.
            Assert.Equal(2, statistics.AdsDeathStatistics.LastInterstitialAdDeathsCount);
            // The precision argument rounds both times to one decimal place before comparing.
            Assert.Equal(Time.unscaledTime, statistics.AdsTimeStatistics.LastInterstitialAdTime, 1);
        }

        [Fact]
        public void RestartAd_ShownAtTheRestartOnceTheThresholdsArePassed()
        {
            GameRun.Start();
            // With the death ad off, ending the second game shows nothing. The only interstitial
            // left is the one at the next restart click.
            GameRun.Config<InterstitialAdsConfig>("{\"isDeathAdEnabled\": false}");
            GameRun.Run(FirstRound.Concat(new[] { "click NoThanksButton" }).Concat(NextRound).Concat(new[] { "click NoThanksButton" }).ToArray());
            var output = GameRun.Run("click RestartButton");
            Assert.Contains("[MoPub] ShowInterstitialAd restart-android", output);
            Assert.Contains("Ad complete: Restart from: mopub", output);
        }

        [Theory]
        [InlineData("AdFinished", true)]
        [InlineData("AdSkipped", false)]
        public void CustomRewardedAd_ReportsWhetherItWasWatchedToTheEnd(string button, bool expected)
        {
            GameRun.Start(editor: true);
            var reports = new List<bool>();
            HApi.ShowCustomRewardAd(reports.Add);
            // The editor overlay has AdFinished and AdSkipped buttons. The wait gives the
            // completion time to reach the callback.
            GameRun.Run("click " + button, "wait 1");
            // Comparing with a one-element array also proves the callback ran exactly once.
            Assert.Equal(new[] { expected }, reports);
        }

        [Fact]
        public void LoadingOverlayAndMusic_FollowTheAdAndTheOverlayGoesAfterThreeSecondsAtTheLatest()
        {
            GameRun.Start(editor: true);
            var music = Get<IAudioSettingsModel>();
            // Continue asks for an ad after the fall. The overlay and the mute are checked 2.5 s
            // later, while the ad is still open.
            GameRun.Run(FirstRound.Concat(new[] { "click ContinueButton", "wait 2.5" }).ToArray());
            Assert.True(LoaderShown);
            Assert.False(music.MusicEnabled);
            // At 3.3 s the overlay is gone although AdFinished has not been clicked yet, which
            // shows the three-second limit.
            GameRun.Run("wait 0.8");
            Assert.False(LoaderShown);
            GameRun.Run("click AdFinished");
            Assert.True(music.MusicEnabled);
            // A custom rewarded ad shows the overlay at once. After a skip it is gone within half
            // a second.
            HApi.ShowCustomRewardAd(watched => { });
            Assert.True(LoaderShown);
            GameRun.Run("click AdSkipped", "wait 0.5");
            Assert.False(LoaderShown);
        }

        [Fact]
        public void Banner_ShownOutsideGameplayAndTheFittedElementMakesRoomForIt()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            // Before gameplay, the fitted element sits 50 points (scaled by
            // DeviceDisplay.ScaleFactor) above the bottom of the safe area, checked to three
            // decimals.
            Assert.Equal(Screen.safeArea.y + 50f * DeviceDisplay.ScaleFactor, Fitted, 3);
            // The first tap starts gameplay, which destroys the banner and returns the element to
            // 0.
            Assert.Contains("[MoPub] DestroyBanner banner-android", GameRun.Run("tap"));
            Assert.Equal(0f, Fitted, 3);
        }

        [Fact]
        public void RemoveAds_InterstitialsCompleteWithoutShowingAndTheBannerGoes()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var completions = Completions();
            // Turning ads off drops the fitted element to 0 at once, without waiting for a frame.
            Get<IAdsEnabledModel>().EnableAds(false);
            Assert.Equal(0f, Fitted, 3);
            var output = GameRun.Run(FirstRound.Concat(new[] { "click NoThanksButton" }).Concat(NextRound).Concat(new[] { "click NoThanksButton" }).ToArray());
            Assert.DoesNotContain("ShowInterstitialAd", output);
            Assert.DoesNotContain("CreateBanner", output);
            // Even with ads off, the death placement still reports one Finished completion.
            // Callers waiting on it therefore go on as if an ad had played.
            Assert.Equal(AdResult.Finished, Assert.Single(completions, c => c.placement == AdPlacement.Death).result);
            // The skipped interstitial still counts in the session statistics.
            Assert.Equal(1, Get<ISessionStatistics>().InterstitialAdsCount);
            // A restart that keeps saved data still has ads off, so the choice is stored and not
            // only held in memory.
            GameRun.Start(keepData: true);
            Assert.False(Get<IAdsEnabledModel>().IsAdsEnabled);
        }

        // ---- the rules they rest on ----

        /// <summary>The game's fullscreen callers resolve IFullscreenAdsModel, which is the remove-ads gate.</summary>
        [Theory]
        [InlineData(false, false, true)]
        [InlineData(true, false, false)]
        [InlineData(true, true, true)]
        public void RemoveAds_RewardedAdsCompleteAtOnceOnlyWhenTheConfigTiesThemToIt(bool includeRewarded, bool adsEnabled, bool shown)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            // bool.ToString gives "True", so the value is lowercased to make valid JSON.
            GameRun.Config<RemoveAdsConfig>("{\"includeRewardedAds\": " + includeRewarded.ToString().ToLowerInvariant() + "}");
            Get<IAdsEnabledModel>().EnableAds(adsEnabled);
            var completions = Completions();
            // TryShowAd returns true on every row. Whether an ad really plays depends on the
            // config and the ads switch.
            var output = GameRun.Capture(() => Assert.True(Get<IFullscreenAdsModel>().TryShowAd(AdPlacement.Currency)));
            // A completion already present right after the call means it finished synchronously
            // without showing. That happens only in the (true, false) row, where rewarded ads
            // follow the remove-ads switch.
            Assert.Equal(!shown, completions.Count == 1);
            Assert.Equal(shown, output.Contains("ShowRewardedVideo rewarded-android"));
            GameRun.Run("wait 0.1");
            // After 0.1 s a shown ad has also finished. Either way there is exactly one Finished
            // result.
            Assert.Equal(AdResult.Finished, Assert.Single(completions).result);
        }

        /// <summary>First-ad thresholds 20 s and 2 deaths, next-ad ones 40 s and 3 deaths.</summary>
        [Theory]
        [InlineData(0, 20f, 2, 99f, "{}", true)]
        [InlineData(0, 19f, 2, 99f, "{}", false)]
        [InlineData(0, 20f, 1, 99f, "{}", false)]
        [InlineData(1, 39f, 3, 99f, "{}", false)]
        [InlineData(1, 40f, 3, 99f, "{}", true)]
        [InlineData(1, 40f, 3, 10f, "{}", false)]
        [InlineData(1, 40f, 3, 10f, "{\"allAdsResetCounter\": false}", true)]
        [InlineData(0, 20f, 2, 99f, "{\"isDeathAdEnabled\": false}", false)]
        public void DeathAd_NeedsTheSecondsAndDeathsSinceTheLastAd(int adsBefore, float seconds, int deaths, float rewardedSeconds, string config, bool shown)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            GameRun.Config<InterstitialAdsConfig>(config);
            // Each dispatched Restart completion counts as an earlier ad, so adsBefore = 1 selects
            // the next-ad thresholds.
            for (int i = 0; i < adsBefore; i++) Get<OnAdCompleteSignal>().Dispatch(new AdResultData(AdPlacement.Restart, AdResult.Finished, "test"));
            var statistics = Get<ISessionStatistics>();
            // The statistics are written after those dispatches, so they replace whatever the
            // dispatches recorded. For example, (1, 39 s, 3 deaths) misses the 40 s threshold and
            // shows nothing, while 40 s shows the ad.
            statistics.AdsTimeStatistics.LastInterstitialAdTime = Time.unscaledTime - seconds;
            // By default a rewarded ad 10 s ago also resets the counter and blocks the ad. With
            // allAdsResetCounter false it is ignored and the ad shows.
            statistics.AdsTimeStatistics.LastRewardedAdTime = Time.unscaledTime - rewardedSeconds;
            statistics.AdsDeathStatistics.LastInterstitialAdDeathsCount = statistics.DeathsCount - deaths;
            statistics.AdsDeathStatistics.LastRewardedAdDeathsCount = statistics.DeathsCount - deaths;
            // Dispatching GameEndSignal directly runs the death-ad check without playing a round.
            var output = GameRun.Capture(() => Get<CalsaLio.Core.Signals.GameEndSignal>().Dispatch());
            Assert.Equal(shown, output.Contains("ShowInterstitialAd death-android"));
        }

        // ---- the MoPub services ----

        [Theory]
        [InlineData(AdPlacement.Death, "ShowInterstitialAd death-android")]
        [InlineData(AdPlacement.Custom, "ShowRewardedVideo rewarded-android")]
        [InlineData(AdPlacement.Currency, "ShowRewardedVideo rewarded-android")]
        [InlineData(AdPlacement.Banner, null)]
        public void MoPub_RoutesEachPlacementToItsAdUnitAndReportsTheAskedPlacement(AdPlacement placement, string shows)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var service = Get<IFullscreenAdsProviderService>();
            var completions = new List<AdResultData>();
            service.OnAdComplete += completions.Add;
            // Banner is the only placement that is not ready and cannot be shown as a fullscreen
            // ad.
            Assert.Equal(shows != null, service.IsAdReady(placement));
            var shown = false;
            // The extra 0.1 s lets a shown ad finish so that its completion arrives.
            var output = GameRun.Capture(() => shown = service.TryShowAd(placement)) + GameRun.Run("wait 0.1");
            Assert.Equal(shows != null, shown);
            // When nothing should show, the fallback text "Show" checks that no show call was
            // printed at all.
            Assert.Equal(shows != null, output.Contains(shows ?? "Show"));
            // Custom and Currency share the rewarded-android unit, yet each completion reports the
            // placement that was asked for.
            Assert.Equal(shows == null ? new AdPlacement[0] : new[] { placement }, completions.Select(c => c.placement));
        }

        [Theory]
        [InlineData("OnInterstitialFailedEvent", "death-android", AdPlacement.Death, "RequestInterstitialAd death-android")]
        [InlineData("OnRewardedVideoFailedEvent", "rewarded-android", AdPlacement.Custom, "RequestRewardedVideo rewarded-android")]
        public void MoPub_AFailedLoadIsRequestedAgainAfterThreeSeconds(string failure, string unit, AdPlacement placement, string request)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var service = Get<IFullscreenAdsProviderService>();
            // Capture keeps the output of the failure itself out of the later checks.
            GameRun.Capture(() => Raise(failure, unit, "no fill"));
            // 2.8 s is too early and 3.2 s is past the three-second retry, so the re-request must
            // fall between them.
            Assert.DoesNotContain(request, GameRun.Run("wait 2.8"));
            Assert.False(service.IsAdReady(placement));
            Assert.Contains(request, GameRun.Run("wait 0.4"));
            Assert.True(service.IsAdReady(placement));
        }

        [Fact]
        public void MoPub_ASecondServiceLeavesTheSharedAdsReportingEachResultOnce()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var completions = new List<AdResultData>();
            Get<IFullscreenAdsProviderService>().OnAdComplete += completions.Add;
            GameRun.Capture(() =>
            {
                // The second service uses the same MoPub config and is built before the event is
                // raised. The single completion shows that the event does not reach the game's
                // service twice.
                new MoPubFullScreenAdsService(Get<IConfigService>().GetConfig<AdsConfig>().MoPub, true);
                Raise("OnInterstitialDismissedEvent", "death-android");
            });
            Assert.Equal(AdPlacement.Death, Assert.Single(completions).placement);
        }

        [Fact]
        public void MoPub_RewardedAdFinishesOnlyWhenTheRewardCallbackCameBetweenShowAndClose()
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            var completions = new List<AdResultData>();
            Get<IFullscreenAdsProviderService>().OnAdComplete += completions.Add;
            GameRun.Capture(() =>
            {
                // The first show–reward–close sequence yields Finished. The second has no reward
                // callback between show and close, so it yields Skipped.
                Raise("OnRewardedVideoShownEvent", "rewarded-android");
                Raise("OnRewardedVideoReceivedRewardEvent", "rewarded-android", "coins", 1f);
                Raise("OnRewardedVideoClosedEvent", "rewarded-android");
                Raise("OnRewardedVideoShownEvent", "rewarded-android");
                Raise("OnRewardedVideoClosedEvent", "rewarded-android");
            });
            Assert.Equal(new[] { AdResult.Finished, AdResult.Skipped }, completions.Select(c => c.result));
        }
    }
}
