/*
 * Runs each Lanvelor workflow task against the accounting API that AccountingApiFixture starts
 * once for the collection; each test gets a fresh host whose settings point at it. Every run goes
 * through TestHost.RunAsync, which configures the activity from editor values and executes it on a
 * WorkflowExecutionContext built from key/value pairs. RunAsync returns the outcomes joined by
 * commas. Results are checked in the context's Input, where tasks add fields under the configured
 * output prefix, and directly in the fixture's Database records. Codes and mobiles made unique per
 * run keep the tests that create records from colliding in the shared database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using OrchardCore.Workflows.Models;
using Xunit;

namespace Summary.Lanvelor.Tests
{
    /// <summary>
    /// Each task configured through its editor and run against the replacement of the accounting
    /// system's API.
    /// </summary>
    [Collection("AccountingApi")]
    public class TaskTests
    {
        /// <summary>
        /// One fixture is shared by every test in the collection, so records created by one test
        /// stay visible to the others.
        /// </summary>
        private readonly AccountingApiFixture _api;

        public TaskTests(AccountingApiFixture api)
        {
            _api = api;
        }

        private async Task<TestHost> HostAsync()
        {
            var test = new TestHost();
            // The settings carry the fixture's loopback address; the other fields, including the
            // user name and password, come from TestHost.Settings.
            await test.SaveSettingsAsync(TestHost.Settings(_api.Address));
            return test;
        }

        /// <summary>
        /// The pairs become the context's Input dictionary; a duplicate key makes ToDictionary
        /// throw.
        /// </summary>
        private static WorkflowExecutionContext Input(params (string Key, object Value)[] values)
            => new WorkflowExecutionContext(values.ToDictionary(x => x.Key, x => x.Value));

        // The product of that code, as GetProductDetails adds it to the input under "p".
        private static async Task<IDictionary<string, object>> ReadProductAsync(TestHost test, string code)
        {
            var context = Input();
            // The Done assert makes a code that cannot be found fail the calling test here, rather
            // than later with a missing key.
            Assert.Equal("Done", await test.RunAsync("GetProductDetailsInLanvelorTask", new Dictionary<string, string> { ["Filter"] = code, ["Output"] = "p" }, context));
            return context.Input;
        }

        /// <summary>
        /// Keeps the first eight of the GUID's 32 hex digits, which is enough to keep the codes and
        /// mobiles made in one run apart.
        /// </summary>
        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

        [Fact]
        public async Task CreateNewIdentityCreatesTheCustomerAndTellsAnExistingMobileAndAWrongPassword()
        {
            var test = await HostAsync();
            var mobile = "0935" + Unique();
            // Name and Mobile hold input keys, not values; the task reads the actual text from the
            // context under those keys.
            var values = new Dictionary<string, string> { ["Name"] = "name", ["Mobile"] = "mobile", ["Type"] = "حقوقی", ["IsPurchaser"] = "بله", ["Output"] = "customer" };
            var context = Input(("name", "شرکت نمونه"), ("mobile", mobile));

            Assert.Equal("Done", await test.RunAsync("CreateNewIdentityInLanvelorTask", values, context));
            Assert.NotNull(context.Input["customer.Code"]);
            Assert.NotNull(context.Input["customer.BedSerfasl"]);
            var created = _api.Database.Customers.Single(x => (string)x["Mobile"] == mobile);
            Assert.Equal((string)created["ErpCode"], context.Input["customer.ErpCode"]);
            // The Type and IsPurchaser choices made in the editor reach the stored record as the
            // code "2" and as true.
            Assert.Equal("2", (string)created["Type"]);
            Assert.True((bool)created["IsPurchaser"]);

            // Running again with the same mobile answers Exist instead of creating a second
            // customer.
            Assert.Equal("Exist", await test.RunAsync("CreateNewIdentityInLanvelorTask", values, context));
            values["Password"] = "wrong";
            // A fresh mobile is used so that Unauthorized can only come from the wrong password,
            // not from an existing customer.
            Assert.Equal("Unauthorized", await test.RunAsync("CreateNewIdentityInLanvelorTask", values, Input(("name", "x"), ("mobile", "0935" + Unique()))));
        }

        [Fact]
        public async Task IdentityExistAnswersYesWithTheCustomerAndNoForAnUnknownMobile()
        {
            var test = await HostAsync();
            var values = new Dictionary<string, string> { ["Filter"] = "mobile", ["Output"] = "found" };
            // The mobile 09120000001 belongs to a customer already in the fixture's data file,
            // with code C001 and ERP code 9001.
            var context = Input(("mobile", "09120000001"));

            Assert.Equal("Yes", await test.RunAsync("IdentityExistInLanvelorTask", values, context));
            Assert.Equal("C001", context.Input["found.Code"]);
            Assert.Equal("9001", context.Input["found.ErpCode"]);
            Assert.Equal("103001", context.Input["found.BedSerfasl"]);
            Assert.Equal("خریدار", context.Input["found.Type"]);

            // An unknown mobile answers No, not Failed.
            Assert.Equal("No", await test.RunAsync("IdentityExistInLanvelorTask", values, Input(("mobile", "0999"))));
        }

        [Fact]
        public async Task GetIdentityDetailsByFailsWhenTheDatabaseCannotBeReached()
        {
            var test = await HostAsync();
            var values = new Dictionary<string, string> { ["SearchKind"] = "Mobile", ["Filter"] = "mobile", ["Output"] = "customer" };

            // This task reaches the database through the configured connection string, whose
            // server is unreachable, so the DbException escapes the run instead of becoming an
            // outcome.
            await Assert.ThrowsAnyAsync<System.Data.Common.DbException>(() => test.RunAsync("GetIdentityDetailsByInLanvelorTask", values, Input(("mobile", "09120000001"))));
        }

        [Fact]
        public async Task GetProductDetailsAddsTheProductsFieldsOrFails()
        {
            var test = await HostAsync();
            var values = new Dictionary<string, string> { ["Filter"] = "code", ["Output"] = "p" };
            var context = Input(("code", "A100"));

            Assert.Equal("Done", await test.RunAsync("GetProductDetailsInLanvelorTask", values, context));
            Assert.Equal("5001", context.Input["p.ErpCode"]);
            // SellPrice arrives as a float, so 12000f is compared rather than a string. Nested
            // groups are flattened into dotted keys such as p.MainGroup.ErpCode.
            Assert.Equal(12000f, context.Input["p.SellPrice"]);
            Assert.Equal("آب معدنی", context.Input["p.SideGroup.Name"]);
            Assert.Equal("10", context.Input["p.MainGroup.ErpCode"]);

            // An unknown code gives Failed here, whereas CheckProductIsExist answers No for the
            // same code.
            Assert.Equal("Failed", await test.RunAsync("GetProductDetailsInLanvelorTask", values, Input(("code", "Z999"))));
        }

        [Fact]
        public async Task CheckProductIsExistAnswersYesAndNoAndTellsAWrongPassword()
        {
            var test = await HostAsync();

            Assert.Equal("Yes", await test.RunAsync("CheckProductIsExistInLanvelorTask", new Dictionary<string, string> { ["Search"] = "B100" }, Input()));
            Assert.Equal("No", await test.RunAsync("CheckProductIsExistInLanvelorTask", new Dictionary<string, string> { ["Search"] = "Z999" }, Input()));
            // A Password given in the editor replaces the saved one for this run, and a wrong one
            // yields Unauthorized instead of Yes.
            Assert.Equal("Unauthorized", await test.RunAsync("CheckProductIsExistInLanvelorTask", new Dictionary<string, string> { ["Search"] = "B100", ["Password"] = "wrong" }, Input()));
        }

        [Fact]
        public async Task CreateProductCreatesItsMissingGroupsFirstAndIsThenFoundOrFails()
        {
            var test = await HostAsync();
            var code = "N" + Unique();
            // The main group name includes the unique code, so it is new on every run and the task
            // must create the group before the product.
            var mainGroup = "لبنیات " + code;
            var values = new Dictionary<string, string>
            {
                ["Subject"] = "شیر", ["Code"] = code, ["BuyPrice"] = "700", ["SellPrice"] = "900", ["IsActive"] = "true",
                ["MainGroup"] = mainGroup, ["SideGroup"] = "شیر پاکتی", ["Password"] = "wrong",
            };

            // With a wrong password CreateProduct reports Failed, not Unauthorized.
            Assert.Equal("Failed", await test.RunAsync("CreateProductInLanvelorTask", values, Input()));
            values.Remove("Password");
            // Once the key is removed, the saved password is used and the run succeeds.
            Assert.Equal("Done", await test.RunAsync("CreateProductInLanvelorTask", values, Input()));

            var product = await ReadProductAsync(test, code);
            Assert.Equal("شیر", product["p.Name"]);
            Assert.Equal(900f, product["p.SellPrice"]);
            Assert.Equal(mainGroup, product["p.MainGroup.Name"]);
            Assert.Equal("شیر پاکتی", product["p.SideGroup.Name"]);
        }

        [Fact]
        public async Task UpdateProductDetailsChangesOnlyTheValuesWhoseFlagIsSet()
        {
            var test = await HostAsync();
            var code = "U" + Unique();
            // MainGroup "10" later reads back as the main group's ERP code; the outcome of this
            // setup run is not asserted.
            await test.RunAsync("CreateProductInLanvelorTask", new Dictionary<string, string>
            {
                ["Subject"] = "old", ["Code"] = code, ["SellPrice"] = "100", ["MainGroup"] = "10", ["SideGroup"] = "101",
            }, Input());
            // The ERP code is read from the fixture's database because the update below looks the
            // product up by it, through the input key "erp".
            var erpCode = (string)_api.Database.Products.Single(x => (string)x["Code"] == code)["ErpCode"];

            // Only Subject and SideGroup have their Editable flag true. SellPrice is flagged false
            // and MainGroup has no flag, so they stay at 100 and 10.
            Assert.Equal("Done", await test.RunAsync("UpdateProductDetailsInLanvelorTask", new Dictionary<string, string>
            {
                ["Filter"] = "erp", ["Subject"] = "new", ["SubjectEditable"] = "true", ["SellPrice"] = "999", ["SellPriceEditable"] = "false",
                ["MainGroup"] = "نوشیدنی", ["SideGroup"] = "آب گازدار " + code, ["SideGroupEditable"] = "true",
            }, Input(("erp", erpCode))));

            var product = await ReadProductAsync(test, code);
            Assert.Equal("new", product["p.Name"]);
            Assert.Equal(100f, product["p.SellPrice"]);
            Assert.Equal("آب گازدار " + code, product["p.SideGroup.Name"]);
            Assert.Equal("10", product["p.MainGroup.ErpCode"]);
        }

        /// <summary>
        /// Adds the fields every invoice and quote run shares: the input key names for the customer
        /// and the item count, the per-item key format, and the output prefix. In that format {0}
        /// is the 1-based item number, as in item1.code.
        /// </summary>
        private static Dictionary<string, string> Items(Dictionary<string, string> values)
        {
            values["Customer"] = "customer";
            values["InvoiceItemCount"] = "items";
            values["InvoiceItemFormat"] = "item{0}";
            values["ProductFewDetailsInfo"] = "few";
            values["ProductCodeDetailsInfo"] = "code";
            values["ProductPriceDetailsInfo"] = "price";
            values["Output"] = "out";
            return values;
        }

        // The record's time was taken on the 24-hour clock between start and now.
        private static void AssertTakenSince(DateTime start, JsonNode record)
            => Assert.InRange(TimeSpan.Parse((string)record["Time"]), start.TimeOfDay - TimeSpan.FromSeconds(1), DateTime.Now.TimeOfDay);

        /// <summary>
        /// Two items are always present in the input, and count decides how many the task reads, so
        /// Order(1) sends only the first and Order(0) none. The Few values mix an int and a string.
        /// </summary>
        private static WorkflowExecutionContext Order(object count, string firstCode = "A100")
            => Input(("customer", "C001"), ("items", count), ("item1.code", firstCode), ("item1.few", 2), ("item1.price", 5),
                ("item2.code", "B100"), ("item2.few", "3"), ("item2.price", 7));

        [Fact]
        public async Task CreateNewInvoiceSendsItsItemsWithSystemPricesRelatedLinesAndCodes()
        {
            var test = await HostAsync();
            var context = Order(2);
            // Taken before the run, so AssertTakenSince can bound the record's Time between this
            // moment and the assertion.
            var start = DateTime.Now;

            Assert.Equal("Done", await test.RunAsync("CreateNewInvoiceInLanvelorTask", Items(new Dictionary<string, string>
            {
                ["Type"] = "برگشت فروش", ["Kind"] = "عمدکس", ["Cash"] = "50", ["RelatedProductKey"] = "Other1",
                ["GetPriceFromAccountingSystem"] = "بله", ["GetAccountingSystemPriceKey"] = "SellPrice",
            }), context));

            var invoice = _api.Database.Invoices.Single(x => (string)x["ErpCode"] == (string)context.Input["out.ErpCode"]);
            Assert.Equal("2", (string)invoice["Type"]);
            Assert.Equal("2", (string)invoice["Kind"]);
            Assert.Equal(0, (float)invoice["Cash"]);
            // 12000 × 2 + 30000 × 3, and the related A200 at 1000 × 2; B100's related B200 has 1 in stock of the 3 asked.
            Assert.Equal(116000, (float)invoice["Nesiyeh"]);
            var items = invoice["Items"].AsArray().Select(x => ((string)x["ProductCode"], (float)x["Few"], (float)x["Price"])).ToList();
            // Lines keep input order, with related lines appended after the main ones: A100 as
            // 5001, B100 as 5003, then A100's related A200 as 5002. The input prices 5 and 7 are
            // replaced by the system's SellPrice.
            Assert.Equal(new[] { ("5001", 2f, 12000f), ("5003", 3f, 30000f), ("5002", 2f, 1000f) }, items);
            AssertTakenSince(start, invoice);

            // The related price taken out of the main line's is not counted a second time: 11000 × 2 + 1000 × 2.
            context = Order(1);
            Assert.Equal("Done", await test.RunAsync("CreateNewInvoiceInLanvelorTask", Items(new Dictionary<string, string>
            {
                ["RelatedProductKey"] = "Other1", ["DecreasePricePerEveryProductKey"] = "true", ["GetPriceFromAccountingSystem"] = "true",
            }), context));
            Assert.Equal(24000, (float)_api.Database.Invoices.Single(x => (string)x["ErpCode"] == (string)context.Input["out.ErpCode"])["Nesiyeh"]);
        }

        [Fact]
        public async Task CreateNewInvoiceFailsForNoItemsAndForAnotherRelatedProductKey()
        {
            var test = await HostAsync();
            var count = _api.Database.Invoices.Count;

            // Zero items and the related key Other2 both fail without storing an invoice, as the
            // unchanged count shows.
            Assert.Equal("Failed", await test.RunAsync("CreateNewInvoiceInLanvelorTask", Items(new Dictionary<string, string>()), Order(0)));
            Assert.Equal("Failed", await test.RunAsync("CreateNewInvoiceInLanvelorTask", Items(new Dictionary<string, string> { ["RelatedProductKey"] = "Other2" }), Order(2)));
            Assert.Equal(count, _api.Database.Invoices.Count);
            // The same empty extra settings succeed with one item, so the first failure comes from
            // the count of zero.
            Assert.Equal("Done", await test.RunAsync("CreateNewInvoiceInLanvelorTask", Items(new Dictionary<string, string>()), Order(1)));
        }

        [Fact]
        public async Task CreateQuoteCleansTheCodesAndAddsRelatedLinesAtSystemPrices()
        {
            var test = await HostAsync();
            // The first code is padded and hyphenated, and the pattern [\s-] strips the spaces and
            // the hyphen so that it matches A100.
            var context = Order(1, " A-100 ");
            var start = DateTime.Now;

            Assert.Equal("Done", await test.RunAsync("CreateQuoteInLanvelorTask", Items(new Dictionary<string, string>
            {
                ["ProductCodeRegexFormat"] = @"[\s-]", ["RelatedProductKey"] = "Other1", ["DecreasePricePerEveryProductKey"] = "true",
                ["GetPriceFromAccountingSystem"] = "true", ["GetAccountingSystemPriceKey"] = "قیمت فروش", ["Discount"] = "300",
            }), context));

            var quote = _api.Database.Quotes.Single(x => (string)x["ErpCode"] == (string)context.Input["out.ErpCode"]);
            Assert.Equal("C001", (string)quote["Customer"]);
            Assert.Equal(300, (float)quote["Discount"]);
            var details = quote["Details"].AsArray().Select(x => ((string)x["Erpcode"], (float)x["Few"], (float)x["Price"])).ToList();
            // With the decrease on, the main line costs 12000 less the related line's 1000, that
            // is 11000, and Discount 300 is stored as given.
            Assert.Equal(new[] { ("5001", 2f, 11000f), ("5002", 2f, 1000f) }, details);
            AssertTakenSince(start, quote);

            // With no code pattern the codes are taken as they are.
            Assert.Equal("Done", await test.RunAsync("CreateQuoteInLanvelorTask", Items(new Dictionary<string, string>()), Order(1)));
        }
    }
}
