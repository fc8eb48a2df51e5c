/*
 * Display driver that moves the task's settings between the activity and its editor view model.
 * EditActivity copies each property's expression text into the model when the editor opens.
 * UpdateActivity wraps each posted string in a new WorkflowExpression and assigns it back,
 * replacing the old expression. The two methods and the view model must stay aligned field for
 * field: a property left out of either method is either not shown or not saved.
 */
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Identity.Create
{
    public class CreateNewIdentityInLanvelorTaskDisplay : ActivityDisplayDriver<
    CreateNewIdentityInLanvelorTask, CreateNewIdentityInLanvelorTaskViewModel>
    {
        /// <summary>
        /// Reads only the Expression text, not evaluated values, so the editor shows exactly what
        /// the designer typed.
        /// </summary>
        protected override void EditActivity(CreateNewIdentityInLanvelorTask activity, CreateNewIdentityInLanvelorTaskViewModel model)
        {
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.DbName=activity.DbName.Expression;
            model.Id=activity.Id.Expression;
            model.Code=activity.Code.Expression;
            // The activity property IdentityName pairs with the view model's Name; the pairing is
            // written out explicitly here because the names differ.
            model.Name=activity.IdentityName.Expression;
            model.IsPurchaser=activity.IsPurchaser.Expression;
            model.IsSeller=activity.IsSeller.Expression;
            model.IsBlackList=activity.IsBlackList.Expression;
            model.BedSarfasl=activity.BedSarfasl.Expression;
            model.NationalId=activity.NationalId.Expression;
            model.EconomicId=activity.EconomicId.Expression;
            model.Credit=activity.Credit.Expression;
            model.Tel=activity.Tel.Expression;
            model.Mobile=activity.Mobile.Expression;
            model.Fax=activity.Fax.Expression;
            model.City=activity.City.Expression;
            model.Ostan=activity.Ostan.Expression;
            model.Mantagheh=activity.Mantagheh.Expression;
            model.Email=activity.Email.Expression;
            model.ZipCode=activity.ZipCode.Expression;
            model.Address=activity.Address.Expression;
            model.Type=activity.Type.Expression;
            model.Output=activity.Output.Expression;
        }

        /// <summary>
        /// Receives the bound model and overwrites every property, so a blank form field stores an
        /// expression built from that blank or null value instead of keeping the previous one.
        /// </summary>
        protected override void UpdateActivity(CreateNewIdentityInLanvelorTaskViewModel model, CreateNewIdentityInLanvelorTask activity)
        {
            activity.UserName= new WorkflowExpression<string>(model.UserName);
            activity.Password= new WorkflowExpression<string>(model.Password);
            activity.DbName= new WorkflowExpression<string>(model.DbName);
            activity.Id= new WorkflowExpression<string>(model.Id);
            activity.Code= new WorkflowExpression<string>(model.Code);
            // Name goes back into IdentityName, mirroring the pairing in EditActivity.
            activity.IdentityName= new WorkflowExpression<string>(model.Name);
            activity.IsPurchaser= new WorkflowExpression<string>(model.IsPurchaser);
            activity.IsSeller= new WorkflowExpression<string>(model.IsSeller);
            activity.IsBlackList= new WorkflowExpression<string>(model.IsBlackList);
            activity.BedSarfasl= new WorkflowExpression<string>(model.BedSarfasl);
            activity.NationalId= new WorkflowExpression<string>(model.NationalId);
            activity.EconomicId= new WorkflowExpression<string>(model.EconomicId);
            activity.Credit= new WorkflowExpression<string>(model.Credit);
            activity.Tel= new WorkflowExpression<string>(model.Tel);
            activity.Mobile= new WorkflowExpression<string>(model.Mobile);
            activity.Fax= new WorkflowExpression<string>(model.Fax);
            activity.City= new WorkflowExpression<string>(model.City);
            activity.Ostan= new WorkflowExpression<string>(model.Ostan);
            activity.Mantagheh= new WorkflowExpression<string>(model.Mantagheh);
            activity.Email= new WorkflowExpression<string>(model.Email);
            activity.ZipCode= new WorkflowExpression<string>(model.ZipCode);
            activity.Address= new WorkflowExpression<string>(model.Address);
            activity.Type= new WorkflowExpression<string>(model.Type);
            // Output sets the key prefix that ExecuteAsync uses when it writes results into the
            // workflow input.
            activity.Output= new WorkflowExpression<string>(model.Output);
        }
    }
}
