/*
 * Shared pieces of an Orchard Core module that connects workflows to an external system: login and
 * identity exception types, feature IDs, workflow outcome names, Persian display strings, and the
 * request and response data classes its services exchange. Menu adds one admin entry under
 * Configuration > Settings that opens the site settings page for the "Lanvelor" group, and only
 * users with the ManageLanvelorSettings permission declared by Permissions can see it. Startup is
 * enabled by the Summary.Lanvelor feature and registers the typed HTTP client, the scoped
 * services, the menu, the permission provider, and the site settings driver and options setup. The
 * [Feature] attributes refer to these feature ID strings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Localization;
using OrchardCore.Navigation;
using System.Threading.Tasks;
using OrchardCore.Environment.Shell;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;

// Exception
namespace Summary.Lanvelor
{
    // LoginException
    public class LoginException : Exception
    {
        // LoginException
        public LoginException(string message) : base(message)
        {

        }
    }

    // DbNameInvalidException
    public class DbNameInvalidException : LoginException
    {
        // DbNameInvalidException
        public DbNameInvalidException(string message) : base(message)
        {

        }
    }

    // UserNamePassInvalidException
    public class UserNamePassInvalidException : LoginException
    {
        // UserNamePassInvalidException
        public UserNamePassInvalidException(string message) : base(message)
        {
        }
    }

    // IdentityNotFoundException
    public class IdentityNotFoundException : Exception
    {
        // IdentityNotFoundException
        public IdentityNotFoundException(string message) : base(message)
        {

        }
    }

    // MobileNumberIsDuplicateException
    public class MobileNumberIsDuplicateException : Exception
    {
        // MobileNumberIsDuplicateException
        public MobileNumberIsDuplicateException(string message) : base(message)
        {

        }
    }
}

// Lanvelor
namespace Summary.Lanvelor
{
    // Lanvelor
    public class Lanvelor
    {
        // Features
        internal class Features
        {
            // Lanvelor
            internal const string Lanvelor = "Summary.Lanvelor";

            // CreateNewIdentity
            internal const string CreateNewIdentity = "Summary.Lanvelor.CreateNewIdentityTask";

            // GetIdentityBy
            internal const string GetIdentityBy = "Summary.Lanvelor.GetIdentityByTask";

            // CreateReciveFromIdentityPayment
            internal const string CreateReciveFromIdentityPayment = "Summary.Lanvelor.CreateReciveFromIdentityPaymentTask";

            // CreateInvoice
            internal const string CreateInvoice = "Summary.Lanvelor.CreateInvoiceTask";

            // GetProductDetails
            internal const string GetProductDetails = "Summary.Lanvelor.Workflows.Task.Product.Get.Details";

            // CreateNewInvoice
            internal const string CreateNewInvoice = "Summary.Lanvelor.Workflows.Task.Invoice.Create";

            // IdentityExist
            internal const string IdentityExist = "Summary.Lanvelor.Workflows.Task.Identity.Exist";

            // CUProductEvent
            internal const string CUProductEvent = "Summary.Lanvelor.Workflows.Event.Product.CU";

            // CreateQuote
            internal const string CreateQuote = "Summary.Lanvelor.Workflows.Task.Quote.Create";

            // UpdateProduct
            internal const string UpdateProduct = "Summary.Lanvelor.Workflows.Task.Product.Update";

            // CreateProduct
            internal const string CreateProduct = "Summary.Lanvelor.Workflows.Task.Product.Create";

            // ProductExist
            internal const string ProductExist = "Summary.Lanvelor.Workflows.Task.Product.Exist";

            // CUInvoiceEvent
            internal const string CUInvoiceEvent = "Summary.Lanvelor.Workflows.Event.Invoice.CU";

            // GetIdentityDetailsBy
            internal const string GetIdentityDetailsBy = "Summary.Lanvelor.Workflows.Task.GetIdentityDetailsBy";
        }

        // Workflows
        internal class Workflows
        {
            // Done
            internal const string Done = "Done";

            // Failed
            internal const string Failed = "Failed";

            // Unauthorized
            internal const string Unauthorized = "Unauthorized";

            // NotFound
            internal const string NotFound = "NotFound";

            // Exist
            internal const string Exist = "Exist";

            // Yes
            internal const string Yes = "Yes";

            // No
            internal const string No = "No";
        }

        // Public
        internal class Public
        {
            // Category
            internal const string Category = "Lanvelor";
        }

        // Localize
        public class Localize
        {
            // SubjectOfLanvelor
            public const string SubjectOfLanvelor = "نرم افزار حسابداری هلو";

            // DescriptionOfLanvelor
            public const string DescriptionOfLanvelor = @"مجموعه‌ای از رخداد و تسک‌ها جهت ارتباط با حسابداری هلو";

            // SubjectOfIdentityExist
            public const string SubjectOfIdentityExist = @"آیا پروفایل مشتری تکراری است؟";

            // DescriptionOfIdentityExist
            public const string DescriptionOfIdentityExist = @"فعالیتی است جهت بررسی اینکه آیا پروفایل مشتری تکراری است یا خیر.";

            // SubjectOfCreateProduct
            public const string SubjectOfCreateProduct = @"ایجاد محصول";

            // DescriptionOfCreateProduct
            public const string DescriptionOfCreateProduct = @"فعالیتی جهت ایجاد محصول در حسابداری هلو";

            // SubjectOfCreateNewIdentity
            public const string SubjectOfCreateNewIdentity = @"ایجاد طرف حساب جدید";

            // DescriptionOfCreateNewIdentity
            public const string DescriptionOfCreateNewIdentity = @"فعالیتی جهت ایجاد طرف حساب در حسابداری هلو";

            // SubjectOfGetIdentityBy
            public const string SubjectOfGetIdentityBy = @"دریافت طرف حساب";

            // DescriptionOfGetIdentityBy
            public const string DescriptionOfGetIdentityBy = @"فعالیتی جهت دریافت طرف حساب در حسابداری هلو";

            // SubjectOfCreateReciveFromIdentityPayment
            public const string SubjectOfCreateReciveFromIdentityPayment = @"ایجاد سند پرداختی طرف حساب";

            // DescriptionOfCreateReciveFromIdentityPayment
            public const string DescriptionOfCreateReciveFromIdentityPayment = @"فعالیتی جهت ایجاد سند پرداختی طرف حساب در حسابداری هلو";

            // SubjectOfCreateNewInvoice
            public const string SubjectOfCreateNewInvoice = @"ایجاد فاکتور جدید";

            // DescriptionOfCreateNewInvoice
            public const string DescriptionOfCreateNewInvoice = @"فعالیتی جهت ایجاد فاکتور(فروش، خرید، برگشت از فروش و برگشت از خرید) جدید در حسابداری هلو";

            // SubjectOfGetProductDetails
            public const string SubjectOfGetProductDetails = @"جستجو و افزدون فیلدهای محصول به فرآیند";

            // DescriptionOfGetProductDetails
            public const string DescriptionOfGetProductDetails = @"فعالیتی است جهت جستجو محصول و افزودن فیلدهای محصول به فرآیند.";

            // SubjectOfCUProductEvent
            public const string SubjectOfCUProductEvent = @"رویداد ایجاد/ویرایش محصولات";

            // DescriptionOfCUProductEvent
            public const string DescriptionOfCUProductEvent = @"این رویداد زمانی فراخوانی میشود که در نرم افزار حسابداری هلو محصولی ایجاد یا ویرایش شود.";

            // SubjectOfCreateQuote
            public const string SubjectOfCreateQuote = @"ایجاد پیش فاکتور جدید";

            // DescriptionOfCreateQuote
            public const string DescriptionOfCreateQuote = @"فعالیتی جهت ایجاد پیش فاکتور(فروش) جدید در حسابداری هلو";

            // SubjectOfUpdateProduct
            public const string SubjectOfUpdateProduct = @"تسک ویرایش محصول";

            // DescriptionOfUpdateProduct
            public const string DescriptionOfUpdateProduct = @"فعالیتی جهت ویرایش محصول در حسابداری هلو.";

            // SubjectOfProductExist
            public const string SubjectOfProductExist = @"آیا محصول در حسابداری تعریف شده است؟";

            // DescriptionOfProductExist
            public const string DescriptionOfProductExist = @"فعالیتی جهت بررسی اینکه محصول از قبل تعریف شده است یا خیر.";

            // SubjectOfCUInvoiceEvent
            public const string SubjectOfCUInvoiceEvent = @"رویداد ایجاد/ویراش محصولات";

            // DescriptionOfCUInvoiceEvent
            public const string DescriptionOfCUInvoiceEvent = @"این رویداد زمانی فراخوانی میشود که در نرم افزار حسابداری هلو محصولی ایجاد یا ویرایش شود.";

            // SubjectOfGetIdentityDetailsBy
            public const string SubjectOfGetIdentityDetailsBy = @"دریافت اطلاعات هویت(حقیقی، حقوقی)";

            // DescriptionOfGetIdentityDetailsBy
            public const string DescriptionOfGetIdentityDetailsBy = @"فعالیتی جهت دریافت اطلاعت هویت(حقیقی، حقوقی) از حسابداری هلو و افزودن آن به گردش کار";
        }
    }

    // Menu
    public class Menu : INavigationProvider
    {
        // _localizer
        private readonly IStringLocalizer<Menu> _localizer;

        // Menu
        public Menu(
            IStringLocalizer<Menu> localizer
        )
        {
            // The container injects the localizer typed to Menu. BuildNavigationAsync looks up
            // every label through it: "Configuration", "Settings" and the Persian entry title. The
            // title key is used twice, once as the item's name and once as its displayed text.
            // Changing a key here therefore changes which translation is looked up as well as the
            // default text shown.
            _localizer = localizer;
        }

        // BuildNavigationAsync
        public Task BuildNavigationAsync(string name, NavigationBuilder builder)
        {
            // Orchard Core calls every navigation provider once for each named menu it builds. The
            // comparison ignores case, so "admin" and "Admin" both match. For any other name, such
            // as a front-end menu, the method returns before touching the builder. Without this
            // guard the settings entry would show up in every menu.
            if (!string.Equals(name, "admin", StringComparison.OrdinalIgnoreCase))
            {
                // Nothing here is asynchronous, so the method returns an already completed task
                // instead of using async/await. The builder is left unchanged for this menu name.
                return Task.CompletedTask;
            }

            // Add configuration
            builder.Add(_localizer["Configuration"], configuration => configuration
                // Add->Settings
                .Add(_localizer["Settings"], settings => settings
                    // Add
                    .Add(_localizer["حسابداری هلو"], _localizer["حسابداری هلو"], itemBuilder => itemBuilder
                        .Action("Index", "Admin", new { area = "OrchardCore.Settings", groupId = "Lanvelor" })
                        .Permission(Permissions.ManageLanvelorSettings)
                        .LocalNav())));

            // return
            return Task.CompletedTask;
        }
    }

    // UserRequestInfo
    public class UserRequestInfo
    {
        // _username
        private string _username;
        // _password
        private string _password;
        // _dbname
        private string _dbname;

        // UserName property
        public string UserName
        {
            // An empty or whitespace-only value reads back as null, so callers need only a null
            // check. For example, setting "  " stores "  " in the field, but the getter returns
            // null. Any other value comes back exactly as stored, with no trimming, so " admin "
            // keeps its spaces.
            get => string.IsNullOrWhiteSpace(_username) ? null : _username;
            // The setter does no validation or trimming. The null mapping happens only on read, so
            // the private field can hold an empty or blank string while the property reports null.
            set
            {
                // The value is stored as given, including null. Both null and "" make the getter
                // return null.
                _username = value;
            }
        }

        // Password
        public string Password
        {
            // This follows the same rule as UserName: blank or whitespace-only passwords read as
            // null. A password made only of spaces is therefore seen by callers as having no
            // password at all, not as a valid value.
            get => string.IsNullOrWhiteSpace(_password) ? null : _password;
            // As with UserName, the value is stored unchanged. Only the getter turns blank values
            // into null.
            set
            {
                // The raw value is kept in the field. Surrounding whitespace on a real password is
                // not removed and comes back from the getter unchanged.
                _password = value;
            }
        }

        // DbName
        public string DbName
        {
            // This follows the same rule as UserName and Password: an empty or blank database name
            // reads as null. Code that checks the three properties for null treats a
            // whitespace-only entry the same as a missing one.
            get => string.IsNullOrWhiteSpace(_dbname) ? null : _dbname;
            // The setter stores the value as given. The null mapping happens only in the getter.
            set
            {
                // The value is stored raw and unchanged. For example, "db1" reads back as "db1"
                // and "  " reads back as null.
                _dbname = value;
            }
        }
    }

    // GetTokenResponseInfo
    public class GetTokenResponseInfo
    {
        // Login
        public LoginInfo Login { get; set; }
    }

    // LoginInfo
    public class LoginInfo : ErrorInfo
    {
        // State
        public bool State { get; set; }
        // Token
        public string Token { get; set; }
    }

    // ErrorInfo
    public class ErrorInfo
    {
        // Error
        public string Error { get; set; } = null;
        // ErrorCode
        public int ErrorCode { get; set; }
    }

    // BaseResponseInfo
    public class BaseResponseInfo
    {
        // Header
        public string Header { get; set; }
        // Failure
        public ErrorInfo Failure { get; set; }
    }

    // CreateNewIdentityResponseInfo
    public class CreateNewIdentityResponseInfo : BaseResponseInfo
    {
        // Success
        public IdentityResponseInfo Success { get; set; }
    }

    // IdentityResponseInfo
    public class IdentityResponseInfo
    {
        // ErpCode
        public string ErpCode { get; set; }
        // Code
        public string Code { get; set; }
        // BedSerfasl
        public string BedSerfasl { get; set; }
    }


    // CreateQuoteResponseInfo
    public class CreateQuoteResponseInfo : BaseResponseInfo
    {
        // Success
        public NewQuoteResponseInfo Success { get; set; }
    }

    // NewQuoteResponseInfo
    public class NewQuoteResponseInfo
    {
        // ErpCode
        public string ErpCode { get; set; }
    }

    // QuoteDetailsRequestInfo
    public class QuoteDetailsRequestInfo
    {
        // ProductCode
        public string ProductCode { get; set; }
        // Few
        public float Few { get; set; }
        // Price
        public float Price { get; set; }
    }

    // GetProductDetailsResponseInfo
    public class GetProductDetailsResponseInfo : BaseResponseInfo
    {
        // Product
        public IList<ProductDetailsResponseInfo> Product { get; set; }
    }

    // ProductDetailsResponseInfo
    public class ProductDetailsResponseInfo
    {
        // Name
        public string Name { get; set; }
        // Few
        public float Few { get; set; }
        // FewKarton
        public float FewKarton { get; set; }
        // FewSpd
        public float FewSpd { get; set; }
        // FewTak
        public float FewTak { get; set; }
        // BuyPrice
        public float BuyPrice { get; set; }
        // LastBuyPrice
        public float LastBuyPrice { get; set; }
        // SellPrice
        public float SellPrice { get; set; }
        // SellPrice2
        public float SellPrice2 { get; set; }
        // SellPrice3
        public float SellPrice3 { get; set; }
        // SellPrice4
        public float SellPrice4 { get; set; }
        // SellPrice5
        public float SellPrice5 { get; set; }
        // SellPrice6
        public float SellPrice6 { get; set; }
        // SellPrice7
        public float SellPrice7 { get; set; }
        // SellPrice8
        public float SellPrice8 { get; set; }
        // SellPrice9
        public float SellPrice9 { get; set; }
        // SellPrice10
        public float SellPrice10 { get; set; }
        // SelPriceKarton
        public float SelPriceKarton { get; set; }
        // CountInKarton
        public float CountInKarton { get; set; }
        // CountInBasteh
        public float CountInBasteh { get; set; }
        // MainGroupName
        public string MainGroupName { get; set; }
        // MainGroupErpCode
        public string MainGroupErpCode { get; set; }
        // SideGroupName
        public string SideGroupName { get; set; }
        // SideGroupErpCode
        public string SideGroupErpCode { get; set; }
        // UnitErpCode
        public string UnitErpCode { get; set; }
        // EtebarTakhfifAz
        public string EtebarTakhfifAz { get; set; }
        // EtebarTakhfifTa
        public string EtebarTakhfifTa { get; set; }
        // DiscountPercent
        public float DiscountPercent { get; set; }
        // DiscountPrice
        public float DiscountPrice { get; set; }
        // ErpCode
        public string ErpCode { get; set; }
        // IsActive
        public bool IsActive { get; set; }
        // Other1
        public string Other1 { get; set; } = null;
    }

    // CreateNewIdentityRequestInfo
    public class CreateNewIdentityRequestInfo
    {
        // Id
        public string Id { get; set; }
        // Code
        public string Code { get; set; }
        // Name
        public string Name { get; set; }
        // IsPurchaser
        public bool IsPurchaser { get; set; }
        // IsSeller
        public bool IsSeller { get; set; }
        // IsBlackList
        public bool IsBlackList { get; set; }
        // BedSarfasl
        public string BedSarfasl { get; set; }
        // NationalId
        public string NationalId { get; set; }
        // EconomicId
        public string EconomicId { get; set; }
        // Credit
        public decimal Credit { get; set; }
        // Tel
        public string Tel { get; set; }
        // Mobile
        public string Mobile { get; set; }
        // Fax
        public string Fax { get; set; }
        // City
        public string City { get; set; }
        // Ostan
        public string Ostan { get; set; }
        // Mantagheh
        public string Mantagheh { get; set; }
        // Email
        public string Email { get; set; }
        // ZipCode
        public string ZipCode { get; set; }
        // Address
        public string Address { get; set; }
        // Type
        public string Type { get; set; }
    }

    // InvoiceDetailsRequestInfo
    public class InvoiceDetailsRequestInfo
    {
        // ProductCode
        public string ProductCode { get; set; }
        // Few
        public float Few { get; set; }
        // Price
        public float Price { get; set; }
    }

    // CreateNewInvoiceResponseInfo
    public class CreateNewInvoiceResponseInfo : BaseResponseInfo
    {
        // Success
        public NewInvoiceResponseInfo Success { get; set; }
    }

    // NewInvoiceResponseInfo
    public class NewInvoiceResponseInfo
    {
        // ErpCode
        public string ErpCode { get; set; }
        // Code
        public string Code { get; set; }
        // SanadCode
        public string SanadCode { get; set; }
    }

    // IdentityExistResponseInfo
    public class IdentityExistResponseInfo
    {
        // Exist
        public bool Exist { get; set; }
        // Identity
        public IdentityExistResponseModel Identity { get; set; }
    }

    // GetIdentityExistResponseInfo
    public class GetIdentityExistResponseInfo
    {
        // Customer
        public IList<IdentityExistResponseModel> Customer { get; set; }
    }

    // IdentityExistResponseModel
    public class IdentityExistResponseModel
    {
        // _type
        private string _type;
        // Code
        public string Code { get; set; }
        // Name
        public string Name { get; set; }
        // BedSarfasl
        public string BedSarfasl { get; set; }
        // ErpCode
        public string ErpCode { get; set; }
        // IsActive
        public bool IsActive { get; set; }

        // Type
        public string Type
        {
            // The getter translates the stored code only for "1", which becomes a fixed Persian
            // label. Every other stored value, including null, is returned unchanged. For example,
            // setting "1" reads back the label, while setting "2" reads back "2". The mapping only
            // runs on read, so the field always keeps the original code.
            get => _type switch
            {
                "1" => "خریدار",
                _ => _type,
            };
            // Reading this property and writing the result back replaces the stored "1" with the
            // label text. After that, the getter returns the label through the fallback branch and
            // the original code is gone.
            set
            {
                // The value is stored exactly as given. The switch in the getter is applied on
                // every read.
                _type = value;
            }
        }
    }

    // GetProductResponseInfo
    public class GetProductResponseInfo
    {
        // GetProductResponseInfo
        public GetProductResponseInfo()
        {
            // The constructor starts Product as an empty list. A freshly created instance can then
            // be enumerated or added to without a null check. The public setter can still replace
            // the list with another list or with null afterwards.
            Product = new List<Product>();
        }
        // Product
        public IList<Product> Product { get; set; }
    }

    // Product
    public class Product
    {
        // Name
        public string Name { get; set; }
        // ErpCode
        public string ErpCode { get; set; }
        // SideGroupErpCode
        public string SideGroupErpCode { get; set; }
        // SellPrice
        public string SellPrice { get; set; }
        // Code
        public string Code { get; set; }
    }

    // ProductResponseInfo
    public class ProductResponseInfo
    {
        // Id
        public int Id { get; set; }
        // Code
        public string Code { get; set; }
        // Subject
        public string Subject { get; set; }
        // Exist
        public string Exist { get; set; }
        // BuyPrice
        public float BuyPrice { get; set; }
        // EndBuyPrice
        public float EndBuyPrice { get; set; }
        // SellPrice
        public float SellPrice { get; set; }
        // Other
        public string Other { get; set; }
        // Model
        public string Model { get; set; }
        // Organization
        public string Organization { get; set; }
        // LastModify
        public DateTime LastModify { get; set; }

        // SellPrice6
        public float SellPrice6 { get; set; }
    }

    // UpdateProductResponseInfo
    public class UpdateProductResponseInfo : BaseResponseInfo
    {

    }

    // CreateProductResponseInfo
    public class CreateProductResponseInfo : BaseResponseInfo
    {

    }

    // ProductSideGroupInfo
    public class ProductSideGroupInfo
    {
        // ErpCode
        public string ErpCode { get; set; }
        // Name
        public string Name { get; set; }
        // MainGroupName
        public string MainGroupName { get; set; }
        // MainGroupErpcode
        public string MainGroupErpcode { get; set; }
    }

    // GetProductSideGroupsResponseInfo
    public class GetProductSideGroupsResponseInfo
    {
        // SideGroup
        public IList<ProductSideGroupInfo> SideGroup { get; set; }
    }

    // CreateProductSideGroupResponseInfo
    public class CreateProductSideGroupResponseInfo : BaseResponseInfo
    {
        // Success
        public ProductSideGroupInfo Success { get; set; }
    }

    // ProductMainGroupInfo
    public class ProductMainGroupInfo
    {
        // ErpCode
        public string ErpCode { get; set; }
        // Name
        public string Name { get; set; }
    }

    // GetProductMainGroupResponseInfo
    public class GetProductMainGroupResponseInfo
    {
        // MainGroup
        public IList<ProductMainGroupInfo> MainGroup { get; set; }
    }

    // CreateProductMainGroupResponseInfo
    public class CreateProductMainGroupResponseInfo : BaseResponseInfo
    {
        // Success
        public ProductMainGroupInfo Success { get; set; }
    }

    // InvoiceResponseInfo
    public class InvoiceResponseInfo
    {
        // Id
        public int Id { get; set; }
        // Number
        public string Number { get; set; }
        // Code
        public string Code { get; set; }
        // Type
        public string Type { get; set; }
        // FiscalYear
        public string FiscalYear { get; set; }
        // Organization
        public string Organization { get; set; }
        // IdentityId
        public string IdentityId { get; set; }
        // LastModify
        public DateTime LastModify { get; set; }
    }

    // IdentityDbResponseInfo
    public class IdentityDbResponseInfo
    {
        // C_Code
        public string C_Code { get; set; }
        // C_Name
        public string C_Name { get; set; }
        // C_Code_C
        public string C_Code_C { get; set; }
        // C_AliasName
        public string C_AliasName { get; set; }
        // C_Address
        public string C_Address { get; set; }
        // C_Fax
        public string C_Fax { get; set; }
        // C_Mobile
        public string C_Mobile { get; set; }
        // Economic_Code
        public string Economic_Code { get; set; }
        // Cust_City
        public string Cust_City { get; set; }
        // Cust_Mantagheh
        public string Cust_Mantagheh { get; set; }
        // Cust_Ostan
        public string Cust_Ostan { get; set; }
        // Job
        public string Job { get; set; }
        // Zip_Code
        public string Zip_Code { get; set; }
    }

}

// Permission
namespace Summary.Lanvelor
{
    using Summary.Lanvelor.Settings;
    using OrchardCore.Security.Permissions;

    /// <summary>
    /// Exposes the single permission that guards the settings menu entry; the menu refers to
    /// ManageLanvelorSettings directly, so renaming it here changes what the menu checks.
    /// </summary>
    public class Permissions : IPermissionProvider
    {
        // ManageLanvelorSettings
        internal static Permission ManageLanvelorSettings = new Permission("ManageLanvelorSettings", "Manage Lanvelor Settings");

        // GetPermissionsAsync
        public Task<IEnumerable<Permission>> GetPermissionsAsync()
        {
            // Each call returns a one-element sequence holding the same static Permission instance
            // that Menu checks. Because both refer to this one object, the name
            // "ManageLanvelorSettings" declared here is the permission the menu entry needs. A new
            // permission has to be added to this array as well, or it is never registered.
            return Task.FromResult(new[] {
                ManageLanvelorSettings
            }.AsEnumerable());
        }

        // GetDefaultStereotypes
        public IEnumerable<PermissionStereotype> GetDefaultStereotypes()
        {
            // The permission is granted by default only to the Administrator role, through this
            // stereotype. Users in other roles see neither the settings menu entry nor the page
            // until the permission is granted to them.
            return new[] {
                new PermissionStereotype { Name = "Administrator", Permissions = new[] { ManageLanvelorSettings }}
            };
        }
    }
}

// Startup
namespace Summary.Lanvelor
{
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Options;
    using OrchardCore.DisplayManagement.Handlers;
    using OrchardCore.Modules;
    using OrchardCore.Navigation;
    using OrchardCore.Security.Permissions;
    using OrchardCore.Settings;
    using OrchardCore.Workflows;
    using Summary.Lanvelor.Services;
    using Summary.Lanvelor.Settings;

    // Startup
    [Feature(Lanvelor.Features.Lanvelor)]
    public class Startup : StartupBase
    {
        // ConfigureServices
        public override void ConfigureServices(IServiceCollection services)
        {
            #region Accounting Service

            // Register Http Request Client
            services.AddHttpClient<HttpRequestClient>();

            // Register Quote Service
            services.AddScoped<IQuoteService, QuoteService>();

            // Register Identity Service
            services.AddScoped<IIdentityService, IdentityService>();

            // Register Invoice Service
            services.AddScoped<IInvoiceService, InvoiceService>();

            // Register Payment Service
            services.AddScoped<IPaymentService, PaymentService>();

            // Register Product Service
            services.AddScoped<IProductService, ProductService>();

            // Register Public Service
            services.AddScoped<IPublicService, PublicService>();

            #endregion
            // Navigation
            services.AddScoped<INavigationProvider, Menu>();

            // Permissions
            services.AddScoped<IPermissionProvider, Permissions>();

            // Site setting
            services.AddScoped<IDisplayDriver<ISite>, LanvelorSettingsDisplayDriver>();
            // LanvelorSettings gets its values from LanvelorSettingsConfiguration, which the
            // options system runs when it builds the options instance. The registration just above
            // plugs LanvelorSettingsDisplayDriver into the site settings editor. AddHttpClient
            // above makes HttpRequestClient a typed client whose HttpClient comes from the client
            // factory. The services registered with AddScoped get one instance per scope.
            services.AddTransient<IConfigureOptions<LanvelorSettings>, LanvelorSettingsConfiguration>();
        }
    }
}
