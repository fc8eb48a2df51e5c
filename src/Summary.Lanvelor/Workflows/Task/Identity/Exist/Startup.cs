/*
 * Registers the identity existence activity and its display driver, but only when the feature
 * named in the attribute is enabled for the tenant.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.Lanvelor.Workflows.Task.Identity.Exist
{
    [Feature("Summary.Lanvelor.Workflows.Task.Identity.Exist")]
    public class Startup : StartupBase
    {

        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<IdentityExistInLanvelorTask, IdentityExistInLanvelorTaskDisplay>();
        }
    }
}
