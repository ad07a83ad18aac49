/*
 * Binds one loader model shared across contexts, and maps the ad show and ad complete signals to
 * the commands that raise and lower its count.
 */
using CalsaLio.Ads.API.Signals;
using CalsaLio.Strange;

namespace CalsaLio.AsyncLoader.Commands
{
    public class BindAsyncLoaderCommand : HBindCommand
    {
        public override void Execute()
        {
            injectionBinder.Bind<IAsyncLoaderModel>().To<AsyncLoaderModel>().ToSingleton().CrossContext();
            
            commandBinder.Bind<OnAdShowSignal>().To<ShowAsyncLoaderCommand>();
            commandBinder.Bind<OnAdCompleteSignal>().To<HideAsyncLoaderCommand>();
        }
    }
}
