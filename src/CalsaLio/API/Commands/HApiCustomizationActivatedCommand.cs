/*
 * Command that passes the injected CustomizationID to HApi's OnCustomizationItemActivated
 * subscribers, reporting which category and item became active.
 */
using CalsaLio.Strange;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.API.Commands
{
    public class HApiCustomizationActivatedCommand : HCommand
    {
        [Inject]
        private CustomizationID customizationID;
        
        public override void Execute()
        {
            HApi.OnCustomizationItemActivated.Dispatch(customizationID);
        }
    }
}
