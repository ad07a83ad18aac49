/*
 * Reference-counted loading overlay: each TryShow raises a count and each TryHide lowers it. The
 * window is created on the first show and hidden when the count returns to zero. A realtime timer,
 * restarted on each show, hides the overlay and resets the count after three seconds, so it closes
 * even if a matching hide never arrives.
 */
using System.Collections;
using CalsaLio.Utils;
using CalsaLio.Windows;
using CalsaLio.Windows.Factory;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace CalsaLio.AsyncLoader
{
    [UsedImplicitly]
    public class AsyncLoaderModel : IAsyncLoaderModel
    {
        private const float ASYNC_LOADER_DURATION = 3f;
        
        private readonly WindowFactory windowFactory;
        private readonly IWindowModel windowModel;
        
        private Coroutine hideCor;
        private int count;

        public AsyncLoaderModel(WindowFactory windowFactory, IWindowModel windowModel)
        {
            this.windowFactory = windowFactory;
            this.windowModel = windowModel;
        }

        public void TryShow(bool fullFade = false)
        {
            Count++;

            // A fullFade request rebuilds the window even when one is already showing, because
            // Show hides the old window first.
            if (Count == 1 || fullFade)
            {
                Show(fullFade);
            }
            
            StartHideCor();
        }

        public void TryHide()
        {
            Count--;
            
            // If the count was already zero, clamping keeps it at zero and the window is hidden
            // again.
            if (Count == 0)
            {
                Hide();
            }
        }

        private IEnumerator HideCor()
        {
            // Real time is used, so a paused or slowed time scale does not stretch the timeout.
            yield return new WaitForSecondsRealtime(ASYNC_LOADER_DURATION);
            
            Hide();
        }

        private void Show(bool fullFade)
        {
            windowModel.Hide<AsyncLoaderWindow>();

            var constructor = new AsyncLoaderWindowConstructor(fullFade);

            var window = windowFactory
                .CreateWindow<AsyncLoaderWindow, AsyncLoaderWindowConstructor>(constructor);
            
            window.Show(0f);
        }

        private void Hide()
        {
            StopHideCor();

            Count = 0;
            
            windowModel.Hide<AsyncLoaderWindow>();
        }

        private void StartHideCor()
        {
            StopHideCor();
            
            hideCor = CoroutineManager.StartCoroutine(HideCor());
        }

        private void StopHideCor()
        {
            if (hideCor != null)
            {
                CoroutineManager.StopCoroutine(hideCor);
                hideCor = null;
            }
        }

        private int Count
        {
            get => count;
            set => count = Mathf.Clamp(value, 0, int.MaxValue);
        }
    }
}
