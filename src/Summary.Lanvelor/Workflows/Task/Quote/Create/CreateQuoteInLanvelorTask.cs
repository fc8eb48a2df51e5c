/*
 * Workflow task that creates a quote through IQuoteService from values found in the workflow
 * context. It resolves credentials, type, customer and discount. It then builds one detail row per
 * invoice item, deriving the context keys for quantity, price and product code from a format
 * string and three configured suffixes. After calling CreateQuoteAsync it writes the returned
 * ErpCode back into workflowContext.Input so later activities can read it. Login failures lead to
 * the Unauthorized outcome, every other exception leads to Failed, and the exception is logged in
 * both cases.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using OrchardCore.Mvc.Utilities;
using OrchardCore.Workflows.Abstractions.Models;
using OrchardCore.Workflows.Activities;
using OrchardCore.Workflows.Models;
using Summary.Lanvelor.Services;

namespace Summary.Lanvelor.Workflows.Task.Quote.Create
{
    public class CreateQuoteInLanvelorTask : TaskActivity
    {
        private readonly IStringLocalizer<CreateQuoteInLanvelorTask> T;
        private readonly ILogger<CreateQuoteInLanvelorTask> _logger;
        private readonly IQuoteService _quote;

        public CreateQuoteInLanvelorTask(
            IStringLocalizer<CreateQuoteInLanvelorTask> t,
            ILogger<CreateQuoteInLanvelorTask> logger,
            IQuoteService quote
            )
        {
            T = t;
            _logger = logger;
            _quote = quote;
        }

        public override string Name => nameof(CreateQuoteInLanvelorTask);

        public override LocalizedString DisplayText => T["ایجاد پیش فاکتور جدید"];

        public override LocalizedString Category => T["Lanvelor"];

        public override IEnumerable<Outcome> GetPossibleOutcomes(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            return Outcomes(T["Done"], T["Unauthorized"], T["Failed"]);
        }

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
        public WorkflowExpression<string> Type
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        /// <summary>
        /// Unlike most settings this is a plain string, and it is passed as it stands to
        /// GetInputOrDefault instead of through an expression.
        /// </summary>
        public String Customer
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public WorkflowExpression<string> Discount
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        /// <summary>
        /// Stored as text and converted to an int at run time; it sets how many detail rows are
        /// read.
        /// </summary>
        public String InvoiceItemCount
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        /// <summary>
        /// Composite format used with the 1-based row number as {0}; without a {0} placeholder
        /// every row reads the same keys.
        /// </summary>
        public String InvoiceItemFormat
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public String ProductFewDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public String ProductCodeDetailsInfo
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        public String ProductPriceDetailsInfo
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
        public WorkflowExpression<string> GetPriceFromAccountingSystem
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        public WorkflowExpression<string> GetAccountingSystemPriceKey
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }
        /// <summary>
        /// Prefix for the context key that receives the result; ".ErpCode" is appended to it.
        /// </summary>
        public String Output
        {
            get => GetProperty(() => string.Empty);
            set => SetProperty(value);
        }
        /// <summary>
        /// Pattern whose matches are stripped from each product code before the code is sent.
        /// </summary>
        public WorkflowExpression<string> ProductCodeRegexFormat
        {
            get => GetProperty(() => new WorkflowExpression<string>());
            set => SetProperty(value);
        }

        /// <summary>
        /// Resolves the header values, builds the detail list row by row, creates the quote, and
        /// publishes its ErpCode; any exception becomes an outcome instead of propagating.
        /// </summary>
        public override async System.Threading.Tasks.Task<ActivityExecutionResult> ExecuteAsync(WorkflowExecutionContext workflowContext, ActivityContext activityContext)
        {
            try
            {
                var username = workflowContext.GetInputOrDefault(UserName.Expression);
                var password = workflowContext.GetInputOrDefault(Password.Expression);
                var dbname = workflowContext.GetInputOrDefault(DbName.Expression);
                var type = workflowContext.GetInputOrDefault(Type.Expression);

                var customer = workflowContext.GetInputOrDefault(Customer);
                var discount = workflowContext.GetInputOrDefault(Discount.Expression).ConvertTo<float>().GetValueOrDefault();

                // تعداد ردیفهای پیش فاکتور
                var invoiceItemCount = workflowContext.GetInputOrDefault(InvoiceItemCount).ConvertTo<int>().GetValueOrDefault();

                // پارامترهای تکمیل مشخصات پیش فاکتور
                var relatedProductKey = workflowContext.GetInputOrDefault(RelatedProductKey.Expression);
                var decreasePricePerEveryProductKey = workflowContext.GetInputOrDefault(DecreasePricePerEveryProductKey.Expression).ToBoolean();
                var getPriceFromAccountingSystem = workflowContext.GetInputOrDefault(GetPriceFromAccountingSystem.Expression).ToBoolean();// دریافت قیمت از سیستم حسابداری
                // This value is used as raw expression text and is not resolved through the
                // workflow context.
                var getAccountingSystemPriceKey = GetAccountingSystemPriceKey.Expression;// نوع قیمت در سیستم حسابداری
                var id = workflowContext.GetInputOrDefault(Id.Expression);

                // A blank price key falls back to "SellPrice".
                if (string.IsNullOrWhiteSpace(getAccountingSystemPriceKey))
                {
                    getAccountingSystemPriceKey = "SellPrice";
                }
                // A blank or unconvertible count converts to 0 and is rejected here, which lands
                // in the Failed branch. A negative count passes this check but the loop then adds
                // no rows.
                if (invoiceItemCount == 0) throw new ArgumentNullException(nameof(invoiceItemCount));
                // A blank type takes the default literal, and that literal is then mapped to the
                // code "1"; any other value is passed on unchanged.
                if (string.IsNullOrWhiteSpace(type)) type = "فروش";
                type = type switch { "فروش" => "1", _ => type };
                var details = new List<QuoteDetailsRequestInfo>();
                // Rows are numbered from 1. For example, with InvoiceItemFormat "Item{0}" and
                // ProductFewDetailsInfo "Few", row 2 reads the quantity from key "Item2.Few".
                for (var i = 1; i <= invoiceItemCount; i++)
                {
                    // The three keys differ only in the configured suffix after the dot.
                    var few = string.Format(InvoiceItemFormat, i) + "." + ProductFewDetailsInfo;
                    var price = string.Format(InvoiceItemFormat, i) + "." + ProductPriceDetailsInfo;
                    var code = string.Format(InvoiceItemFormat, i) + "." + ProductCodeDetailsInfo;

                    // When prices come from the accounting system, each row's price is not read
                    // and 0 is sent. A null code becomes empty, and a null pattern becomes an
                    // empty pattern, which leaves the code unchanged; the pattern "[^0-9]" would
                    // turn "AB-123" into "123".
                    details.Add(new QuoteDetailsRequestInfo
                    {
                        Few = workflowContext.GetInputOrDefault(few).ConvertTo<float>().GetValueOrDefault(),
                        Price = getPriceFromAccountingSystem ? 0 : workflowContext.GetInputOrDefault(price).ConvertTo<float>().GetValueOrDefault(),
                        ProductCode = Regex.Replace(workflowContext.GetInputOrDefault(code) ?? string.Empty, ProductCodeRegexFormat.Expression ?? string.Empty, string.Empty)
                    });
                }

                // The first argument is a string built from the current local time, on the 24-hour
                // clock.
                var response = await _quote.CreateQuoteAsync(DateTime.Now.ToString("yyMMddHHmmssffff"), username, password, dbname, type, customer, discount, details, relatedProductKey, decreasePricePerEveryProductKey, getPriceFromAccountingSystem, getAccountingSystemPriceKey);

                // With Output "quote" the code is stored under "quote.ErpCode", overwriting any
                // earlier value; an empty Output gives the key ".ErpCode".
                workflowContext.Input[Output + ".ErpCode"] = response.ErpCode;
                return Outcomes("Done");
            }
            catch (LoginException ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Unauthorized");
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, ex.Message);
                return Outcomes("Failed");
            }
        }
    }
}
