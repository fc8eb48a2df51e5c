/*
 * Registers the existence-check activity together with its display driver, but only when the named
 * feature is enabled for the site.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.Lanvelor.Workflows.Task.Product.Exist
{
    [Feature("Summary.Lanvelor.Workflows.Task.Product.Exist")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            // AddActivity pairs the task with the driver that edits its settings.
            services.AddActivity<CheckProductIsExistInLanvelorTask, CheckProductIsExistInLanvelorTaskDisplay>();
        }
    }
}
