/*
 * Asset with two serialized sections, thresholds for the rate button and for the rate window,
 * exposed as read-only properties.
 */
using CalsaLio.Config;
using UnityEngine;

namespace CalsaLio.GameplayUI.Rater.Implementation
{
    [CreateAssetMenu(fileName = "RaterConfig.asset", menuName = "CalsaLio/Redirect/RaterConfig")]
    public class RaterConfig : AbstractConfig
    {
        [SerializeField]
        private Button button;

        [SerializeField]
        private Window window;

        public Window WindowConfig
        {
            get => window;
        }

        public Button ButtonConfig
        {
            get => button;
        }

        [System.Serializable]
        public class Button
        {
            /// <summary>
            /// Compared with lifetime games played using &gt;=, so the default of 1 shows the
            /// button from the first completed game onward.
            /// </summary>
            [SerializeField]
            private int gamesBeforeFirstShow = 1;
            
            public int GamesBeforeFirstShow
            {
                get => gamesBeforeFirstShow;
            }
        }
        
        [System.Serializable]
        public class Window
        {
            [SerializeField]
            private int gamesBeforeFirstShow = 3;

            [SerializeField]
            private int gamesBetweenNextShow = 10;

            [SerializeField]
            private float minOwnScorePercentReachedForNextShow = 75;

            public int GamesBeforeFirstShow
            {
                get => gamesBeforeFirstShow;
            }
            
            public int GamesBetweenNextShow
            {
                get => gamesBetweenNextShow;
            }
            
            public float MinScorePortionForNextShow
            {
                // Stored as a percent and returned as a fraction: 75 becomes 0.75.
                get => minOwnScorePercentReachedForNextShow / 100;
            }
        }
    }
}
