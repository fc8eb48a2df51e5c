/*
 * Copies the settings of the product-details retrieval activity into its editor view model and
 * back. EditActivity fills the form from the saved activity, showing the raw expression text of
 * DbName, UserName and Password rather than evaluated values. UpdateActivity does the reverse when
 * the form is posted, wrapping each of those strings in a new WorkflowExpression<string>. Filter
 * and Output are copied across unchanged in both directions.
 */
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Product.Get.Details
{
    public class GetProductDetailsInLanvelorTaskDisplay : ActivityDisplayDriver<GetProductDetailsInLanvelorTask, GetProductDetailsInLanvelorTaskViewModel>
    {
        /// <summary>
        /// Runs when the editor opens; reads .Expression so the user sees and edits the template
        /// text, not what it resolves to at run time.
        /// </summary>
        protected override void EditActivity(GetProductDetailsInLanvelorTask activity, GetProductDetailsInLanvelorTaskViewModel model)
        {
            model.DbName = activity.DbName.Expression;
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.Filter = activity.Filter;
            model.Output = activity.Output;
        }

        /// <summary>
        /// Runs on save and replaces the three expressions with new instances built from the posted
        /// text, so any earlier value is discarded.
        /// </summary>
        protected override void UpdateActivity(GetProductDetailsInLanvelorTaskViewModel model, GetProductDetailsInLanvelorTask activity)
        {
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.Filter = model.Filter;
            activity.Output = model.Output;
        }
    }
}
