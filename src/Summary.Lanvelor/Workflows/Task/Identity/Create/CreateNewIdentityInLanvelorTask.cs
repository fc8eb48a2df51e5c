/*
 * Workflow task that creates a new identity record through IIdentityService. Each property holds
 * workflow expression text set in the designer. ExecuteAsync resolves that text with
 * GetInputOrDefault, maps Type labels to numeric codes, builds a credentials object and an
 * identity request with a time-stamped Id, and awaits CreateIdentityAsync. On success it writes
 * three response values back into workflowContext.Input under the Output prefix. Exceptions are
 * turned into the Exist, Unauthorized or Failed outcomes instead of escaping.
 */
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Models;
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Summary.Lanvelor.Services;
using OrchardCore.Data;
using Microsoft.Extensions.DependencyInjection;
using OrchardCore.Mvc.Utilities;

namespace Summary.Lanvelor.Workflows.Task.Identity.Create
{
    public class CreateNewIdentityInLanvelorTask : OrchardCore.Workflows.Activities.TaskActivity
    {
        private readonly IStringLocalizer T;
        private readonly ILogger _logger;
        private readonly IIdentityService _identity;

        public CreateNewIdentityInLanvelorTask(
            IStringLocalizer<CreateNewIdentityInLanvelorTask> t,
            ILogger<CreateNewIdentityInLanvelorTask> logger,
            IIdentityService identity
            )
        {
        T=t;
        _logger=logger;
        _identity=identity;
        }

        public override string Name => "CreateNewIdentityInLanvelorTask";

        public override LocalizedString DisplayText => T["ایجاد طرف حساب جدید"];

        public override LocalizedString Category => T["Lanvelor"];


        /// <summary>
        /// Lists the four outcomes the designer can wire. ExecuteAsync returns them by the same
        /// plain names, so the strings here and in ExecuteAsync must stay in step.
        /// </summary>
        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"],T["Exist"],T["Unauthorized"],T["Failed"]);
        }


        /// <summary>
        /// UserName, Password and DbName supply the credentials sent with each call; ExecuteAsync
        /// builds a fresh UserRequestInfo from them every time it runs.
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

