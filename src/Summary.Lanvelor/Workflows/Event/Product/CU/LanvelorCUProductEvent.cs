/*
 * Workflow event that a suspended workflow waits on until it is triggered with an input named
 * "Lanvelor.Product.Id". The engine asks CanExecute first, so Resume runs only once that key holds
 * a value convertible to int. Resume then passes the id to IProductService.Synced and continues
 * along the single Done outcome. The three injected dependencies are stored once in the
 * constructor and shared by every call.
 */
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Models;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Data;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Mvc.Utilities;
using Summary.Lanvelor.Services;

namespace Summary.Lanvelor.Workflows.Event.Product.CU
{
    public class LanvelorCUProductEvent : OrchardCore.Workflows.Activities.EventActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger _logger;
        private readonly IProductService _product;

        public LanvelorCUProductEvent(
            IStringLocalizer<LanvelorCUProductEvent> t,
            ILogger<LanvelorCUProductEvent> logger,
            IProductService product
            )
        {
        T=t;
        _logger=logger;
        _product=product;
        }

        /// <summary>
        /// Name is the key saved workflow definitions use to find this activity, so renaming it
        /// detaches activities already placed in workflows.
        /// </summary>
        public override string Name => "LanvelorCUProductEvent";

        public override LocalizedString DisplayText => T["رویداد ایجاد/ویرایش محصولات"];

        public override LocalizedString Category => T["Lanvelor"];


        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"]);
        }

        public override bool CanExecute(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // Only resumes when "Lanvelor.Product.Id" is present and converts to an int, so Resume
            // can safely read the value.
            return workflowContext.Input.ContainsKey("Lanvelor.Product.Id") && workflowContext.Input["Lanvelor.Product.Id"].ConvertTo<int>().HasValue;
        }

        public override ActivityExecutionResult Resume(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            int productId=workflowContext.Input["Lanvelor.Product.Id"].ConvertTo<int>().Value;
            // Nothing here catches exceptions, so any failure in Synced propagates out of Resume;
            // the Done outcome is reached only after Synced returns.
            _product.Synced(productId);
            return Outcomes("Done");
        }
    }
}
