/*
 * Static facade that gives gameplay code access to score, currency, custom saves, configs, audio,
 * ads, analytics, statistics, chromakey state and dev actions. Init resolves each service once
 * from the injection binder into static fields, and most methods then forward to those fields or
 * fire a signal looked up in the binder at call time. Every other method needs Init to have run
 * first, because the fields start null; GetCustomSave, SetCustomSave and GetBestScore instead
 * check customSaveModel and fall back. The four UnityAction properties run the other way: commands
 * and components raise them so that outside code can react to pause, continue, customization and
 * chromakey changes.
 */
using CalsaLio.Ads;
using CalsaLio.Ads.API;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Analytics;
using CalsaLio.Audio.API;
using CalsaLio.Config;
using CalsaLio.Core.Models;
using CalsaLio.Core.Signals;
using CalsaLio.Development.API.Models;
using CalsaLio.Economy;
using CalsaLio.Save;
using CalsaLio.Score;
using CalsaLio.Statistics.API;
using CalsaLio.Statistics.Implementation.Signals;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.API
{
    public static class HApi
    {
        /// <summary>
        /// Plain delegates; the commands raise them through the null-safe Dispatch extension.
        /// </summary>
        [PublicAPI] public static UnityAction<bool> OnGamePause { get; set; }
        [PublicAPI] public static UnityAction OnGameContinue { get; set; }
        [PublicAPI] public static UnityAction<CustomizationID> OnCustomizationItemActivated { get; set; }
        /// <summary>
        /// Carries the key color and whether chromakey is on; ChromakeyComponent subscribers
        /// recolor their targets on each change.
        /// </summary>
        [PublicAPI] public static UnityAction<Color, bool> OnChromakeyStateSwitched { get; set; }
        
        private static IDevCustomActionsModel devCustomActionsModel;
        private static IInjectionBinder injectionBinder;
        private static ICustomSaveModel customSaveModel;
        private static IScoreModel scoreModel;
        private static IConfigService configService;
        private static IAudioPlayerModel audioPlayer;
        private static IEconomyModel economyModel;
        private static IFullscreenAdsModel fullscreenAdsModel;
        private static IAnalyticsService analyticsService;
        private static AnalyticsEventFactory analyticsEventFactory;
        private static ILifetimeStatistics lifetimeStatistics;
        private static IChromakeyModel chromakeyModel;

        [PublicAPI]
        public static void StartGame()
        {
            // The signal is fetched from the binder on every call rather than cached by Init.
            injectionBinder.GetInstance<GameStartSignal>().Dispatch();
        }

        [PublicAPI]
        public static void LoseGame()
        {
            injectionBinder.GetInstance<IGameEndModel>().TryEndGame();
        }

        [PublicAPI]
        public static T GetConfig<T>() where T : AbstractConfig
        {
            return configService.GetConfig<T>();
        }

        [PublicAPI]
        public static T GetCustomSave<T>() where T : new()
        {
            // Before Init, or without a save model, this returns a freshly constructed T instead
            // of reading the save.
            return customSaveModel == null ? new T() : customSaveModel.GetCustom<T>();
        }

        [PublicAPI]
        public static void SetCustomSave<T>(T save)
        {
            // Without a save model the value is dropped with no error.
            customSaveModel?.SetCustom(save);
        }

        [PublicAPI]
        public static void SetCurrentScore(int score)
        {
            scoreModel.CurrentScore = score;
        }

        [PublicAPI]
        public static void UpdateBestScore()
        {
            injectionBinder.GetInstance<UpdateBestScoreSignal>().Dispatch();
        }

        [PublicAPI]
        public static int GetBestScore()
        {
            // Returns 0 while customSaveModel is null; otherwise it reads the best score from
            // scoreModel.
            return customSaveModel == null ? 0 : scoreModel.BestScore;
        }

        [PublicAPI]
        public static void AddSoftCurrency(int amount)
        {
            // Adds the amount as given, with no range check.
            economyModel.SoftCurrency += amount;
        }

        [PublicAPI]
        public static bool TryRemoveSoftCurrency(int amount)
        {
            // Spends only when the balance covers the amount. With 50 held, 30 leaves 20 and
            // returns true, while 60 changes nothing and returns false.
            if (economyModel.SoftCurrency >= amount)
            {
                economyModel.SoftCurrency -= amount;

                return true;
            }

            return false;
        }

        [PublicAPI]
        public static int GetSoftCurrency()
        {
            return economyModel.SoftCurrency;
        }

        [PublicAPI]
        public static string GetActiveCustomizationItemID(string category)
        {
            return economyModel.GetActiveCustomizationItemID(category);
        }

        [PublicAPI]
        public static AudioSource PlaySfx(AudioClip clip)
        {
            return audioPlayer.PlaySfx(clip);
        }

        [PublicAPI]
        public static AudioSource PlayMusic(AudioClip clip)
        {
            return audioPlayer.PlayMusic(clip);
        }

        [PublicAPI]
        public static bool IsCustomRewardAdReady()
        {
            // Checks only the Custom ad placement.
            return fullscreenAdsModel.IsAdReady(AdPlacement.Custom);
        }

        [PublicAPI]
        public static void ShowCustomRewardAd(UnityAction<bool> onComplete)
        {
            // Only dispatches the signal, so the outcome reaches the caller later through
            // onComplete rather than as a return value.
            injectionBinder.GetInstance<ShowCustomAdSignal>().Dispatch(onComplete);
        }

        [PublicAPI]
        public static void AddCustomDevAction(string name, UnityAction action)
        {
            devCustomActionsModel.AddCustomAction(name, action);
        }

        [PublicAPI]
        public static void RemoveCustomDevAction(string name)
        {
            devCustomActionsModel.RemoveCustomAction(name);
        }

        [PublicAPI]
        public static void SendAnalyticsEvent(string name, params AnalyticsParamData[] parameters)
        {
            // Builds the event through the factory and lets each parameter add itself, with
            // unsupported types skipped and logged. The finished event is then logged once; with
            // no parameters it is sent bare.
            var analyticsEvent = analyticsEventFactory.CreateEvent(name);

            foreach (var param in parameters)
            {
                param.TryAddToEvent(analyticsEvent);
            }

            analyticsService.LogEvent(analyticsEvent);
        }

        /// <summary>
        /// Counts a player tap in the lifetime statistics.
        /// </summary>
        [PublicAPI]
        public static void RegisterTap()
        {
            injectionBinder.GetInstance<TapSignal>().Dispatch();
        }

        [PublicAPI]
        public static int GetGamesPlayedCount()
        {
            return lifetimeStatistics.GamesPlayed;
        }
        
        [PublicAPI]
        public static bool IsChromakeyEnabled() => chromakeyModel.IsEnabled;

        [PublicAPI]
        public static Color GetChromakeyColor() => chromakeyModel.Color;
        
        public static void Init(IInjectionBinder newInjectionBinder)
        {
            // The binder is stored first because StartGame, LoseGame, UpdateBestScore,
            // ShowCustomRewardAd and RegisterTap resolve their signals or models from it on each
            // call.
            injectionBinder = newInjectionBinder;

            // Each service is resolved once here, and calling Init again replaces the cached
            // references with whatever the new binder supplies.
            customSaveModel = injectionBinder.GetInstance<ICustomSaveModel>();
            scoreModel = injectionBinder.GetInstance<IScoreModel>();
            configService = injectionBinder.GetInstance<IConfigService>();
            audioPlayer = injectionBinder.GetInstance<IAudioPlayerModel>();
            economyModel = injectionBinder.GetInstance<IEconomyModel>();
            devCustomActionsModel = injectionBinder.GetInstance<IDevCustomActionsModel>();
            fullscreenAdsModel = injectionBinder.GetInstance<IFullscreenAdsModel>();
            analyticsService = injectionBinder.GetInstance<IAnalyticsService>();
            analyticsEventFactory = injectionBinder.GetInstance<AnalyticsEventFactory>();
            lifetimeStatistics = injectionBinder.GetInstance<ILifetimeStatistics>();
            chromakeyModel = injectionBinder.GetInstance<IChromakeyModel>();
        }
    }
}