        public WorkflowExpression<string> Id
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Code
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> IdentityName
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// IsPurchaser, IsSeller and IsBlackList are stored as expression text and are only turned
        /// into bool by ToBoolean when the task runs.
        /// </summary>
        public WorkflowExpression<string> IsPurchaser
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> IsSeller
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> IsBlackList
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> BedSarfasl
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> NationalId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> EconomicId
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Credit is kept as text; at run time it is converted to decimal, and a null conversion
        /// result is sent as 0 rather than failing the task.
        /// </summary>
        public WorkflowExpression<string> Credit
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Tel
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Mobile
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Fax
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> City
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Ostan
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Mantagheh
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Email
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> ZipCode
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        public WorkflowExpression<string> Address
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Type accepts either one of three Persian labels, which ExecuteAsync maps to "1", "2" or
        /// "3", or any other value, such as a literal "2", which is passed on unchanged.
        /// </summary>
        public WorkflowExpression<string> Type
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Output is the key prefix for results: with Output "cust" the task writes cust.Code,
        /// cust.ErpCode and cust.BedSerfasl into the workflow input.
        /// </summary>
        public WorkflowExpression<string> Output
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }


    public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
    {
        try
        {
                // The ! operator only silences nullable warnings and adds no check, so an
                // unresolved expression leaves these strings holding whatever GetInputOrDefault
                // returned.
                string userName=workflowContext.GetInputOrDefault(UserName.Expression)!;
                string password=workflowContext.GetInputOrDefault(Password.Expression)!;
                string dbName=workflowContext.GetInputOrDefault(DbName.Expression)!;
                string code=workflowContext.GetInputOrDefault(Code.Expression)!;
                string name=workflowContext.GetInputOrDefault(IdentityName.Expression)!;
                bool isPurchaser=workflowContext.GetInputOrDefault(IsPurchaser.Expression).ToBoolean();
                bool isSeller=workflowContext.GetInputOrDefault(IsSeller.Expression).ToBoolean();
                bool isBlackList=workflowContext.GetInputOrDefault(IsBlackList.Expression).ToBoolean();
                string bedSarfasl=workflowContext.GetInputOrDefault(BedSarfasl.Expression)!;
                string nationalId=workflowContext.GetInputOrDefault(NationalId.Expression)!;
                string economicId=workflowContext.GetInputOrDefault(EconomicId.Expression)!;
                string credit=workflowContext.GetInputOrDefault(Credit.Expression)!;
                string tel=workflowContext.GetInputOrDefault(Tel.Expression)!;
                string mobile=workflowContext.GetInputOrDefault(Mobile.Expression)!;
                string fax=workflowContext.GetInputOrDefault(Fax.Expression)!;
                string city=workflowContext.GetInputOrDefault(City.Expression)!;
                string ostan=workflowContext.GetInputOrDefault(Ostan.Expression)!;
                string mantagheh=workflowContext.GetInputOrDefault(Mantagheh.Expression)!;
                string email=workflowContext.GetInputOrDefault(Email.Expression)!;
                string zipCode=workflowContext.GetInputOrDefault(ZipCode.Expression)!;
                string address=workflowContext.GetInputOrDefault(Address.Expression)!;
                string type=workflowContext.GetInputOrDefault(Type.Expression)!;

                // Maps the three display labels to the numeric codes sent to the service; any
                // other value, including null, falls through the discard arm unchanged.
                type=type switch{
                    "حقیقی"=>"1",
                    "حقوقی"=>"2",
                    "دولتی"=>"3",
                    _=>type
                };

        UserRequestInfo userInfo = new()
        {
                UserName = userName,
                Password = password,
                DbName = dbName
        };

        // The Id comes from the local clock in the format yyMMddHHmmssffff. That gives 16 digits:
        // two each for year, month, day, hour, minute and second, then four fractional-second
        // digits.
        CreateNewIdentityRequestInfo identity = new()
        {
            Id=DateTime.Now.ToString("yyMMddHHmmssffff"),
            Code=code,
            Name=name,
            IsPurchaser=isPurchaser,
            IsSeller=isSeller,
            IsBlackList=isBlackList,
            BedSarfasl=bedSarfasl,
            NationalId=nationalId,
            EconomicId=economicId,
            Credit=credit.ConvertTo<decimal>() ?? 0,
            Tel=tel,
            Mobile=mobile,
            Fax=fax,
            City=city,
            Ostan=ostan,
            Mantagheh=mantagheh,
            Email=email,
            ZipCode=zipCode,
            Address=address,
            Type=type
        };

        // Any exception thrown while awaiting CreateIdentityAsync, or earlier in the try block, is
        // handled by the catch clauses below.
        var response=await _identity.CreateIdentityAsync(userInfo,identity);

        // Results go into workflowContext.Input under Output-prefixed keys so later activities can
        // read them; the third key uses the spelling BedSerfasl, as the response property does.
        workflowContext.Input[Output.Expression+".Code"] = response.Code;
        workflowContext.Input[Output.Expression+".ErpCode"] = response.ErpCode;
        workflowContext.Input[Output.Expression+".BedSerfasl"] = response.BedSerfasl;

        return Outcomes("Done");
    }
    catch (MobileNumberIsDuplicateException)
    {       
        // A duplicate mobile number ends on Exist without any logging, so the workflow can branch
        // on that case separately.
        return Outcomes("Exist");
    }
    catch(LoginException ex)
    {
        // Login failures are logged and reported as Unauthorized. This clause and the one above
        // must come before catch (Exception), since C# rejects a catch for a derived type placed
        // after one for its base.
        _logger.LogError(ex,ex.Message);
        return Outcomes("Unauthorized");
    }
    catch (Exception ex)
{
    // Any other exception from the try block is logged and mapped to Failed rather than
    // propagating out of the activity.
    _logger.LogError(ex,ex.Message);    

    return Outcomes("Failed");
}

    }
}
}
