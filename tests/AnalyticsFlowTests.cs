/*
 * Starts the game with editor ads and reads the analytics lines each backend prints in the form
 * "[Name] event {key=value, ...}", turning each line into a map. SentByAll requires all three
 * backends to log the same event names in the same order and HBI and Firebase to log equal maps.
 * The tests then check HBI's maps for levels (st1–st3, value) and the shared parameters. Input
 * goes through the same GameRun commands as the ad tests, and Capture collects the output of calls
 * made outside a script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Analytics.Commands;
using CalsaLio.API;
using CalsaLio.Audio.API;
using CalsaLio.Audio.Commands;
using CalsaLio.Config;
using CalsaLio.Economy.Currency.Bonus;
using CalsaLio.GameplayUI;
using CalsaLio.GameplayUI.Rater.Implementation;
using CalsaLio.Profile;
using CalsaLio.Purchases.Implementation;
using CalsaLio.Score;
using CalsaLio.Utils.PlayerPrefs;
using CalsaLio.Windows.Factory;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Analytics and audio as the program joins them: what each backend stand-in prints for a
    /// session, the ad, purchase, launch and HApi events, and the music and sound switches.
    /// </summary>
    public class AnalyticsFlowTests
    {
        /// <summary>
        /// Prefixes of the event lines; each is inserted into a regular expression, so they must
        /// stay free of regex metacharacters.
        /// </summary>
        private static readonly string[] Backends = { "HBI", "AppsFlyer", "Firebase" };

        /// <summary>
        /// Keys every full event must carry. Except finds the missing ones, and extra keys are
        /// allowed.
        /// </summary>
        private static readonly string[] CommonParameters =
        {
            "sku", "id", "id_type", "sessions", "avatar_id", "nickname", "online", "chips", "best_score", "taps",
            "games", "gifts_claimed", "chips_added", "chips_spent", "rewards", "ads_status",
        };

        /// <summary>A new program start, with editor ads; returns the start-up output.</summary>
        private static string Start()
        {
            // Editor ads give rewarded ads the overlay with AdFinished and AdSkipped buttons.
            return GameRun.Start(editor: true);
        }

        /// <summary>The events one backend stand-in printed, in order, as parameter maps.</summary>
        private static List<Dictionary<string, string>> Sent(string output, string backend) =>
            output.Split('\n')
                .Select(line => Regex.Match(line.TrimEnd('\r'), @"^\[" + backend + @"\] event (?:\S+ )?\{(.*)\}$"))
                .Where(m => m.Success)
                .Select(m => m.Groups[1].Value.Split(", ").Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]))
                .ToList();

        /// <summary>Every backend printed exactly these events in this order; returns HBI's maps.</summary>
        private static List<Dictionary<string, string>> SentByAll(string output, params string[] names)
        {
            foreach (var backend in Backends)
                Assert.Equal(names, Sent(output, backend).Select(e => e["event"]));
            Assert.Equal(Sent(output, "HBI"), Sent(output, "Firebase"));
            return Sent(output, "HBI");
        }

        private static void AssertLevels(Dictionary<string, string> e, string st1, string st2 = null, string st3 = null, string value = null)
        {
            // A missing key reads as null, so passing null asserts that the key is absent. For
            // example, AssertLevels(e, "launch", value: "1") also requires that st2 and st3 are
            // absent.
            Assert.Equal(new[] { st1, st2, st3, value },
                new[] { "st1", "st2", "st3", "value" }.Select(k => e.TryGetValue(k, out var v) ? v : null));
        }

        [Fact]
        public void Session_LogsEachPhaseOnceFromEveryBackendWithTheCommonParameters()
        {
            // The first-time tutorial holds the runner until a second tap.
            var output = Start() + GameRun.Run("wait 1", "tap", "wait 1", "click PauseButton", "click ResumeButton",
                "wait 3", "tap", "wait 20", "click NoThanksButton", "wait 1", "click RestartButton", "wait 2");

            var best = GameRun.Get<IScoreModel>().BestScore;
            Assert.True(best > 0);
            // The score event's name is built from the best score, so this run must have scored.
            var sent = SentByAll(output, "launch", "launch_opened", "game_started", "game_paused", "game_resumed",
                "continue_button_shown", "no_thanks_button_shown", "hscore_" + best, "game_finished");
            Assert.All(sent, e => Assert.Empty(CommonParameters.Except(e.Keys)));
            Assert.All(sent, e => Assert.Equal("keepjumping", e["sku"]));
            // The indexes follow the list above: 0 launch, 2 game_started, 6
            // no_thanks_button_shown, 8 game_finished.
            AssertLevels(sent[0], "launch", value: "1");
            AssertLevels(sent[2], "gameplay", value: "1");
            AssertLevels(sent[6], "gameplay", "continue");
            AssertLevels(sent[8], "gameplay", value: best.ToString());
            // game_started carries 0 and game_finished carries 1, so the game counter goes up at
            // the finish.
            Assert.Equal(new[] { "0", "1" }, new[] { sent[2]["games"], sent[8]["games"] });
        }

        [Fact]
        public void RewardedAd_LogsItsShowAndCompletionWithPlacementAndProvider()
        {
            Start();
            // Capture keeps the output of the show call, which holds video_started.
            var output = GameRun.Capture(() => HApi.ShowCustomRewardAd(finished => { })) + GameRun.Run("click AdFinished");

            var sent = SentByAll(output, "video_started", "video_finished");
            Assert.All(sent, e => AssertLevels(e, "monetization", "custom", "editor", "1"));
            Assert.All(sent, e => Assert.Equal("True", e["rewarded"]));
            // Only video_finished is checked for the shared parameters.
            Assert.Empty(CommonParameters.Except(sent[1].Keys));
        }

        [Theory]
        [InlineData(AdResult.Finished, true)]
        [InlineData(AdResult.Skipped, false)]
        public void CurrencyAdCompletion_ReportsTheBonusAmountOnlyWhenFinished(AdResult result, bool bonus)
        {
            Start();
            var amount = GameRun.Get<IConfigService>().GetConfig<CurrencyBonusConfig>().amount;
            var output = GameRun.Capture(() =>
                GameRun.Get<OnAdCompleteSignal>().Dispatch(new AdResultData(AdPlacement.Currency, result, "mopub")));

            var e = SentByAll(output, "video_finished").Single();
            // The two expected values are told apart only if the configured amount differs from 1.
            Assert.NotEqual(1, amount);
            AssertLevels(e, "monetization", "currency", "mopub", bonus ? amount.ToString() : "1");
        }

        [Theory]
        [InlineData("nickname", "name_changed", "menu", "options", "profile", null, "nickname", "Ann")]
        [InlineData("avatar", "avatar_changed", "menu", "options", "profile", null, "avatar_id", "2")]
        [InlineData("bonus", "reward_collected", "gameplay", "result", null, "25", "value", "25")]
        public void ProfileAndBonusSignals_LogTheirEvent(string change, string name, string st1, string st2, string st3,
            string value, string key, string expected)
        {
            Start();
            var profile = (ProfileModel)GameRun.Get<IProfileModel>();
            // The bonus signal is resolved from the GameplayUI context's own binder and not
            // through GameRun.Get.
            var ui = ((GameplayUIContext)UnityEngine.Object.FindObjectOfType<GameplayUIContextView>().context).injectionBinder;
            var output = GameRun.Capture(() =>
            {
                if (change == "nickname") profile.Nickname = "Ann";
                else if (change == "avatar") profile.Avatar = 2;
                else ui.GetInstance<CurrencyBonusCollectedSignal>().Dispatch(25);
            });

            var e = SentByAll(output, name).Single();
            AssertLevels(e, st1, st2, st3, value);
            Assert.Equal(expected, e[key]);
        }

        [Fact]
        public void LaunchOpened_FollowsOnlyOnceBothGameplayScenesAreLoaded()
        {
            var output = Start();
            SentByAll(output, "launch", "launch_opened");
            var ui = output.IndexOf("[GameplayUIContext] mapBindings()", StringComparison.Ordinal);
            // The GameplayUI bindings must be printed after launch and before launch_opened.
            Assert.InRange(ui, output.IndexOf("[HBI] event {event=launch,", StringComparison.Ordinal) + 1,
                output.IndexOf("[HBI] event {event=launch_opened,", StringComparison.Ordinal) - 1);

            // The gameplay scene alone is not enough.
            SceneManager.UnloadSceneAsync("GameplayUI");
            GameRun.Run("wait 0.1");
            // A fresh command is injected from the host binder and run while only the gameplay
            // scene is loaded. It sends launch and, even after a second, no launch_opened.
            var command = new OnAppStartAnalyticsEventCommand();
            Host.Binder().injector.Inject(command);
            var alone = GameRun.Capture(() =>
            {
                command.Execute();
                Host.Run("wait 1");
            });
            SentByAll(alone, "launch");

            var both = GameRun.Capture(() =>
            {
                // Loading GameplayUI back in produces launch_opened, so the waiting command sees
                // the second scene arrive.
                SceneManager.LoadScene("GameplayUI", LoadSceneMode.Additive);
                Host.Run("wait 0.1");
            });
            SentByAll(both, "launch_opened");
        }

        [Fact]
        public void PurchaseSuccess_LogsAttemptCompletedAndTheAppsFlyerRevenueEvent()
        {
            Start();
            // Makes the purchase succeed for this test.
            UnityEngine.Purchasing.UnityPurchasing.SetPaidForTests(true);
            var output = GameRun.Run("click RemoveAdsButton");

            var sent = SentByAll(output, "attempt", "completed", "af_purchase");
            // The completed event carries the price as 299, while af_revenue carries 2.99 in USD.
            AssertLevels(sent[1], "iap_purchase", "remove_ads", null, "299");
            Assert.Equal(new Dictionary<string, string> { { "event", "af_purchase" }, { "af_revenue", "2.99" }, { "af_currency", "USD" } },
                sent[2]);
        }

        [Fact]
        public void SendAnalyticsEvent_SkipsAnUnsupportedParameterAndStillSends()
        {
            Start();
            var output = GameRun.Capture(() => HApi.SendAnalyticsEvent("level_up",
                new AnalyticsParamData("level", 3), new AnalyticsParamData("when", DateTime.Now)));

            var e = SentByAll(output, "level_up").Single();
            Assert.Contains("[Analytics] Wrong parameter type: when", output);
            Assert.Equal("3", e["level"]);
            Assert.False(e.ContainsKey("when"));
            Assert.Empty(CommonParameters.Except(e.Keys));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ButtonSound_PlaysTheConfiguredClipOnlyWhileSoundIsOn(bool soundOn)
        {
            GameRun.Start();
            if (!soundOn)
            {
                // Switching sound off needs the saved key plus a restart that keeps data, which
                // the model check below confirms.
                HPlayerPrefs.SetInt("CalsaLio.Audio.sound", 0);
                GameRun.Start(keepData: true);
            }
            Assert.Equal(soundOn, GameRun.Get<IAudioSettingsModel>().SoundEnabled);
            // As ShowRateWindowCommand opens it after enough games.
            GameRun.Get<WindowFactory>().CreateWindow<RateWindow>().Show();
            GameRun.Run("wait 1", "click CloseRateWindowButton");

            // Assert.Single with a predicate requires exactly one AudioSource holding the "Button"
            // clip.
            var source = Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip != null && s.clip.name == "Button");
            Assert.Equal(soundOn, source.isPlaying);
        }

        [Fact]
        public void Music_IsMutedWhileAnAdPlaysAndRestoredAfterwardsWithoutSaving()
        {
            Start();
            var settings = GameRun.Get<IAudioSettingsModel>();
            // A one-second mono clip: 44100 samples at 44100 Hz.
            var music = HApi.PlayMusic(AudioClip.Create("Music", 44100, 1, 44100, false));
            Assert.True(music.isPlaying && !music.mute);

            HApi.ShowCustomRewardAd(finished => { });
            Assert.True(music.mute);
            Assert.False(settings.MusicEnabled);
            // GetInt returns the default 1 when the key is missing, so this passes whether the
            // setting was saved as 1 or never saved. It only fails if 0 was written.
            Assert.Equal(1, HPlayerPrefs.GetInt("CalsaLio.Audio.music", 1));

            GameRun.Run("click AdFinished");
            Assert.False(music.mute);
            Assert.True(settings.MusicEnabled);
        }
    }
}
