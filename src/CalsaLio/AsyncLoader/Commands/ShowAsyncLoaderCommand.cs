/*
 * Command that raises the loader's show count without full fade, creating the overlay on the first
 * request.
 */
using CalsaLio.Strange;

namespace CalsaLio.AsyncLoader.Commands
{
    public class ShowAsyncLoaderCommand : HCommand
    {
        [Inject]
        private IAsyncLoaderModel asyncLoader;
        
        public override void Execute()
        {
            asyncLoader.TryShow(false);
        }
    }
}
