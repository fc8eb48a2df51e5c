/*
 * A single asynchronous call that turns user request details into a string token.
 */
using System.Threading.Tasks;

namespace Summary.Lanvelor.Services
{
    public interface IPublicService
    {
        Task<string> GenerateTokenAsync(UserRequestInfo model);
    }
}
