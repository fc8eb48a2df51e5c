/*
 * Maps the invoice-creation activity's settings to and from its editor view model for the workflow
 * designer. EditActivity fills the form from the stored activity, and UpdateActivity writes the
 * posted form back onto it. Most settings live on the activity as string expressions and travel as
 * their raw Expression text, while a few are copied unchanged. Both methods must list the same
 * properties, or a setting will be lost on save.
 */
using Microsoft.Extensions.Localization;
using OrchardCore.Workflows.Display;
using OrchardCore.Workflows.Models;

namespace Summary.Lanvelor.Workflows.Task.Invoice.Create
{
    public class CreateNewInvoiceInLanvelorTaskDisplay : ActivityDisplayDriver<CreateNewInvoiceInLanvelorTask, CreateNewInvoiceInLanvelorTaskViewModel>
    {
        /// <summary>
        /// Reads each expression's text rather than an evaluated value, so the form shows exactly
        /// what was saved earlier.
        /// </summary>
        protected override void EditActivity(CreateNewInvoiceInLanvelorTask activity, CreateNewInvoiceInLanvelorTaskViewModel model)
        {
            model.Id = activity.Id.Expression;
            model.UserName = activity.UserName.Expression;
            model.Password = activity.Password.Expression;
            model.DbName = activity.DbName.Expression;
            model.Type = activity.Type.Expression;
            // Customer has no Expression unwrap, so it is copied in whatever form the activity
            // stores it.
            model.Customer = activity.Customer;
            model.Cash = activity.Cash.Expression;
            model.CashSarfasl = activity.CashSarfasl.Expression;
            model.Bank = activity.Bank.Expression;
            model.BankSarfasl = activity.BankSarfasl.Expression;
            model.Nesiyeh = activity.Nesiyeh.Expression;
            model.Discount = activity.Discount.Expression;
            model.Kind = activity.Kind.Expression;
            // These item and product settings and Output are copied directly in both methods
            // rather than being wrapped as expressions.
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
        }
        /// <summary>
        /// Builds a new WorkflowExpression around each posted string, replacing the activity's
        /// previous expression object instead of editing it.
        /// </summary>
        protected override void UpdateActivity(CreateNewInvoiceInLanvelorTaskViewModel model, CreateNewInvoiceInLanvelorTask activity)
        {
            activity.Id = new WorkflowExpression<string>(model.Id);
            activity.UserName = new WorkflowExpression<string>(model.UserName);
            activity.Password = new WorkflowExpression<string>(model.Password);
            activity.DbName = new WorkflowExpression<string>(model.DbName);
            activity.Type = new WorkflowExpression<string>(model.Type);
            // Mirrors the direct copy in EditActivity, so Customer never passes through expression
            // wrapping.
            activity.Customer = model.Customer;
            activity.Cash = new WorkflowExpression<string>(model.Cash);
            activity.CashSarfasl = new WorkflowExpression<string>(model.CashSarfasl);
            activity.Bank = new WorkflowExpression<string>(model.Bank);
            activity.BankSarfasl = new WorkflowExpression<string>(model.BankSarfasl);
            activity.Nesiyeh = new WorkflowExpression<string>(model.Nesiyeh);
            activity.Discount = new WorkflowExpression<string>(model.Discount);
            activity.Kind = new WorkflowExpression<string>(model.Kind);
            // Like Customer, the item settings, product settings and Output are assigned as-is,
            // matching the unwrapped reads in EditActivity.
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
        }
        
    }
}
