/*
 * Workflow task that looks up one identity record through IIdentityService and copies its fields
 * into the workflow input. Unlike the create task, DbName, Filter and Output are plain strings,
 * and SearchKind is an enum that defaults to IdentitySearchKind.Id. ExecuteAsync resolves DbName
 * and Filter with GetInputOrDefault, passes them with SearchKind to GetDetailsByAsync, and
 * branches on whether a record came back.
 */
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Models;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using Summary.Lanvelor.Services;

namespace Summary.Lanvelor.Workflows.Task.Identity.Details.GetBy
{
    public class GetIdentityDetailsByInLanvelorTask : OrchardCore.Workflows.Activities.TaskActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger _logger;
        private readonly IIdentityService _identity;

        public GetIdentityDetailsByInLanvelorTask(
            IStringLocalizer<GetIdentityDetailsByInLanvelorTask> t,
            ILogger<GetIdentityDetailsByInLanvelorTask> logger,
            IIdentityService identity
            )
        {
            T = t;
            _logger = logger;
            _identity = identity;
        }

        public override string Name => "GetIdentityDetailsByInLanvelorTask";

        public override LocalizedString DisplayText => T["دریافت اطلاعات هویت(حقیقی، حقوقی)"];

        public override LocalizedString Category => T["Lanvelor"];


        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["NotFound"]);
        }


        public string DbName
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        /// <summary>
        /// SearchKind is passed unchanged to GetDetailsByAsync alongside Filter; when no value was
        /// saved it reads as IdentitySearchKind.Id.
        /// </summary>
        public IdentitySearchKind SearchKind
        {
            get => GetProperty(() => IdentitySearchKind.Id);
            set => SetProperty(value);
        }

        public string Filter
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        /// <summary>
        /// Output is used as-is, not resolved through GetInputOrDefault, as the key prefix for
        /// results.
        /// </summary>
        public string Output
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }

        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            string? dbname = workflowContext.GetInputOrDefault(DbName);

            string? filter = workflowContext.GetInputOrDefault(Filter);

            // There is no try/catch here, so a failure inside GetDetailsByAsync propagates out of
            // the activity instead of choosing an outcome; only a null result maps to NotFound.
            var response=await _identity.GetDetailsByAsync(dbname,SearchKind,filter);

            if(response==null) return Outcomes("NotFound");

            // Writes 13 keys under the Output prefix. For example, Output "cust" gives cust.Id
            // from C_Code and cust.Code from C_Code_C, while State takes Cust_Mantagheh and
            // Proviance takes Cust_Ostan.
            workflowContext.Input[Output+".Id"]=response.C_Code;
            workflowContext.Input[Output+".Name"]=response.C_Name;
            workflowContext.Input[Output+".Code"]=response.C_Code_C;
            workflowContext.Input[Output+".NickName"]=response.C_AliasName;
            workflowContext.Input[Output+".Address"]=response.C_Address;
            workflowContext.Input[Output+".Fax"]=response.C_Fax;
            workflowContext.Input[Output+".Mobile"]=response.C_Mobile;
            workflowContext.Input[Output+".EconomicCode"]=response.Economic_Code;
            workflowContext.Input[Output+".City"]=response.Cust_City;
            workflowContext.Input[Output+".State"]=response.Cust_Mantagheh;
            workflowContext.Input[Output+".Proviance"]=response.Cust_Ostan;
            workflowContext.Input[Output+".Job"]=response.Job;
            workflowContext.Input[Output+".ZipCode"]=response.Zip_Code;

            return Outcomes("Done");
        }

    }
}
