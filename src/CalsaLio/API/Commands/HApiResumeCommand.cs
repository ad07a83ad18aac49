/*
 * Command that raises HApi.OnGamePause with false, the counterpart of the pause command's true.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands
{
    public class HApiResumeCommand : HCommand
    {
        public override void Execute()
        {
            HApi.OnGamePause.Dispatch(false);
        }
    }
}
