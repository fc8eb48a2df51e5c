/*
 * Editor form for the quote-creation activity, inheriting the connection fields from
 * BaseTaskViewModel. Every value is kept as entered text, including the numeric and yes/no
 * settings, and the task converts them at run time. Model validation requires the customer, the
 * item count, the row format and the three key suffixes; the other fields are optional.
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

namespace Summary.Lanvelor.Workflows.Task.Quote.Create
{
    public class CreateQuoteInLanvelorTaskViewModel : BaseTaskViewModel
    {
        public string Id { get; set; }
        [Required]
        public string Customer { get; set; }
        public string Discount { get; set; }
        [Required]
        public string InvoiceItemCount { get; set; }
        [Required]
        public string InvoiceItemFormat { get; set; }
        [Required]
        public string ProductFewDetailsInfo { get; set; }
        [Required]
        public string ProductCodeDetailsInfo { get; set; }
        [Required]
        public string ProductPriceDetailsInfo { get; set; }
        public string RelatedProductKey { get; set; }
        public string DecreasePricePerEveryProductKey { get; set; }
        public string GetPriceFromAccountingSystem { get; set; }
        public string GetAccountingSystemPriceKey { get; set; }
        public string Output { get; set; }
        public string ProductCodeRegexFormat { get; set; }
    }
}
