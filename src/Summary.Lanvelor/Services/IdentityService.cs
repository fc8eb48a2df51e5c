/*
 * Creates, checks and looks up customer identities in two ways. Create and exist-check go through
 * the remote HTTP API at the configured ApiAddress, and detail lookups query the Customer table of
 * a SQL database directly. Each API call first obtains a token from
 * IPublicService.GenerateTokenAsync and sends it as the Authorization header. All three methods
 * read the configured LanvelorSettings, which this class never modifies.
 */
using Dapper;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using Summary.Lanvelor.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;


namespace Summary.Lanvelor.Services
{
    public class IdentityService : IIdentityService
    {
        private readonly HttpRequestClient _client;
        private readonly LanvelorSettings _options;
        private readonly IPublicService _public;
        private readonly IDbConnectionAccessor _db;

        public IdentityService(
            HttpRequestClient client,
            IOptions<LanvelorSettings> options,
            IPublicService ipublic,
            IDbConnectionAccessor db
            )
        {
            _client = client;
            _options = options.Value;
            _public = ipublic;
            _db = db;
        }

        /// <summary>
        /// Posts a body whose Customers array holds exactly one entry, built from the fields of
        /// identity. It returns the API's Success payload, and a failed call ends in an exception.
        /// </summary>
        public async Task<IdentityResponseInfo> CreateIdentityAsync(UserRequestInfo user, CreateNewIdentityRequestInfo identity)
        {
            var token = await _public.GenerateTokenAsync(user);

            var response = await _client.SendPostRequestAsync<CreateNewIdentityResponseInfo>($"{_options.ApiAddress}/Customer",
                new
                {
                    Customers = new[]
                {
                    new
                    {
                        identity.Id,
                        identity.Code,
                        identity.Name,
                        identity.IsPurchaser,
                        identity.IsSeller ,
                        identity.IsBlackList,
                        identity.BedSarfasl,
                        identity.NationalId,
                        identity.EconomicId,
                        identity.Credit,
                        identity.Tel,
                        identity.Mobile,
                        identity.Fax,
                        identity.City,
                        identity.Ostan,
                        identity.Mantagheh,
                        identity.Email,
                        identity.ZipCode,
                        identity.Address,
                        identity.Type
                    }
                }
                }, new KeyValuePair<string, string>("Authorization", token), "application/json");

            // A null Success is treated as failure, so the error code and message come from
            // Failure instead.
            if (response.Success == null)
            {
                switch (response.Failure.ErrorCode)
                {
                    // Error code 11 gets its own exception type, so callers can catch a duplicate
                    // mobile number apart from any other API error.
                    case 11:
                        throw new MobileNumberIsDuplicateException(response.Failure.Error);
                    // Every other code throws NotImplementedException carrying the API's error
                    // text.
                    default:
                        throw new NotImplementedException(response.Failure.Error);
                }

            }

            return response.Success;

        }

        /// <summary>
        /// Unlike CreateIdentityAsync, this builds the caller's credentials from the raw username,
        /// password and database name before asking for a token.
        /// </summary>
        public async Task<IdentityExistResponseInfo> IdentityExistAsync(string username, string password, string dbname, string filter)
        {
            var user = new UserRequestInfo
            {
                UserName = username,
                Password = password,
                DbName = dbname,
            };

            var token = await _public.GenerateTokenAsync(user);

            // The filter is URL-encoded because it goes into the query string as the mobile
            // parameter; a value such as "+98 912" becomes "%2B98+912".
            var response = await _client.SendGetRequestAsync<GetIdentityExistResponseInfo>(
                $"{_options.ApiAddress}/Customer?mobile={WebUtility.UrlEncode(filter)}", new KeyValuePair<string, string>("Authorization", token));


            // A null Customer list and an empty one both count as not found.
            var identityExist = response.Customer?.Any() ?? false;

            // When several customers match, only the first one in the response is returned.
            return new IdentityExistResponseInfo
            {
                Exist = identityExist,
                Identity = identityExist ? response.Customer[0] : null
            };
        }

        /// <summary>
        /// Runs one query against the Customer table of the named database and returns the first
        /// matching row. It returns null when no row matches.
        /// </summary>
        public async Task<IdentityDbResponseInfo> GetDetailsByAsync(string dbName, Workflows.Task.Identity.Details.GetBy.IdentitySearchKind searchKind, string filter)
        {
            // A null, empty or whitespace dbName falls back to the configured DbName.
            dbName = string.IsNullOrWhiteSpace(dbName) ? _options.DbName : dbName;
            // Doubling each ']' keeps the name inside the bracketed identifier, so "a]b" becomes
            // [a]]b].
            var safeDbName = dbName?.Replace("]", "]]");

            // "Where 1 = 1" lets every search kind add its condition with a leading "and".
            var query = $@"SELECT * From [{safeDbName}].[dbo].[Customer] as c Where 1 = 1 ";
            var where = "";
            // A search kind with no case leaves where empty, and the query then returns the first
            // row of the whole table.
            switch (searchKind)
            {
                case Workflows.Task.Identity.Details.GetBy.IdentitySearchKind.NationalCode:
                    where = "and c.National_Code = @filter;";
                    break;
                case Workflows.Task.Identity.Details.GetBy.IdentitySearchKind.Id:
                    where = "and c.C_Code = @filter;";
                    break;
                case Workflows.Task.Identity.Details.GetBy.IdentitySearchKind.Mobile:
                    where = "and c.C_Mobile = @filter;";
                    break;
                case Workflows.Task.Identity.Details.GetBy.IdentitySearchKind.Code:
                    where = "and c.C_Code_C = @filter;";
                    break;
                case Workflows.Task.Identity.Details.GetBy.IdentitySearchKind.Phone:
                    where = "and c.C_Tel = @filter;";
                    break;
            }


            using (var connection = _db.CreateConnection())
            {
                // The connection string from settings replaces whatever the accessor's connection
                // came with, so the query always targets the configured server.
                connection.ConnectionString = _options.ConnectionString;
                try
                {
                    await connection.OpenAsync();
                    // The filter is bound as the @filter parameter rather than joined into the SQL
                    // text, and a null filter is sent as an empty string.
                    return await connection.QueryFirstOrDefaultAsync<IdentityDbResponseInfo>(query + where, new { filter = filter ?? "" });
                }
                finally
                {
                    connection?.Dispose();
                }
            }

        }
    }
}
