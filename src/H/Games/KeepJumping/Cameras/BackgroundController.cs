/*
 * Fades the skybox between materials from a configured list. Start aims the working material at
 * skyboxDefault and fades to entry 0, and ChangeBackground picks a random different entry. Each
 * change stops any running fade coroutine, starts a new one from the current index, and then
 * updates that index at once. A change made during a fade therefore starts its lerp from the
 * previous target material, not from the blend on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using H.Games.KeepJumping.Utilities;

namespace H.Games.KeepJumping.Cameras
{
    public class BackgroundController : KeepJumpingSingleton<BackgroundController>
    {
        [SerializeField] private Material skyboxDefault;
        [SerializeField] private float animationTime = 1f;

        [SerializeField] private List<ColorSets> backgroundColors;

        private Coroutine animationCoroutine;
        /// <summary>
        /// This is the same Material object as skyboxDefault, so each Lerp writes into that
        /// material itself.
        /// </summary>
        private Material skyboxMaterial;
        private int currentColorIndex;

        /// <summary>
        /// This points at the target of the latest change, even while the fade toward it is still
        /// running.
        /// </summary>
        public ColorSets CurrentColorSet => backgroundColors[currentColorIndex];


        [System.Serializable]
        public class ColorSets
        {
            public Material background;
        }

        private void Start()
        {
            skyboxMaterial = skyboxDefault;
            SetBackground(0);
        }

        public void ChangeBackground()
        {
            int randomBackground = RandomizeBackgroundColor();
            SetBackground(randomBackground);
        }

        // Losuje nowy kolor tła. Gdyby wypadł taki sam kolor jaki jest teraz-
        // to o 1 zwiększa wartość indexu.
        private int RandomizeBackgroundColor()
        {
            // The integer overload excludes the maximum, so this gives an index from 0 to Count-1.
            int randomBackgroundIndex = Random.Range(0, backgroundColors.Count);

            // With Count 4, current 3 and a draw of 3, this gives (3+1)%4 = 0. With a single
            // entry, the result is still the current index.
            if (randomBackgroundIndex == currentColorIndex)
                randomBackgroundIndex  = (randomBackgroundIndex + 1) % backgroundColors.Count;

            return randomBackgroundIndex;
        }

        // Stopuje animację, jesli jakaś trwa.
        // Aktualizuje wartości currentColorIndex.
        private void SetBackground(int index)
        {
            if (animationCoroutine != null)
                StopCoroutine(animationCoroutine);

            // currentColorIndex is read here as the fade's start, before the next line overwrites
            // it, so this order must stay.
            animationCoroutine = StartCoroutine(PlayBackgroundChanging(currentColorIndex, index));
            currentColorIndex = index;
        }

        // Główny mechanizm lerpowania między kolorami.
        private IEnumerator PlayBackgroundChanging(int startIndex, int endIndex)
        {
            var startSettings = backgroundColors[startIndex];
            var endSettings = backgroundColors[endIndex];
            float currentTime = 0;

            while (currentTime < animationTime)
            {
                // The clamp makes the last step exactly 1. With animationTime 1 and frames of
                // 0.02, the fade takes 50 frames. If animationTime is 0 or less, the loop never
                // runs and the material is left unchanged.
                currentTime = Mathf.Min(animationTime, currentTime + Time.deltaTime);
                var step = currentTime / animationTime;

                skyboxMaterial.Lerp(startSettings.background, endSettings.background, step);
                // Advances one lerp step per frame.
                yield return null;
            }
        }
    }
}
