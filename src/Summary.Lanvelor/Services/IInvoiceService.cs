/*
 * Asynchronous contract for creating invoices, plus a sync call that returns a list of invoices
 * and a Synced call that takes an int id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.Lanvelor.Services
{
    public interface IInvoiceService
    {
        /// <summary>
        /// Amounts are floats, and the last four parameters match the ones at the end of quote
        /// creation.
        /// </summary>
        Task<NewInvoiceResponseInfo> CreateNewInvoiceAsync(string id,
            string username, string password, string dbname, string type, string customer, float cash,
            string cashSarfasl, float bank, string bankSarfasl, float nesiyeh, float discount, string kind,
            IList<InvoiceDetailsRequestInfo> details, string relatedProductKey, bool decreasePricePerEveryProductKey,
            bool getPriceFromAccountingSystem, string getAccountingSystemPriceKey);

        Task<IList<InvoiceResponseInfo>> SyncAndGetUpdatedAsync();
        Task Synced(int id);
    }
}
