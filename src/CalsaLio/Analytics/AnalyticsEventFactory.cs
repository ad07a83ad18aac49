/*
 * Builds every analytics event with a common set of user, session, economy, score and ads
 * parameters, read from injected models at the moment of the call. Commands then add their
 * categories, value and any extra parameters to the event returned.
 */
using CalsaLio.Ads.API.Models;
using CalsaLio.Analytics.Extensions;
using CalsaLio.Auth;
using CalsaLio.Config;
using CalsaLio.Database;
using CalsaLio.Economy;
using CalsaLio.Profile;
using CalsaLio.Score;
using CalsaLio.Statistics.API;
using JetBrains.Annotations;

namespace CalsaLio.Analytics
{
    [UsedImplicitly]
    public class AnalyticsEventFactory
    {
        /// <summary>
        /// Filled in by injection; these must be bound before CreateEvent is called.
        /// </summary>
        [Inject] private IAuthService auth;
        [Inject] private ILifetimeStatistics lifetimeStats;
        [Inject] private IEconomyStatistics economyStats;

        [Inject] private IProfileModel profile;
        [Inject] private IConfigService config;
        [Inject] private IEconomyModel economy;
        [Inject] private IScoreModel score;
        [Inject] private IAdsEnabledModel adsModel;

        /// <summary>
        /// Nothing is cached. The config lookup and every model read run on each call, so each
        /// event reflects the state at that time, such as the latest best score. The parameter keys
        /// here are literal strings, not constants from AnalyticsCategory.
        /// </summary>
        public AnalyticsEvent CreateEvent(string eventName)
        {
            return AnalyticsEvent.Create(eventName)
                .Parameter("sku", config.GetConfig<AnalyticsConfig>().HBI.Sku)
                .Parameter("id",             auth.UserID)
                .Parameter("id_type",        auth.GetUserIDType())
                .Parameter("sessions",       lifetimeStats.SessionsCount)
                .Parameter("avatar_id",      profile.Avatar)
                .Parameter("nickname",       profile.Nickname)
                .Parameter("online",         ConnectionMonitor.IsConnected)
                .Parameter("chips",          economy.SoftCurrency)
                .Parameter("best_score",     score.BestScore)
                .Parameter("taps",           lifetimeStats.TapsCount)
                .Parameter("games",          lifetimeStats.GamesPlayed)
                .Parameter("gifts_claimed",  economyStats.RetentionBonusesClaimed)
                .Parameter("chips_added",    economyStats.SoftCurrencyBalance.added)
                .Parameter("chips_spent",    economyStats.SoftCurrencyBalance.spent)
                .Parameter("rewards",        adsModel.IsRewardedAdsEnabled)
                .Parameter("ads_status",     adsModel.IsAdsEnabled);
        }
    }
}
