/*
 * Connects invoice changes to workflows. Every minute CUInvoiceTimerBackground asks
 * IInvoiceService for updated invoices and triggers LanvelorCUInvoiceEvent once for each invoice,
 * passing its fields under "Lanvelor.Invoice.*" keys. The event runs only when the input carries
 * an Id that converts to int. When a workflow resumes at it, it reports that id to
 * IInvoiceService.Synced. The Startup class registers the activity and the timer only when the
 * feature "Summary.Lanvelor.Workflows.Event.Invoice.CU" is enabled.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Internal;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OrchardCore.BackgroundTasks;
using OrchardCore.Modules;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Helpers;
using OrchardCore.Workflows.Models;
using OrchardCore.Workflows.Services;
using Summary.Lanvelor.Services;
using Summary.Lanvelor.Settings;
using Summary.Lanvelor.Timer;
using Summary.Lanvelor.Workflows.Event.Invoice.CU;

namespace Summary.Lanvelor.Workflows.Event.Invoice.CU
{
    public class LanvelorCUInvoiceEvent : EventActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger _logger;
        private readonly IInvoiceService _invoice;

        public LanvelorCUInvoiceEvent(
            IStringLocalizer<LanvelorCUInvoiceEvent> t,
            ILogger<LanvelorCUInvoiceEvent> logger,
            IInvoiceService invoice)
        {
            T = t;
            _logger = logger;
            _invoice = invoice;
        }

        /// <summary>
        /// The timer triggers the event by this name, so renaming the class also renames the
        /// trigger.
        /// </summary>
        public override string Name => nameof(LanvelorCUInvoiceEvent);
        public override LocalizedString DisplayText => T["رویداد ایجاد/ویراش محصولات"];
        public override LocalizedString Category => T["Lanvelor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"]);
        }

        /// <summary>
        /// Both checks are needed: the key must exist and its value must convert to int, so an Id
        /// such as "abc" blocks the workflow.
        /// </summary>
        public override bool CanExecute(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return workflowContext.Input.ContainsKey("Lanvelor.Invoice.Id") && workflowContext.Input["Lanvelor.Invoice.Id"].ConvertTo<int>().HasValue;
        }

        /// <summary>
        /// Resume relies on CanExecute having passed, so .Value here does not fail.
        /// </summary>
        public override ActivityExecutionResult Resume(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            var id = workflowContext.Input["Lanvelor.Invoice.Id"].ConvertTo<int>().Value;
            // The invoice id is handed back to IInvoiceService.Synced when the workflow reaches
            // this event.
            _invoice.Synced(id);
            return Outcomes("Done");
        }
    }

    /// <summary>
    /// The activity and its timer exist only while this feature is enabled.
    /// </summary>
    [Feature("Summary.Lanvelor.Workflows.Event.Invoice.CU")]
    public class Startup : StartupBase
    {
        public override void ConfigureServices(IServiceCollection services)
        {
            services.AddActivity<LanvelorCUInvoiceEvent, LanvelorCUInvoiceEventDisplay>();
            // The timer is registered as a singleton, which is why it takes its services from the
            // provider it is given on each run.
            services.AddSingleton<IBackgroundTask, CUInvoiceTimerBackground>();
        }
    }
}

namespace Summary.Lanvelor.Timer
{
    /// <summary>
    /// The five-field cron schedule runs this every minute, the scheduler's own tick.
    /// </summary>
    [BackgroundTask(Schedule = "* * * * *")]
    public class CUInvoiceTimerBackground : IBackgroundTask
    {
        public async Task DoWorkAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken)
        {
            var iInvoice = serviceProvider.GetRequiredService<IInvoiceService>();

            var invoices = await iInvoice.SyncAndGetUpdatedAsync();

            // Castle's IsNullOrEmpty treats a null result the same as an empty one.
            if (invoices.IsNullOrEmpty())
                return;

            var workflow = serviceProvider.GetRequiredService<IWorkflowManager>();

            // LastModify is sent as a month-first string, not as a DateTime, so workflow scripts
            // must parse it in that format.
            foreach (var invoice in invoices)
            {
                // Trigger event to execute the workflows.
                await workflow.TriggerEventAsync(nameof(LanvelorCUInvoiceEvent), input: new Dictionary<String, Object>
                {
                    { "Lanvelor.Invoice.Id", invoice.Id },
                    { "Lanvelor.Invoice.Number", invoice.Number },
                    { "Lanvelor.Invoice.Code",  invoice.Code },
                    { "Lanvelor.Invoice.Type",  invoice.Type },
                    { "Lanvelor.Invoice.IdentityId",  invoice.IdentityId },
                    { "Lanvelor.Invoice.FiscalYear",  invoice.FiscalYear },
                    { "Lanvelor.Invoice.Organization",  invoice.Organization },
                    { "Lanvelor.Invoice.LastModify", invoice.LastModify.ToString("MM/dd/yyyy HH:mm:ss") }
                });
            }
        }
    }
}
