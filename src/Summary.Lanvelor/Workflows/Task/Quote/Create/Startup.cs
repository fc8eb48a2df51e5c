using OrchardCore.Modules;
using OrchardCore.Workflows.Helpers;
using Microsoft.Extensions.DependencyInjection;

#region Namespace - توصیف فضای نام
namespace Summary.Lanvelor.Workflows.Task.Quote.Create
{
    // Startup
    [Feature(Lanvelor.Features.CreateQuote)]
    public class Startup : StartupBase
    {
        // ConfigureServices
        public override void ConfigureServices(IServiceCollection services)
        {
            // اضافه کردن فعالیت
            services.AddActivity<CreateQuoteInLanvelorTask, CreateQuoteInLanvelorTaskDisplay>();
        }
    }
}
#endregion
