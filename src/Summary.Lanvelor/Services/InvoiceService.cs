/*
 * Sends invoices to the Lanvelor HTTP API and keeps a SQL Server table of invoices copied from
 * per-organization accounting databases. CreateNewInvoiceAsync resolves each line's product to its
 * ERP code, may reprice it from the product record, adds a line for a related product, and then
 * posts the invoice with a token from IPublicService. SyncAndGetUpdatedAsync first returns a batch
 * of rows whose sync flag is 0. Only when there are none does it import new 'F' factures from
 * every configured organization in one transaction. Callers mark each handled row with Synced.
 */
using Dapper;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using OrchardCore.Data;
using OrchardCore.Workflows;
using OrchardCore.Workflows.Helpers;
using Summary.Lanvelor.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;

namespace Summary.Lanvelor.Services
{
    public class InvoiceService : IInvoiceService
    {
        private readonly HttpRequestClient _client;
        private readonly IDbConnectionAccessor _db;
        private readonly IPublicService _public;
        /// <summary>
        /// Settings are read once from options.Value in the constructor, so later changes to the
        /// options are not seen by this instance.
        /// </summary>
        private readonly LanvelorSettings _settings;
        private readonly IProductService _product;
        private readonly ILogger<InvoiceService> _logger;

        public InvoiceService(
            HttpRequestClient client,
            IDbConnectionAccessor db,
            IPublicService ipublic,
            IOptions<LanvelorSettings> options,
            IProductService product,
            ILogger<InvoiceService> logger)
        {
            _client = client;
            _db = db;
            _public = ipublic;
            _settings = options.Value;
            _product = product;
            _logger = logger;
        }

        #region New Invoice

