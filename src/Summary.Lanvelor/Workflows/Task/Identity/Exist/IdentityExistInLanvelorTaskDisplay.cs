/*
 * Editor driver for the existence task. EditActivity shows the raw expression text of DbName,
 * UserName and Password plus the plain Filter and Output, and UpdateActivity stores the submitted
 * text back.
 */
using System.Threading.Tasks;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Identity.Exist
{

    public class IdentityExistInLanvelorTaskDisplay : ActivityDisplayDriver<IdentityExistInLanvelorTask, IdentityExistInLanvelorTaskViewModel>
    {
        protected override void EditActivity(IdentityExistInLanvelorTask activity, IdentityExistInLanvelorTaskViewModel model)
        {
            model.DbName = activity.DbName.Expression;
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.Filter = activity.Filter;
            model.Output = activity.Output;
        }

        protected override void UpdateActivity(IdentityExistInLanvelorTaskViewModel model, IdentityExistInLanvelorTask activity)
        {
            // Each submitted string is wrapped in a new WorkflowExpression, so only the text is
            // saved. That text is resolved when the task executes.
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.Filter = model.Filter;
            activity.Output = model.Output;
        }
    }
}
