/*
 * Workflow task that creates an invoice through IInvoiceService from values held in the workflow
 * context. ExecuteAsync resolves the header fields (credentials, database, type, customer, payment
 * amounts, discount, kind and flags) and normalizes the type and kind labels to codes. It then
 * builds one detail line per item by formatting InvoiceItemFormat with a 1-based index and
 * appending the configured field names to form input keys. When prices are to come from the
 * accounting system, line prices and payment amounts are zeroed before the call. The service's
 * codes are written back under the Output prefix and the Done outcome follows; login errors give
 * Unauthorized and other exceptions give Failed.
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

namespace Summary.Lanvelor.Workflows.Task.Invoice.Create
{
    public class CreateNewInvoiceInLanvelorTask : TaskActivity
    {
        private readonly IStringLocalizer<CreateNewInvoiceInLanvelorTask> T;
        private readonly ILogger<CreateNewInvoiceInLanvelorTask> _logger;
        private readonly IInvoiceService _invoice;
        public CreateNewInvoiceInLanvelorTask(IStringLocalizer<CreateNewInvoiceInLanvelorTask> t, ILogger<CreateNewInvoiceInLanvelorTask> logger, IInvoiceService invoice)
        {
            T = t;
            _logger = logger;
            _invoice = invoice;
        }

        public override string Name => nameof(CreateNewInvoiceInLanvelorTask);

        public override LocalizedString DisplayText => T["ایجاد فاکتور جدید"];

        public override LocalizedString Category => T["Lanvelor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            // The names must match the strings ExecuteAsync passes to Outcomes. Done is reached
            // only after the service call returns without throwing.
            return Outcomes(T["Done"], T["Unauthorized"], T["Failed"]);
        }


        /// <summary>
        /// Properties typed WorkflowExpression store expression text that ExecuteAsync resolves.
        /// Plain string properties are either resolved the same way (Customer, InvoiceItemCount) or
        /// used only to build input keys.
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
        public WorkflowExpression<string> Type
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public string Customer
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Cash
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> CashSarfasl
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Bank
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> BankSarfasl
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Nesiyeh
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Discount
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Kind
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public string InvoiceItemCount
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        /// <summary>
        /// A composite format string that takes the 1-based item index as {0}. The result is the
        /// prefix for that item's keys.
        /// </summary>
        public string InvoiceItemFormat
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        /// <summary>
        /// Each of these three names is appended after a dot to the formatted item prefix to find
        /// one field of a detail line.
        /// </summary>
        public string ProductFewDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public string ProductCodeDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public string ProductPriceDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public string Output
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public WorkflowExpression<string> RelatedProductKey
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> DecreasePricePerEveryProductKey
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        /// <summary>
        /// This is resolved and then read as a boolean. When it is true, line prices and payment
        /// amounts are zeroed before the service call.
        /// </summary>
        public WorkflowExpression<string> GetPriceFromAccountingSystem
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        /// <summary>
        /// Unlike the other expressions, its raw text is used without resolution, and blank text
        /// falls back to "SellPrice".
        /// </summary>
        public WorkflowExpression<string> GetAccountingSystemPriceKey
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Id
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public async override System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression) ;
                var password = workflowContext.GetInputOrDefault(Password.Expression) ;
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression) ;
                var type = workflowContext.GetInputOrDefault(Type.Expression);
                var customer = workflowContext.GetInputOrDefault(Customer);
                // ConvertTo yields a nullable float, and GetValueOrDefault turns a null result
                // into 0. The bank, nesiyeh and discount amounts below follow the same rule.
                var cash = workflowContext.GetInputOrDefault(Cash.Expression).ConvertTo<float>().GetValueOrDefault();
                var cashSarfasl = workflowContext.GetInputOrDefault(CashSarfasl.Expression);
                var bank = workflowContext.GetInputOrDefault(Bank.Expression).ConvertTo<float>().GetValueOrDefault();
                var bankSarfasl = workflowContext.GetInputOrDefault(BankSarfasl.Expression);
                var nesiyeh = workflowContext.GetInputOrDefault(Nesiyeh.Expression).ConvertTo<float>().GetValueOrDefault();
                var discount = workflowContext.GetInputOrDefault(Discount.Expression).ConvertTo<float>().GetValueOrDefault();
                var kind = workflowContext.GetInputOrDefault(Kind.Expression);
                // A count that converts to null becomes 0, and the check just below rejects it.
                var invoiceItemCount = workflowContext.GetInputOrDefault(InvoiceItemCount).ConvertTo<int>().GetValueOrDefault();
                var relatedProductKey = workflowContext.GetInputOrDefault(RelatedProductKey.Expression);
                var decreasePricePerEveryProductKey = workflowContext.GetInputOrDefault(DecreasePricePerEveryProductKey.Expression).ToBoolean();
                var getPriceFromAccountingSystem = workflowContext.GetInputOrDefault(GetPriceFromAccountingSystem.Expression).ToBoolean();
                var getAccountingSystemPriceKey = GetAccountingSystemPriceKey.Expression;
                var id = workflowContext.GetInputOrDefault(Id.Expression);

                if (string.IsNullOrWhiteSpace(getAccountingSystemPriceKey))
                {
                    getAccountingSystemPriceKey = "SellPrice";
                }
                // A zero count throws ArgumentNullException, which the general catch turns into
                // the Failed outcome. A negative count passes this check, and the loop below then
                // adds no lines.
                if (invoiceItemCount == 0)
                    throw new ArgumentNullException(nameof(invoiceItemCount));
                // A blank type defaults to the label that the switch maps to code "1". A value the
                // switch doesn't list, such as a code already given as "3", passes through
                // unchanged to the service.
                if (string.IsNullOrWhiteSpace(type))
                    type = "فروش";

                //1-فروش 
                //2-برگشت از فروش 
                //3-خرید
                //4-برگشت از خرید 
                type = type switch
                {
                    "فروش" => "1",
                    "خرید" => "3",
                    "برگشت فروش" => "2",
                    "برگشت خرید" => "4",
                    _ => type,
                };
                // A blank kind defaults to the label mapped to code "1". Labels other than the two
                // listed pass through unchanged.
                if (string.IsNullOrWhiteSpace(kind))
                    kind = "بیدک";

                //نوع سند → بیدک 
                //1 بیدک
                //2 عمدکس
                kind = kind switch
                {
                    "بیدک" => "1",
                    "عمدکس" => "2",
                    _ => kind,
                };

                List<InvoiceDetailsRequestInfo> details = new List<InvoiceDetailsRequestInfo>();
                // Items are numbered from 1 to invoiceItemCount inclusive. For example, with
                // InvoiceItemFormat "Item{0}" and ProductCodeDetailsInfo "Code", item 2's product
                // code is read from the key "Item2.Code". A format without {0} makes every item
                // read the same keys.
                for (int i = 1; i <= invoiceItemCount; i++)
                {
                    var few = $"{string.Format(InvoiceItemFormat,i)}.{ProductFewDetailsInfo}";
                    var price = $"{string.Format(InvoiceItemFormat, i)}.{ProductPriceDetailsInfo}";
                    var code = $"{string.Format(InvoiceItemFormat, i)}.{ProductCodeDetailsInfo}";
                    // When prices come from the accounting system, each line's Price is sent as 0
                    // and the price key isn't read. Few and ProductCode are still resolved from
                    // the context.
                    details.Add(new InvoiceDetailsRequestInfo
                    {
                        Few = workflowContext.GetInputOrDefault(few).ConvertTo<float>().GetValueOrDefault(),
                        Price = getPriceFromAccountingSystem ? 0 : workflowContext.GetInputOrDefault(price).ConvertTo<float>().GetValueOrDefault(),
                        ProductCode = workflowContext.GetInputOrDefault(code),
                    });
                }

                // In this mode the payment amounts are cleared to 0 and CashSarfasl and
                // BankSarfasl to "0". Discount, type and kind are sent as resolved.
                if (getPriceFromAccountingSystem)
                {
                    cash = 0;
                    cashSarfasl = "0";
                    bank = 0;
                    bankSarfasl = "0";
                    nesiyeh = 0;
                }

                // The first argument is a timestamp in two-digit year down to ten-thousandths of a
                // second, on the 24-hour clock.
                var response = await _invoice.CreateNewInvoiceAsync(DateTime.Now.ToString("yyMMddHHmmssffff"), username, password, dbname, type, customer, cash, cashSarfasl, bank, bankSarfasl, nesiyeh, discount, kind, details, relatedProductKey, decreasePricePerEveryProductKey, getPriceFromAccountingSystem, getAccountingSystemPriceKey);
                // Results are published under Output, so Output "inv" gives "inv.ErpCode",
                // "inv.Code" and "inv.SanadCode". Nothing is written if the call throws.
                workflowContext.Input[$"{Output}.ErpCode"] = response.ErpCode;
                workflowContext.Input[$"{Output}.Code"] = response.Code;
                workflowContext.Input[$"{Output}.SanadCode"] = response.SanadCode;

                return Outcomes("Done");
            }
            catch (LoginException ex)
            {

                // This is handled ahead of the general catch so that login errors branch to
                // Unauthorized.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Unauthorized");
            }
            catch (Exception ex)
            {

                // Any other exception, including the zero-count check and a malformed item format
                // string, is logged and routed to Failed.
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