        /// <summary>
        /// Create new invoice to send Lanvelor
        /// </summary>
        /// <param name="id">Eg. 301</param>
        /// <param name="username">Lanvelor Username</param>
        /// <param name="password">Lanvelor Password</param>
        /// <param name="dbname">Lanvelor DBName</param>
        /// <param name="type">Eg. 0</param>
        /// <param name="customer">Eg. m001</param>
        /// <param name="cash">Eg. 0</param>
        /// <param name="cashSarfasl">Eg. 501</param>
        /// <param name="bank">Eg. 5000000</param>
        /// <param name="bankSarfasl">Eg. B00</param>
        /// <param name="nesiyeh">Eg. 0</param>
        /// <param name="discount">Eg. 0</param>
        /// <param name="kind">Eg. 2</param>
        /// <param name="relatedProductKey">فیلدهایی که بدون لزوم تکراری بودن واسه یک محصول جاری قابل استفاده هستند</param>
        /// <param name="decreasePricePerEveryProductKey">این فیلد برای متصل کردن محصولاتی که کد متفاوتی دارند اما یک نام تجاری نیز دارند، مورد آستفاده قرار می گیرد. مثال ژاله فرام قرمز و ژاله فرام سبز در اینجا میتوان ورودی داد که این محصول با آن محصول متصل می شود و همچنین ایز مقدار فیش نیز از مبلغ آن محصول مورد نظر نیز کم می گردد وقتی قطعا یک قرارداد منحصر بفرد برای مشتریانی که هر دو را با هم خرید میکنند مورد نظر باشد.</param>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="NotImplementedException"></exception>
        public async Task<NewInvoiceResponseInfo> CreateNewInvoiceAsync(
            string id,
            string username,
            string password,
            string dbname,
            string type,
            string customer,
            float cash,
            string cashSarfasl,
            float bank,
            string bankSarfasl,
            float nesiyeh,
            float discount,
            string kind,
            IList<InvoiceDetailsRequestInfo> details,
            string relatedProductKey,
            bool decreasePricePerEveryProductKey,
            bool getPriceFromAccountingSystem,
            string getAccountingSystemPriceKey)
        {
            // Related-product lines are collected here and appended only after the loop, so the
            // loop never visits a line it added itself.
            var relatedDetails = new List<InvoiceDetailsRequestInfo>();

            foreach (var item in details)
            {
                #region Fix Product Code

                // Each line needs a product lookup, and a related product needs a second one. The
                // caller's detail objects are changed in place: their ProductCode becomes the ERP
                // code.
                var product = await _product.GetProductDetailsByAsync(username, password, dbname, item.ProductCode);
                item.ProductCode = product.ErpCode;

                #endregion

                #region Get price from Accounting System Or Set price 0

                // The key is matched exactly: either of two Persian spellings, or an English
                // property name. Any other key, including null, gives 0.
                float price = getAccountingSystemPriceKey switch
                {
                    "اخرین قیمت خرید" or "آخرین قیمت خرید" => product.LastBuyPrice,
                    "قیمت فروش" or "SellPrice" => product.SellPrice,
                    "SellPrice2" => product.SellPrice2,
                    "SellPrice3" => product.SellPrice3,
                    "BuyPrice" => product.BuyPrice,
                    "LastBuyPrice" => product.LastBuyPrice,
                    _ => 0
                };

                if (getPriceFromAccountingSystem)
                {
                    item.Price = price;
                    // The price is added to the credit amount. For example, a price of 1200 with
                    // Few 3 adds 3600 to the nesiyeh the caller passed.
                    nesiyeh += price * item.Few;
                }

                #endregion

                if (!string.IsNullOrWhiteSpace(relatedProductKey))
                {
                #region Recursive Products
                // Other1 is the only accepted key; any other non-blank key throws
                // ArgumentException on the first line, before anything is sent.
                var relatedProductCode = relatedProductKey switch
                {
                    "Other1" => product.Other1,
                    _ => throw new ArgumentException(nameof(relatedProductKey))
                };

                    if (!string.IsNullOrWhiteSpace(relatedProductCode))
                    {
                        var relatedProduct = await _product
                            .GetProductDetailsByAsync(username, password, dbname, relatedProductCode);

                        // When the related product's stock is below the ordered quantity, no
                        // related line is added. The main line keeps the price and the credit
                        // amount already set above.
                        if (relatedProduct.Few < item.Few)
                            continue;

                        #region Get price from Accounting System Or Set price 0

                        price = getAccountingSystemPriceKey switch
                        {
                            "اخرین قیمت خرید" or "آخرین قیمت خرید" => relatedProduct.LastBuyPrice,
                            "قیمت فروش" or "SellPrice" => relatedProduct.SellPrice,
                            "SellPrice2" => relatedProduct.SellPrice2,
                            "SellPrice3" => relatedProduct.SellPrice3,
                            "BuyPrice" => relatedProduct.BuyPrice,
                            "LastBuyPrice" => relatedProduct.LastBuyPrice,
                            _ => 0
                        };

                        if (getPriceFromAccountingSystem && !decreasePricePerEveryProductKey)
                        {
                            // The related line adds its own price to the credit amount, unless it
                            // is taken out of the main item's price, which was already counted.
                            nesiyeh += price * item.Few;
                        }

                        #endregion

                        if (decreasePricePerEveryProductKey)
                        {
                            // The related price is taken out of the main line, so the invoice
                            // total stays the same. For example, a main price of 1000 and a
                            // related price of 300 leave 700 plus a 300 line.
                            item.Price -= price;
                        }

                        #region Add related to details

                        relatedDetails.Add(new InvoiceDetailsRequestInfo()
                        {
                            Few = item.Few,
                            Price = price,
                            ProductCode = relatedProduct.ErpCode
                        });

                        #endregion
                    }
                #endregion
                }
            }

            // The related lines go into the caller's list, so the caller sees them after the call.
            details.AddRange(relatedDetails);

            #region Prepare Client

            // A token is requested on every call from the same credentials, and it is sent as the
            // Authorization header.
            var token = await _public.GenerateTokenAsync(new UserRequestInfo
            {
                UserName = username,
                Password = password,
                DbName = dbname
            });

            #endregion

            #region Send Invoice To Lanvelor

            // The payload holds a single invoice. Date and time come from the server's local
            // clock, formatted as yyyy/MM/dd and HH:mm:ss.
            var queryInfo = new
            {
                Invoice = new[]
                {
                    new
                    {
                        Id = id,
                        Type = type,
                        Customer = customer,
                        Date = DateTime.Now.ToString("yyyy/MM/dd"),
                        Time = DateTime.Now.ToString("HH:mm:ss"),
                        Cash = cash,
                        CashSarfasl = cashSarfasl,
                        Bank = bank,
                        BankSarfasl = bankSarfasl,
                        Nesiyeh = nesiyeh,
                        Discount = discount,
                        Kind = kind,
                        Items = details.Select(x => new
                        {
                            Few = x.Few,
                            Price = x.Price,
                            ProductCode = x.ProductCode
                        })
                    }
                }
            };

            var res = await _client
                .SendPostRequestAsync<CreateNewInvoiceResponseInfo>($"{_settings.ApiAddress}/Invoice/Invoice", queryInfo,
                    new KeyValuePair<string, string>("Authorization", token), "application/json");

            if (res.Success != null)
                return res.Success;

            // Every error code takes the default branch, so any failure response surfaces as
            // NotImplementedException carrying the API's error text.
            switch (res.Failure.ErrorCode)
            {
                default:
                    throw new NotImplementedException(res.Failure.Error);
            }

            #endregion
        }

