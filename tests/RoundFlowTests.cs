/*
 * Drives whole rounds through the running game and then checks, in isolation, the rules those
 * rounds rest on. GameRun.Start boots the game and GameRun.Run plays a script of waits, taps,
 * clicks and focus changes, returning the log text that some tests search for events. State is
 * read back through HApi, injected models fetched with GameRun.Get, and which buttons and views
 * are visible. The rule tests build a small binder around GameEndModel, or call HApi directly
 * after a one-second warm-up.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Services.MoPubService;
using CalsaLio.API;
using CalsaLio.Core.Models;
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.Continue;
using CalsaLio.GameplayUI.Score;
using CalsaLio.Score;
using CalsaLio.Statistics.API;
using H.Games.KeepJumping.Controllers;
using H.Games.KeepJumping.Tutorial;
using strange.extensions.injector.impl;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// The round's course through the program: loss, continue or end, restart, pause and resume,
    /// the best score and the statistics; then the rules those rest on.
    /// </summary>
    public class RoundFlowTests
    {
        /// <summary>
        /// With seed 1 the first round stops at the first jump ring (tutorial slow motion); the
        /// tap there jumps for 3 points and the player then walks off the path.
        /// </summary>
        private static readonly string[] LoseFirstRound = { "wait 1", "tap", "wait 3", "tap", "wait 10" };

        /// <summary>
        /// A button counts as shown only when it is active, enabled and interactable, matched by
        /// GameObject name.
        /// </summary>
        private static bool Shown(string button) =>
            Object.FindObjectsOfType<Button>().Any(b => b.name == button && b.isActiveAndEnabled && b.interactable);

        /// <summary>
        /// FindObjectOfType skips inactive objects, so a hidden view counts as not shown.
        /// </summary>
        private static bool Shown<T>() where T : Object => Object.FindObjectOfType<T>() != null;

        /// <summary>
        /// Session statistics, so a program restart sets the count back to 0.
        /// </summary>
        private static int Deaths => GameRun.Get<ISessionStatistics>().DeathsCount;

        [Theory]
        [InlineData(false, new[] { "click ContinueButton" })]
        [InlineData(true, new[] { "click ContinueButton", "wait 1", "click AdFinished" })]
        public void Loss_OffersContinue_AndAFinishedRewardedAdRespawnsThePlayerWhoPlaysOn(bool editor, string[] watchAd)
        {
            GameRun.Start(editor: editor);
            GameRun.Run(LoseFirstRound);

            Assert.True(GameMaster.Player.IsDead);
            Assert.True(Shown("ContinueButton") && Shown("NoThanksButton"));
            Assert.False(Shown("RestartButton") || Shown("PauseButton"));
            Assert.True(Shown<CurrentScoreView>());
            Assert.False(Shown<GameplayBestScoreView>());
            Assert.Equal(1, Deaths);
            // The loss is not yet a finished game, so nothing is counted until the game ends.
            Assert.Equal(0, HApi.GetGamesPlayedCount());

            Assert.Contains("event=game_continued", GameRun.Run(watchAd));
            GameRun.Run("wait 1");
            Assert.False(GameMaster.Player.IsDead);
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Shown("PauseButton"));
            Assert.False(Shown("ContinueButton") || Shown("NoThanksButton") || Shown("QuitButton"));
            // A continue keeps the 3 points from before the loss.
            Assert.Equal(3, GameRun.Get<IScoreModel>().CurrentScore);

            float z = GameMaster.Player.transform.position.z;
            GameRun.Run("tap", "wait 1");
            // After the continue the player moves forward again on z.
            Assert.True(GameMaster.Player.transform.position.z > z);
        }

        [Fact]
        public void NoThanks_EndsTheGame_WritesTheBestScoreAndCountsTheGame()
        {
            GameRun.Start();
            GameRun.Run(LoseFirstRound);
            GameRun.Run("click NoThanksButton", "wait 1");

            Assert.True(Shown("RestartButton"));
            Assert.False(Shown("ContinueButton") || Shown("NoThanksButton"));
            Assert.True(Shown<CurrentScoreView>() && Shown<GameplayBestScoreView>());
            Assert.Equal(3, HApi.GetBestScore());
            // The round is counted as a played game only once the player declines to continue.
            Assert.Equal(1, HApi.GetGamesPlayedCount());
            Assert.Equal(1, Deaths);
        }

        [Fact]
        public void Restart_ResetsTheScore_ReloadsTheGameplayScene_AndTheNextTapStartsAFreshRound()
        {
            GameRun.Start();
            GameRun.Run(LoseFirstRound);
            GameRun.Run("click NoThanksButton", "wait 1");
            var oldMaster = GameRun.Master;

            GameRun.Run("click RestartButton", "wait 1");

            // A different Master means the gameplay scene was reloaded.
            Assert.NotSame(oldMaster, GameRun.Master);
            Assert.Equal(0, GameRun.Get<IScoreModel>().CurrentScore);
            Assert.Equal(Vector3.zero, GameMaster.Player.transform.position);
            // After the restart the round waits for a tap, with the player at the origin and only
            // the best score shown.
            Assert.False(GameRun.Master.IsInGameplay);
            Assert.False(Shown("RestartButton"));
            Assert.True(Shown<GameplayBestScoreView>());
            Assert.False(Shown<CurrentScoreView>());

            Assert.Contains("game_started", GameRun.Run("tap", "wait 1"));
            Assert.True(GameRun.Master.IsInGameplay);
            Assert.True(Shown("PauseButton"));
        }

        /// <summary>Both the pause button and a focus loss during play pause; resume goes on.</summary>
        [Theory]
        [InlineData("click PauseButton")]
        [InlineData("focus off")]
        public void Pause_StopsTime_UntilResume(string pause)
        {
            GameRun.Start();
            GameRun.Run("wait 1", "tap", "wait 1");

            GameRun.Run(pause, "wait 1");
            float z = GameMaster.Player.transform.position.z;
            GameRun.Run("wait 1");

            Assert.Equal(0f, Time.timeScale);
            // The wait of one second with a time scale of 0 must leave the player exactly where it
            // was.
            Assert.Equal(z, GameMaster.Player.transform.position.z);
            Assert.True(Shown("ResumeButton"));
            Assert.False(Shown("PauseButton"));
            Assert.True(Shown<CurrentScoreView>() && Shown<GameplayBestScoreView>());

            // Half a second after resuming is enough for the player to move forward again.
            GameRun.Run("click ResumeButton", "wait 0.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(GameMaster.Player.transform.position.z > z);
            Assert.True(Shown("PauseButton"));
            Assert.False(Shown("ResumeButton"));
        }

        [Fact]
        public void BestScore_SurvivesAProgramRestart_AndTheNewBestPopupShowsOnceItIsPassed()
        {
            GameRun.Start();
            GameRun.Run(LoseFirstRound);
            GameRun.Run("click NoThanksButton", "wait 1");

            // keepData keeps the stored data, so the best score and games played carry over. The
            // session count rises to 2, while session deaths start at 0.
            GameRun.Start(keepData: true);
            Assert.Equal(3, HApi.GetBestScore());
            Assert.Equal(1, HApi.GetGamesPlayedCount());
            Assert.Equal(2, GameRun.Get<ILifetimeStatistics>().SessionsCount);
            Assert.Equal(0, Deaths);
            Assert.Equal("Best 3", Object.FindObjectOfType<GameplayBestScoreView>().GetComponent<Text>().text);

            // The same first round reaches 3 again: a tie, no popup.
            GameRun.Run(LoseFirstRound);
            Assert.Equal(3, GameRun.Get<IScoreModel>().CurrentScore);
            Assert.False(Shown<HighScoreMarker>());

            // After a continue, one more jump passes the old best.
            GameRun.Run("click ContinueButton", "wait 1", "tap", "wait 0.5", "tap", "wait 2");
            Assert.Equal(4, GameRun.Get<IScoreModel>().CurrentScore);
            Assert.True(Shown<HighScoreMarker>());
        }

        /// <summary>Fakes only whether the rewarded ad is ready.</summary>
        private class AdsReady : IFullscreenAdsModel
        {
            public bool ready;
            public OnAdCompleteSignal OnAdComplete => null;
            /// <summary>
            /// Ready only for the Custom placement, and only when ready is set.
            /// </summary>
            public bool IsAdReady(AdPlacement placement) => ready && placement == AdPlacement.Custom;
            public bool TryShowAd(AdPlacement placement) => false;
            public void SetConsent(bool consent) { }
            public string GetProviderId() => "fake";
        }

        /// <summary>
        /// A loss ends the game when no rewarded ad is ready or the round was already continued;
        /// a restart makes the next round eligible again.
        /// </summary>
        [Theory]
        [InlineData(false, false, false)]
        [InlineData(true, true, false)]
        [InlineData(true, true, true)]
        public void TryEndGame_OffersOneContinuePerRound_OnlyWithARewardedAdReady(bool adReady, bool continued, bool restarted)
        {
            var binder = new InjectionBinder();
            foreach (var signal in new[] { typeof(GameStartSignal), typeof(GameRestartSignal), typeof(GameContinueSignal),
                         typeof(GameLostSignal), typeof(GameEndSignal), typeof(OnContinueStartSignal) })
                binder.Bind(signal).ToSingleton();
            binder.Bind<IFullscreenAdsModel>().ToValue(new AdsReady { ready = adReady });
            // As a singleton, the model that Init wires to the signals is the same one whose
            // TryEndGame is called below.
            binder.Bind<IGameEndModel>().To<GameEndModel>().ToSingleton();
            var model = binder.GetInstance<IGameEndModel>();
            model.Init();
            int lost = 0, offers = 0, ends = 0;
            binder.GetInstance<GameLostSignal>().AddListener(() => lost++);
            binder.GetInstance<OnContinueStartSignal>().AddListener(() => offers++);
            binder.GetInstance<GameEndSignal>().AddListener(() => ends++);
            // These dispatches run before the loss, setting the model's state for the round.
            if (continued) binder.GetInstance<GameContinueSignal>().Dispatch();
            if (restarted) binder.GetInstance<GameRestartSignal>().Dispatch();

            // The rows work out as follows. (false, false, false): no ad, so the game ends. (true,
            // true, false): the round was already continued, so it ends. (true, true, true): the
            // restart makes the round eligible again, so a continue is offered.
            bool offered = adReady && (!continued || restarted);
            // TryEndGame returns true when the game ends and false when a continue is offered.
            Assert.Equal(!offered, model.TryEndGame());
            // Every call counts exactly one loss, then either one continue offer or one game end.
            Assert.Equal((1, offered ? 1 : 0, offered ? 0 : 1), (lost, offers, ends));
        }

        /// <summary>HApi.UpdateBestScore writes and announces only a strictly higher score.</summary>
        [Theory]
        [InlineData(5, 5)]
        [InlineData(6, 6)]
        public void UpdateBestScore_WritesOnlyAHigherScore(int score, int expectedBest)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            HApi.SetCurrentScore(5);
            HApi.UpdateBestScore();
            int announced = 0;
            // The listener is added after the first update, so only the second update can be
            // counted.
            GameRun.Get<IScoreModel>().OnBestScoreChange.AddListener(best => announced++);

            HApi.SetCurrentScore(score);
            HApi.UpdateBestScore();

            Assert.Equal(expectedBest, HApi.GetBestScore());
            // An equal score of 5 leaves the best at 5 and announces nothing. A score of 6 is
            // written and announced once.
            Assert.Equal(score > 5 ? 1 : 0, announced);
        }

        /// <summary>Removing more than the balance is refused and changes nothing.</summary>
        [Theory]
        [InlineData(60, false, 50, 0)]
        [InlineData(50, true, 0, 50)]
        public void TryRemoveSoftCurrency_RefusesMoreThanTheBalance(int amount, bool removed, int balance, int spent)
        {
            GameRun.Start();
            GameRun.Run("wait 1");
            HApi.AddSoftCurrency(50);

            // Removing 60 from a balance of 50 is refused. Removing exactly 50 succeeds and leaves
            // 0.
            Assert.Equal(removed, HApi.TryRemoveSoftCurrency(amount));
            Assert.Equal(balance, HApi.GetSoftCurrency());
            var statistics = GameRun.Get<IEconomyStatistics>().SoftCurrencyBalance;
            // added stays 50 in both cases, and spent grows only when the removal succeeds.
            Assert.Equal((50, spent), (statistics.added, statistics.spent));
        }
    }
}
