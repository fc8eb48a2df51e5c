/*
 * Asynchronous contract for creating identities, checking that one exists, and looking up identity
 * details by a chosen search kind.
 */
using System.Threading.Tasks;
using Summary.Lanvelor.Workflows.Task.Identity.Details.GetBy;

namespace Summary.Lanvelor.Services
{
    public interface IIdentityService
    {
        Task<IdentityResponseInfo> CreateIdentityAsync(UserRequestInfo user, CreateNewIdentityRequestInfo identity);

        Task<IdentityExistResponseInfo> IdentityExistAsync(string username, string password, string dbname, string filter);

        /// <summary>
        /// Unlike the other two calls, this one takes no username or password.
        /// </summary>
        Task<IdentityDbResponseInfo> GetDetailsByAsync(string dbName, IdentitySearchKind searchkind, string filter);
    }
}
