/*
 * Runs as a workflow task that creates a product through IProductService. Each input is kept as a
 * string expression in the activity's property store and is edited in the designer through the
 * matching display driver. At run time, ExecuteAsync passes every expression through
 * GetInputOrDefault on the workflow context. It converts the two prices to float and the active
 * flag to a boolean, then hands everything to CreateAsync. The task ends on Done, or logs any
 * exception and ends on Failed.
 */
using Summary.Lanvelor.Services;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Product.Create
{
    public class CreateProductInLanvelorTask : OrchardCore.Workflows.Activities.TaskActivity
    {
        /// <summary>
        /// Localizer for the designer's labels and outcome names.
        /// </summary>
        private readonly IStringLocalizer<CreateProductInLanvelorTask> T;
        private readonly ILogger<CreateProductInLanvelorTask> _logger;
        /// <summary>
        /// Service that performs the product creation; the task only gathers and converts its
        /// inputs.
        /// </summary>
        private readonly IProductService _product;

        public CreateProductInLanvelorTask(
            IStringLocalizer<CreateProductInLanvelorTask> t,
            ILogger<CreateProductInLanvelorTask> logger,
            IProductService product)
        {
            T = t;
            _logger = logger;
            _product = product;
        }

        public override string Name
        {
            get => "CreateProductInLanvelorTask";
        }

        public override LocalizedString DisplayText
        {
            // The localizer key is a literal in another language, so any translation must be
            // registered under that exact text.
            get => T["ایجاد محصول"];
        }

        public override LocalizedString Category
        {
            get => T["Lanvelor"];
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // The outcome keys declared here must match the plain strings that ExecuteAsync
            // returns.
            return Outcomes(T["Done"], T["Failed"]);
        }
        /// <summary>
        /// Each property is saved under its own name in the activity's property store, and the
        /// factory supplies an empty expression when nothing has been saved yet, so an unsaved
        /// field reads as an empty expression.
        /// </summary>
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

        public WorkflowExpression<string> Subject
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BuyPrice
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> SellPrice
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> IsActive
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> SideGroup
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> MainGroup
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Code
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Errors from CreateAsync, login failures included, end in Failed.
        /// </summary>
        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression);
                var password = workflowContext.GetInputOrDefault(Password.Expression);
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression);
                var subject = workflowContext.GetInputOrDefault(Subject.Expression);
                // A null result from ConvertTo becomes 0, so the service receives 0 for that price
                // instead of the task stopping.
                var buyPrice = workflowContext.GetInputOrDefault(BuyPrice.Expression).ConvertTo<float>() ?? 0;
                var sellPrice = workflowContext.GetInputOrDefault(SellPrice.Expression).ConvertTo<float>() ?? 0;
                // The active flag is stored as a string expression and only becomes a boolean
                // here, after it has been resolved.
                var isActive = workflowContext.GetInputOrDefault(IsActive.Expression).ToBoolean();
                var sideGroup = workflowContext.GetInputOrDefault(SideGroup.Expression);
                var mainGroup = workflowContext.GetInputOrDefault(MainGroup.Expression);
                var code = workflowContext.GetInputOrDefault(Code.Expression);

                // Named arguments tie each local to its parameter, so a change to the order of the
                // service's parameters cannot silently swap values such as buyPrice and sellPrice.
                await _product.CreateAsync(
                    username: username,
                    password: password,
                    dbname: dbname,
                    subject: subject,
                    buyPrice: buyPrice,
                    sellPrice: sellPrice,
                    isActive: isActive,
                    sideGroup: sideGroup,
                    mainGroup: mainGroup,
                    code: code);

                // Done is returned only after CreateAsync completes without throwing; no result
                // from it is inspected.
                return Outcomes("Done");
            }
            catch (Exception ex)
            {
                // The exception goes to the log, while the workflow itself only sees the Failed
                // outcome and gets no error details.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
