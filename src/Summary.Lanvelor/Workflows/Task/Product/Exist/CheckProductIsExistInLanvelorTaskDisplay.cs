/*
 * Moves the existence check's four settings between the activity and its editor form. EditActivity
 * shows the stored expression texts, and UpdateActivity wraps each posted string in a new
 * WorkflowExpression.
 */
using Microsoft.Extensions.Localization;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Product.Exist
{
    public class CheckProductIsExistInLanvelorTaskDisplay : ActivityDisplayDriver<CheckProductIsExistInLanvelorTask, CheckProductIsExistInLanvelorTaskViewModel>
    {
        protected override void EditActivity(CheckProductIsExistInLanvelorTask activity, CheckProductIsExistInLanvelorTaskViewModel model)
        {
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.DbName = activity.DbName.Expression;
            model.Search = activity.Search.Expression;
        }
        /// <summary>
        /// A property left out here would keep its old expression after a save.
        /// </summary>
        protected override void UpdateActivity(CheckProductIsExistInLanvelorTaskViewModel model, CheckProductIsExistInLanvelorTask activity)
        {
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            activity.Search = new WorkflowExpression<string>(model.Search);
        }
    }
}
