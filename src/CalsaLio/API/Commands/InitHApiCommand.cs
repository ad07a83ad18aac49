/*
 * Command that passes its injection binder to HApi.Init, which fills HApi's static service fields.
 */
using CalsaLio.Strange;

namespace CalsaLio.API.Commands
{
    public class InitHApiCommand : HCommand
    {
        public override void Execute()
        {
            HApi.Init(injectionBinder);
        }
    }
}
