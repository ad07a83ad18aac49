/*
 * Command that tells HApi subscribers, through OnGameContinue, that the game continues.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands
{
    public class HApiContinueCommand : HCommand
    {
        public override void Execute()
        {
            HApi.OnGameContinue.Dispatch();
        }
    }
}
