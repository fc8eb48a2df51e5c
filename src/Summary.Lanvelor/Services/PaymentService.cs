/*
 * Holds the HTTP client, database accessor, Lanvelor settings and IPublicService that payment
 * operations use. The settings are read once from the options at construction, and the class
 * declares no other members.
 */
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using Summary.Lanvelor.Settings;

namespace Summary.Lanvelor.Services
{
    public class PaymentService : IPaymentService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        private readonly LanvelorSettings _options;
        private readonly IPublicService _publicService;

        public PaymentService(HttpRequestClient client, IDbConnectionAccessor db, IOptions<LanvelorSettings> options, IPublicService publicService)
        {
            _client = client;
            _db = db;
            _options = options.Value;
            _publicService = publicService;
        }
    }
}
