/*
 * Registers the ad signals, the provider back ends, the ad models and the commands that react to
 * game and ad events, and binds the editor ad views to their mediators. Execute runs in a fixed
 * order: signals first, then providers, then models, then commands and mediators. Each binding
 * marked CrossContext is shared with the other contexts. MuteMusicOnAdShowCommand and
 * RestoreMusicOnAdCompleteCommand share a static flag, so music muted by an ad is restored only by
 * that ad's completion.
 */
using CalsaLio.Ads.API.Models;
using CalsaLio.Ads.API.Signals;
using CalsaLio.Ads.Implementation.Commands;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Ads.Implementation.EditorAds;
using CalsaLio.Ads.Implementation.Models;
using CalsaLio.Ads.Implementation.Services;
using CalsaLio.Ads.Implementation.Services.MoPubService;
using CalsaLio.Audio.Commands;
using CalsaLio.Config;
using CalsaLio.Core.Signals;
using CalsaLio.GDPR.API;
using CalsaLio.Strange;
using UnityEngine;

namespace CalsaLio.Ads.ContextBinding
{
    /// <summary>
    /// Picks the ad providers for this run and binds the ad models, signals and commands.
    /// </summary>
    public class BindAdsCommand : HBindCommand
    {
        /// <summary>
        /// Read only in BindProviders, to get the AdsConfig.
        /// </summary>
        [Inject] private IConfigService configService;

        public override void Execute()
        {
            // The signals must be bound before BindProviders, which takes the OnAdShowSignal
            // instance from the binder when it builds the editor fullscreen service.
            injectionBinder.Bind<OnAdShowSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<OnAdCompleteSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<BannerShowSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<BannerHideSignal>().ToSingleton().CrossContext();
            injectionBinder.Bind<ShowCustomAdSignal>().ToSingleton().CrossContext();

            // Providers are bound before the models, so the models find a bound provider when they
            // are built.
            BindProviders();
            injectionBinder.Bind<FullscreenAdsModel>().ToSingleton().CrossContext();
            injectionBinder.Bind<BannerAdsModel>().ToSingleton().CrossContext();
            // GetInstance on the next line builds AdsEnabledModel right away, so anything it
            // injects must already be bound here.
            injectionBinder.Bind<IAdsEnabledModel>().To<AdsEnabledModel>().ToSingleton().CrossContext();
            // Fullscreen callers go through the remove-ads gate, which wraps FullscreenAdsModel.
            injectionBinder.Bind<IFullscreenAdsModel>().ToValue(injectionBinder.GetInstance<IAdsEnabledModel>()).CrossContext();
            // Only bound here; InitCoreCommand calls its Init.
            injectionBinder.Bind<BannerPhaseModel>().ToSingleton().CrossContext();

            commandBinder.Bind<ShowCustomAdSignal>().To<ShowCustomAdCommand>();
            // The end and restart of a game are the two moments that may show an interstitial.
            commandBinder.Bind<GameEndSignal>().To<TryShowDeathAdCommand>();
            commandBinder.Bind<GameRestartSignal>().To<TryShowRestartAdCommand>();
            commandBinder.Bind<OnAdShowSignal>().To<MuteMusicOnAdShowCommand>();
            // All three commands react to the same completion: two update the last-ad statistics,
            // and one restores the music.
            commandBinder.Bind<OnAdCompleteSignal>()
                .To<UpdateLastAdDeathCommand>()
                .To<UpdateLastAdTimeCommand>()
                .To<RestoreMusicOnAdCompleteCommand>();

            mediationBinder.BindView<EditorAdView>().ToMediator<EditorAdMediator>();
            mediationBinder.BindView<EditorAdButton>().ToMediator<EditorAdButtonMediator>();
        }

        /// <summary>
        /// The editor simulates ads with its overlay; a device uses MoPub with the stored consent;
        /// without an ads config there are no ads.
        /// </summary>
        private void BindProviders()
        {
            IFullscreenAdsProviderService fullscreen;
            IBannerAdsProviderService banner;
            var adsConfig = configService.GetConfig<AdsConfig>();
            // The editor is checked first, so it always uses simulated ads even when an AdsConfig
            // exists.
            if (Application.isEditor)
            {
                fullscreen = new EditorFullscreenAdsService(injectionBinder.GetInstance<OnAdShowSignal>());
                banner = new MockBannerAdsService();
            }
            else if (adsConfig != null)
            {
                // The consent is read once, when the providers are built.
                var consent = PlayerConsents.GetAdsConsent();
                fullscreen = new MoPubFullScreenAdsService(adsConfig.MoPub, consent);
                banner = new MoPubBannerAdsService(adsConfig.MoPub, consent);
            }
            else
            {
                // A device build without an AdsConfig gets mock services, so callers still find
                // both interfaces bound.
                fullscreen = new MockFullscreenAdsService();
                banner = new MockBannerAdsService();
            }

            // Bound as values, so every context receives these exact instances.
            injectionBinder.Bind<IFullscreenAdsProviderService>().ToValue(fullscreen).CrossContext();
            injectionBinder.Bind<IBannerAdsProviderService>().ToValue(banner).CrossContext();
        }
    }
}
