/*
 * Registers the product-update activity and its display driver with the workflow services whenever
 * the "Summary.Lanvelor.Workflows.Task.Product.Update" feature is enabled.
 */
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.Lanvelor.Workflows.Task.Product.Update
{
    [Feature("Summary.Lanvelor.Workflows.Task.Product.Update")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(Microsoft.Extensions.DependencyInjection.IServiceCollection services)
        {
            // add custom activity
            services.AddActivity<UpdateProductDetailsInLanvelorTask, UpdateProductDetailsInLanvelorTaskDisplay>();
        }
    }
}
