/*
 * Keeps product data in step between a remote accounting HTTP API and a SQL staging table. Each
 * API call first gets a fresh token from IPublicService and sends it as the Authorization header.
 * It then reads, creates or updates products, and finds or creates the side and main groups they
 * belong to. The sync path has two steps. SyncAndGetUpdatedAsync hands out pending rows (sync = 0)
 * in batches, and only when none are left does it rebuild the table from each organization's
 * article table. Synced then marks each handled row so it is not returned again.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using Summary.Lanvelor.Settings;

namespace Summary.Lanvelor.Services
{
    public class ProductService : IProductService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        /// <summary>
        /// Settings that supply the API address, the connection string, the comma-separated
        /// organization list, the batch size and the feature flags that gate syncing and duplicate
        /// summing.
        /// </summary>
        private readonly LanvelorSettings _options;
        private readonly IPublicService _public;
        private readonly ILogger<ProductService> _logger;
        public ProductService(HttpRequestClient client, IDbConnectionAccessor db, IOptions<LanvelorSettings> options, IPublicService ipublic, ILogger<ProductService> logger)
        {
            _client = client;
            _db = db;
            _options = options.Value;
            _public = ipublic;
            _logger = logger;
        }
        /// <summary>
        /// Looks products up by Code and returns only the first match, even when several come back.
        /// It throws ArgumentException, naming the code and database, when the list is null or
        /// empty. QuoteService relies on this throw to stop a quote that has an unknown product.
        /// </summary>
        public async Task<ProductDetailsResponseInfo> GetProductDetailsByAsync(string username, string password, string dbname, string filter)
        {
            var token = await _public.GenerateTokenAsync(new UserRequestInfo { UserName = username, Password = password, DbName = dbname });
            // URL-encoding keeps the filter as one query value, so "A&B" is sent as "A%26B" and is
            // not split into two parameters.
            var response = await _client.SendGetRequestAsync<GetProductDetailsResponseInfo>($"{_options.ApiAddress}/Product?Code={WebUtility.UrlEncode(filter)}", new KeyValuePair<string, string>("Authorization", token));
            // The null-conditional plus "== true" treats a missing list the same as an empty one.
            if (response.Product?.Any() == true)
                return response.Product[0];
            throw new ArgumentException($"کد محصول «{filter}» در حسابداری هلو({dbname}) یافت نشد.");
        }
        /// <summary>
        /// Returns up to NumberOfEventsPerReuqest rows still at sync = 0. When no such rows remain,
        /// it runs the refresh query once for each organization. The refresh resets new or changed
        /// rows to sync = 0, so the next call returns them. It returns an empty list when syncing
        /// is disabled, after a refresh, or after any exception.
        /// </summary>
        public async Task<IList<ProductResponseInfo>> SyncAndGetUpdatedAsync()
        {
            // When any sync setting is missing, this returns at once without opening a connection.
            if (!ConnectionIsValid) return new List<ProductResponseInfo>();
            DbConnection db = null;
            DbTransaction tran = null;
            try
            {
                db = _db.CreateConnection();
                db.ConnectionString = _options.ConnectionString;
                await db.OpenAsync();
                // One transaction covers every organization's refresh, so the refreshes commit
                // together or not at all.
                tran = db.BeginTransaction();
                var response = await db.QueryAsync<ProductResponseInfo>(
                    $"select top {_options.NumberOfEventsPerReuqest} * from [summary.integration].lanvelor.product as p where p.sync = 0;"
                , transaction: tran, commandTimeout: 59);
                // Returning here leaves the transaction uncommitted. Disposing it in finally rolls
                // it back, and nothing is lost because only a select ran.
                if (response.Any()) { return response.ToList(); }
                // Organizations is split on commas and trimmed, so "DbA, DbB" gives "DbA" and
                // "DbB". Each name is used as a database name inside the query and also as the
                // @organization parameter.
                var organizations = _options.Organizations.Split(",").Select(x => x.Trim());
                foreach (var org in organizations)
                {
                    var query = GetCUProductQuery(org);
                    await db.ExecuteAsync(query, new { organization = org }, transaction: tran, commandTimeout: 59);
                }
                // Reached only after every organization's batch has succeeded. An exception in any
                // one skips the commit, and the dispose rolls all of them back.
                await tran.CommitAsync();
                return new List<ProductResponseInfo>();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers see the same empty list for a
                // failure as for "nothing to sync".
                _logger.LogError(ex, ex.Message);
                return new List<ProductResponseInfo>();
            }
            finally
            {
                db?.Dispose();
                tran?.Dispose();
            }
        }
        private string GetCUProductQuery(string organization)
        {
            // Optional step, added only when AllowToSumDuplicateProductExist is set. It writes the
            // total Exist of every row sharing a code back onto each of those rows before
            // duplicates are removed. For example, code X with rows of 3 and 5 gives both rows 8,
            // so the kept row carries 8.
            var sumExistQuery = @"
with sum as (
    select sum(p.Exist) as exist, p.code from @product as p
    group by p.code
)
update p set p.exist = s.exist from @product as p inner join sum as s on p.code = s.code; 
";
            // The batch runs in order. First it copies articles with a non-blank code, excluding
            // the marker model, into a table variable and numbers the rows within each code. Next
            // it optionally sums Exist, then keeps only row 1 per code. It inserts codes this
            // organization lacks in the staging table, and finally updates rows whose compared
            // columns differ. Both the insert and the update set sync = 0 and lastmodify to now,
            // which is what makes SyncAndGetUpdatedAsync return them next time.
            var query = $@"
declare @product table (
    RowIndex int,
    Code nvarchar(512),
    Subject nvarchar(512),
    Exist float,
    BuyPrice float,
    EndBuyPrice float,
    SellPrice float,
    Other nvarchar(4000),
    Model nvarchar(512),
    Sync bit,
    LastModify datetime,
    SellPrice6 float
);

insert into 
    @product
select 
    row_number() over(partition by a.a_code_c order by a.a_code_c desc) as rowIndex,
    a.a_code_c,
    a.a_name,
    a.exist,
    a.buy_price,
    a.endbuy_price,
    a.sel_price,
    a.other,
    a.model,
    0,
    getdate(),
    isnull(a.sel_price6, 0)
from
    {organization}.dbo.article a with(nolock)
Where
    isnull(a.a_code_c, '') <> ''
    and IsNull(a.model,'') <> '#*Not_Article*#';

{(_options.AllowToSumDuplicateProductExist ? sumExistQuery : "")}

delete p from @product as p
where p.rowindex > 1;

insert into 
    [summary.integration].lanvelor.product(code, subject, exist, buyprice, endbuyprice, sellprice, other, model, organization, sync, lastmodify, sellprice6)
select
    a.code,
    a.subject,
    a.exist,
    a.buyprice,
    a.endbuyprice,
    a.sellprice,
    a.other,
    a.model,
    @organization,
    0,
    getdate(),
    a.sellprice6
from
    @product as a
    left join [summary.integration].lanvelor.product as p with(nolock)
        on a.code = p.code and p.organization = @organization
Where
    p.id is null;

update
    p
set
    p.code = a.code,
    p.subject = a.subject,
    p.exist = a.exist,
    p.buyprice = a.buyprice,
    p.endbuyprice = a.endbuyprice,
    p.sellprice = a.sellprice,
    p.other = a.other,
    p.model = a.model,
    p.organization = @organization,
    p.sync = 0,
    p.lastmodify = getdate(),
    p.sellprice6 = a.sellprice6
from
    @product as a
    inner join [summary.integration].lanvelor.product as p with(nolock)
        on a.code = p.code and p.organization = @organization
Where
    a.subject <> p.subject
    or a.exist <> p.exist
    or a.buyprice <> p.buyprice
    or a.endbuyprice <> p.endbuyprice
    or isnull(a.sellprice, 0) <> isnull(p.sellprice, 0)
    or a.other <> p.other
    or a.model <> p.model
    or isnull(a.sellprice6, 0) <> isnull(p.sellprice6, 0);

";
            return query;
        }
        /// <summary>
        /// Sets sync = 1 on one staging row in its own connection and transaction. Rows left at
        /// sync = 0 keep coming back from SyncAndGetUpdatedAsync.
        /// </summary>
        public async Task Synced(int id)
        {
            using (var db = _db.CreateConnection())
            {
                db.ConnectionString = _options.ConnectionString;
                await db.OpenAsync();
                using (var tran = db.BeginTransaction())
                {
                    var query = $"update p set p.sync = 1 from [summary.integration].lanvelor.product as p where p.id = '{id}';";
                    await db.QueryAsync(query, transaction: tran);
                    await tran.CommitAsync();
                }
            }
        }
        /// <summary>
        /// Builds a partial update in which ErpCode comes from filter and every other field is sent
        /// only when its Editable flag is true. For example, with only sellPriceEditable set, the
        /// body holds just ErpCode and SellPrice. It throws when the response carries a Failure.
        /// </summary>
        public async Task UpdateAsync(string username, string password, string dbname, string filter, string subject, bool subjectEditable, float lastBuyPrice, bool lastBuyPriceEditable, float buyPrice, bool buyPriceEditable, float sellPrice, bool sellPriceEditable, bool isActive, bool isActiveEditable, string mainGroup, bool mainGroupEditable, string sideGroup, bool sideGroupEditable)
        {
            var token = await _public.GenerateTokenAsync(new UserRequestInfo { UserName = username, Password = password, DbName = dbname });
            var productInfo = new Dictionary<string, object>() { { "ErpCode", filter } };
            if (subjectEditable) productInfo.Add("Name", subject);
            if (lastBuyPriceEditable) productInfo.Add("LastBuyPrice", lastBuyPrice);
            if (buyPriceEditable) productInfo.Add("BuyPrice", buyPrice);
            if (sellPriceEditable) productInfo.Add("SellPrice", sellPrice);
            if (isActiveEditable) productInfo.Add("IsActive", isActive);
            // Setting either group flag resolves the side group using both names, because the
            // lookup matches on the main and side group together. The group may be created here
            // first.
            if (mainGroupEditable || sideGroupEditable) productInfo.Add("SideGroupErpCode", await FindOrCreateSideGroupAsync(sideGroup, mainGroup, token));
            // Every PUT and POST in this class wraps its payload as a Directive array holding one
            // item.
            var data = new { Directive = new[] { productInfo } };
            var response = await _client.SendPutRequestAsync<UpdateProductResponseInfo>($"{_options.ApiAddress}/Product", data, new KeyValuePair<string, string>("Authorization", token));
            if (response.Failure != null) throw new NotImplementedException(response.Failure.Error);
        }
        /// <summary>
        /// Always sends every field. The side group is resolved or created before the product POST,
        /// so a new group can remain even when creating the product fails.
        /// </summary>
        public async Task CreateAsync(string username, string password, string dbname, string subject, float buyPrice, float sellPrice, bool isActive, string sideGroup, string mainGroup, string code)
        {
            var token = await _public.GenerateTokenAsync(new UserRequestInfo { UserName = username, Password = password, DbName = dbname });
            var sideGroupErpCode = await FindOrCreateSideGroupAsync(sideGroup, mainGroup, token);
            var data = new { Directive = new[] { new Dictionary<string, object>() { { "Name", subject }, { "BuyPrice", buyPrice }, { "SellPrice", sellPrice }, { "IsActive", isActive }, { "SideGroupErpCode", sideGroupErpCode }, { "Code", code } } } };
            var response = await _client.SendPostRequestAsync<CreateProductResponseInfo>($"{_options.ApiAddress}/Product", data, new KeyValuePair<string, string>("Authorization", token), contentType: "application/json");
            if (response.Failure != null) throw new NotImplementedException(response.Failure.Error);

        }
        /// <summary>
        /// Runs the same Code lookup as GetProductDetailsByAsync but returns false instead of
        /// throwing when nothing matches.
        /// </summary>
        public async Task<bool> ExistAsync(string username, string password, string dbname, string search)
        {
            var token = await _public.GenerateTokenAsync(new UserRequestInfo { UserName = username, Password = password, DbName = dbname });
            var response = await _client.SendGetRequestAsync<GetProductResponseInfo>($"{_options.ApiAddress}/Product?Code={WebUtility.UrlEncode(search)}", new KeyValuePair<string, string>("Authorization", token));
            return response.Product?.Any() == true;
        }

        /// <summary>
        /// All four conditions must hold: a non-blank connection string, a non-blank organization
        /// list, the run flag set, and a batch size above zero.
        /// </summary>
        private bool ConnectionIsValid => !string.IsNullOrWhiteSpace(_options.ConnectionString) && !string.IsNullOrWhiteSpace(_options.Organizations) && _options.AllowToRunCUProductEvent && _options.NumberOfEventsPerReuqest > 0;

        #region "Private methods"
        /// <summary>
        /// The side group matched by code or name, within a main group matched by code or name;
        /// created first when there is none.
        /// </summary>
        private async Task<string> FindOrCreateSideGroupAsync(string sideGroup, string mainGroup, string token)
        {
            var sideGroups = await GetSideGroupsAsync(token);
            // Matches the main group by ErpCode or name, and the side group by ErpCode or name;
            // the first match wins. For example, mainGroup "Tools" matches a side group whose
            // MainGroupName is "Tools".
            var sideGroupErpCode = sideGroups.FirstOrDefault(x => (x.MainGroupErpcode == mainGroup || x.MainGroupName == mainGroup) && (x.ErpCode == sideGroup || x.Name == sideGroup))?.ErpCode;
            // A match with a blank ErpCode counts as not found and leads to creating a new side
            // group.
            return string.IsNullOrWhiteSpace(sideGroupErpCode) ? await CreateNewSideGroupAsync(sideGroup, mainGroup, token) : sideGroupErpCode;
        }
        private async Task<IList<ProductSideGroupInfo>> GetSideGroupsAsync(string token)
        {
            var response = await _client.SendGetRequestAsync<GetProductSideGroupsResponseInfo>($"{_options.ApiAddress}/SideGroup", new KeyValuePair<string, string>("Authorization", token));
            return response.SideGroup;
        }
        /// <summary>
        /// Resolves the main group the same way and creates it when no match exists. It then posts
        /// the new side group under that main group's ErpCode and returns the ErpCode the API
        /// assigns.
        /// </summary>
        private async Task<string> CreateNewSideGroupAsync(string sideGroup, string mainGroup, string token)
        {
            var mainGroups = await GetMainGroupsAsync(token);
            var mainGroupErpCode = mainGroups.FirstOrDefault(x => x.ErpCode == mainGroup || x.Name == mainGroup)?.ErpCode;
            mainGroupErpCode = string.IsNullOrWhiteSpace(mainGroupErpCode) ? await CreateNewMainGroupAsync(mainGroup, token) : mainGroupErpCode;
            var data = new
            {
                Directive = new[] {
                    new {
                        Name = sideGroup,
                        MainGroupErpcode = mainGroupErpCode
                    }
                }
            };
            var response = await _client.SendPostRequestAsync<CreateProductSideGroupResponseInfo>($"{_options.ApiAddress}/SideGroup", data, new KeyValuePair<string, string>("Authorization", token), contentType: "application/json");
            if (response.Failure != null)
            {
                throw new NotImplementedException(response.Failure.Error);
            }
            // The new group's code is read from Success only after the Failure check has passed.
            return response.Success.ErpCode;
        }
        #endregion
        #region "mainGroups"
        private async Task<IList<ProductMainGroupInfo>> GetMainGroupsAsync(string token)
        {
            var result = await _client.SendGetRequestAsync<GetProductMainGroupResponseInfo>($"{_options.ApiAddress}/MainGroup", new KeyValuePair<string, string>("Authorization", token));
            return result.MainGroup;
        }
        /// <summary>
        /// Creates a main group from its name alone and returns the ErpCode the API assigns. It is
        /// called only when no existing main group matched by code or name.
        /// </summary>
        private async Task<string> CreateNewMainGroupAsync(string name, string token)
        {
            var data = new
            {
                Directive = new[] {
                    new {
                        Name = name,
                    }
                }
            };
            var response = await _client.SendPostRequestAsync<CreateProductMainGroupResponseInfo>($"{_options.ApiAddress}/MainGroup", data, new KeyValuePair<string, string>("Authorization", token), contentType: "application/json");
            if (response.Failure != null)
            {
                throw new NotImplementedException(response.Failure.Error);
            }
            return response.Success.ErpCode;
        }
        #endregion
    }
}
