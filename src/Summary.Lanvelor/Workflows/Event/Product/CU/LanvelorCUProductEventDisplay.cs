/*
 * Empty display driver for LanvelorCUProductEvent; all editing and display come from
 * ActivityDisplayDriver's base behavior.
 */
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Event.Product.CU
{
    public class LanvelorCUProductEventDisplay : ActivityDisplayDriver<LanvelorCUProductEvent>
    {
        
    }
}
