/*
 * Text label shown and hidden by activating or deactivating its own game object, driven by the
 * score mediators.
 */
using CalsaLio.Score;
using CalsaLio.Strange;
using TMPro;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace CalsaLio.GameplayUI.Score
{
    public class ScoreView : HText
    {
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
