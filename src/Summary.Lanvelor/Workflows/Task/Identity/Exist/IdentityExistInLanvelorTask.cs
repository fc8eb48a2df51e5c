/*
 * Workflow task that asks the identity service whether a customer profile matching a filter exists
 * in a named database, using credentials taken from workflow expressions. ExecuteAsync resolves
 * each configured value through the workflow context and then calls
 * IIdentityService.IdentityExistAsync. It publishes the found identity's fields into
 * workflowContext.Input under keys prefixed with Output, and picks the Yes or No outcome from the
 * response. Login failures and other exceptions are logged and turned into the Unauthorized or
 * Failed outcomes instead of escaping the task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Summary.Lanvelor.Services;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Identity.Exist
{
    public class IdentityExistInLanvelorTask : TaskActivity
    {
        private readonly IStringLocalizer<IdentityExistInLanvelorTask> T;
        private readonly ILogger<IdentityExistInLanvelorTask> _logger;
        private readonly IIdentityService _identity;
        public IdentityExistInLanvelorTask(IStringLocalizer<IdentityExistInLanvelorTask> t, ILogger<IdentityExistInLanvelorTask> logger, IIdentityService identity)
        {
            T = t;
            _logger = logger;
            _identity = identity;
        }

        public override string Name => nameof(IdentityExistInLanvelorTask);

        public override LocalizedString DisplayText => T["آیا پروفایل مشتری تکراری است؟"];

        public override LocalizedString Category => T["Lanvelor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // These four names must match the plain strings that ExecuteAsync passes to Outcomes,
            // because it selects its result by those exact strings.
            return Outcomes(T["Yes"], T["No"], T["Unauthorized"], T["Failed"]);
        }

        /// <summary>
        /// UserName, Password and DbName store expression text. Filter and Output below are stored
        /// as plain strings, and Output is used only as a key prefix.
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
        public string Filter
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public string Output
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public async override System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression) ;
                var password = workflowContext.GetInputOrDefault(Password.Expression) ;
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression) ;
                var filter = workflowContext.GetInputOrDefault(Filter);
                var response = await _identity.IdentityExistAsync(username, password, dbname, filter);
                // Each key is Output plus a field suffix, so Output "cust" gives "cust.Code". When
                // no identity came back, every key is still written, with null.
                workflowContext.Input[$"{Output}.Code"] = response.Identity?.Code;
                workflowContext.Input[$"{Output}.Name"] = response.Identity?.Name;
                workflowContext.Input[$"{Output}.ErpCode"] = response.Identity?.ErpCode;
                // The key suffix here is BedSerfasl while the source property is BedSarfasl, so
                // later activities must read the key exactly as written here.
                workflowContext.Input[$"{Output}.BedSerfasl"] = response.Identity?.BedSarfasl;
                workflowContext.Input[$"{Output}.IsActive"] = response.Identity?.IsActive;
                workflowContext.Input[$"{Output}.Type"] = response.Identity?.Type;

                return Outcomes(response.Exist ? "Yes" : "No");
            }
            catch (LoginException ex)
            {

                // This is caught before the general handler so that login errors reach the
                // Unauthorized branch rather than Failed.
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