        #endregion

        #region Sync

        /// <summary>
        /// Returns up to NumberOfEventsPerReuqest rows that are not yet synced. When none exist, it
        /// imports new invoices and returns an empty list, so the imported rows are only returned
        /// on the next call.
        /// </summary>
        public async Task<IList<InvoiceResponseInfo>> SyncAndGetUpdatedAsync()
        {
            // If any required setting is missing, this returns an empty list without touching the
            // database.
            if (!ConnectionIsValid)
                return new List<InvoiceResponseInfo>();

            DbConnection db = null;
            DbTransaction tran = null;
            try
            {
                #region Create Connection

                db = _db.CreateConnection();

                db.ConnectionString = _settings.ConnectionString;

                await db.OpenAsync();

                tran = db.BeginTransaction();

                #endregion

                #region Get UnSync CU Invoices

                // The batch size is put into the SQL text directly. The guard has already ensured
                // it is greater than zero.
                var unSyncQuery = $"select top {_settings.NumberOfEventsPerReuqest} * from [summary.integration].lanvelor.invoice as i where i.sync = 0;";

                var response = await db.QueryAsync<InvoiceResponseInfo>(unSyncQuery, transaction: tran, commandTimeout: 59, commandType: CommandType.Text);

                // This returns before committing. The transaction only read data, and disposing it
                // in finally rolls it back.
                if (response.Any())
                {
                    return response.ToList();
                }

                #endregion

                #region Sync CU Invoices

                #region Fill Organizations

                // Organizations is a comma-separated list. Blank entries are dropped and the names
                // are trimmed, and each name is used as a database name in the generated SQL.
                var organizations = _settings.Organizations
                    .Split(",", StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Trim()).ToList();

                #endregion

                foreach (var org in organizations)
                {
                    var query = GetCUInvoiceQuery(org);

                    // All organizations share one transaction, so a failure in any of them rolls
                    // back every import from this call.
                    await db.ExecuteAsync(query, transaction: tran);
                }

                #endregion

                await tran.CommitAsync();

                return new List<InvoiceResponseInfo>();
            }
            catch (Exception ex)
            {
                // Errors are logged with their exception and swallowed; callers cannot tell a
                // failure from an empty result.
                _logger.LogError(ex, ex.Message);
                // Errors are logged and an empty list is returned, the same result as when there
                // is no work.
                return new List<InvoiceResponseInfo>();
            }
            finally
            {
                // Disposing an uncommitted transaction rolls it back. The null checks cover a
                // failure before the connection or the transaction was created.
                tran?.Dispose();
                db?.Dispose();
            }
        }

