/*
 * Registers the identity-details lookup activity with its display driver, but only for tenants
 * where the feature named in the attribute is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.Lanvelor.Workflows.Task.Identity.Details.GetBy
{
    [Feature("Summary.Lanvelor.Workflows.Task.GetIdentityDetailsBy")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<GetIdentityDetailsByInLanvelorTask, GetIdentityDetailsByInLanvelorTaskDisplay>();
        }
    }
}
