/*
 * When the Summary.Lanvelor.CreateNewIdentityTask feature is enabled, registers the
 * create-identity task together with its display driver so it can be used in workflows.
 */
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;


namespace Summary.Lanvelor.Workflows.Task.Identity.Create
{
    [Feature("Summary.Lanvelor.CreateNewIdentityTask")]

    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<CreateNewIdentityInLanvelorTask, CreateNewIdentityInLanvelorTaskDisplay>();
        }
    }
}
