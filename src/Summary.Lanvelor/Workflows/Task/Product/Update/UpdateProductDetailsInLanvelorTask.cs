/*
 * Workflow task that updates product records through IProductService. Its settings are kept in the
 * activity's property bag through GetProperty/SetProperty: connection credentials, database name,
 * a filter, and seven product fields that each carry a matching Editable flag. At run time
 * ExecuteAsync resolves each setting through workflowContext.GetInputOrDefault. It converts the
 * three prices to float and IsActive to bool, then passes every value together with its flag to
 * UpdateAsync. The result is reported as the Done, Unauthorized or Failed outcome, and every
 * exception is logged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.Lanvelor.Services;
using OrchardCore.Mvc.Utilities;

namespace Summary.Lanvelor.Workflows.Task.Product.Update
{
    public class UpdateProductDetailsInLanvelorTask : TaskActivity
    {
        /// <summary>
        /// Localizer for the display text, the category and the outcome labels; the field name T is
        /// what the indexer calls use.
        /// </summary>
        private readonly IStringLocalizer<UpdateProductDetailsInLanvelorTask> T;
        private readonly ILogger<UpdateProductDetailsInLanvelorTask> _logger;
        private readonly IProductService _product;

        public UpdateProductDetailsInLanvelorTask(
            IStringLocalizer<UpdateProductDetailsInLanvelorTask> t,
            ILogger<UpdateProductDetailsInLanvelorTask> logger,
            IProductService product
            )
        {
            T = t;
            _logger = logger;
            _product = product;
        }

        /// <summary>
        /// Workflow definitions refer to the activity by this name, and nameof ties it to the class
        /// name, so renaming the class changes the identifier.
        /// </summary>
        public override string Name => nameof(UpdateProductDetailsInLanvelorTask);

        public override LocalizedString DisplayText => T[Lanvelor.Localize.SubjectOfUpdateProduct];

        public override LocalizedString Category => T["Lanvelor"];

        /// <summary>
        /// The labels declared here have to match the plain strings returned by ExecuteAsync
        /// ("Done", "Unauthorized", "Failed"), or the branches cannot be wired to them.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Unauthorized"], T["Failed"]);
        }

        /// <summary>
        /// Each expression property is stored in the activity's property bag; the getter supplies a
        /// fresh empty expression when nothing has been saved yet.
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
        public WorkflowExpression<string> Filter
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        #region
        public WorkflowExpression<string> Subject
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        /// <summary>
        /// Each Editable flag defaults to false when unset and is sent to UpdateAsync right beside
        /// its value.
        /// </summary>
        public bool SubjectEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> LastBuyPrice
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public bool LastBuyPriceEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BuyPrice
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public bool BuyPriceEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> SellPrice
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public bool SellPriceEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> IsActive
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public bool IsActiveEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> MainGroup
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public bool MainGroupEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }

        public WorkflowExpression<string> SideGroup
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public bool SideGroupEditable
        {
            get => GetProperty(() => false);
            set => SetProperty(value);
        }
        #endregion
        /// <summary>
        /// Resolves every setting, calls the product service once, and maps the result to an
        /// outcome; no exception escapes this method.
        /// </summary>
        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression);
                var password = workflowContext.GetInputOrDefault(Password.Expression);
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression);
                var filter = workflowContext.GetInputOrDefault(Filter.Expression);

                #region
                var subject = workflowContext.GetInputOrDefault(Subject.Expression);

                // ConvertTo returns a nullable value, and GetValueOrDefault turns a missing result
                // into 0. A blank or unconvertible price therefore reaches the service as 0.0, the
                // same as an entered "0".
                var lastBuyPrice = workflowContext.GetInputOrDefault(LastBuyPrice.Expression).ConvertTo<float>().GetValueOrDefault();

                var buyPrice = workflowContext.GetInputOrDefault(BuyPrice.Expression).ConvertTo<float>().GetValueOrDefault();

                var sellPrice = workflowContext.GetInputOrDefault(SellPrice.Expression).ConvertTo<float>().GetValueOrDefault();

                // IsActive is a text expression, so its resolved value is turned into a bool here
                // before being passed on.
                var isActive = workflowContext.GetInputOrDefault(IsActive.Expression).ToBoolean();

                var mainGroup = workflowContext.GetInputOrDefault(MainGroup.Expression);

                var sideGroup = workflowContext.GetInputOrDefault(SideGroup.Expression);
                #endregion

                // Arguments are positional: filter first, then each field value followed by its
                // own Editable flag. The order has to match UpdateAsync exactly, because swapping
                // two pairs would still compile.
                await _product.UpdateAsync(username, password, dbname,
                    filter,
                    subject, SubjectEditable,
                    lastBuyPrice, LastBuyPriceEditable,
                    buyPrice, BuyPriceEditable,
                    sellPrice, SellPriceEditable,
                    isActive, IsActiveEditable,
                    mainGroup, MainGroupEditable,
                    sideGroup, SideGroupEditable
                    );

                return Outcomes("Done");
            }
            catch (LoginException ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Unauthorized");
            }
            catch (Exception ex)
            {
                // Every other failure, including conversion errors, is logged and routed to Failed
                // instead of propagating out of the workflow.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
