// A working replacement of the accounting system's web API, which can't be had here. It answers
// the calls that the module makes, in the shapes the module reads, and keeps its data in memory:
// one set per database, loaded at start from the JSON data file that --data names. It checks
// credentials, issues and checks tokens, assigns codes, and writes a console line for each record
// that a call creates or changes.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace AccountingApi;

public static class Server
{
    private static readonly JsonNodeOptions Options = new() { PropertyNameCaseInsensitive = true };

    public static async Task Main(string[] args)
    {
        await Build(args).RunAsync();
    }

    /// <summary>
    /// The server, listening where --urls says, with the data of the file that --data names.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var data = JsonNode.Parse(File.ReadAllText(builder.Configuration["data"] ?? "data.json"), Options)!.AsObject();
        var users = data["Users"]!.AsArray();
        var databases = data["Databases"]!.AsObject().ToDictionary(x => x.Key, x => new Database(x.Key, x.Value!.AsObject()));
        builder.Services.AddSingleton(databases);
        var app = builder.Build();
        var tokens = new Dictionary<string, Database>();
        var gate = new object();

        // Each call but Login runs against the database its token was issued for.
        void Map(string method, string path, Func<Database, HttpRequest, JsonObject, IResult> handle)
        {
            app.MapMethods(path, new[] { method }, async (HttpRequest request) =>
            {
                var body = request.ContentLength > 0 || request.Method != "GET"
                    ? JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync(), Options) as JsonObject ?? new JsonObject()
                    : new JsonObject();
                lock (gate)
                {
                    if (!tokens.TryGetValue(request.Headers.Authorization.ToString(), out var db))
                    {
                        return Results.Json(Failure("توکن نامعتبر است.", 401), statusCode: 401);
                    }
                    return handle(db, request, body);
                }
            });
        }

        app.MapPost("/Login", async (HttpRequest request) =>
        {
            var body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync(), Options)!;
            var login = body["Directive"]![0]!;
            var userName = (string?)login["UserName"];
            var dbName = (string?)login["DbName"];
            string? password;
            try
            {
                password = Encoding.UTF8.GetString(Convert.FromBase64String((string?)login["Password"] ?? ""));
            }
            catch (FormatException)
            {
                password = null;
            }
            var named = users.Where(x => (string?)x!["UserName"] == userName).ToList();
            var matched = named.Where(x => (string?)x!["Password"] == password).ToList();
            var error = named.Count == 0 ? 1 : matched.Count == 0 ? 2
                : !matched.Any(x => (string?)x!["DbName"] == dbName) || !databases.ContainsKey(dbName!) ? 3 : 0;
            if (error != 0)
            {
                return Results.Json(new JsonObject { ["Login"] = new JsonObject { ["State"] = false, ["Error"] = "ورود ناموفق", ["ErrorCode"] = error } });
            }
            var token = Guid.NewGuid().ToString("N");
            lock (gate)
            {
                tokens[token] = databases[dbName!];
            }
            return Results.Json(new JsonObject { ["Login"] = new JsonObject { ["State"] = true, ["Token"] = token, ["ErrorCode"] = 0 } });
        });

        Map("POST", "/Customer", (db, request, body) =>
        {
            var customer = body["Customers"]![0]!.AsObject();
            var mobile = (string?)customer["Mobile"];
            if (!string.IsNullOrWhiteSpace(mobile) && db.Customers.Any(x => (string?)x["Mobile"] == mobile))
            {
                return Results.Json(Failure($"مشتری با موبایل {mobile} وجود دارد.", 11));
            }
            var record = Copy(customer);
            record["ErpCode"] = db.NextCode();
            record["Code"] = Blank(record["Code"]) ? record["ErpCode"]!.GetValue<string>() : (string?)record["Code"];
            record["BedSarfasl"] = Blank(record["BedSarfasl"]) ? "103" + record["ErpCode"] : (string?)record["BedSarfasl"];
            record["IsActive"] = true;
            db.Add("customer", db.Customers, record);
            return Results.Json(new JsonObject { ["Success"] = new JsonObject { ["ErpCode"] = (string?)record["ErpCode"], ["Code"] = (string?)record["Code"], ["BedSerfasl"] = (string?)record["BedSarfasl"] } });
        });

        Map("GET", "/Customer", (db, request, body) =>
        {
            var mobile = request.Query["mobile"].ToString();
            return Results.Json(new JsonObject
            {
                ["Customer"] = new JsonArray(db.Customers.Where(x => (string?)x["Mobile"] == mobile).Select(x => (JsonNode)new JsonObject
                {
                    ["Code"] = (string?)x["Code"], ["Name"] = (string?)x["Name"], ["BedSarfasl"] = (string?)x["BedSarfasl"],
                    ["ErpCode"] = (string?)x["ErpCode"], ["IsActive"] = (bool?)x["IsActive"] ?? true, ["Type"] = (string?)x["Type"],
                }).ToArray())
            });
        });

        Map("GET", "/Product", (db, request, body) =>
        {
            var code = request.Query["Code"].ToString();
            return Results.Json(new JsonObject { ["Product"] = new JsonArray(db.Products.Where(x => (string?)x["Code"] == code).Select(db.Describe).ToArray()) });
        });

        Map("PUT", "/Product", (db, request, body) =>
        {
            var change = body["Directive"]![0]!.AsObject();
            var product = db.Products.FirstOrDefault(x => (string?)x["ErpCode"] == (string?)change["ErpCode"]);
            if (product == null)
            {
                return Results.Json(Failure($"کالای {change["ErpCode"]} یافت نشد.", 20));
            }
            foreach (var (key, value) in change)
            {
                product[key] = value?.DeepClone();
            }
            db.Log("product changed", product);
            return Results.Json(new JsonObject());
        });

        Map("POST", "/Product", (db, request, body) =>
        {
            var product = Copy(body["Directive"]![0]!.AsObject());
            if (db.SideGroups.All(x => (string?)x["ErpCode"] != (string?)product["SideGroupErpCode"]))
            {
                return Results.Json(Failure($"گروه فرعی {product["SideGroupErpCode"]} یافت نشد.", 21));
            }
            product["ErpCode"] = db.NextCode();
            product["Few"] ??= 0;
            db.Add("product", db.Products, product);
            return Results.Json(new JsonObject());
        });

        Map("GET", "/SideGroup", (db, request, body) =>
            Results.Json(new JsonObject { ["SideGroup"] = new JsonArray(db.SideGroups.Select(x => (JsonNode)db.DescribeSideGroup(x)).ToArray()) }));

        Map("POST", "/SideGroup", (db, request, body) =>
        {
            var group = Copy(body["Directive"]![0]!.AsObject());
            if (db.MainGroups.All(x => (string?)x["ErpCode"] != (string?)group["MainGroupErpcode"]))
            {
                return Results.Json(Failure($"گروه اصلی {group["MainGroupErpcode"]} یافت نشد.", 22));
            }
            group["ErpCode"] = db.NextCode();
            db.Add("side group", db.SideGroups, group);
            return Results.Json(new JsonObject { ["Success"] = db.DescribeSideGroup(group) });
        });

        Map("GET", "/MainGroup", (db, request, body) =>
            Results.Json(new JsonObject { ["MainGroup"] = new JsonArray(db.MainGroups.Select(x => (JsonNode)new JsonObject { ["ErpCode"] = (string?)x["ErpCode"], ["Name"] = (string?)x["Name"] }).ToArray()) }));

        Map("POST", "/MainGroup", (db, request, body) =>
        {
            var group = Copy(body["Directive"]![0]!.AsObject());
            group["ErpCode"] = db.NextCode();
            db.Add("main group", db.MainGroups, group);
            return Results.Json(new JsonObject { ["Success"] = new JsonObject { ["ErpCode"] = (string?)group["ErpCode"], ["Name"] = (string?)group["Name"] } });
        });

        Map("POST", "/Invoice/Invoice", (db, request, body) =>
        {
            var invoice = Copy(body["Invoice"]![0]!.AsObject());
            var customer = (string?)invoice["Customer"];
            if (!db.Customers.Any(x => (string?)x["Code"] == customer || (string?)x["ErpCode"] == customer))
            {
                return Results.Json(Failure($"طرف حساب {customer} یافت نشد.", 30));
            }
            var unknown = UnknownProduct(db, invoice["Items"], "ProductCode");
            if (unknown != null)
            {
                return Results.Json(Failure($"کالای {unknown} یافت نشد.", 31));
            }
            invoice["ErpCode"] = db.NextCode();
            invoice["Code"] = db.NextCode();
            invoice["SanadCode"] = db.NextCode();
            db.Add("invoice", db.Invoices, invoice);
            return Results.Json(new JsonObject { ["Success"] = new JsonObject { ["ErpCode"] = (string?)invoice["ErpCode"], ["Code"] = (string?)invoice["Code"], ["SanadCode"] = (string?)invoice["SanadCode"] } });
        });

        Map("POST", "/Invoice/PreInvoice", (db, request, body) =>
        {
            var quote = Copy(body["Directive"]![0]!.AsObject());
            var unknown = UnknownProduct(db, quote["Details"], "Erpcode");
            if (unknown != null)
            {
                return Results.Json(Failure($"کالای {unknown} یافت نشد.", 31));
            }
            quote["ErpCode"] = db.NextCode();
            db.Add("quote", db.Quotes, quote);
            return Results.Json(new JsonObject { ["Success"] = new JsonObject { ["ErpCode"] = (string?)quote["ErpCode"] } });
        });

        return app;
    }

    // The first line's product code that names no product's ErpCode, or null.
    private static string? UnknownProduct(Database db, JsonNode? lines, string key)
    {
        return (lines?.AsArray() ?? new JsonArray()).Select(x => (string?)x![key])
            .FirstOrDefault(code => db.Products.All(x => (string?)x["ErpCode"] != code));
    }

    private static JsonObject Failure(string error, int code)
        => new() { ["Failure"] = new JsonObject { ["Error"] = error, ["ErrorCode"] = code } };

    private static JsonObject Copy(JsonObject value) => JsonNode.Parse(value.ToJsonString(), Options)!.AsObject();

    private static bool Blank(JsonNode? value) => string.IsNullOrWhiteSpace(value?.ToString());
}

