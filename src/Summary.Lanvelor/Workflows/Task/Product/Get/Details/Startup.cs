/*
 * Registers the product-details retrieval activity and its display driver with the workflow
 * services whenever the "Summary.Lanvelor.Workflows.Task.Product.Get.Details" feature is enabled.
 */
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;

namespace Summary.Lanvelor.Workflows.Task.Product.Get.Details
{
    [Feature("Summary.Lanvelor.Workflows.Task.Product.Get.Details")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(Microsoft.Extensions.DependencyInjection.IServiceCollection services)
        {
            // add custom activity
            services.AddActivity<GetProductDetailsInLanvelorTask, GetProductDetailsInLanvelorTaskDisplay>();
        }
    }
}
