/*
 * Fades the overlay's CanvasGroup in or out over 0.2 seconds and returns that duration to the
 * caller. SetUpdate(true) makes the tweens ignore the time scale, so they still play while the
 * game is paused.
 */
using DG.Tweening;
using CalsaLio.Windows;
using UnityEngine;

namespace CalsaLio.AsyncLoader
{
    public class AsyncLoaderWindowAnimation : IWindowAnimation
    {
        private const float FADE_DURATION = 0.2f;
        
        private readonly CanvasGroup canvasGroup;
        
        public AsyncLoaderWindowAnimation(CanvasGroup canvasGroup)
        {
            this.canvasGroup = canvasGroup;
        }
        
        public float Show()
        {
            canvasGroup.DOFade(1f, FADE_DURATION).SetUpdate(true);

            return FADE_DURATION;
        }

        public float Hide()
        {
            canvasGroup.DOFade(0f, FADE_DURATION).SetUpdate(true);

            return FADE_DURATION;
        }
    }
}
