/*
 * Creates a pre-invoice in the accounting API from a list of quote lines. Each line's product is
 * looked up by code, and the line's code is replaced with the product's ErpCode. Its price can be
 * taken from a chosen price field of that product. When a related-product key is given, the
 * related product, named by the product's Other1 field, is added as an extra line at the same
 * quantity, and its price can be subtracted from the main line. Only then is a token fetched and
 * the invoice posted. The method returns Success, or throws when the API gives none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using OrchardCore.Workflows;
using OrchardCore.Workflows.Helpers;
using Summary.Lanvelor.Settings;

namespace Summary.Lanvelor.Services
{
    public class QuoteService : IQuoteService
    {
        private readonly HttpRequestClient _client;
        private readonly IPublicService _public;
        private readonly LanvelorSettings _settings;
        private readonly IProductService _product;
        private readonly ILogger<QuoteService> _logger;
        public QuoteService(HttpRequestClient client, IPublicService ipublic, IOptions<LanvelorSettings> options, IProductService product, ILogger<QuoteService> logger)
        {
            _client = client;
            _public = ipublic;
            _settings = options.Value;
            _product = product;
            _logger = logger;
        }
        /// <summary>
        /// Changes the caller's details list in place: it rewrites ProductCode and Price and
        /// appends the related lines.
        /// </summary>
        public async Task<NewQuoteResponseInfo> CreateQuoteAsync(string id, string username, string password, string dbname, string type, string customer, float discount, IList<QuoteDetailsRequestInfo> details, string relatedProductKey, bool decreasePricePerEveryProductKey, bool getPriceFromAccountingSystem, string getAccountingSystemPriceKey)
        {
            var relatedDetails = new List<QuoteDetailsRequestInfo>();
            // --- Start Calculating ---
            foreach (var item in details)
            {
                var product = await _product.GetProductDetailsByAsync(username, password, dbname, item.ProductCode);
                item.ProductCode = product.ErpCode;
                // Each English key and the labels listed beside it select the same price field.
                // Any other key gives 0.
                var price = getAccountingSystemPriceKey switch
                {
                    "SellPrice" or "قیمت فروش" => product.SellPrice,
                    "BuyPrice" => product.BuyPrice,
                    "SellPrice2" => product.SellPrice2,
                    "SellPrice3" => product.SellPrice3,
                    "LastBuyPrice" or "اخرین قیمت خرید" or "آخرین قیمت خرید" => product.LastBuyPrice,
                    _ => 0
                };
                // When this flag is false, the line keeps the price the caller sent. The value
                // looked up above is then used only if this line has a related product.
                if (getPriceFromAccountingSystem)
                {
                    item.Price = price;
                }
                // Only "Other1" is accepted. Any other non-blank key throws on the first line, and
                // no invoice is posted.
                if (!string.IsNullOrWhiteSpace(relatedProductKey))
                {
                    var relatedProductCode = relatedProductKey switch
                    {
                        "Other1" => product.Other1,
                        _ => throw new ArgumentException(nameof(relatedProductKey))
                    };
                    // A product whose Other1 is blank adds no related line.
                    if (!string.IsNullOrWhiteSpace(relatedProductCode))
                    {
                        var relatedProduct = await _product.GetProductDetailsByAsync(username, password, dbname, relatedProductCode);
                        var relatedPrice = getAccountingSystemPriceKey switch
                        {
                            "SellPrice" or "قیمت فروش" => relatedProduct.SellPrice,
                            "BuyPrice" => relatedProduct.BuyPrice,
                            "SellPrice2" => relatedProduct.SellPrice2,
                            "SellPrice3" => relatedProduct.SellPrice3,
                            "LastBuyPrice" or "اخرین قیمت خرید" or "آخرین قیمت خرید" => relatedProduct.LastBuyPrice,
                            _ => 0
                        };
                        // Example: a line priced 100 with a related product priced 30 becomes 70,
                        // and a related line at 30 is added. The per-unit total stays 100.
                        if (decreasePricePerEveryProductKey)
                        {
                            item.Price -= relatedPrice;
                        }
                        relatedDetails.Add(new QuoteDetailsRequestInfo() { Few = item.Few, Price = relatedPrice, ProductCode = relatedProduct.ErpCode });
                    }
                }
            }
            // All related lines go after every original line rather than next to the line they
            // came from.
            details.AddRange(relatedDetails);
            // Each product lookup above already fetched its own token. This one is used only for
            // the invoice POST.
            var token = await _public.GenerateTokenAsync(new UserRequestInfo { UserName = username, Password = password, DbName = dbname });
            var data = new
            {
                Directive = new[]{
                    new
                    {
                        // Date and time come from the server's local clock, the time on the
                        // 24-hour clock.
                        FactorNo = id,
                        Sale = 1,
                        Customer = customer,
                        Date = DateTime.Now.ToString("yyyy/MM/dd"),
                        Time = DateTime.Now.ToString("HH:mm:ss"),
                        Discount = discount,
                        Details = details.Select(x => new { Erpcode = x.ProductCode, Few = x.Few, Price = x.Price })
                    }
                }
            };
            var response = await _client.SendPostRequestAsync<CreateQuoteResponseInfo>($"{_settings.ApiAddress}/Invoice/PreInvoice", data, new KeyValuePair<string, string>("Authorization", token), contentType: "application/json");
            // On failure the exception message is the serialized request body, which does not
            // include the token because that travels in a header.
            return response.Success == null ? throw new NotImplementedException(JsonConvert.SerializeObject(data)) : response.Success;
        }
    }
}
