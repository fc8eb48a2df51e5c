/*
 * Under its feature flag, registers the product event activity with its display driver and adds
 * CUProductTimerBackground as a singleton background task, so both are active only while the
 * feature is enabled.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;
using Summary.Lanvelor.Timer;
using OrchardCore.BackgroundTasks;


namespace Summary.Lanvelor.Workflows.Event.Product.CU
{
    [Feature("Summary.Lanvelor.Workflows.Event.Product.CU")]

    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<LanvelorCUProductEvent, LanvelorCUProductEventDisplay>();
            services.AddSingleton<IBackgroundTask, CUProductTimerBackground>();
        }
    }
}
