/*
 * Editor model for the invoice task, with every setting held as text and converted by the task at
 * run time.
 */
using System.ComponentModel.DataAnnotations;

namespace Summary.Lanvelor.Workflows.Task.Invoice.Create
{
    public class CreateNewInvoiceInLanvelorTaskViewModel : BaseTaskViewModel
    {   
        public string Id { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// The required fields are the customer, the item count, the item key format and field
        /// names, and Output; the rest may be left blank.
        /// </summary>
        [Required]
        public string Customer { get; set; }

        public string Cash { get; set; }

        public string CashSarfasl { get; set; }

        public string Bank { get; set; }

        public string BankSarfasl { get; set; }

        public string Nesiyeh { get; set; }
       
        public string Discount { get; set; }

        public string Kind { get; set; }

        /// <summary>
        /// Validation checks only that a value is present. A value of "0" is accepted here but
        /// makes the task end in Failed.
        /// </summary>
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

        [Required]
        public string Output { get; set; }
    }
}
