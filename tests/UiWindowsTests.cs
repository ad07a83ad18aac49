/*
 * Drives the whole game through scripted runs and checks each gameplay UI feature end to end.
 * Every test first calls Start for a fresh run. It then feeds taps, clicks, waits or signal
 * dispatches through GameRun and reads back two things: the scene (active views, open windows) and
 * the text output those steps return. Views are searched under the gameplay UI context view,
 * inactive ones included, so visibility is judged by activeInHierarchy rather than by presence.
 * Rule tests overwrite stored prefs or config JSON after Start and before the triggering signal,
 * so that order matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CalsaLio.Ads.API.Models;
using CalsaLio.API;
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.Feedback.API;
using CalsaLio.GameplayUI;
using CalsaLio.GameplayUI.CrossPromo.API;
using CalsaLio.GameplayUI.Currency;
using CalsaLio.GameplayUI.Rater.API;
using CalsaLio.GameplayUI.Rater.Implementation;
using CalsaLio.GameplayUI.RedirectLinks;
using CalsaLio.GameplayUI.Score;
using CalsaLio.GameplayUI.TopBar;
using CalsaLio.GDPR.API;
using CalsaLio.Purchases.API;
using CalsaLio.Purchases.Configs;
using CalsaLio.Purchases.Implementation;
using CalsaLio.Purchases.Implementation.RemoveAds;
using CalsaLio.Purchases.Implementation.RestorePurchases;
using CalsaLio.Quit;
using CalsaLio.Settings;
using CalsaLio.Settings.About;
using CalsaLio.Utils.PlayerPrefs;
using CalsaLio.Windows;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    public class UiWindowsTests
    {
        /// <summary>A saved object with a default that a fresh instance keeps.</summary>
        [Serializable]
        public class Progress
        {
            /// <summary>
            /// These defaults are what CustomSave_AMissingKeyGivesAFreshObjectAndWritesNothing
            /// expects back when nothing was stored.
            /// </summary>
            public int level = 1;
            public string name = "none";
        }

        /// <summary>A new program start and its first second.</summary>
        private static void Start(string platform = null, bool editor = false, bool keepData = false)
        {
            // Persistence tests call Start twice, the second time with keepData true, so values
            // stored in the first run are read back by the second.
            GameRun.Start(platform, editor, keepData);
            // Every test begins after this one-second step, so whatever start-up builds is in
            // place before views are checked or signals dispatched.
            GameRun.Run("wait 1");
        }

        /// <summary>Plays the first game to its end: start, the tutorial jump, a fall, no continue.</summary>
        private static string EndGame() =>
            GameRun.Run("tap", "wait 3", "tap", "wait 15", "click NoThanksButton", "wait 1");

        /// <summary>
        /// FindObjectOfType returns only an active context view, while GetComponentInChildren with
        /// true also returns inactive children, so a hidden view is still found rather than null.
        /// </summary>
        private static T View<T>() where T : Component =>
            Object.FindObjectOfType<GameplayUIContextView>().GetComponentInChildren<T>(true);

        /// <summary>
        /// Uses activeInHierarchy, so a view whose own flag is on but whose parent is inactive
        /// still counts as hidden.
        /// </summary>
        private static bool Shown<T>() where T : Component => View<T>().gameObject.activeInHierarchy;

        /// <summary>
        /// Windows are looked up scene-wide rather than under the context view, and only active
        /// ones are found, so null means no open window of that type.
        /// </summary>
        private static T Window<T>() where T : Window => Object.FindObjectOfType<T>();

        /// <summary>
        /// Takes the instance the game itself bound for ICrossPromoSetup out of the context's
        /// injection binder, so tests call Setup on the live object; the same object is later cast
        /// to ICrossPromo.
        /// </summary>
        private static ICrossPromoSetup CrossPromo() =>
            ((GameplayUIContext)Object.FindObjectOfType<GameplayUIContextView>().context).injectionBinder.GetInstance<ICrossPromoSetup>();

        /// <summary>
        /// True only while some AudioSource is playing a clip named Button, which is why callers
        /// check it straight after the click step.
        /// </summary>
        private static bool ButtonSoundPlays() =>
            Object.FindObjectsOfType<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == "Button");

        // ---- one test per job ----

        [Fact]
        public void ScoreViews_FollowTheVisibilityConfigInEachPhase()
        {
            Start();
            (bool, bool) Views() => (Shown<CurrentScoreView>(), Shown<GameplayBestScoreView>());
            // Pairs are (current score shown, best score shown); before the first tap only the
            // best score is visible.
            Assert.Equal((false, true), Views());
            GameRun.Run("tap");
            // Once play starts, the current score replaces the best score.
            Assert.Equal((true, false), Views());
            GameRun.Run("click PauseButton");
            // Pausing shows both.
            Assert.Equal((true, true), Views());
            // Resumes, then plays the same jump and fall as EndGame to reach the continue offer.
            GameRun.Run("click ResumeButton", "wait 3", "tap", "wait 15");
            Assert.Equal((true, false), Views());
            GameRun.Run("click NoThanksButton");
            // After declining the continue both show, and that run ends with a score text of 3.
            Assert.Equal((true, true), Views());
            Assert.Equal("3", View<CurrentScoreView>().GetComponent<Text>().text);
            GameRun.Run("click RestartButton");
            // Restart returns to the same state as before the first tap.
            Assert.Equal((false, true), Views());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SoftCurrencyView_ShowsTheBalanceUnlessTheEconomyConfigHidesIt(bool hide)
        {
            // Copies every config into a temp folder with a fresh GUID name, so EconomyConfig.json
            // can be overwritten without touching the real resources and repeated runs never share
            // a folder.
            string previous = EngineHost.ResourcesPath, copy = Path.Combine(Path.GetTempPath(), "kj-res-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(copy, "Configs"));
            foreach (var file in Directory.GetFiles(Path.Combine(previous, "Configs")))
                File.Copy(file, Path.Combine(copy, "Configs", Path.GetFileName(file)));
            // Writes only the hide flag; for hide true the file holds { "shouldHideSoftCurrency":
            // true }.
            File.WriteAllText(Path.Combine(copy, "Configs", "EconomyConfig.json"), "{ \"shouldHideSoftCurrency\": " + (hide ? "true" : "false") + " }");
            EngineHost.ResourcesPath = copy;
            // The path is put back in finally right after Start, so only start-up reads the copy,
            // and a failing start still leaves later tests on the real resources.
            try
            {
                Start();
            }
            finally
            {
                EngineHost.ResourcesPath = previous;
            }
            // The balance starts at zero here, so after adding 7 the text reads 7 even when
            // hidden; the config only decides visibility.
            HApi.AddSoftCurrency(7);
            Assert.Equal(!hide, Shown<SoftCurrencyView>());
            Assert.Equal("7", View<SoftCurrencyView>().GetComponent<Text>().text);
        }

        [Fact]
        public void TopBar_EachToggleSignalFlipsIt()
        {
            Start();
            // Each dispatch flips the bar: the first hides the bar that was shown at start, and
            // the second shows it again.
            GameRun.Get<ToggleTopBarVisibilitySignal>().Dispatch();
            Assert.False(Shown<TopBarView>());
            GameRun.Get<ToggleTopBarVisibilitySignal>().Dispatch();
            Assert.True(Shown<TopBarView>());
        }

        [Fact]
        public void UIColorAndUIFont_TakeTheViewConfigsColourByTypeAndItsFont()
        {
            Start();
            var best = View<GameplayBestScoreView>().GetComponent<Text>();
            // The best-score text must carry the colour and font from the view config rather than
            // the component's defaults.
            Assert.Equal(new Color(1f, 0.8f, 0.2f, 1f), best.color);
            Assert.Equal("Main", best.font.name);
        }

        [Fact]
        public void RemoveAdsButton_ShowsAtGameEndWhenItCanBeBoughtAndHidesOnRestart()
        {
            Start();
            // Hidden during play; it appears only at game end, when the product can be bought.
            Assert.False(Shown<RemoveAdsButton>());
            EndGame();
            Assert.True(Shown<RemoveAdsButton>());
            GameRun.Run("click RestartButton", "wait 1");
            Assert.False(Shown<RemoveAdsButton>());
        }

        [Fact]
        public void RedirectLinks_ShowAtGameEnd_OpenTheirUrl_HideOnRestart()
        {
            Start();
            Assert.False(Shown<RedirectLinksView>());
            EndGame();
            Assert.True(Shown<RedirectLinkButton>());
            // Clicks the first instantiated link button on the default platform, and the output of
            // that step must contain the OpenURL call for its link.
            Assert.Contains("Application.OpenURL: https://keepjumping.example/android", GameRun.Run("click RedirectLinkButton(Clone)"));
            GameRun.Run("click RestartButton");
            // Restart hides the whole links view, not just the buttons.
            Assert.False(Shown<RedirectLinksView>());
        }

        [Fact]
        public void RaterButton_ShowsOnceEnoughGamesWerePlayed_AndOpensTheStorePage()
        {
            Start();
            // Game end counts one more game, as the rule table's gamesBefore + 1 shows, so 2
            // becomes 3, the count RaterButton_NeedsGamesBeforeFirstShowGames accepts.
            HPlayerPrefs.SetInt("CalsaLio.Statistics.gamesPlayed", 2);
            EndGame();
            Assert.True(Shown<RaterButton>());
            Assert.Contains("Application.OpenURL: https://play.google.com/store/apps/details?id=com.h.keepjumping",
                GameRun.Run("click RaterButton"));
        }

        [Theory]
        [InlineData("UpVoteButton", true, "thumbsup", "Application.OpenURL: https://play.google.com/store/apps/details?id=com.h.keepjumping")]
        [InlineData("DownVoteButton", true, "thumbsdown", null)]
        [InlineData("CloseRateWindowButton", false, "later", null)]
        public void RateWindow_ShowsAtGameEnd_EachButtonActsPlaysTheSoundClosesAndLogs(string button, bool rated, string eventName, string url)
        {
            Start();
            // 3 stored plus the ended game makes 4, which exceeds the first-show threshold of 3
            // from the rule table, so the rate window opens.
            HPlayerPrefs.SetInt("CalsaLio.Statistics.gamesPlayed", 3);
            EndGame();
            Assert.NotNull(Window<RateWindow>());
            var output = GameRun.Run("click " + button);
            // Checked right after the click step, while the button clip is still playing.
            Assert.True(ButtonSoundPlays());
            Assert.Contains("Sending analytics event: " + eventName + " {", output);
            if (url != null) Assert.Contains(url, output);
            // Only a down vote opens the feedback window.
            Assert.Equal(button == "DownVoteButton", Window<FeedbackWindow>() != null);
            // Both votes mark the app rated; closing with later does not.
            Assert.Equal(rated, GameRun.Get<IRaterModel>().IsRated);
            GameRun.Run("wait 1");
            // Each button must close the rate window by the end of a further one-second wait.
            Assert.Null(Window<RateWindow>());
        }

        [Fact]
        public void Quit_TheQuitButtonOpensTheQuitWindowWhoseButtonQuits()
        {
            Start();
            GameRun.Run("click QuitButton");
            Assert.NotNull(Window<QuitWindow>());
            // The click logs Application.Quit and sets EngineHost.QuitRequested, and the test
            // process keeps running afterwards.
            Assert.Contains("Application.Quit", GameRun.Run("click CloseApplicationButton"));
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void Purchases_InitLoadsTheConfiguredProductsFromTheStore()
        {
            Start();
            // RemoveAds must be available after store init, while a Custom id with an unknown shop
            // id must report unavailable rather than throw.
            Assert.True(GameRun.Get<IPurchasesModel>().IsProductAvailable(ProductIdType.RemoveAds));
            Assert.False(GameRun.Get<IPurchasesModel>().IsProductAvailable(ProductIdType.Custom, "unknown"));
        }

        [Fact]
        public void RemoveAdsButton_AnUnpaidPurchaseIsDeclinedAndTheButtonStays()
        {
            Start();
            EndGame();
            // Without SetPaidForTests(true) the store declines the purchase, which sends the
            // failed event and leaves ads on and the button shown.
            var output = GameRun.Run("click RemoveAdsButton", "wait 1");
            Assert.Contains("[UnityIAP] InitiatePurchase remove_ads: declined (not paid)", output);
            Assert.Contains("Sending analytics event: failed {", output);
            Assert.True(Shown<RemoveAdsButton>());
            Assert.True(GameRun.Get<IAdsEnabledModel>().IsAdsEnabled);
        }

        [Fact]
        public void RemoveAdsButton_AValidatedPurchaseDisablesAdsAndHidesTheButton()
        {
            // editor: true lets this purchase pass; the same paid purchase without it is refused
            // as an invalid receipt further down.
            Start(editor: true);
            UnityPurchasing.SetPaidForTests(true);
            EndGame();
            var output = GameRun.Run("click RemoveAdsButton", "wait 1");
            Assert.Contains("Purchase validated. Product id: remove_ads", output);
            Assert.Contains("Sending analytics event: completed {", output);
            Assert.False(GameRun.Get<IAdsEnabledModel>().IsAdsEnabled);
            Assert.False(Shown<RemoveAdsButton>());
        }

        [Fact]
        public void RestorePurchases_OnIPhoneRestoresThroughTheStoreAndLogsTheRestore()
        {
            // The iphone platform is what shows the restore button;
            // RestorePurchasesButton_IsHiddenOffIPhone checks the default platform.
            Start("iphone", editor: true);
            UnityPurchasing.SetPaidForTests(true);
            // Buying first leaves exactly one transaction to restore, which gives the 1 restored
            // line.
            GameRun.Get<IPurchasesModel>().BuyProduct(ProductIdType.RemoveAds);
            Assert.True(Shown<RestorePurchasesButton>());
            var output = GameRun.Run("click RestorePurchasesButton");
            Assert.Contains("[UnityIAP] RestoreTransactions: 1 restored", output);
            Assert.Contains("Sending analytics event: restore_ios_iap_completed {", output);
        }

        [Fact]
        public void Settings_AboutOpensItsWindow_AdsConsentStartsStoredAndAChangeIsStoredAndApplied()
        {
            Start();
            // Consent is stored as false and the game relaunched over the kept data, so the toggle
            // has to start off, read from storage.
            PlayerConsents.SetAdsConsent(false);
            Start(keepData: true);
            GameRun.Run("click AboutButton");
            Assert.NotNull(Window<AboutWindow>());
            Assert.False(View<AdsConsentToggle>().GetComponent<Toggle>().isOn);
            // Toggling must call the consent API and also store true.
            Assert.Contains("PartnerApi.GrantConsent", GameRun.Run("toggle AdsConsentToggle"));
            Assert.True(PlayerConsents.GetAdsConsent());
        }

        [Fact]
        public void CustomSave_RoundTripsAndSurvivesARestart()
        {
            Start();
            HApi.SetCustomSave(new Progress { level = 4, name = "x" });
            // The second Start keeps data, so the save has to come back from storage rather than
            // from memory.
            Start(keepData: true);
            var saved = HApi.GetCustomSave<Progress>();
            Assert.Equal((4, "x"), (saved.level, saved.name));
        }

        [Fact]
        public void CrossPromo_PicksFromTheConfig_LoadsTheIconFromResources_AndRotatesOnWatched()
        {
            Start();
            var setup = CrossPromo();
            var promo = (ICrossPromo)setup;
            string loaded = null;
            promo.OnLoaded += game => loaded = game.BundleId;
            // Game a has an icon under Resources and b points at a missing one, so a loads, fires
            // OnLoaded and is ready, while b is never ready.
            setup.Setup(GameRun.Config<CrossPromoConfig>("{ \"isEnabled\": true, \"games\": [ { \"bundleId\": \"a\", \"iconPath\": \"CrossPromo/OtherGame\" }, { \"bundleId\": \"b\", \"iconPath\": \"CrossPromo/Missing\" } ] }"));
            Assert.Equal(("a", true, "a"), (promo.GameData.BundleId, promo.IsReady(), loaded));
            // SetWatched moves to the next game, and after the last it wraps back to the first.
            promo.SetWatched();
            Assert.Equal(("b", false), (promo.GameData.BundleId, promo.IsReady()));
            promo.SetWatched();
            Assert.Equal("a", promo.GameData.BundleId);
        }

        // ---- rules ----

        [Theory]
        [InlineData(true, 0, 2, 0, 100, false)]   // first show: games must exceed gamesBeforeFirstShow (3)
        [InlineData(true, 0, 3, 0, 100, true)]    // ... and the score does not matter
        [InlineData(false, 4, 8, 90, 100, false)] // next show: games must exceed the last show's count + 5
        [InlineData(false, 4, 9, 75, 100, true)]  // ... with at least 75% of the best score
        [InlineData(false, 4, 9, 74, 100, false)]
        public void RateWindow_FirstAndNextShowsFollowGamesPlayedAndScorePortion(bool first, int lastShow, int gamesBefore, int score, int best, bool shown)
        {
            // Writes the stored rate state directly and dispatches GameEndSignal without playing,
            // so only these values and the score decide the outcome.
            Start();
            HPlayerPrefs.SetInt("CalsaLio.Rate.isFirstDisplay", first ? 1 : 0);
            HPlayerPrefs.SetInt("CalsaLio.Rate.gamesCountAtLastDisplay", lastShow);
            HPlayerPrefs.SetInt("CalsaLio.Statistics.gamesPlayed", gamesBefore);
            HPlayerPrefs.SetInt("CalsaLio.Game.BestScore", best);
            HApi.SetCurrentScore(score);
            GameRun.Get<GameEndSignal>().Dispatch();
            Assert.Equal(shown, Window<RateWindow>() != null);
            // A show stores the count including this game; no show leaves the stored value alone.
            // For example, row four has 9 games plus this one, making 10, which exceeds 4 + 5; a
            // score of 75 out of 100 is 75%, so the window shows and 10 is stored.
            Assert.Equal(shown ? gamesBefore + 1 : lastShow, HPlayerPrefs.GetInt("CalsaLio.Rate.gamesCountAtLastDisplay", 0));
        }

        [Fact]
        public void RateWindow_NeverShowsOnceRated()
        {
            Start();
            // With 10 games played, more than any threshold in the table, a rated app still gets
            // no window.
            GameRun.Get<IRaterModel>().IsRated = true;
            HPlayerPrefs.SetInt("CalsaLio.Statistics.gamesPlayed", 10);
            GameRun.Get<GameEndSignal>().Dispatch();
            Assert.Null(Window<RateWindow>());
        }

        [Theory]
        [InlineData(2, false)]
        [InlineData(3, true)]
        public void RaterButton_NeedsGamesBeforeFirstShowGames(int games, bool shown)
        {
            Start();
            HPlayerPrefs.SetInt("CalsaLio.Statistics.gamesPlayed", games);
            // Asks the model directly without a game end, so the stored count is used as is: 3 is
            // enough and 2 is not.
            Assert.Equal(shown, GameRun.Get<IRaterModel>().CanShowRaterButton());
        }

        [Theory]
        [InlineData("{ \"isButtonEnabled\": false }", true, "RemoveAds")]
        [InlineData("{ \"isButtonEnabled\": true }", false, "RemoveAds")]
        [InlineData("{ \"isButtonEnabled\": true }", true, "Custom")]
        public void RemoveAdsButton_NeedsTheButtonEnabledAdsOnAndTheProductForSale(string removeAdsConfig, bool adsEnabled, string productIdType)
        {
            Start();
            // Each row breaks exactly one condition: the button is disabled, ads are already off,
            // or the remove_ads shop id is bound to Custom instead of RemoveAds. Any one of these
            // keeps the button hidden.
            GameRun.Config<RemoveAdsConfig>(removeAdsConfig);
            // The enum is parsed by name and written as its integer, since the config stores
            // idType as a number.
            GameRun.Config<ProductsConfig>("{ \"products\": [ { \"idType\": " + (int)Enum.Parse<ProductIdType>(productIdType) + ", \"type\": 1, \"shopId\": \"remove_ads\" } ] }");
            GameRun.Get<IAdsEnabledModel>().EnableAds(adsEnabled);
            GameRun.Get<GameEndSignal>().Dispatch();
            GameRun.Run("wait 1");
            Assert.False(Shown<RemoveAdsButton>());
        }

        [Fact]
        public void RemoveAdsButton_APurchaseIsRefusedWithoutTheEditorsSkippedReceiptCheck()
        {
            Start();
            UnityPurchasing.SetPaidForTests(true);
            EndGame();
            var output = GameRun.Run("click RemoveAdsButton", "wait 1");
            // The purchase is paid, but without editor: true the receipt check fails, so ads stay
            // enabled and the button stays shown.
            Assert.Contains("Invalid receipt, not unlocking content", output);
            Assert.True(GameRun.Get<IAdsEnabledModel>().IsAdsEnabled);
            Assert.True(Shown<RemoveAdsButton>());
        }

        [Fact]
        public void RestorePurchasesButton_IsHiddenOffIPhone()
        {
            Start();
            Assert.False(Shown<RestorePurchasesButton>());
        }

        [Theory]
        [InlineData(null, new[] { "https://keepjumping.example/android", "https://keepjumping.example/instagram" })]
        [InlineData("iphone", new[] { "https://keepjumping.example/ios" })]
        public void RedirectLinks_OnlyLinksWithAUrlForThisPlatformGetAButton(string platform, string[] urls)
        {
            Start(platform);
            // url is a private instance field on UrlButton, so it is read through reflection, and
            // renaming that field breaks this test.
            var field = typeof(CalsaLio.Utils.UI.UrlButton).GetField("url", BindingFlags.NonPublic | BindingFlags.Instance);
            // Buttons come back in child order, inactive ones included, and each must carry a URL
            // for the current platform: two on the default platform and one on iphone.
            Assert.Equal(urls, View<RedirectLinksView>().GetComponentsInChildren<RedirectLinkButton>(true).Select(b => (string)field.GetValue(b)));
        }

        [Theory]
        [InlineData("own,a,b", "a,b,a")]
        [InlineData("a,own,b", "a,b,a")]
        [InlineData("a,b,own", "a,b,a")]
        [InlineData("own", "-,-")]
        public void CrossPromo_RotationSkipsThisAppsOwnBundle(string games, string picks)
        {
            Start();
            // own becomes Application.identifier, so the list holds this app's own bundle id at
            // the chosen position.
            var entries = games.Split(',').Select(g => "{ \"bundleId\": \"" + (g == "own" ? Application.identifier : g) + "\", \"iconPath\": \"CrossPromo/OtherGame\" }");
            var setup = CrossPromo();
            setup.Setup(GameRun.Config<CrossPromoConfig>("{ \"isEnabled\": true, \"games\": [ " + string.Join(", ", entries) + " ] }"));
            // The first pick is read before any SetWatched call, and a null GameData is recorded
            // as -.
            var seen = new[] { ((ICrossPromo)setup).GameData?.BundleId ?? "-" }.ToList();
            // Calls SetWatched once fewer times than there are expected picks; three picks need
            // two calls.
            for (int i = 1; i < picks.Split(',').Length; i++)
            {
                ((ICrossPromo)setup).SetWatched();
                seen.Add(((ICrossPromo)setup).GameData?.BundleId ?? "-");
            }
            // For example, own,a,b gives a, then b, then a again, and a list holding only own
            // never yields a game.
            Assert.Equal(picks, string.Join(",", seen));
        }

        [Fact]
        public void CustomSave_AMissingKeyGivesAFreshObjectAndWritesNothing()
        {
            Start();
            var save = HApi.GetCustomSave<Progress>();
            // A missing key gives a new Progress with its field defaults.
            Assert.Equal((1, "none"), (save.level, save.name));
            // Reading must not write the key back.
            Assert.False(HPlayerPrefs.HasKey("CalsaLio.CustomSave.Progress"));
        }
    }
}
