/*
 * Empty display driver bound to LanvelorCUInvoiceEvent; all editing and display come from
 * ActivityDisplayDriver's base behavior.
 */
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Event.Invoice.CU
{
    public class LanvelorCUInvoiceEventDisplay : ActivityDisplayDriver<LanvelorCUInvoiceEvent>
    {
        
    }
}
