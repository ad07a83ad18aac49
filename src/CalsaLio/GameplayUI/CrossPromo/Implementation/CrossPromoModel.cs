/*
 * Holds the currently promoted game and rotates through the configured games list. Setup stores
 * the config and, when the config is enabled, picks the next game and asks it to load its sprites.
 * SetWatched repeats that step, so each call moves to the following entry. The GameData setter
 * moves the OnLoaded subscription from the old game to the new one, so OnLoaded on this model only
 * forwards the current game's load. IsReady needs both a picked game and that game reporting
 * itself ready.
 */
using CalsaLio.GameplayUI.CrossPromo.API;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.GameplayUI.CrossPromo.Implementation
{
    [UsedImplicitly]
    public class CrossPromoModel : ICrossPromo, ICrossPromoSetup
    {
        private CrossPromoConfig crossPromoConfig;

        public event UnityAction<CrossPromoGame> OnLoaded;

        private CrossPromoGame promoGameData;

        public CrossPromoGame GameData
        {
            get => promoGameData;
            // The old game is unsubscribed first, so a load that finishes after it has been
            // replaced is no longer forwarded as if it were current.
            private set
            {
                if (promoGameData != null)
                {
                    promoGameData.OnLoaded -= OnIconLoaded;
                }

                promoGameData = value;

                if (promoGameData != null)
                {
                    promoGameData.OnLoaded += OnIconLoaded;
                }
            }
        }

        public bool IsReady() => GameData != null && GameData.IsReady();

        private void OnIconLoaded(CrossPromoGame game)
        {
            OnLoaded.Dispatch(game);
        }

        public void Setup(CrossPromoConfig config)
        {
            crossPromoConfig = config;

            ChooseAndPrepareGame();
        }

        private void ChooseAndPrepareGame()
        {
            // When the config is disabled nothing is picked, and GameData keeps whatever game it
            // held before.
            if (crossPromoConfig.IsEnabled)
            {
                ChooseGame();
                PrepareGame();
            }
        }

        private void ChooseGame()
        {
            // The first pick starts at the head of the list; like later picks, it skips this app's
            // own bundle.
            GameData = GetNextGame();
        }

        private void PrepareGame()
        {
            if (GameData != null)
            {
                GameData.LoadSpritesForPromoGame();
            }
            else
            {
                Debug.LogWarning("CrossPromo Game missing");
            }
        }

        /// <summary>
        /// Returns null for an empty list, or for a one-entry list whose only game is this app.
        /// Example with three games where index 2 is current: NextIndex wraps to 0, and if entry 0
        /// has this app's bundle id it steps once more to 1.
        /// </summary>
        private CrossPromoGame GetNextGame()
        {
            var gamesList = crossPromoConfig.Games;

            if (gamesList.Count == 0)
            {
                return null;
            }

            var lastIndex = gamesList.Count - 1;
            // Gives -1 before the first pick or when the current game is no longer in a reloaded
            // list, and NextIndex then restarts at 0.
            var gameIndex = gamesList.IndexOf(GameData);

            gameIndex = NextIndex(gameIndex, lastIndex);

            // Only one further step is taken after a match, so the entry after this app's own is
            // returned without being checked.
            if (gamesList[gameIndex].BundleId == Application.identifier)
            {
                if (gamesList.Count == 1)
                {
                    return null;
                }

                gameIndex = NextIndex(gameIndex, lastIndex);
            }

            return gamesList[gameIndex];
        }

        /// <summary>
        /// Wraps at the end and maps the not-found value to the start. With maxIndex 2: index 1
        /// gives 2, index 2 gives 0, and -1 gives 0.
        /// </summary>
        private static int NextIndex(int index, int maxIndex)
        {
            if (index == maxIndex || index == -1)
            {
                index = 0;
            }
            else
            {
                index += 1;
            }

            return index;
        }

        /// <summary>
        /// Advances the rotation by re-running the enabled check, pick and sprite preparation on
        /// the stored config.
        /// </summary>
        public void SetWatched()
        {
            ChooseAndPrepareGame();
        }
    }
}
