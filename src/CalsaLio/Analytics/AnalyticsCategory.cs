/*
 * Holds the fixed strings used as analytics event names, category levels and parameter keys.
 * Nesting follows the category tree. A constant such as Gameplay.RESULT names a sub-level, and the
 * nested class with the matching name, Gameplay.Result, holds the events logged under it. The
 * commands pass these levels to ST1, ST2 and ST3. Params classes hold parameter keys. The string
 * values are what get reported, so renaming a constant stays local but changing a value changes
 * the data sent.
 */
namespace CalsaLio.Analytics
{
    /// <summary>
    /// The top-level values are the first category level, which the analytics commands pass to ST1.
    /// </summary>
    public static class AnalyticsCategory
    {
        public const string LAUNCH = "launch";
        public const string MONETIZATION = "monetization";
        public const string IAP_PURCHASE = "iap_purchase";
        public const string MENU = "menu";
        public const string GAMEPLAY = "gameplay";

        #region Gameplay

        /// <summary>
        /// Event names for game sessions; the commands log these with ST1 set to GAMEPLAY.
        /// </summary>
        public static class Gameplay
        {
            public const string GAME_STARTED = "game_started";
            public const string GAME_PAUSED = "game_paused";
            public const string GAME_RESUMED = "game_resumed";
            public const string GAME_FINISHED = "game_finished";
            public const string GAME_CONTINUED = "game_continued";
            public const string GAME_EXITED = "game_exited";
            public const string HSCORE_ = "hscore_";
            public const string FOCUS_LOST = "focus_lost";
            /// <summary>
            /// These two are second-level names, and each has a nested class below holding the
            /// events of that branch.
            /// </summary>
            public const string RESULT = "result";
            public const string CONTINUE = "continue";

            /// <summary>
            /// Events in the CONTINUE branch.
            /// </summary>
            public static class Continue
            {
                public const string CONTINUE_BUTTON_SHOWN = "continue_button_shown";
                public const string CONTINUE_BUTTON_CLICK = "continue_button_click";
                public const string CONTINUE_TIME_END = "continue_time_end";
                public const string NO_THANKS_BUTTON_SHOWN = "no_thanks_button_shown";
                public const string NO_THANKS_BUTTON_CLICK = "no_thanks_button_click";
            }

            /// <summary>
            /// Events under RESULT. REWARD_COLLECTED is logged with ST2 set to RESULT and the
            /// collected amount as its value.
            /// </summary>
            public static class Result
            {
                public const string REWARD_CLICKED = "reward_clicked";
                public const string REWARD_COLLECTED = "reward_collected";
                public const string REWARD_SHOWN = "reward_shown";
                public const string REDIRECT_BUTTON_SHOWN = "redirect_button_shown";
                public const string REDIRECT_BUTTON_CLICKED = "redirect_button_clicked";
            }
        }

        #endregion

        #region Iap purchase

        /// <summary>
        /// Purchase event names and outcome values. APPS_FLYER_PURCHASE and its Params carry the
        /// af_ prefixed names that AppsFlyer's purchase event uses.
        /// </summary>
        public static class IApPurchase
        {
            public const string APPS_FLYER_PURCHASE = "af_purchase";
            public const string ATTEMPT = "attempt";
            public const string COMPLETED = "completed";
            public const string CANCELLED = "cancelled";
            public const string FAILED = "failed";

            /// <summary>
            /// Restore outcomes are split by store platform.
            /// </summary>
            public const string RESTORE_GP = "restore_gp_iap_completed";
            public const string RESTORE_IOS_COMPLETED = "restore_ios_iap_completed";
            public const string RESTORE_IOS_FAILED = "restore_ios_iap_failed";

            /// <summary>
            /// Keys for the revenue and currency parameters on the AppsFlyer purchase event.
            /// </summary>
            public static class Params
            {
                public const string APPS_FLYER_REVENUE = "af_revenue";
                public const string APPS_FLYER_CURRENCY = "af_currency";
            }
        }

        #endregion

        #region Launch

        /// <summary>
        /// Launch.LAUNCH equals the top-level LAUNCH, so the launch event carries the same string
        /// as both its event name and its first category.
        /// </summary>
        public static class Launch
        {
            public const string LAUNCH = "launch";
            public const string RESUME = "resume";
            /// <summary>
            /// LAUNCH_OPENED is logged after LAUNCH, once the gameplay scenes have loaded.
            /// </summary>
            public const string LAUNCH_OPENED = "launch_opened";
            public const string BACK_OPENED = "back_opened";
        }

        #endregion

        #region Menu

        /// <summary>
        /// Menu sub-levels. The lowercase-valued constants name branches, and the nested classes
        /// with matching names hold their events.
        /// </summary>
        public static class Menu
        {
            public const string OPTIONS_CLOSED = "options_closed";
            public const string CUSTOM = "custom";
            public const string OPTIONS = "options";
            public const string BUTTON = "button";
            public const string RATE = "rate";
            public const string EXIT = "exit";

