/*
 * Copies the product-creation task's settings between the activity and its editor view model.
 * EditActivity loads the stored expression texts into the form, and UpdateActivity wraps each
 * posted string in a new WorkflowExpression on the activity. Every field here is an expression, so
 * both methods cover the same ten properties.
 */
using Microsoft.Extensions.Localization;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Product.Create
{
    public class CreateProductInLanvelorTaskDisplay : ActivityDisplayDriver<CreateProductInLanvelorTask, CreateProductInLanvelorTaskViewModel>
    {
        protected override void EditActivity(CreateProductInLanvelorTask activity, CreateProductInLanvelorTaskViewModel model)
        {
            model.DbName = activity.DbName.Expression;
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.Subject = activity.Subject.Expression;
            model.BuyPrice = activity.BuyPrice.Expression;
            model.SellPrice = activity.SellPrice.Expression;
            model.IsActive = activity.IsActive.Expression;
            model.SideGroup = activity.SideGroup.Expression;
            model.MainGroup = activity.MainGroup.Expression;
            model.Code = activity.Code.Expression;
        }
        /// <summary>
        /// Prices and the active flag stay as text at this point; they are converted to float and
        /// boolean only when the task executes.
        /// </summary>
        protected override void UpdateActivity(CreateProductInLanvelorTaskViewModel model, CreateProductInLanvelorTask activity)
        {
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.Subject = new WorkflowExpression<string>(model.Subject);
            activity.BuyPrice = new WorkflowExpression<string>(model.BuyPrice);
            activity.SellPrice = new WorkflowExpression<string>(model.SellPrice);
            activity.IsActive = new WorkflowExpression<string>(model.IsActive);
            activity.SideGroup = new WorkflowExpression<string>(model.SideGroup);
            activity.MainGroup = new WorkflowExpression<string>(model.MainGroup);
            activity.Code = new WorkflowExpression<string>(model.Code);
        }

    }
}
