/*
 * Asynchronous contract for creating a quote, with the same parameters as invoice creation minus
 * the kind, the cash, bank and nesiyeh amounts and their sarfasl strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.Lanvelor.Services
{
    public interface IQuoteService
    {
        Task<NewQuoteResponseInfo> CreateQuoteAsync(string id,
            string username, string password, string dbname, string type, string customer, float discount,
           IList<QuoteDetailsRequestInfo> details, string relatedProductKey, bool decreasePricePerEveryProductKey,
           bool getPriceFromAccountingSystem, string getAccountingSystemPriceKey);
    }
}
