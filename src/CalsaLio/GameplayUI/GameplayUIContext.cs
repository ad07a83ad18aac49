/*
 * Strange IoC context for the gameplay UI. mapBindings pairs the UIColor and UIFont views with
 * their mediators directly, then maps two context signals to command chains. The bindings signal
 * runs the per-feature bind commands, and the post-bindings signal runs initialisation commands
 * for game-state and continue analytics and for cross promo.
 */
using CalsaLio.Ads.ContextBinding;
using CalsaLio.Analytics.Commands;
using CalsaLio.Core;
using CalsaLio.Core.Signals;
using CalsaLio.GameplayUI.BottomMenu;
using CalsaLio.GameplayUI.Currency;
using CalsaLio.GameplayUI.CrossPromo.ContextBinding;
using CalsaLio.GameplayUI.RedirectLinks;
using CalsaLio.GameplayUI.Score;
using CalsaLio.GameplayUI.TopBar;
using CalsaLio.Purchases.Commands;
using CalsaLio.Quit;
using CalsaLio.Strange;
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;
using JetBrains.Annotations;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace CalsaLio.GameplayUI
{
    [UsedImplicitly]
    public class GameplayUIContext : HContext
    {
        public GameplayUIContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void mapBindings()
        {
            Debug.Log("[GameplayUIContext] mapBindings()");
            mediationBinder.BindView<UIColor>().ToMediator<UIColorMediator>();
            mediationBinder.BindView<UIFont>().ToMediator<UIFontMediator>();

            // InSequence runs each command after the previous one, in the listed order, so moving
            // an entry changes when its bindings become available to the ones after it.
            commandBinder.Bind<HMapContextBindingsSignal>()
                .To<BindBottomBarCommand>()
                .To<BindRedirectLinksCommand>()
                .To<BindScoreViewsCommand>()
                .To<CalsaLio.Economy.Currency.Bonus.Commands.BindCurrencyViewsCommand>()
                .To<Rater.ContextBinding.BindRaterCommand>()
                .To<BindGameplayUIAnalyticsCommand>()
                .To<BindCrossPromo>()
                .To<BindCrossPromoAnalytics>()
                .To<BindRemoveAdsUIButtonCommand>()
                .To<Ads.ContextBinding.BindFittingForBannerCommand>()
                .To<BindTopBarCommand>()
                .InSequence();

            // These init commands form a second sequence on a separate signal, kept apart from the
            // bind chain above.
            commandBinder.Bind<HPostContextBindingsSignal>()
                .To<InitGameStateAnalyticsCommand>()
                .To<InitContinueAnalyticsCommand>()
                .To<InitCrossPromo>()
                .InSequence();
        }
    }
}
