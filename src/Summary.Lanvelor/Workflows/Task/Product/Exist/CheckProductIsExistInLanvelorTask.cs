/*
 * Runs as a workflow task that asks IProductService whether a product matching a search value
 * exists, then branches on the answer. The credential and search expressions pass through
 * GetInputOrDefault on the workflow context and go to ExistAsync; a true result ends on Yes and a
 * false one on No. A LoginException ends on Unauthorized and any other exception on Failed, each
 * after being logged, so the workflow can tell a sign-in problem apart from other errors.
 */
using Summary.Lanvelor.Services;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Product.Exist
{
    public class CheckProductIsExistInLanvelorTask : OrchardCore.Workflows.Activities.TaskActivity
    {
        private readonly IStringLocalizer<CheckProductIsExistInLanvelorTask> T;
        private readonly ILogger<CheckProductIsExistInLanvelorTask> _logger;
        private readonly IProductService _product;

        public CheckProductIsExistInLanvelorTask(
            IStringLocalizer<CheckProductIsExistInLanvelorTask> t,
            ILogger<CheckProductIsExistInLanvelorTask> logger,
            IProductService product)
        {
            T = t;
            _logger = logger;
            _product = product;
        }

        public override string Name
        {
            get => "CheckProductIsExistInLanvelorTask";
        }

        public override LocalizedString DisplayText
        {
            get => T["آیا محصول در حسابداری تعریف شده است؟"];
        }

        public override LocalizedString Category
        {
            get => T["Lanvelor"];
        }

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // All four names must match the strings ExecuteAsync returns; Unauthorized and Failed
            // are reached only through the catch blocks.
            return Outcomes(T["Yes"], T["No"], T["Unauthorized"], T["Failed"]);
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
        /// Search value handed to the service; like the credentials, it is stored as an expression.
        /// </summary>
        public WorkflowExpression<string> Search
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression);
                var password = workflowContext.GetInputOrDefault(Password.Expression);
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression);
                var search = workflowContext.GetInputOrDefault(Search.Expression);
                var response = await _product.ExistAsync(
                    username: username,
                    password: password,
                    dbname: dbname,
                    search: search);
                // The boolean alone picks the branch, and no details about a found product are
                // kept in the workflow.
                return Outcomes(response ? "Yes" : "No");
            }
            catch (LoginException ex)
            {
                // This catch must stay above the general one, because C# rejects a catch clause
                // that an earlier, broader catch already covers.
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
