/*
 * Decides rate-button visibility from lifetime games played and opens the store page. On Android
 * the link uses the app's bundle identifier, and on iOS the app id from AppIdentificationConfig.
 * On other platforms BuildLink returns an empty string, and OpenRatingPage logs an error instead
 * of opening anything. IsRated is stored through BoolPP.
 */
using CalsaLio.GameplayUI.Rater.API;
using CalsaLio.Statistics;
using CalsaLio.Statistics.API;
using CalsaLio.Utils;
using JetBrains.Annotations;
using CalsaLio.Config;
using UnityEngine;
using CalsaLio.Utils.PlayerPrefs;

namespace CalsaLio.GameplayUI.Rater.Implementation
{
    [UsedImplicitly]
    public class RaterModel : IRaterModel
    {
        private const string ANDROID_LINK_TEMPLATE = "https://play.google.com/store/apps/details?id={0}";
        private const string IOS_LINK_TEMPLATE = "https://itunes.apple.com/us/app/id{0}";
        /// <summary>
        /// The key string identifies the stored flag, so changing it starts every player back at
        /// the default of false.
        /// </summary>
        private readonly BoolPP isRated = new BoolPP("CalsaLio.GameplayUI.Rater.isRated", false);
        
        [Inject] private ILifetimeStatistics lifetimeStatistics { get; set; }
        [Inject] private IConfigService configService { get; set; }

        public bool IsRated
        {
            // Reads through BoolPP's conversion to bool, while the setter writes Value.
            get => isRated;
            set => isRated.Value = value;
        }

        public bool CanShowRaterButton()
        {
            var raterConfig = configService.GetConfig<RaterConfig>();
            // Example with GamesBeforeFirstShow of 1: after 0 games the result is false, and after
            // 1 game it is true.
            return lifetimeStatistics.GamesPlayed >= raterConfig.ButtonConfig.GamesBeforeFirstShow;
        }

        public void OpenRatingPage()
        {
            var link = BuildLink();
            // Also catches the empty string that BuildLink returns on platforms other than Android
            // and iOS.
            if (string.IsNullOrEmpty(link))
            {
                Debug.LogErrorFormat($"[{nameof(RaterModel)}] Link is null or empty! Please check Templates or AppIndentificationConfig");
                return;
            }

            Application.OpenURL(link);
        }


        private string BuildLink()
        {
            if (ApplicationUtil.Platform == RuntimePlatform.Android)
            {
                return string.Format(ANDROID_LINK_TEMPLATE, Application.identifier);
            }

            if (ApplicationUtil.Platform == RuntimePlatform.IPhonePlayer)
            {
                return string.Format(IOS_LINK_TEMPLATE, configService.GetConfig<AppIdentificationConfig>().IOSAppId);
            }

            return string.Empty;
        }
    }
}