        /// <summary>
        /// Builds a T-SQL batch that copies an organization's type-'F' factures into a table
        /// variable. It then inserts into the integration table those rows not already present for
        /// the same number, organization, type and fiscal year, with sync 0 and the current time.
        /// </summary>
        private string GetCUInvoiceQuery(string organization)
        {
            // The name appears in two SQL contexts. Quotes are doubled for the string literal (a'b
            // becomes 'a''b'), and ] is doubled for the bracketed database name.
            var organizationLiteral = organization.Replace("'", "''");
            var organizationName = organization.Replace("]", "]]");

            // The fiscal year is written as a quoted string into an int variable, so SQL Server
            // converts it. The guard ensures it has a value.
            var query = @$"declare @Organization nvarchar(32) = '{organizationLiteral}'; "
                        + $"declare @FiscalYear int = '{_settings.CurrentFiscalYear}'; "
                        + "declare @invoice table( "
                        + "    Number nvarchar(128), "
                        + "    Code nvarchar(16), "
                        + "    Type nvarchar(8), "
                        + "    FiscalYear int, "
                        + "    Organization nvarchar(32), "
                        + "    IdentityId nvarchar(128) "
                        + "); "
                        + "insert into @invoice(Number, Code, Type, FiscalYear, Organization, IdentityId) "
                        + "select "
                        + "    f.Fac_Code, "
                        + "    f.fac_code_c, "
                        + "    f.Fac_Type, "
                        + "    @FiscalYear, "
                        + "    @Organization, "
                        + "    f.c_code "
                        + "from "
                        + $"    [{organizationName}].dbo.facture as f with(nolock) "
                        + "where "
                        + "    f.fac_type = 'F'; "
                        + "insert into [summary.integration].lanvelor.invoice(Number, Code, Type, FiscalYear, Organization, Sync, LastModify, IdentityId) "
                        + "select "
                        + "    i.number, "
                        + "    i.code, "
                        + "    i.type, "
                        + "    i.fiscalyear, "
                        + "    @Organization, "
                        + "    0, "
                        + "    getdate(), "
                        + "    i.identityid "
                        + "from "
                        + "    @invoice as i "
                        + "    left join [summary.integration].lanvelor.invoice as ii on i.number = ii.number and i.organization = ii.organization and i.type = ii.type and i.fiscalyear = ii.fiscalyear "
                        + "where "
                        + "    ii.number is null;";
            return query;
        }

        /// <summary>
        /// Sets the sync flag of a single row by id in its own transaction. An unknown id updates
        /// nothing and does not throw.
        /// </summary>
        public async Task Synced(int id)
        {
            using var db = _db.CreateConnection();
            db.ConnectionString = _settings.ConnectionString;

            await db.OpenAsync();

            using var tran = db.BeginTransaction();

            var query = "update i set i.sync = 1 from [summary.integration].lanvelor.invoice as i where i.id = @id;";

            // Dapper's QueryAsync runs the UPDATE; the id is passed as a parameter, not built into
            // the SQL text.
            await db.QueryAsync(query, new { id }, transaction: tran, commandType: CommandType.Text);

            await tran.CommitAsync();
        }

        #endregion

        /// <summary>
        /// Sync runs only when all of these hold: a connection string, a non-blank organization
        /// list, the event enabled, a positive batch size and a fiscal year.
        /// </summary>
        private bool ConnectionIsValid => !string.IsNullOrWhiteSpace(_settings.ConnectionString) && !string.IsNullOrWhiteSpace(_settings.Organizations) 
                                    && _settings.AllowToRunCUInvoiceEvent && _settings.NumberOfEventsPerReuqest > 0 && _settings.CurrentFiscalYear.HasValue;
    }
}
