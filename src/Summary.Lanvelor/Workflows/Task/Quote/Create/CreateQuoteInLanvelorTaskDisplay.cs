/*
 * Connects the Orchard Core workflow editor to CreateQuoteInLanvelorTask. EditActivity copies the
 * activity's settings into the view model before the editor form is shown, and UpdateActivity
 * copies the submitted model back onto the activity. Expression-typed properties move as their raw
 * expression text rather than evaluated values. The two methods must cover the same properties: a
 * field copied in only one direction is either never shown or never saved.
 */
using Summary.Lanvelor.Workflows;
using Summary.Lanvelor.Workflows.Task.Quote.Create;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Quote.Create
{
    // CreateQuoteInLanvelorTaskDisplay
    public class CreateQuoteInLanvelorTaskDisplay : ActivityDisplayDriver<CreateQuoteInLanvelorTask, CreateQuoteInLanvelorTaskViewModel>
    {
        // EditActivity
        protected override void EditActivity(CreateQuoteInLanvelorTask activity, CreateQuoteInLanvelorTaskViewModel model)
        {
            // The .Expression text is the unevaluated template the user typed, so the editor shows
            // and re-saves that template, not the value it produces at run time.
            model.Id = activity.Id.Expression;
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.DbName = activity.DbName.Expression;
            // Customer is a plain value, not a WorkflowExpression, so it is copied directly with
            // no .Expression step.
            model.Customer = activity.Customer;
            model.Discount = activity.Discount.Expression;
            // The item count, item format and the three product detail fields are plain values,
            // copied directly like Customer.
            model.InvoiceItemCount = activity.InvoiceItemCount;
            model.InvoiceItemFormat = activity.InvoiceItemFormat;
            model.ProductFewDetailsInfo = activity.ProductFewDetailsInfo;
            model.ProductCodeDetailsInfo = activity.ProductCodeDetailsInfo;
            model.ProductPriceDetailsInfo = activity.ProductPriceDetailsInfo;
            model.Output = activity.Output;
            model.RelatedProductKey = activity.RelatedProductKey.Expression;
            model.DecreasePricePerEveryProductKey = activity.DecreasePricePerEveryProductKey.Expression;
            model.GetPriceFromAccountingSystem = activity.GetPriceFromAccountingSystem.Expression;
            model.GetAccountingSystemPriceKey = activity.GetAccountingSystemPriceKey.Expression;
            model.ProductCodeRegexFormat = activity.ProductCodeRegexFormat.Expression;

        }

        // UpdateActivity
        protected override void UpdateActivity(CreateQuoteInLanvelorTaskViewModel model, CreateQuoteInLanvelorTask activity)
        {
            // Each edited string is wrapped in a new WorkflowExpression<string>, which replaces
            // the activity's previous expression instead of changing it in place.
            activity.Id = new WorkflowExpression<string>(model.Id);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            // The plain-valued properties are assigned directly, the reverse of EditActivity.
            activity.Customer = model.Customer;
            activity.Discount = new WorkflowExpression<string>(model.Discount);
            activity.InvoiceItemCount = model.InvoiceItemCount;
            activity.InvoiceItemFormat = model.InvoiceItemFormat;
            activity.ProductFewDetailsInfo = model.ProductFewDetailsInfo;
            activity.ProductCodeDetailsInfo = model.ProductCodeDetailsInfo;
            activity.ProductPriceDetailsInfo = model.ProductPriceDetailsInfo;
            activity.Output = model.Output;
            activity.RelatedProductKey = new WorkflowExpression<string>(model.RelatedProductKey);
            activity.DecreasePricePerEveryProductKey = new WorkflowExpression<string>(model.DecreasePricePerEveryProductKey);
            activity.GetPriceFromAccountingSystem = new WorkflowExpression<string>(model.GetPriceFromAccountingSystem);
            activity.GetAccountingSystemPriceKey = new WorkflowExpression<string>(model.GetAccountingSystemPriceKey);
            activity.ProductCodeRegexFormat = new WorkflowExpression<string>(model.ProductCodeRegexFormat);
        }
    }
}
