/*
 * Command that raises HApi.OnGamePause with true; the resume command passes false.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands
{
    public class HApiPauseCommand : HCommand
    {
        public override void Execute()
        {
            HApi.OnGamePause.Dispatch(true);
        }
    }
}
