using CalsaLio.Ads.ContextBinding;
using CalsaLio.Analytics.Commands;
using CalsaLio.API.Commands;
using CalsaLio.AsyncLoader.Commands;
using CalsaLio.Audio.Commands;
using CalsaLio.Core.Commands;
using CalsaLio.Core.ContextBinding;
using CalsaLio.Quit;
using CalsaLio.Rate.ContextBinding;
using CalsaLio.Score;
using CalsaLio.Strange;
using JetBrains.Annotations;
using UnityEngine;

namespace CalsaLio.Core
{
    /// <summary>
    /// The application context: binds the framework's models, signals and commands, initialises
    /// them, then loads the gameplay scenes.
    /// </summary>
    [UsedImplicitly]
    public class CoreContext : HContext
    {
        public CoreContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            Debug.Log("[CoreContext] mapBindings()");

            // Run in order: the later commands inject what the earlier ones bound.
            commandBinder.Bind<HMapContextBindingsSignal>()
                .To<BindCoreCommand>()
                .To<BindScoreCommand>()
                .To<BindAudioCommand>()
                .To<BindAdsCommand>()
                .To<BindAsyncLoaderCommand>()
                .To<BindAnalyticsCommand>()
                .To<BindGameFlowCommand>()
                .To<BindRaterWindowCommand>()
                .To<BindQuitWindowCommand>()
                .InSequence();

            // HApi is ready before the gameplay scenes load, since their objects call it on wake.
            commandBinder.Bind<HPostContextBindingsSignal>()
                .To<InitAudioCommand>()
                .To<InitHApiCommand>()
                .To<InitCoreCommand>()
                .To<InitAnalyticsCommand>()
                .To<OnAppStartAnalyticsEventCommand>()
                .To<LoadGameplayScenesCommand>()
                .InSequence();
        }
    }
}