            public static class Custom
            {
                public const string PRESET_CHOSEN = "preset_chosen";
                public const string PRESET_UNLOCKED = "preset_unlocked";
                public const string PRESET_LOCKED = "preset_locked";
                public const string RETENTION = "retention";

                /// <summary>
                /// Retention sits under CUSTOM, and GIFT_CLAIMED events report the item with the
                /// keys in Retention.Params.
                /// </summary>
                public static class Retention
                {
                    public static string GIFT_CLAIMED = "gift_claimed";

                    /// <summary>
                    /// Several classes here are named Params at different depths, so refer to them
                    /// by full path to pick the right one.
                    /// </summary>
                    public static class Params
                    {
                        public const string ITEM_ID = "item_id";
                        public const string ITEM_VALUE = "item_value";
                    }
                }

                public static class Params
                {
                    public const string PRESET_ID = "preset_id";
                }
            }

            public static class Button
            {
                public const string RANK_CLICKED = "rank_clicked";
                public const string RANK_CLOSED = "rank_closed";
                public const string OPTIONS_CLICKED = "options_clicked";
                public const string PRESETS_CLICKED = "presets_clicked";
                public const string RATE_SHOWN = "rate_shown";
                public const string RATE_CLICKED = "rate_clicked";
                public const string CROSS_PROMO = "cross_promo";

                /// <summary>
                /// CrossPromo events name the promoted game with the GAME_NAME key.
                /// </summary>
                public static class CrossPromo
                {
                    public const string CROSS_PROMO_CLICK = "cross_promo_click";
                    public const string CROSS_PROMO_SHOWN = "cross_promo_shown";

                    public static class Params
                    {
                        public const string GAME_NAME = "game_name";
                    }
                }
            }

            public static class Exit
            {
                public const string GAME_EXIT_DISPLAYED = "game_exit_displayed";
                public const string GAME_EXIT_YES = "game_exit_yes";
                public const string GAME_EXIT_NO = "game_exit_no";
            }

            /// <summary>
            /// Settings events come in on and off pairs, one value per toggle state.
            /// </summary>
            public static class Options
            {
                public const string MUSIC_TURNED_OFF = "music_turned_off";
                public const string MUSIC_TURNED_ON = "music_turned_on";
                public const string SOUND_TURNED_OFF = "sound_turned_off";
                public const string SOUND_TURNED_ON = "sound_turned_on";

                public const string PERSONALIZED_ADS_TURNED_OFF = "personalized_ads_turned_off";
                public const string PERSONALIZED_ADS_TURNED_ON = "personalized_ads_turned_on";

                public const string ABOUT_CLICKED = "about_clicked";
                public const string ABOUT_CLOSED = "about_closed";

                public const string GDPR_CLICKED = "gdpr_clicked";
                public const string GDPR_DISPLAYED = "gdpr_displayed";

                public const string CONTACT_SUPPORT_CLICKED = "contact_support_clicked";

                public const string RESTORE_IOS_CLICKED = "restore_ios_iap_clicked";
                public const string RESTORE_IOS_CLICKED_AFTER_RESTORE = "restore_ios_iap_clicked_after_restore";

                /// <summary>
                /// PROFILE is the third level that the nickname and avatar commands use, and their
                /// events are in the Profile class.
                /// </summary>
                public const string PROFILE = "profile";

                public static class Profile
                {
                    public const string NAME_CHANGED = "name_changed";
                    public const string AVATAR_CHANGED = "avatar_changed";
                }
            }

            /// <summary>
            /// Rate.LATER and ThumbsdownWindow.LATER share the same value, so only the enclosing
            /// category tells them apart in the data.
            /// </summary>
            public static class Rate
            {
                public const string THUMBSUP = "thumbsup";
                public const string THUMBSDOWN = "thumbsdown";
                public const string LATER = "later";
                public const string THUMBSDOWN_WINDOW = "thumbsdown_window";

                public static class ThumbsdownWindow
                {
                    public const string FEEDBACK = "feedback";
                    public const string LATER = "later";
                }
            }
        }

        #endregion

        #region Monetization

        /// <summary>
        /// Ad video events. Both ad commands log them with ST1 MONETIZATION, ST2 the placement and
        /// ST3 the provider.
        /// </summary>
        public static class Monetization
        {
            public const string VIDEO_STARTED = "video_started";
            public const string VIDEO_FINISHED = "video_finished";

            /// <summary>
            /// REWARDED is a boolean parameter, set from whether the placement is of a rewarded
            /// kind.
            /// </summary>
            public static class Params
            {
                public const string REWARDED = "rewarded";
            }
        }

        #endregion
    }
}