/// <summary>
/// One database's records.
/// </summary>
public class Database
{
    private readonly string _name;
    private int _nextCode = 1000;

    public Database(string name, JsonObject data)
    {
        _name = name;
        List<JsonObject> Read(string key) => data[key]?.AsArray().Select(x => x!.AsObject()).ToList() ?? new List<JsonObject>();
        MainGroups = Read("MainGroups");
        SideGroups = Read("SideGroups");
        Products = Read("Products");
        Customers = Read("Customers");
    }

    public List<JsonObject> MainGroups { get; }
    public List<JsonObject> SideGroups { get; }
    public List<JsonObject> Products { get; }
    public List<JsonObject> Customers { get; }
    public List<JsonObject> Invoices { get; } = new();
    public List<JsonObject> Quotes { get; } = new();

    public string NextCode() => (++_nextCode).ToString();

    public void Add(string kind, List<JsonObject> records, JsonObject record)
    {
        records.Add(record);
        Log(kind + " created", record);
    }

    public void Log(string what, JsonObject record)
        => Console.WriteLine($"[{_name}] {what}: {record.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })}");

    // A side group with its main group's name.
    public JsonObject DescribeSideGroup(JsonObject group)
    {
        var main = MainGroups.FirstOrDefault(x => (string?)x["ErpCode"] == (string?)group["MainGroupErpcode"]);
        return new JsonObject
        {
            ["ErpCode"] = (string?)group["ErpCode"], ["Name"] = (string?)group["Name"],
            ["MainGroupName"] = (string?)main?["Name"], ["MainGroupErpcode"] = (string?)group["MainGroupErpcode"],
        };
    }

    // A product with its group names and codes filled from its side group.
    public JsonNode Describe(JsonObject product)
    {
        var result = product.DeepClone().AsObject();
        var side = SideGroups.FirstOrDefault(x => (string?)x["ErpCode"] == (string?)product["SideGroupErpCode"]);
        if (side != null)
        {
            var group = DescribeSideGroup(side);
            result["SideGroupName"] = (string?)group["Name"];
            result["MainGroupName"] = (string?)group["MainGroupName"];
            result["MainGroupErpCode"] = (string?)group["MainGroupErpcode"];
        }
        return result;
    }
}
