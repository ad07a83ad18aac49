/*
 * Carries the fullFade choice into a newly created loader window: true selects the Viisible fade
 * mode and false selects Transparent.
 */
using CalsaLio.Windows.Factory;
using UnityEngine;

namespace CalsaLio.AsyncLoader
{
    public class AsyncLoaderWindowConstructor : IWindowConstructor<AsyncLoaderWindow>
    {
        private readonly bool fullFade;

        public AsyncLoaderWindowConstructor(bool fullFade)
        {
            this.fullFade = fullFade;
        }
        
        public void Construct(AsyncLoaderWindow window)
        {
            window.fadeMode = fullFade ? WindowFadeMode.Viisible : WindowFadeMode.Transparent;
        }
    }
}
