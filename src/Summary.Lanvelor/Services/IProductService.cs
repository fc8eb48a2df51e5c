/*
 * Asynchronous contract for looking up, syncing, updating, creating and checking products; the
 * lookup, update, create and existence calls each take a username, password and database name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Summary.Lanvelor.Services
{
    public interface IProductService
    {
        Task<ProductDetailsResponseInfo> GetProductDetailsByAsync(string username, string password,
            string dbname, string filter);

        Task<IList<ProductResponseInfo>> SyncAndGetUpdatedAsync();
        Task Synced(int id);

        /// <summary>
        /// Each of the seven field values is followed by its own bool flag.
        /// </summary>
        Task UpdateAsync(string username, string password, string dbname, string filter, string subject, bool subjectEditable,
            float lastBuyPrice, bool lastBuyPriceEditable, float buyPrice, bool buyPriceEditable, float sellPrice,
            bool sellPriceEditable, bool isActive, bool isActiveEditable, string mainGroup, bool mainGroupEditable,
            string sideGroup, bool sideGroupEditable);

        /// <summary>
        /// Unlike UpdateAsync, this call takes no lastBuyPrice and no per-field flags.
        /// </summary>
        Task CreateAsync(string username, string password, string dbname, string subject, float buyPrice, float sellPrice,
            bool isActive, string sideGroup, string mainGroup, string code);

        /// <summary>
        /// Returns a plain bool, where the identity existence check returns a response object.
        /// </summary>
        Task<bool> ExistAsync(string username, string password, string dbname, string search);
    }
}
