/*
 * Runs as a workflow task that looks up one product through IProductService and copies its details
 * into the workflow's input values. Credentials are stored as expressions and the lookup filter as
 * plain text. All of them pass through GetInputOrDefault and go to GetProductDetailsByAsync. Each
 * field of the result is then written under a key built from the Output prefix. The task ends on
 * Done after the copy, on Unauthorized after a LoginException, and on Failed after any other
 * exception.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.Lanvelor.Services;

namespace Summary.Lanvelor.Workflows.Task.Product.Get.Details
{
    public class GetProductDetailsInLanvelorTask : OrchardCore.Workflows.Activities.TaskActivity
    {
        private readonly IStringLocalizer<GetProductDetailsInLanvelorTask> T;
        private readonly ILogger<GetProductDetailsInLanvelorTask> _logger;
        private readonly IProductService _product;

        public GetProductDetailsInLanvelorTask(
            IStringLocalizer<GetProductDetailsInLanvelorTask> t,
            ILogger<GetProductDetailsInLanvelorTask> logger,
            IProductService product)
        {
            T = t;
            _logger = logger;
            _product = product;
        }

        public override string Name
        {
            get => "GetProductDetailsInLanvelorTask";
        }

        public override LocalizedString DisplayText
        {
            get => T["جستجو و افزدون فیلدهای محصول به فرآیند"];
        }

        public override LocalizedString Category
        {
            get => T["Lanvelor"];
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Unauthorized"], T["Failed"]);
        }
        public WorkflowExpression<string> UserName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Password
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> DbName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }


        /// <summary>
        /// Filter is a plain string rather than a WorkflowExpression, and it reads as empty when it
        /// has never been set.
        /// </summary>
        public string Filter
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        /// <summary>
        /// Prefix for every key written into workflowContext.Input; it defaults to an empty string,
        /// which would produce keys such as ".Name".
        /// </summary>
        public string Output
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression);
                var password = workflowContext.GetInputOrDefault(Password.Expression);
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression);
                // Filter goes to GetInputOrDefault directly, without the Expression step that the
                // credential properties need.
                string filter = workflowContext.GetInputOrDefault(Filter);
                // If the service returns null, the first property read below throws, and the task
                // ends on Failed through the general catch.
                var response = await _product.GetProductDetailsByAsync(
                    username: username,
                    password: password,
                    dbname: dbname,
                    filter: filter);


                // With Output set to "product", the keys become "product.Name", "product.BuyPrice"
                // and so on; assigning through the indexer overwrites any value already stored
                // under the same key.
                workflowContext.Input[Output + ".Name"] = response.Name;
                workflowContext.Input[Output + ".BuyPrice"] = response.BuyPrice;
                workflowContext.Input[Output + ".LastBuyPrice"] = response.LastBuyPrice;
                workflowContext.Input[Output + ".SellPrice"] = response.SellPrice;
                workflowContext.Input[Output + ".SellPrice2"] = response.SellPrice2;
                workflowContext.Input[Output + ".SellPrice3"] = response.SellPrice3;
                workflowContext.Input[Output + ".SellPrice4"] = response.SellPrice4;
                workflowContext.Input[Output + ".SellPrice5"] = response.SellPrice5;
                workflowContext.Input[Output + ".SellPrice6"] = response.SellPrice6;
                workflowContext.Input[Output + ".SellPrice7"] = response.SellPrice7;
                workflowContext.Input[Output + ".SellPrice8"] = response.SellPrice8;
                workflowContext.Input[Output + ".SellPrice9"] = response.SellPrice9;
                workflowContext.Input[Output + ".SellPrice10"] = response.SellPrice10;
                workflowContext.Input[Output + ".ErpCode"] = response.ErpCode;
                workflowContext.Input[Output + ".IsActive"] = response.IsActive;
                // Group details sit one level deeper, for example under
                // "product.MainGroup.ErpCode" and "product.SideGroup.Name".
                workflowContext.Input[Output + ".MainGroup.Name"] = response.MainGroupName;
                workflowContext.Input[Output + ".MainGroup.ErpCode"] = response.MainGroupErpCode;
                workflowContext.Input[Output + ".SideGroup.Name"] = response.SideGroupName;
                workflowContext.Input[Output + ".SideGroup.ErpCode"] = response.SideGroupErpCode;

                return Outcomes("Done");
            }
            catch (LoginException ex)
            {
                // Caught before the general handler so that a login failure ends on Unauthorized
                // rather than Failed; a LoginException from the service call happens before any
                // key is written.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Unauthorized");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
